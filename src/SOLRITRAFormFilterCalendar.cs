/*
 * A borderless pop-up that sets its filter control's value, either to the date picked in the
 * calendar or to a relative-date token from one of six labels. It closes after a choice, on Escape
 * (KeyPreview lets the form see the key), on Cancel or when it loses activation. On close it gives
 * focus back to the filter control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Summary description for SOLRITRAFormFilterCalendar.
	/// </summary>
	public class SOLRITRAFormFilterCalendar : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panelMain;
		public MonthCalendar Calendar;
		private System.Windows.Forms.Panel panelSeparator;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label labelAno;
		private System.Windows.Forms.Label labelMes;
		private System.Windows.Forms.Label labelSemana;
		private System.Windows.Forms.Label labelAmanha;
		private System.Windows.Forms.Label labelHoje;
		private System.Windows.Forms.Label labelOntem;
		private Label label1;
		private Label labelCancelar;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private SOLRITRAFilterControl FilterControl = null;

		public SOLRITRAFormFilterCalendar(SOLRITRAFilterControl filterControl)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			FilterControl = filterControl;
		}

		/// <summary>
		/// The getter reads only labelHoje, and the setter switches all six relative-date labels
		/// together.
		/// </summary>
		public bool EnableVars
		{
			get
			{
				return labelHoje.Enabled;
			}
			set
			{
				labelHoje.Enabled = value;
				labelAmanha.Enabled = value;
				labelOntem.Enabled = value;
				labelSemana.Enabled = value;
				labelMes.Enabled = value;
				labelAno.Enabled = value;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormFilterCalendar));
      this.panelMain = new System.Windows.Forms.Panel();
      this.labelCancelar = new System.Windows.Forms.Label();
      this.Calendar = new System.Windows.Forms.MonthCalendar();
      this.panelSeparator = new System.Windows.Forms.Panel();
      this.panel1 = new System.Windows.Forms.Panel();
      this.label1 = new System.Windows.Forms.Label();
      this.labelAno = new System.Windows.Forms.Label();
      this.labelMes = new System.Windows.Forms.Label();
      this.labelSemana = new System.Windows.Forms.Label();
      this.labelAmanha = new System.Windows.Forms.Label();
      this.labelHoje = new System.Windows.Forms.Label();
      this.labelOntem = new System.Windows.Forms.Label();
      this.panelMain.SuspendLayout();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelMain
      // 
      this.panelMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panelMain.Controls.Add(this.labelCancelar);
      this.panelMain.Controls.Add(this.Calendar);
      this.panelMain.Controls.Add(this.panelSeparator);
      this.panelMain.Controls.Add(this.panel1);
      resources.ApplyResources(this.panelMain, "panelMain");
      this.panelMain.Name = "panelMain";
      // 
      // labelCancelar
      // 
      this.labelCancelar.BackColor = System.Drawing.SystemColors.Window;
      this.labelCancelar.Cursor = System.Windows.Forms.Cursors.Hand;
      resources.ApplyResources(this.labelCancelar, "labelCancelar");
      this.labelCancelar.ForeColor = System.Drawing.Color.Red;
      this.labelCancelar.Name = "labelCancelar";
      this.labelCancelar.Click += new System.EventHandler(this.labelCancelar_Click);
      // 
      // Calendar
      // 
      this.Calendar.Cursor = System.Windows.Forms.Cursors.Hand;
      resources.ApplyResources(this.Calendar, "Calendar");
      this.Calendar.Name = "Calendar";
      this.Calendar.ShowToday = false;
      this.Calendar.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.monthCalendar1_DateSelected);
      // 
      // panelSeparator
      // 
      this.panelSeparator.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      resources.ApplyResources(this.panelSeparator, "panelSeparator");
      this.panelSeparator.Name = "panelSeparator";
      // 
      // panel1
      // 
      this.panel1.BackColor = System.Drawing.SystemColors.Window;
      this.panel1.Controls.Add(this.label1);
      this.panel1.Controls.Add(this.labelAno);
      this.panel1.Controls.Add(this.labelMes);
      this.panel1.Controls.Add(this.labelSemana);
      this.panel1.Controls.Add(this.labelAmanha);
      this.panel1.Controls.Add(this.labelHoje);
      this.panel1.Controls.Add(this.labelOntem);
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Name = "panel1";
      // 
      // label1
      // 
      this.label1.BackColor = System.Drawing.SystemColors.ActiveCaption;
      resources.ApplyResources(this.label1, "label1");
      this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
      this.label1.Name = "label1";
      // 
      // labelAno
      // 
      this.labelAno.Cursor = System.Windows.Forms.Cursors.Hand;
      resources.ApplyResources(this.labelAno, "labelAno");
      this.labelAno.Name = "labelAno";
      this.labelAno.Tag = "5";
      this.labelAno.Click += new System.EventHandler(this.labelDinamicClick);
      // 
      // labelMes
      // 
      this.labelMes.Cursor = System.Windows.Forms.Cursors.Hand;
      resources.ApplyResources(this.labelMes, "labelMes");
      this.labelMes.Name = "labelMes";
      this.labelMes.Tag = "4";
      this.labelMes.Click += new System.EventHandler(this.labelDinamicClick);
      // 
      // labelSemana
      // 
      this.labelSemana.Cursor = System.Windows.Forms.Cursors.Hand;
      resources.ApplyResources(this.labelSemana, "labelSemana");
      this.labelSemana.Name = "labelSemana";
      this.labelSemana.Tag = "3";
      this.labelSemana.Click += new System.EventHandler(this.labelDinamicClick);
      // 
      // labelAmanha
      // 
      this.labelAmanha.Cursor = System.Windows.Forms.Cursors.Hand;
      resources.ApplyResources(this.labelAmanha, "labelAmanha");
      this.labelAmanha.Name = "labelAmanha";
      this.labelAmanha.Tag = "2";
      this.labelAmanha.Click += new System.EventHandler(this.labelDinamicClick);
      // 
      // labelHoje
      // 
      this.labelHoje.Cursor = System.Windows.Forms.Cursors.Hand;
      resources.ApplyResources(this.labelHoje, "labelHoje");
      this.labelHoje.Name = "labelHoje";
      this.labelHoje.Tag = "1";
      this.labelHoje.Click += new System.EventHandler(this.labelDinamicClick);
      // 
      // labelOntem
      // 
      this.labelOntem.Cursor = System.Windows.Forms.Cursors.Hand;
      resources.ApplyResources(this.labelOntem, "labelOntem");
      this.labelOntem.Name = "labelOntem";
      this.labelOntem.Tag = "0";
      this.labelOntem.Click += new System.EventHandler(this.labelDinamicClick);
      // 
      // SOLRITRAFormFilterCalendar
      // 
      this.BackColor = System.Drawing.SystemColors.Window;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.panelMain);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.KeyPreview = true;
      this.Name = "SOLRITRAFormFilterCalendar";
      this.ShowInTaskbar = false;
      this.Deactivate += new System.EventHandler(this.FormFilterCalendar_Deactivate);
      this.Load += new System.EventHandler(this.SOLRITRAFormFilterCalendar_Load);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SOLRITRAFormFilterCalendar_FormClosed);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormFilterCalendar_KeyDown);
      this.panelMain.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);

		}
		#endregion

		private void FormFilterCalendar_Deactivate(object sender, System.EventArgs e)
		{
			Close();
		}

		private void FormFilterCalendar_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
				Close();
		}

		private void labelDinamicClick(object sender, System.EventArgs e)
		{
			if (FilterControl != null)
			{
				// Each label's Tag string picks its token. For example, labelOntem's "0" converts
				// to 0 and sets "$Hoje - 1", and labelAno's "5" gives "$NoAno". Another value sets
				// nothing, but the form still closes.
				switch (Convert.ToInt16((sender as Label).Tag))
				{
					case 0:
						FilterControl.Value = "$Hoje - 1";
						break;
					case 1:
						FilterControl.Value = "$Hoje";
						break;
					case 2:
						FilterControl.Value = "$Hoje + 1";
						break;
					case 3:
						FilterControl.Value = "$NaSemana";
						break;
					case 4:
						FilterControl.Value = "$NoMes";
						break;
					case 5:
						FilterControl.Value = "$NoAno";
						break;
				}
			}
			Close();
		}

		private void monthCalendar1_DateSelected(object sender, System.Windows.Forms.DateRangeEventArgs e)
		{
			// Only the start of the selected range is used, and it is stored as a DateTime rather
			// than a token.
			FilterControl.Value = e.Start;
			Close();
		}

		private void labelCancelar_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void SOLRITRAFormFilterCalendar_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Runs after every Close path above, so focus always returns to the filter's control.
			FilterControl.Control.Focus();
		}

		private void SOLRITRAFormFilterCalendar_Load(object sender, EventArgs e)
		{
			// For example, widths of 100, 2 and 180 give a form 284 pixels wide, as tall as the
			// calendar.
			this.Size = new Size(panel1.Width + panelSeparator.Width + Calendar.Width + 2, Calendar.Height);
		}
	}
}
