/*
 * Runs a tabbed calendar on one shared UltraCalendarInfo: a grid tab that hosts a DataGridView
 * supplied by the caller, plus day, week and month views bound to the same calendar data and look.
 * All navigation goes through the active day. The previous/next buttons and SetDate change it,
 * Load re-reads it, and CalendarInfo_AfterActiveDayChanged then recomputes the selected range, the
 * toolbar labels and CurrrentRange. It also raises OnDateChanged and, when the month window is not
 * yet covered, OnNeedData so the host can supply appointments. The day view refuses in-place
 * edits, a double-click reports the appointment under the cursor, and the tab headers are
 * owner-drawn with gradient fills.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinSchedule;
using System.Drawing;
using System.Globalization;
using System.ComponentModel;

namespace CyroTro.WinForms.Calendar
{
    public partial class SOLRITRACalendarView : UserControl
    {
        /// <summary>
        /// Month window the bound appointments are taken to cover. UpdateRange sets it, and only
        /// while dataLoaded is true. It stays null until the first such update, and the active-day
        /// handler then falls back to the month of the active day.
        /// </summary>
        private DateSpan CurrrentRange { get; set; }
        /// <summary>
        /// Control that SetCustomGrid or Load places inside the grid tab, docked to fill it. It
        /// stays null if the host never sets it.
        /// </summary>
        public DataGridView Grid { get; set; }
        /// <summary>
        /// Write-only: names the data-source member that gives each appointment's start time.
        /// </summary>
        public string DateFieldStart
        {
            set { CalendarInfo.DataBindingsForAppointments.StartDateTimeMember = value; }
        }
        /// <summary>
        /// Write-only: names the data-source member that gives each appointment's end time.
        /// </summary>
        public string DateFieldEnd
        {
            set { CalendarInfo.DataBindingsForAppointments.EndDateTimeMember = value; }
        }
        /// <summary>
        /// Write-only: names the data-source member shown as the appointment subject.
        /// </summary>
        public string CaptionField
        {
            set { CalendarInfo.DataBindingsForAppointments.SubjectMember = value; }
        }
        public object DataSource
        {
            get { return CalendarInfo.DataBindingsForAppointments.DataSource; }
            // Besides binding the value, records whether any data is bound. That flag decides
            // whether later date changes still need OnNeedData.
            set
            {
                dataLoaded = (value != null);
                CalendarInfo.DataBindingsForAppointments.DataSource = value;
            }
        }

        public SOLRITRACalendarView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Docks the grid into the grid tab at once, for use after the control has loaded. Before
        /// loading, assigning Grid alone is enough because Load adds it.
        /// </summary>
        public void SetCustomGrid(DataGridView grid)
        {
            Grid = grid;
            pnlGrid.Controls.Add(Grid);
            Grid.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// The second argument of GetDay asks for the day to be created if it is missing. When
        /// nothing is bound, the handler is also called directly, so the labels, range and data
        /// request follow the new date.
        /// </summary>
        public void SetDate(DateTime day)
        {
            CalendarInfo.ActiveDay = CalendarInfo.GetDay(day, true);
            if (this.DataSource == null) CalendarInfo_AfterActiveDayChanged(this, null);
        }

        /// <summary>
        /// Set only through the DataSource setter. While false, every active-day change asks the
        /// host for data again.
        /// </summary>
        private bool dataLoaded = false;

        /// <summary>
        /// Raised on a double-click over an appointment in the day, week or month view, carrying
        /// that appointment.
        /// </summary>
        public event EventHandler<AppointmentEventArgs> OnClickAppointment;

        /// <summary>
        /// Raised after each active-day change the handler processes, carrying the new active date.
        /// </summary>
        public event EventHandler<DateChengedEventArgs> OnDateChanged;

        /// <summary>
        /// Asks the host for appointments between a start and an end date. A data source the
        /// handler places in the args is bound at once.
        /// </summary>
        public event EventHandler<NeedDataEventArgs> OnNeedData;

        #region TabPages Customization

        /// <summary>
        /// Owner-draws one tab header per call. The selected tab is inset by 1 pixel left and right
        /// and 2 pixels top and bottom before drawing.
        /// </summary>
        private void ToolBar_DrawItem(object sender, DrawItemEventArgs e)
        {
            string caption = tabPages.TabPages[e.Index].Text;

            bool selected = tabPages.SelectedTab == tabPages.TabPages[e.Index];
            Rectangle rect = e.Bounds;

            if (selected)
                rect.Inflate(-1, -2);

            DrawHeader(e.Graphics, rect, caption, selected);

            // After each header, the strip from the right edge of the last tab to the control's
            // right edge is painted with the header background colour, one tab high.
            Rectangle lastTabRect = tabPages.GetTabRect(tabPages.TabPages.Count - 1);

            rect.Location = new Point(lastTabRect.Right + this.Left, this.Top);
            rect.Size = new Size(this.Right - (lastTabRect.Right + this.Left), lastTabRect.Height);

            using (Brush brush = new SolidBrush(Color.FromArgb(213, 228, 242)))
            {
                e.Graphics.FillRectangle(brush, rect);
            }
        }

        #endregion
        #region Calendar Customization

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            MoveCalendar(sender, true);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            MoveCalendar(sender, false);
        }

        /// <summary>
        /// The button's Tag holds the step in days: "1" for the day and grid buttons, "7" for week,
        /// "30" for month. Convert.ToInt32 of a null Tag gives 0, which leaves the day unchanged.
        /// </summary>
        private void MoveCalendar(object sender, bool back)
        {
            Button button = (Button)sender;
            int offset = Convert.ToInt32(button.Tag);

            if (offset == 30)
            {
                // Steps to the same day of the adjacent month, or to its last day when it is
                // shorter, so from 31 March back lands on the last day of February.
                DateTime day = CalendarInfo.ActiveDay.Date;
                offset = Math.Abs((day.AddMonths(back ? -1 : 1) - day).Days);
            }
            else if (offset == 1)
            {
                // On the day tab with the working-days box checked, the view shows a week, so one
                // click moves 7 days.
                offset = (chkboxWeek.Checked && tabPages.SelectedTab == tabDay) ? 7 : offset;
            }
            DateTime date = CalendarInfo.ActiveDay.Date;
            
            DateTime aux = date.AddDays(back ? -offset : offset);

            // Assigning ActiveDay raises AfterActiveDayChanged, which refreshes the range, the
            // labels and the data.
            CalendarInfo.ActiveDay = CalendarInfo.GetDay(aux , true);
        }

        /// <summary>
        /// Runs the active-day handler once with null args, since the handler never reads them.
        /// This fills the labels and selection and sends the first data request before the control
        /// is shown.
        /// </summary>
        private void CalendarView_Load(object sender, EventArgs e)
        {
            CalendarInfo_AfterActiveDayChanged(this,null);
            
            if (Grid != null)
            {
                pnlGrid.Controls.Add(Grid);
                Grid.Dock = DockStyle.Fill;
            }
        }

        private void UpdateLabels()
        {
            // The grid and day labels both show the full date of the active day in the current
            // culture.
            lbDateGrid.Text = lbDateDay.Text = CalendarInfo.ActiveDay.Date.ToLongDateString();

            // The week label names the same seven days the week tab selects.
            DateTime weekStarts = GetFirstDayOfWeek(CalendarInfo.ActiveDay.Date, CalendarInfo.FirstDayOfWeekResolved);
            DateTime weekEnds = weekStarts.AddDays(6);
            // Only the start day number is shown, followed by the end as month and day. For
            // example, an active Wednesday 15 May with Sunday as first day gives 12 and "May 18"
            // under en-US patterns.
            lbDateWeek.Text = string.Format("{0} - {1}", weekStarts.Day, weekEnds.ToString(CultureInfo.CurrentCulture.DateTimeFormat.MonthDayPattern));
            lbDateMonth.Text = CalendarInfo.ActiveDay.Date.ToString(CultureInfo.CurrentCulture.DateTimeFormat.YearMonthPattern);
        }

        /// <summary>
        /// Rebuilds SelectedDateRanges for the current tab from the active day. The grid tab, and
        /// the day tab without the box checked, are left with an empty selection.
        /// </summary>
        private void UpdateRange()
        {
            DateTime date = CalendarInfo.ActiveDay.Date;
            CalendarInfo.SelectedDateRanges.Clear();

            int daysinmonth = CultureInfo.CurrentCulture.Calendar.GetDaysInMonth(date.Year, date.Month);

            DateTime start = new DateTime(date.Year, date.Month, 1);

            if (tabPages.SelectedTab == tabWeek)
            {
                date = GetFirstDayOfWeek(date, CalendarInfo.FirstDayOfWeekResolved);

                CalendarInfo.SelectedDateRanges.Add(date, date.AddDays(6));
            }
            else if (tabPages.SelectedTab == tabMonth)
            {
                // The month tab selects the whole month from its first day and moves the active
                // day to the 1st. That assignment can raise the active-day handler again when the
                // day was not already the 1st.
                CalendarInfo.SelectedDateRanges.Add(start, daysinmonth - 1);
                CalendarInfo.ActiveDay = CalendarInfo.GetDay(start, true);
                MonthView.Refresh();
            }
            else if (tabPages.SelectedTab == tabDay)
            {
                if (chkboxWeek.Checked)
                {
                    // Working days are Monday to Friday no matter which first day the calendar
                    // uses. For example, Thursday 16 May steps back to Monday 13, and 13 to 17 is
                    // selected.
                    date = GetFirstDayOfWeek(date, DayOfWeek.Monday);
                    CalendarInfo.SelectedDateRanges.Add(date, date.AddDays(4));
                }
            }
            // The window always spans the whole month of the active day, whichever tab is shown.
            // For example, 31 in a 31-day month gives the 1st to the 31st.
            if (dataLoaded)
                CurrrentRange = new DateSpan(start, start.AddDays(daysinmonth - 1));
        }

        /// <summary>
        /// Central reaction to every active-day change. Both the month bounds and the previous
        /// window are captured before UpdateRange replaces CurrrentRange, so the check below
        /// compares against the old window.
        /// </summary>
        private void CalendarInfo_AfterActiveDayChanged(object sender, AfterActiveDayChangedEventArgs e)
        {
            DateTime date = CalendarInfo.ActiveDay.Date;

            int daysinmonth = CultureInfo.CurrentCulture.Calendar.GetDaysInMonth(date.Year, date.Month);
            DateTime start = new DateTime(date.Year, date.Month, 1);
            DateTime end = new DateTime(date.Year, date.Month, daysinmonth);

            DateSpan current = CurrrentRange ?? new DateSpan(start, end);

            UpdateRange();
            UpdateLabels();

            if (OnDateChanged != null)
                OnDateChanged(this, new DateChengedEventArgs(CalendarInfo.ActiveDay.Date));

            // The request is skipped when nobody listens, or when data is bound and the old window
            // already contains the new date. For example, moving from 10 March to 2 April with
            // data bound leaves March's window, so April is requested. Without bound data, every
            // change requests again.
            if (OnNeedData == null || current.Contains(CalendarInfo.ActiveDay.Date) && dataLoaded)
                return;

            // When data is bound, CurrrentRange already holds the new month from UpdateRange, so
            // both branches ask for the first to last day of the active month.
            NeedDataEventArgs args = dataLoaded ? new NeedDataEventArgs(CurrrentRange.Start, CurrrentRange.End) : new NeedDataEventArgs(start, end);

            OnNeedData.Invoke(this, args);

            // The returned source is bound directly on the calendar, not through the DataSource
            // property, so dataLoaded keeps its earlier value.
            if (args.DataSource != null)
                CalendarInfo.DataBindingsForAppointments.DataSource = args.DataSource;
        }

        private void tabPages_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only switching to the day tab recomputes the selection here. Other tabs keep the
            // previous selection until the active day next changes.
            if (tabPages.SelectedTab == tabDay) UpdateRange();
        }

        /// <summary>
        /// Toggling between the single day and the Monday-to-Friday span in the day tab.
        /// </summary>
        private void chkboxWeek_CheckStateChanged(object sender, EventArgs e)
        {
            UpdateRange();
        }

        /// <summary>
        /// The day view is display-only: resizing, deleting, moving and editing appointments are
        /// each cancelled in their Before events.
        /// </summary>
        private void DayView_BeforeAppointmentResized(object sender, BeforeAppointmentResizedEventArgs e)
        {
            ((CancelEventArgs)e).Cancel = true;
        }

        private void DayView_BeforeAppointmentsDeleted(object sender, BeforeAppointmentsDeletedEventArgs e)
        {
            ((CancelEventArgs)e).Cancel = true;
        }

        private void DayView_BeforeAppointmentsMoved(object sender, CancelableAppointmentsEventArgs e)
        {
            ((CancelEventArgs)e).Cancel = true;
        }

        private void DayView_BeforeAppointmentEdited(object sender, CancelableAppointmentEventArgs e)
        {
            ((CancelEventArgs)e).Cancel = true;
        }

        /// <summary>
        /// Cursor.Position is in screen coordinates, so it is converted into the client space of
        /// whichever view raised the event before hit-testing. A double-click on empty space raises
        /// nothing.
        /// </summary>
        private void OnDoubleClick(object sender, EventArgs e)
        {
            if (OnClickAppointment == null) return;

            Point pos = Cursor.Position;
            Appointment appointment = null;

            if(sender is UltraDayView)
            {
                pos = DayView.PointToClient(pos);
                appointment = DayView.GetAppointmentFromPoint(pos.X, pos.Y);
            }
            else if (sender is UltraWeekView)
            {
                pos = WeekView.PointToClient(pos);
                appointment = WeekView.GetAppointmentFromPoint(pos.X, pos.Y);
            }
            else if (sender is UltraMonthViewSingle)
            {
                pos = MonthView.PointToClient(pos);
                appointment = MonthView.GetAppointmentFromPoint(pos.X, pos.Y);
            }

            if(appointment != null)
                OnClickAppointment(this, new AppointmentEventArgs(appointment));
        }

        /// <summary>
        /// Walks back one day at a time until the weekday matches. Seven checks cover every
        /// weekday, so at most 6 steps are taken. For example, Wednesday with Monday as first day
        /// steps back 2 days.
        /// </summary>
        private static DateTime GetFirstDayOfWeek(DateTime date, DayOfWeek firstDayOfWeek)
        {
            for (int i = 0; i <= 6; i++)
            {
                if (date.DayOfWeek == firstDayOfWeek)
                {
                    break;
                }
                date = date.AddDays(-1);
            }
            return date;
        }

        #endregion
        #region Header Drawing

        /// <summary>
        /// Draws one tab header. The box comes first, then the two glass halves, then the optional
        /// highlight, and the caption last so it sits on top. The caption is centred without
        /// wrapping, shifted 2 pixels right and 1 down.
        /// </summary>
        public void DrawHeader(Graphics g, Rectangle rect, string caption, bool HighLigth)
        {
            if (g == null) throw new ArgumentNullException("g");

            using (StringFormat sf = new StringFormat())
            {
                sf.Alignment = StringAlignment.Center;
                sf.FormatFlags = StringFormatFlags.NoWrap;
                sf.LineAlignment = StringAlignment.Center;

                using (StringFormat sfLeft = new StringFormat())
                {
                    sfLeft.Alignment = StringAlignment.Near;
                    sfLeft.FormatFlags = StringFormatFlags.NoWrap;
                    sfLeft.LineAlignment = StringAlignment.Center;

                    drawBox(g, rect);
                    // The halves leave a 1-pixel margin and skip the midline drawn by drawBox. For
                    // example, a header 20 high at top 0 gives an upper band at y 1 with height 9
                    // and a lower band at y 11 with height 9.
                    Rectangle uppderRect = new Rectangle(rect.Left + 1, rect.Top + 1, rect.Width - 2, rect.Height / 2 - 1);
                    Rectangle lowerRect = new Rectangle(rect.Left + 1, rect.Top + rect.Height / 2 + 1, rect.Width - 1, rect.Height / 2 - 1);

                    drawTitleGlass(g, uppderRect, lowerRect);

                    if (HighLigth)
                    {
                        drawTitleGlassHilighted(g, rect, uppderRect);
                    }
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

                    rect.Offset(2, 1);
                    using (Font font = new Font("Segoe UI", 8))
                    {
                        g.DrawString(caption, font, SystemBrushes.WindowText, rect, sf);
                    }
                    rect.Offset(-2, -1);
                }
            }
        }

        /// <summary>
        /// Paints two mirrored horizontal gradient bands across the top, an orange line under them,
        /// two diagonal bands below, and an orange border. Each brush is built on a rectangle 1
        /// pixel wider on each side than the area it fills, so the gradient ends fall outside the
        /// fill.
        /// </summary>
        private void drawTitleGlassHilighted(Graphics g, Rectangle rect, Rectangle topPart)
        {
            // Narrows the band to about half the tab width and places it at the left edge. For a
            // 40-wide upper part this gives 22 pixels, so the left and right bands overlap
            // slightly in the middle.
            topPart.Inflate(-topPart.Width / 4 + 1, 1);
            topPart.Offset(rect.Left - topPart.Left + 1, 1);
            topPart.Inflate(1, 0);
            using (Brush brush =
                new System.Drawing.Drawing2D.LinearGradientBrush(
                                topPart,
                                   Color.FromArgb(247, 207, 114),
                                   Color.FromArgb(251, 230, 148),
                                  System.Drawing.Drawing2D.LinearGradientMode.Horizontal)
           )
            {
                topPart.Inflate(-1, 0);
                g.FillRectangle(brush, topPart);
            }
            // Moves the same band flush with the right edge for the mirrored gradient.
            topPart.Offset(rect.Right - topPart.Right, 0);
            topPart.Inflate(1, 0);
            using (Brush brush =
                new System.Drawing.Drawing2D.LinearGradientBrush(
                                topPart,
                                   Color.FromArgb(251, 230, 148),
                                   Color.FromArgb(247, 207, 114),
                                  System.Drawing.Drawing2D.LinearGradientMode.Horizontal)
           )
            {
                topPart.Inflate(-1, 0);
                g.FillRectangle(brush, topPart);
            }

            using (Pen pen = new Pen(Color.FromArgb(128, 240, 154, 30)))
            {
                g.DrawLine(pen, rect.Left, topPart.Bottom - 1, rect.Right, topPart.Bottom - 1);
            }

            // Reuses the band, 2 pixels shorter and moved just below itself, for the diagonal
            // gradients of the lower half.
            topPart.Inflate(0, -1);
            topPart.Offset(0, topPart.Height + 1);
            using (Brush brush =
                new System.Drawing.Drawing2D.LinearGradientBrush(
                    topPart,
                    Color.FromArgb(240, 157, 33),
                    Color.FromArgb(250, 226, 142),
                    System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal)
           )
            {
                g.FillRectangle(brush, topPart);
            }
            topPart.Offset(rect.Left - topPart.Left+1, 0);
            using (Brush brush =
                new System.Drawing.Drawing2D.LinearGradientBrush(
                    topPart,
                    Color.FromArgb(240, 157, 33),
                    Color.FromArgb(250, 226, 142),
                    System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal)
           )
            {
                g.FillRectangle(brush, topPart);
            }
            using (Pen pen = new Pen(Color.FromArgb(238, 147, 17)))
            {
                g.DrawRectangle(pen, rect);
            }
        }

        /// <summary>
        /// Fills the upper half with a lighter vertical gradient and the lower half with a darker
        /// one, giving the unselected glass look.
        /// </summary>
        private void drawTitleGlass(Graphics g, Rectangle topPart, Rectangle lowPart)
        {
            using (Brush brush =
                new System.Drawing.Drawing2D.LinearGradientBrush(
                                topPart,
                                   Color.FromArgb(228, 236, 246),
                                   Color.FromArgb(214, 226, 241),
                                  System.Drawing.Drawing2D.LinearGradientMode.Vertical)
           )
            {
                g.FillRectangle(brush, topPart);
            }

            using (Brush brush =
                new System.Drawing.Drawing2D.LinearGradientBrush(
                                lowPart,
                                   Color.FromArgb(194, 212, 235),
                                   Color.FromArgb(208, 222, 239),
                                  System.Drawing.Drawing2D.LinearGradientMode.Vertical)
           )
            {
                g.FillRectangle(brush, lowPart);
            }
        }

        /// <summary>
        /// Clears the header with the control's BackColor, then draws the midline and the blue
        /// border over it.
        /// </summary>
        private void drawBox(Graphics g, Rectangle rect)
        {
            using (SolidBrush brush = new SolidBrush(BackColor)) g.FillRectangle(brush, rect);

            using (Pen pen = new Pen(Color.FromArgb(205, 219, 238)))
            {
                g.DrawLine(pen, rect.Left, rect.Top + rect.Height / 2, rect.Right, rect.Top + rect.Height / 2);
            }
            using (Pen pen = new Pen(Color.FromArgb(141, 174, 217)))
            {
                g.DrawRectangle(pen, rect);
            }
        }

        #endregion
    }
}
