/*
 * Builds a small panel in code for choosing when a job runs: a checkbox to schedule it, a start
 * date and time, and an optional repetition every N units until an optional end date. Each
 * checkbox change calls UpdateControls, which enables only the controls that fit the current check
 * states, so each field depends on the ones above it. GetPattern reads the controls into a start
 * date and a RecurrencePattern, and SetPattern loads an existing schedule back into them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyroTro.WinForms.Jobs
{
	/// <summary>
	/// Agendamento de um job: se é agendado, a data e hora da execução e a repetição (a cada N
	/// minutos, horas, dias, semanas ou meses, até uma data final opcional).
	/// </summary>
	public class SOLRITRAFrameRecurrence : UserControl
	{
		/// <summary>
		/// This order must match the RecurrenceUnit values, because the combo's SelectedIndex is
		/// cast to and from that enum.
		/// </summary>
		private static readonly string[] UnitNames = { "minuto(s)", "hora(s)", "dia(s)", "semana(s)", "mês(es)" };

		private CheckBox chkScheduled;
		private Label lblStart;
		private DateTimePicker dtpStart;
		private CheckBox chkRepeat;
		private NumericUpDown numInterval;
		private ComboBox cmbUnit;
		private CheckBox chkEnd;
		private DateTimePicker dtpEnd;

		public SOLRITRAFrameRecurrence()
		{
			chkScheduled = new CheckBox();
			chkScheduled.Text = "Agendar a execução do processo";
			chkScheduled.Location = new Point(16, 16);
			chkScheduled.Size = new Size(300, 20);
			chkScheduled.Name = "chkScheduled";
			chkScheduled.CheckedChanged += delegate { UpdateControls(); };

			lblStart = new Label();
			lblStart.Text = "Executar em";
			lblStart.Location = new Point(32, 46);
			lblStart.Size = new Size(90, 20);

			dtpStart = new DateTimePicker();
			dtpStart.Format = DateTimePickerFormat.Custom;
			dtpStart.CustomFormat = "dd/MM/yyyy HH:mm:ss";
			dtpStart.Location = new Point(124, 42);
			dtpStart.Size = new Size(170, 20);
			dtpStart.Name = "dtpStart";
			// The default start is one minute after the moment the control is created.
			dtpStart.Value = DateTime.Now.AddMinutes(1);

			chkRepeat = new CheckBox();
			chkRepeat.Text = "Repetir a cada";
			chkRepeat.Location = new Point(32, 76);
			chkRepeat.Size = new Size(110, 20);
			chkRepeat.Name = "chkRepeat";
			chkRepeat.CheckedChanged += delegate { UpdateControls(); };

			numInterval = new NumericUpDown();
			numInterval.Minimum = 1;
			numInterval.Maximum = 9999;
			numInterval.Location = new Point(144, 75);
			numInterval.Size = new Size(60, 20);
			numInterval.Name = "numInterval";

			cmbUnit = new ComboBox();
			cmbUnit.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbUnit.Items.AddRange(UnitNames);
			// Selects the entry at the position of Dias in the enum, which depends on the items
			// being added just above.
			cmbUnit.SelectedIndex = (int)RecurrenceUnit.Dias;
			cmbUnit.Location = new Point(210, 75);
			cmbUnit.Size = new Size(100, 20);
			cmbUnit.Name = "cmbUnit";

			chkEnd = new CheckBox();
			chkEnd.Text = "Até";
			chkEnd.Location = new Point(48, 106);
			chkEnd.Size = new Size(74, 20);
			chkEnd.Name = "chkEnd";
			chkEnd.CheckedChanged += delegate { UpdateControls(); };

			dtpEnd = new DateTimePicker();
			dtpEnd.Format = DateTimePickerFormat.Custom;
			dtpEnd.CustomFormat = "dd/MM/yyyy HH:mm:ss";
			dtpEnd.Location = new Point(124, 104);
			dtpEnd.Size = new Size(170, 20);
			dtpEnd.Name = "dtpEnd";
			dtpEnd.Value = DateTime.Today.AddMonths(1);

			Controls.AddRange(new Control[] { chkScheduled, lblStart, dtpStart, chkRepeat, numInterval, cmbUnit, chkEnd, dtpEnd });
			Size = new Size(330, 140);
			// Runs once here so the initial state, with nothing checked, shows every dependent
			// control disabled.
			UpdateControls();
		}

		/// <summary>
		/// O usuário escolheu agendar em vez de executar já.
		/// </summary>
		public bool IsScheduled
		{
			get { return chkScheduled.Checked; }
		}

		/// <summary>
		/// A data da execução e a repetição (null quando não repete).
		/// </summary>
		public void GetPattern(out DateTime startDate, out RecurrencePattern pattern)
		{
			startDate = dtpStart.Value;
			// The start date is returned even when scheduling is unchecked. With repeat off the
			// pattern stays null, and an unchecked end gives a null EndDate.
			pattern = null;
			if (chkRepeat.Checked)
				pattern = new RecurrencePattern((RecurrenceUnit)cmbUnit.SelectedIndex, (int)numInterval.Value,
					chkEnd.Checked ? (DateTime?)dtpEnd.Value : null);
		}

		/// <summary>
		/// Mostra o agendamento de um job.
		/// </summary>
		public void SetPattern(DateTime startDate, RecurrencePattern pattern)
		{
			chkScheduled.Checked = true;
			// A value outside the picker's range would throw, so it is skipped and the picker
			// keeps its current value.
			if (startDate >= dtpStart.MinDate && startDate <= dtpStart.MaxDate)
				dtpStart.Value = startDate;
			chkRepeat.Checked = pattern != null;
			if (pattern != null)
			{
				// Caps the interval at the spinner's maximum, because NumericUpDown throws on
				// values out of range. For example, 12000 is shown as 9999.
				numInterval.Value = Math.Min(numInterval.Maximum, pattern.Interval);
				cmbUnit.SelectedIndex = (int)pattern.Unit;
				chkEnd.Checked = pattern.EndDate.HasValue;
				// An end date earlier than the picker's MinDate is not assigned, so the picker
				// keeps its default of one month from creation.
				if (pattern.EndDate.HasValue && pattern.EndDate.Value >= dtpEnd.MinDate)
					dtpEnd.Value = pattern.EndDate.Value;
			}
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			// Returns a fixed size whatever the proposed size is, the same size the constructor
			// sets.
			return new Size(330, 140);
		}

		private void UpdateControls()
		{
			bool scheduled = chkScheduled.Checked;
			lblStart.Enabled = dtpStart.Enabled = chkRepeat.Enabled = scheduled;
			// For example, when scheduled with repeat unchecked, the start date and the repeat box
			// are enabled while interval, unit and end stay disabled.
			numInterval.Enabled = cmbUnit.Enabled = chkEnd.Enabled = scheduled && chkRepeat.Checked;
			dtpEnd.Enabled = scheduled && chkRepeat.Checked && chkEnd.Checked;
		}
	}
}
