/*
 * Builds a date entry from a masked text box and a button that drops down a month calendar, and
 * exposes the date as a bindable Value. The text box's mask decides the format: DateFormat
 * switches to date and time when the mask has ':', and both the Value getter and setter go through
 * it. Every text change, whether typed, set or picked, raises ValueChanged.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using CyroTro.Designers;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Data digitada numa SOLRITRAMaskedTextBox (máscara de data do sistema) ou escolhida no
	/// calendário do botão; ligada pela propriedade Value (DateTime, ou DBNull vazia).
	/// </summary>
	[Designer(typeof(SOLRITRAExtendedControlDesigner))]
	[Description("SOLRITRADateTimePicker")]
	public class SOLRITRADateTimePicker : UserControl, IRMSControl
	{
		private SOLRITRALinkedLabel _linkedLabel;
		private PropertyLabel _label;
		private SOLRITRAMaskedTextBox _textBox;
		private Button _button;
		private bool _formatFromMetaData = true;

		public event EventHandler ValueChanged;

		public SOLRITRADateTimePicker()
		{
			_textBox = new SOLRITRAMaskedTextBox();
			// Turned off so the picker alone sets the inner box's mask, from the system date mask
			// here and from the column in UpdateFromMetaData.
			_textBox.FormatFromMetaData = false;
			_textBox.Dock = DockStyle.Fill;
			_textBox.Mask = SOLRITRACulture.GetSysDateMask();
			_textBox.ValidatingType = typeof(DateTime);
			_textBox.TextChanged += new EventHandler(TextBoxTextChanged);
			_textBox.KeyUp += new KeyEventHandler(TextBoxKeyUp);
			_button = new Button();
			_button.Dock = DockStyle.Right;
			_button.Width = 20;
			_button.Text = "...";
			_button.TabStop = false;
			_button.Click += new EventHandler(ButtonClick);
			// The text box is added first so the right-docked button takes its width before Fill
			// gives the rest to the text box.
			Controls.Add(_textBox);
			Controls.Add(_button);
			Height = _textBox.Height;
			_linkedLabel = new SOLRITRALinkedLabel(this);
			_label = new PropertyLabel(_linkedLabel);
			new SOLRITRAControlHelper(this, "Value", null, null);
		}

		#region Valor
		private string DateFormat
		{
			get { return _textBox.Mask.Contains(":") ? SOLRITRACulture.GetSysDateTimeFormat() : SOLRITRACulture.GetSysDateFormat(); }
		}

		/// <summary>
		/// A data digitada; DBNull quando o campo está vazio ou a data está incompleta.
		/// </summary>
		[Bindable(true)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Value
		{
			get
			{
				DateTime date;
				// A date left half typed fails the exact parse and reads as DBNull rather than
				// raising an error.
				if (!_textBox.IsNull && DateTime.TryParseExact(_textBox.Text, DateFormat, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
					return date;
				return DBNull.Value;
			}
			set
			{
				if (value == null || value == DBNull.Value)
					_textBox.Text = "";
				else
					_textBox.Text = Convert.ToDateTime(value).ToString(DateFormat);
			}
		}

		private void TextBoxTextChanged(object sender, EventArgs e)
		{
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}

		private void TextBoxKeyUp(object sender, KeyEventArgs e)
		{
			// Re-raises the inner box's KeyUp as the picker's own, so handlers attached to the
			// picker see keys typed into it.
			OnKeyUp(e);
		}

		private void ButtonClick(object sender, EventArgs e)
		{
			// A new calendar and drop-down are built on each click, opened on the current date
			// when there is one.
			MonthCalendar calendar = new MonthCalendar();
			calendar.MaxSelectionCount = 1;
			object current = Value;
			if (current is DateTime)
				calendar.SetDate((DateTime)current);
			ToolStripDropDown dropDown = new ToolStripDropDown();
			dropDown.Items.Add(new ToolStripControlHost(calendar));
			calendar.DateSelected += delegate(object s, DateRangeEventArgs args)
			{
				// Only the date part is kept. The setter writes it in DateFormat, and ValueChanged
				// follows from the text change.
				Value = args.Start.Date;
				dropDown.Close();
				_textBox.Focus();
			};
			dropDown.Show(this, new Point(0, Height));
		}

		[DefaultValue(false)]
		public bool ReadOnly
		{
			get { return _textBox.ReadOnly; }
			set
			{
				_textBox.ReadOnly = value;
				// The button is disabled with the text so the calendar cannot change a read-only
				// value.
				_button.Enabled = !value;
			}
		}
		#endregion

		#region IRMSControl
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("GARMEREL Sistemas")]
		public PropertyLabel Label
		{
			get { return _label; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataColumn MainColumn
		{
			get { return SOLRITRACheckBox.GetDataColumn(this, "Value"); }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SOLRITRABindingSource MainBindingSource
		{
			get { return SOLRITRACheckBox.GetBindingSource(this, "Value"); }
		}

		[Category("GARMEREL Sistemas")]
		[DefaultValue(true)]
		public bool FormatFromMetaData
		{
			get { return _formatFromMetaData; }
			set { _formatFromMetaData = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DefaultWidth
		{
			// The width of as many characters as the format has, plus the button and a margin of
			// 8.
			get { return ControlUtils.GetTextWidth(this, DateFormat.Length) + _button.Width + 8; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DefaultHeight
		{
			get { return _textBox.Height; }
		}

		/// <summary>
		/// Um formato com hora ("HH") na coluna passa a máscara para data e hora.
		/// </summary>
		public void UpdateFromMetaData()
		{
			if (MainColumn == null)
				return;
			// The date is read before the mask changes and written back only when the mask really
			// changes, so it is reformatted for the new mask.
			object value = Value;
			string format = DataProps.GetFormat(MainColumn);
			string mask = SOLRITRACulture.GetSysDateMask();
			// Any 'H' in the column format adds a time part to the mask: two digits, the system
			// time separator and two digits.
			if (!string.IsNullOrEmpty(format) && format.Contains("H"))
				mask += " 00" + SOLRITRACulture.GetSysTimeSeparator() + "00";
			if (_textBox.Mask != mask)
			{
				_textBox.Mask = mask;
				Value = value;
			}
		}
		#endregion
	}
}
