using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using CyroTro.Designers;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Caixa de seleção ligada pela propriedade Value: marcada grava ValueChecked, desmarcada
	/// grava ValueUnchecked (por exemplo "S"/"N", 1/0 ou True/False).
	/// </summary>
	[Designer(typeof(SOLRITRAExtendedControlDesigner))]
	[Description("SOLRITRACheckBox")]
	public class SOLRITRACheckBox : CheckBox, IRMSControl
	{
		private SOLRITRALinkedLabel _linkedLabel;
		private PropertyLabel _label;
		private bool _formatFromMetaData = true;
		private object _valueChecked = true;
		private object _valueUnchecked = false;
		private object _assignedValue;

		/// <summary>
		/// Disparado quando Value muda (o Binding de "Value" o usa para gravar).
		/// </summary>
		public event EventHandler ValueChanged;

		public SOLRITRACheckBox()
		{
			_linkedLabel = new SOLRITRALinkedLabel(this);
			_label = new PropertyLabel(_linkedLabel);
			new SOLRITRAControlHelper(this, "Value", null, null);
		}

		#region Valor
		[Category("GARMEREL Sistemas")]
		[Bindable(true)]
		[TypeConverter(typeof(StringConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Value
		{
			get { return ToColumnType(Checked ? _valueChecked : _valueUnchecked); }
			set
			{
				_assignedValue = value;
				Checked = ValuesEqual(value, _valueChecked);
			}
		}

		[Category("GARMEREL Sistemas")]
		[TypeConverter(typeof(StringConverter))]
		public object ValueChecked
		{
			get { return _valueChecked; }
			set
			{
				_valueChecked = value;
				// O designer grava Value antes de ValueChecked: o valor já dado é comparado de novo.
				if (_assignedValue != null)
					Checked = ValuesEqual(_assignedValue, _valueChecked);
			}
		}

		[Category("GARMEREL Sistemas")]
		[TypeConverter(typeof(StringConverter))]
		public object ValueUnchecked
		{
			get { return _valueUnchecked; }
			set { _valueUnchecked = value; }
		}

		protected override void OnClick(EventArgs e)
		{
			_assignedValue = null;
			base.OnClick(e);
		}

		protected override void OnCheckedChanged(EventArgs e)
		{
			base.OnCheckedChanged(e);
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Compara pelo texto, sem diferenciar maiúsculas: true casa com "True", 1 com "1".
		/// </summary>
		private static bool ValuesEqual(object value, object expected)
		{
			if (value == null || value == DBNull.Value)
				return false;
			return string.Compare(Convert.ToString(value), Convert.ToString(expected), true) == 0;
		}

		private object ToColumnType(object value)
		{
			DataColumn column = MainColumn;
			if (column == null || value == null || column.DataType.IsInstanceOfType(value))
				return value;
			try
			{
				return Convert.ChangeType(value, column.DataType);
			}
			catch (Exception)
			{
				return value;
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
			get { return GetDataColumn(this, "Value"); }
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
			get { return ControlUtils.GetTextWidth(this, Text) + 24; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DefaultHeight
		{
			get { return 17; }
		}

		/// <summary>
		/// Os valores marcado e desmarcado vêm da lista de valores da coluna ("S;N"); numa coluna
		/// lógica são true e false.
		/// </summary>
		public void UpdateFromMetaData()
		{
			DataColumn column = MainColumn;
			if (column == null)
				return;
			string[] values = Convert.ToString(DataProps.GetProps(column, ColProps.ListValues)).Split(';');
			if (values.Length == 2)
			{
				_valueChecked = values[0];
				_valueUnchecked = values[1];
			}
			else if (column.DataType == typeof(bool))
			{
				_valueChecked = true;
				_valueUnchecked = false;
			}
		}
		#endregion

		/// <summary>
		/// Coluna ligada à propriedade do controle; null sem ligação a uma tabela.
		/// </summary>
		/// <summary>
		/// O binding source do binding da propriedade; null sem binding ou com outra fonte.
		/// </summary>
		internal static SOLRITRABindingSource GetBindingSource(Control control, string property)
		{
			Binding binding = control.DataBindings[property];
			return binding != null ? binding.DataSource as SOLRITRABindingSource : null;
		}

		internal static DataColumn GetDataColumn(Control control, string property)
		{
			Binding binding = control.DataBindings[property];
			if (binding != null)
			{
				DataTable table = SOLRITRABindingUtils.GetDataTable(binding.DataSource, "");
				if (table != null)
					return table.Columns[binding.BindingMemberInfo.BindingField];
			}
			return null;
		}
	}
}
