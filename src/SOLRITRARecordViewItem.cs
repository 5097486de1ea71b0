using System;
using System.Data;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Item simples do SOLRITRARecordView: o editor vem do Type (texto, número, data, hora, data e
	/// hora, memo ou caixa de seleção) e é ligado ao campo Name do BindingSource da vista.
	/// </summary>
	public class SOLRITRARecordViewItem : SOLRITRARecordViewItemBase
	{
		#region SOLRITRARecordViewItemBase Members
		protected override Control OnGetControl()
		{
			Control result;
			switch (Type)
			{
				case SOLRITRARecordViewItemType.Date:
					result = new SOLRITRADateTimePicker();
					break;
				case SOLRITRARecordViewItemType.DateTime:
					SOLRITRAMaskedTextBox dateTime = new SOLRITRAMaskedTextBox();
					dateTime.Mask = SOLRITRACulture.GetSysDateMask() + " 00" + SOLRITRACulture.GetSysTimeSeparator() + "00";
					dateTime.ValidatingType = typeof(DateTime);
					result = dateTime;
					break;
				case SOLRITRARecordViewItemType.Time:
					SOLRITRATimeTextBox time = new SOLRITRATimeTextBox();
					time.TimeType = SOLRITRATimeTextBox.TypeTime.TimeOfDay;
					result = time;
					break;
				case SOLRITRARecordViewItemType.CheckBox:
					result = new SOLRITRACheckBox();
					break;
				case SOLRITRARecordViewItemType.Memo:
					SOLRITRATextBox memo = new SOLRITRATextBox();
					memo.Multiline = true;
					memo.ScrollBars = ScrollBars.Vertical;
					memo.Height = 60;
					result = memo;
					break;
				default:
					SOLRITRATextBox text = new SOLRITRATextBox();
					if (Type == SOLRITRARecordViewItemType.Integer || Type == SOLRITRARecordViewItemType.Float)
						text.TextAlign = HorizontalAlignment.Right;
					result = text;
					break;
			}
			if (Size > 0 && result is TextBoxBase && !(result is MaskedTextBox))
				((TextBoxBase)result).MaxLength = Size;
			// The change is reported once the user leaves the editor, as the combo item does.
			result.Validated += EditorValidated;
			return result;
		}

		private void EditorValidated(object sender, EventArgs e)
		{
			DoValueChanged();
		}

		/// <summary>
		/// Propriedade ligada ao campo: Value na data e na caixa de seleção, Text nos demais.
		/// </summary>
		private static string GetBindingProperty(Control control)
		{
			return control is SOLRITRADateTimePicker || control is SOLRITRACheckBox ? "Value" : "Text";
		}

		protected override void OnUpdateBinding(Control control, SOLRITRABindingSource bindingSource)
		{
			control.DataBindings.Clear();
			if (bindingSource != null)
				control.DataBindings.Add(GetBindingProperty(control), bindingSource, Name, true, DataSourceUpdateMode.OnValidation, DBNull.Value);
		}

		/// <summary>
		/// O valor do editor no tipo do item; DBNull quando vazio.
		/// </summary>
		public override object GetValue()
		{
			Control control = GetControl();
			if (control is SOLRITRACheckBox)
				return ((SOLRITRACheckBox)control).Checked;
			if (control is SOLRITRADateTimePicker)
				return ((SOLRITRADateTimePicker)control).Value;
			string text = control is SOLRITRAMaskedTextBox && ((SOLRITRAMaskedTextBox)control).IsNull ? "" : control.Text;
			if (string.IsNullOrEmpty(text.Trim()))
				return DBNull.Value;
			switch (Type)
			{
				case SOLRITRARecordViewItemType.Integer:
					return Convert.ToInt32(text);
				case SOLRITRARecordViewItemType.Float:
					return Convert.ToDecimal(text);
				case SOLRITRARecordViewItemType.DateTime:
					return Convert.ToDateTime(text);
				default:
					return text;
			}
		}

		public override void SetValue(object Value)
		{
			Control control = GetControl();
			if (control is SOLRITRACheckBox)
				((SOLRITRACheckBox)control).Checked = Value != null && Value != DBNull.Value && Convert.ToBoolean(Value);
			else if (control is SOLRITRADateTimePicker)
				((SOLRITRADateTimePicker)control).Value = Value;
			else if (Value is DateTime && Type == SOLRITRARecordViewItemType.DateTime)
				control.Text = ((DateTime)Value).ToString(SOLRITRACulture.GetSysDateTimeFormat());
			else
				control.Text = Value == null || Value == DBNull.Value ? "" : Convert.ToString(Value);
			// O valor vai logo ao registro: sob o Mono, uma mudança no registro mestre (um lookup
			// que preenche seus campos) relê os editores antes de validados, e o valor só mostrado
			// no editor se perdia (o .NET grava os editores antes de reler).
			foreach (Binding binding in control.DataBindings)
				binding.WriteValue();
		}
		#endregion
	}
}
