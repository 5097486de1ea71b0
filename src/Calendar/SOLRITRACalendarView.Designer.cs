namespace CyroTro.WinForms.Calendar
{
    partial class SOLRITRACalendarView
    {
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            this.CalendarInfo = new Infragistics.Win.UltraWinSchedule.UltraCalendarInfo(this.components);
            this.CalendarLook = new Infragistics.Win.UltraWinSchedule.UltraCalendarLook(this.components);
            this.tabPages = new System.Windows.Forms.TabControl();
            this.tabGrid = new System.Windows.Forms.TabPage();
            this.pnlGrid = new System.Windows.Forms.Panel();
            this.pnlToolBarGrid = new System.Windows.Forms.Panel();
            this.btnNextGrid = new System.Windows.Forms.Button();
            this.btnPreviousGrid = new System.Windows.Forms.Button();
            this.lbDateGrid = new System.Windows.Forms.Label();
            this.tabDay = new System.Windows.Forms.TabPage();
            this.DayView = new Infragistics.Win.UltraWinSchedule.UltraDayView();
            this.pnlToolBarDay = new System.Windows.Forms.Panel();
            this.chkboxWeek = new System.Windows.Forms.CheckBox();
            this.btnNextDay = new System.Windows.Forms.Button();
            this.btnPreviousDay = new System.Windows.Forms.Button();
            this.lbDateDay = new System.Windows.Forms.Label();
            this.tabWeek = new System.Windows.Forms.TabPage();
            this.WeekView = new Infragistics.Win.UltraWinSchedule.UltraWeekView();
            this.pnlToolBarWeek = new System.Windows.Forms.Panel();
            this.btnNextWeek = new System.Windows.Forms.Button();
            this.btnPreviousWeek = new System.Windows.Forms.Button();
            this.lbDateWeek = new System.Windows.Forms.Label();
            this.tabMonth = new System.Windows.Forms.TabPage();
            this.MonthView = new Infragistics.Win.UltraWinSchedule.UltraMonthViewSingle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnNextMonth = new System.Windows.Forms.Button();
            this.btnPreviousMonth = new System.Windows.Forms.Button();
            this.lbDateMonth = new System.Windows.Forms.Label();
            this.SchedulePrintDocument = new Infragistics.Win.UltraWinSchedule.UltraSchedulePrintDocument(this.components);
            this.tabPages.SuspendLayout();
            this.tabGrid.SuspendLayout();
            this.pnlToolBarGrid.SuspendLayout();
            this.tabDay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DayView)).BeginInit();
            this.pnlToolBarDay.SuspendLayout();
            this.tabWeek.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.WeekView)).BeginInit();
            this.pnlToolBarWeek.SuspendLayout();
            this.tabMonth.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MonthView)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // CalendarInfo
            // 
            this.CalendarInfo.DataBindingsForAppointments.BindingContextControl = this;
            this.CalendarInfo.DataBindingsForOwners.BindingContextControl = this;
            this.CalendarInfo.AfterActiveDayChanged += new Infragistics.Win.UltraWinSchedule.AfterActiveDayChangedEventHandler(this.CalendarInfo_AfterActiveDayChanged);
            // 
            // CalendarLook
            // 
            this.CalendarLook.ViewStyle = Infragistics.Win.UltraWinSchedule.ViewStyle.Office2007;
            // 
            // tabPages
            // 
            this.tabPages.Controls.Add(this.tabGrid);
            this.tabPages.Controls.Add(this.tabDay);
            this.tabPages.Controls.Add(this.tabWeek);
            this.tabPages.Controls.Add(this.tabMonth);
            this.tabPages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabPages.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabPages.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabPages.HotTrack = true;
            this.tabPages.Location = new System.Drawing.Point(0, 0);
            this.tabPages.Name = "tabPages";
            this.tabPages.SelectedIndex = 0;
            this.tabPages.Size = new System.Drawing.Size(570, 336);
            this.tabPages.TabIndex = 3;
            this.tabPages.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ToolBar_DrawItem);
            this.tabPages.SelectedIndexChanged += new System.EventHandler(this.tabPages_SelectedIndexChanged);
            // 
            // tabGrid
            // 
            this.tabGrid.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.tabGrid.Controls.Add(this.pnlGrid);
            this.tabGrid.Controls.Add(this.pnlToolBarGrid);
            this.tabGrid.Location = new System.Drawing.Point(4, 22);
            this.tabGrid.Name = "tabGrid";
            this.tabGrid.Padding = new System.Windows.Forms.Padding(3);
            this.tabGrid.Size = new System.Drawing.Size(562, 310);
            this.tabGrid.TabIndex = 3;
            this.tabGrid.Text = "Dados";
            this.tabGrid.UseVisualStyleBackColor = true;
            // 
            // pnlGrid
            // 
            this.pnlGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGrid.Location = new System.Drawing.Point(3, 35);
            this.pnlGrid.Name = "pnlGrid";
            this.pnlGrid.Size = new System.Drawing.Size(556, 272);
            this.pnlGrid.TabIndex = 7;
            // 
            // pnlToolBarGrid
            // 
            this.pnlToolBarGrid.Controls.Add(this.btnNextGrid);
            this.pnlToolBarGrid.Controls.Add(this.btnPreviousGrid);
            this.pnlToolBarGrid.Controls.Add(this.lbDateGrid);
            this.pnlToolBarGrid.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlToolBarGrid.Location = new System.Drawing.Point(3, 3);
            this.pnlToolBarGrid.Name = "pnlToolBarGrid";
            this.pnlToolBarGrid.Size = new System.Drawing.Size(556, 32);
            this.pnlToolBarGrid.TabIndex = 6;
            // 
            // btnNextGrid
            // 
            this.btnNextGrid.FlatAppearance.BorderSize = 0;
            this.btnNextGrid.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNextGrid.Image = global::CyroTro.WinForms.Properties.Resources.NextDate;
            this.btnNextGrid.Location = new System.Drawing.Point(30, 5);
            this.btnNextGrid.Name = "btnNextGrid";
            this.btnNextGrid.Size = new System.Drawing.Size(26, 22);
            this.btnNextGrid.TabIndex = 8;
            this.btnNextGrid.Tag = "1";
            this.btnNextGrid.UseVisualStyleBackColor = true;
            this.btnNextGrid.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnPreviousGrid
            // 
            this.btnPreviousGrid.FlatAppearance.BorderSize = 0;
            this.btnPreviousGrid.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPreviousGrid.Image = global::CyroTro.WinForms.Properties.Resources.PreviousDate;
            this.btnPreviousGrid.Location = new System.Drawing.Point(2, 5);
            this.btnPreviousGrid.Name = "btnPreviousGrid";
            this.btnPreviousGrid.Size = new System.Drawing.Size(26, 22);
            this.btnPreviousGrid.TabIndex = 7;
            this.btnPreviousGrid.Tag = "1";
            this.btnPreviousGrid.UseVisualStyleBackColor = true;
            this.btnPreviousGrid.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // lbDateGrid
            // 
            this.lbDateGrid.AutoSize = true;
            this.lbDateGrid.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDateGrid.Location = new System.Drawing.Point(70, 5);
            this.lbDateGrid.Name = "lbDateGrid";
            this.lbDateGrid.Size = new System.Drawing.Size(103, 25);
            this.lbDateGrid.TabIndex = 6;
            this.lbDateGrid.Text = "lbDateGrid";
            // 
            // tabDay
            // 
            this.tabDay.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.tabDay.Controls.Add(this.DayView);
            this.tabDay.Controls.Add(this.pnlToolBarDay);
            this.tabDay.Location = new System.Drawing.Point(4, 22);
            this.tabDay.Name = "tabDay";
            this.tabDay.Padding = new System.Windows.Forms.Padding(3);
            this.tabDay.Size = new System.Drawing.Size(562, 310);
            this.tabDay.TabIndex = 0;
            this.tabDay.Text = "Dia";
            this.tabDay.UseVisualStyleBackColor = true;
            // 
            // DayView
            // 
            appearance1.FontData.Name = "Segoe UI";
            appearance1.FontData.SizeInPoints = 8F;
            this.DayView.AllDayEventAreaAppearance = appearance1;
            appearance2.FontData.Name = "Segoe UI";
            appearance2.FontData.SizeInPoints = 8F;
            this.DayView.Appearance = appearance2;
            this.DayView.AppointmentShadowVisible = Infragistics.Win.DefaultableBoolean.False;
            this.DayView.AutoAppointmentDialog = false;
            this.DayView.CalendarInfo = this.CalendarInfo;
            this.DayView.CalendarLook = this.CalendarLook;
            this.DayView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DayView.Location = new System.Drawing.Point(3, 35);
            this.DayView.Name = "DayView";
            appearance3.FontData.Name = "Segoe UI";
            appearance3.FontData.SizeInPoints = 8F;
            this.DayView.NonWorkingHourTimeSlotAppearance = appearance3;
            appearance4.FontData.Name = "Segoe UI";
            appearance4.FontData.SizeInPoints = 8F;
            this.DayView.SelectedTimeSlotAppearance = appearance4;
            this.DayView.ShowClickToAddIndicator = Infragistics.Win.DefaultableBoolean.False;
            this.DayView.Size = new System.Drawing.Size(556, 272);
            this.DayView.TabIndex = 8;
            this.DayView.BeforeAppointmentsMoved += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentsMovedEventHandler(this.DayView_BeforeAppointmentsMoved);
            this.DayView.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            this.DayView.BeforeAppointmentResized += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentResizedEventHandler(this.DayView_BeforeAppointmentResized);
            this.DayView.BeforeAppointmentEdited += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentEditedEventHandler(this.DayView_BeforeAppointmentEdited);
            this.DayView.BeforeAppointmentsDeleted += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentsDeletedEventHandler(this.DayView_BeforeAppointmentsDeleted);
            // 
            // pnlToolBarDay
            // 
            this.pnlToolBarDay.Controls.Add(this.chkboxWeek);
            this.pnlToolBarDay.Controls.Add(this.btnNextDay);
            this.pnlToolBarDay.Controls.Add(this.btnPreviousDay);
            this.pnlToolBarDay.Controls.Add(this.lbDateDay);
            this.pnlToolBarDay.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlToolBarDay.Location = new System.Drawing.Point(3, 3);
            this.pnlToolBarDay.Name = "pnlToolBarDay";
            this.pnlToolBarDay.Size = new System.Drawing.Size(556, 32);
            this.pnlToolBarDay.TabIndex = 7;
            // 
            // chkboxWeek
            // 
            this.chkboxWeek.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkboxWeek.AutoSize = true;
            this.chkboxWeek.Location = new System.Drawing.Point(458, 8);
            this.chkboxWeek.Name = "chkboxWeek";
            this.chkboxWeek.Size = new System.Drawing.Size(95, 17);
            this.chkboxWeek.TabIndex = 10;
            this.chkboxWeek.Text = "Ver dias úteis";
            this.chkboxWeek.UseVisualStyleBackColor = true;
            this.chkboxWeek.CheckStateChanged += new System.EventHandler(this.chkboxWeek_CheckStateChanged);
            // 
            // btnNextDay
            // 
            this.btnNextDay.FlatAppearance.BorderSize = 0;
            this.btnNextDay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNextDay.Image = global::CyroTro.WinForms.Properties.Resources.NextDate;
            this.btnNextDay.Location = new System.Drawing.Point(30, 5);
            this.btnNextDay.Name = "btnNextDay";
            this.btnNextDay.Size = new System.Drawing.Size(26, 22);
            this.btnNextDay.TabIndex = 9;
            this.btnNextDay.Tag = "1";
            this.btnNextDay.UseVisualStyleBackColor = true;
            this.btnNextDay.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnPreviousDay
            // 
            this.btnPreviousDay.FlatAppearance.BorderSize = 0;
            this.btnPreviousDay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPreviousDay.Image = global::CyroTro.WinForms.Properties.Resources.PreviousDate;
            this.btnPreviousDay.Location = new System.Drawing.Point(2, 5);
            this.btnPreviousDay.Name = "btnPreviousDay";
            this.btnPreviousDay.Size = new System.Drawing.Size(26, 22);
            this.btnPreviousDay.TabIndex = 8;
            this.btnPreviousDay.Tag = "1";
            this.btnPreviousDay.UseVisualStyleBackColor = true;
            this.btnPreviousDay.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // lbDateDay
            // 
            this.lbDateDay.AutoSize = true;
            this.lbDateDay.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDateDay.Location = new System.Drawing.Point(70, 5);
            this.lbDateDay.Name = "lbDateDay";
            this.lbDateDay.Size = new System.Drawing.Size(99, 25);
            this.lbDateDay.TabIndex = 7;
            this.lbDateDay.Text = "lbDateDay";
            // 
            // tabWeek
            // 
            this.tabWeek.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.tabWeek.Controls.Add(this.WeekView);
            this.tabWeek.Controls.Add(this.pnlToolBarWeek);
            this.tabWeek.Location = new System.Drawing.Point(4, 22);
            this.tabWeek.Name = "tabWeek";
            this.tabWeek.Padding = new System.Windows.Forms.Padding(3);
            this.tabWeek.Size = new System.Drawing.Size(562, 310);
            this.tabWeek.TabIndex = 1;
            this.tabWeek.Text = "Semana";
            this.tabWeek.UseVisualStyleBackColor = true;
            // 
            // WeekView
            // 
            this.WeekView.AppointmentEndTimeVisible = true;
            this.WeekView.AutoAppointmentDialog = false;
            this.WeekView.CalendarInfo = this.CalendarInfo;
            this.WeekView.CalendarLook = this.CalendarLook;
            this.WeekView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WeekView.Enabled = false;
            this.WeekView.Location = new System.Drawing.Point(3, 35);
            this.WeekView.Name = "WeekView";
            this.WeekView.OwnerNavigationStyle = Infragistics.Win.UltraWinSchedule.OwnerNavigationStyle.ColumnAppointment;
            this.WeekView.ScrollbarVisible = false;
            this.WeekView.Size = new System.Drawing.Size(556, 272);
            this.WeekView.TabIndex = 6;
            this.WeekView.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            // 
            // pnlToolBarWeek
            // 
            this.pnlToolBarWeek.Controls.Add(this.btnNextWeek);
            this.pnlToolBarWeek.Controls.Add(this.btnPreviousWeek);
            this.pnlToolBarWeek.Controls.Add(this.lbDateWeek);
            this.pnlToolBarWeek.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlToolBarWeek.Location = new System.Drawing.Point(3, 3);
            this.pnlToolBarWeek.Name = "pnlToolBarWeek";
            this.pnlToolBarWeek.Size = new System.Drawing.Size(556, 32);
            this.pnlToolBarWeek.TabIndex = 5;
            // 
            // btnNextWeek
            // 
            this.btnNextWeek.FlatAppearance.BorderSize = 0;
            this.btnNextWeek.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNextWeek.Image = global::CyroTro.WinForms.Properties.Resources.NextDate;
            this.btnNextWeek.Location = new System.Drawing.Point(30, 5);
            this.btnNextWeek.Name = "btnNextWeek";
            this.btnNextWeek.Size = new System.Drawing.Size(26, 22);
            this.btnNextWeek.TabIndex = 7;
            this.btnNextWeek.Tag = "7";
            this.btnNextWeek.UseVisualStyleBackColor = true;
            this.btnNextWeek.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnPreviousWeek
            // 
            this.btnPreviousWeek.FlatAppearance.BorderSize = 0;
            this.btnPreviousWeek.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPreviousWeek.Image = global::CyroTro.WinForms.Properties.Resources.PreviousDate;
            this.btnPreviousWeek.Location = new System.Drawing.Point(2, 5);
            this.btnPreviousWeek.Name = "btnPreviousWeek";
            this.btnPreviousWeek.Size = new System.Drawing.Size(26, 22);
            this.btnPreviousWeek.TabIndex = 6;
            this.btnPreviousWeek.Tag = "7";
            this.btnPreviousWeek.UseVisualStyleBackColor = true;
            this.btnPreviousWeek.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // lbDateWeek
            // 
            this.lbDateWeek.AutoSize = true;
            this.lbDateWeek.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDateWeek.Location = new System.Drawing.Point(70, 5);
            this.lbDateWeek.Name = "lbDateWeek";
            this.lbDateWeek.Size = new System.Drawing.Size(114, 25);
            this.lbDateWeek.TabIndex = 5;
            this.lbDateWeek.Text = "lbDateWeek";
            // 
            // tabMonth
            // 
            this.tabMonth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.tabMonth.Controls.Add(this.MonthView);
            this.tabMonth.Controls.Add(this.panel1);
            this.tabMonth.Location = new System.Drawing.Point(4, 22);
            this.tabMonth.Name = "tabMonth";
            this.tabMonth.Padding = new System.Windows.Forms.Padding(3);
            this.tabMonth.Size = new System.Drawing.Size(562, 310);
            this.tabMonth.TabIndex = 2;
            this.tabMonth.Text = "Mês";
            this.tabMonth.UseVisualStyleBackColor = true;
            // 
            // MonthView
            // 
            this.MonthView.AutoAppointmentDialog = false;
            this.MonthView.CalendarInfo = this.CalendarInfo;
            this.MonthView.CalendarLook = this.CalendarLook;
            this.MonthView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MonthView.Enabled = false;
            this.MonthView.Location = new System.Drawing.Point(3, 35);
            this.MonthView.Name = "MonthView";
            this.MonthView.Size = new System.Drawing.Size(556, 272);
            this.MonthView.TabIndex = 4;
            this.MonthView.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnNextMonth);
            this.panel1.Controls.Add(this.btnPreviousMonth);
            this.panel1.Controls.Add(this.lbDateMonth);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(556, 32);
            this.panel1.TabIndex = 3;
            // 
            // btnNextMonth
            // 
            this.btnNextMonth.FlatAppearance.BorderSize = 0;
            this.btnNextMonth.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNextMonth.Image = global::CyroTro.WinForms.Properties.Resources.NextDate;
            this.btnNextMonth.Location = new System.Drawing.Point(30, 5);
            this.btnNextMonth.Name = "btnNextMonth";
            this.btnNextMonth.Size = new System.Drawing.Size(26, 22);
            this.btnNextMonth.TabIndex = 5;
            this.btnNextMonth.Tag = "30";
            this.btnNextMonth.UseVisualStyleBackColor = true;
            this.btnNextMonth.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnPreviousMonth
            // 
            this.btnPreviousMonth.FlatAppearance.BorderSize = 0;
            this.btnPreviousMonth.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPreviousMonth.Image = global::CyroTro.WinForms.Properties.Resources.PreviousDate;
            this.btnPreviousMonth.Location = new System.Drawing.Point(2, 5);
            this.btnPreviousMonth.Name = "btnPreviousMonth";
            this.btnPreviousMonth.Size = new System.Drawing.Size(26, 22);
            this.btnPreviousMonth.TabIndex = 4;
            this.btnPreviousMonth.Tag = "30";
            this.btnPreviousMonth.UseVisualStyleBackColor = true;
            this.btnPreviousMonth.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // lbDateMonth
            // 
            this.lbDateMonth.AutoSize = true;
            this.lbDateMonth.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDateMonth.Location = new System.Drawing.Point(70, 5);
            this.lbDateMonth.Name = "lbDateMonth";
            this.lbDateMonth.Size = new System.Drawing.Size(123, 25);
            this.lbDateMonth.TabIndex = 3;
            this.lbDateMonth.Text = "lbDateMonth";
            // 
            // SchedulePrintDocument
            // 
            this.SchedulePrintDocument.CalendarInfo = this.CalendarInfo;
            this.SchedulePrintDocument.CalendarLook = this.CalendarLook;
            // 
            // CalendarView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabPages);
            this.Name = "CalendarView";
            this.Size = new System.Drawing.Size(570, 336);
            this.Load += new System.EventHandler(this.CalendarView_Load);
            this.tabPages.ResumeLayout(false);
            this.tabGrid.ResumeLayout(false);
            this.pnlToolBarGrid.ResumeLayout(false);
            this.pnlToolBarGrid.PerformLayout();
            this.tabDay.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DayView)).EndInit();
            this.pnlToolBarDay.ResumeLayout(false);
            this.pnlToolBarDay.PerformLayout();
            this.tabWeek.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.WeekView)).EndInit();
            this.pnlToolBarWeek.ResumeLayout(false);
            this.pnlToolBarWeek.PerformLayout();
            this.tabMonth.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MonthView)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        public Infragistics.Win.UltraWinSchedule.UltraCalendarInfo CalendarInfo;
        public System.Windows.Forms.TabControl tabPages;
        private System.Windows.Forms.Panel pnlToolBarGrid;
        private System.Windows.Forms.Button btnNextGrid;
        private System.Windows.Forms.Button btnPreviousGrid;
        private System.Windows.Forms.Label lbDateGrid;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarLook CalendarLook;
        public System.Windows.Forms.TabPage tabDay;
        private System.Windows.Forms.Panel pnlToolBarDay;
        private System.Windows.Forms.Button btnNextDay;
        private System.Windows.Forms.Button btnPreviousDay;
        private System.Windows.Forms.Label lbDateDay;
        public System.Windows.Forms.TabPage tabWeek;
        public System.Windows.Forms.TabPage tabMonth;
        private System.Windows.Forms.Panel pnlToolBarWeek;
        private System.Windows.Forms.Button btnNextWeek;
        private System.Windows.Forms.Button btnPreviousWeek;
        private System.Windows.Forms.Label lbDateWeek;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnNextMonth;
        private System.Windows.Forms.Button btnPreviousMonth;
        private System.Windows.Forms.Label lbDateMonth;
        private System.Windows.Forms.Panel pnlGrid;
        public System.Windows.Forms.TabPage tabGrid;
        public Infragistics.Win.UltraWinSchedule.UltraDayView DayView;
        public Infragistics.Win.UltraWinSchedule.UltraMonthViewSingle MonthView;
        private System.Windows.Forms.CheckBox chkboxWeek;
        public Infragistics.Win.UltraWinSchedule.UltraWeekView WeekView;
        public Infragistics.Win.UltraWinSchedule.UltraSchedulePrintDocument SchedulePrintDocument;
    }
}
