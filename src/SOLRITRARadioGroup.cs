/*
 * GroupBox that builds one RadioButton per entry of Items and lays them out in Columns columns. It
 * keeps Value in step with the checked button. Changing Items or Values rebuilds the buttons.
 * Setting Value checks the button whose value has the same text, ignoring case. Checking a button
 * sets Value, converted to the bound column's type when there is one. UpdateFromMetaData can
 * refill both lists from the bound column.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CyroTro.Designers;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Grupo de opções: um botão por item de Items, dispostos em Columns colunas; Value é o
	/// valor (Values) do item escolhido, ou o próprio texto quando Values está vazia.
	/// </summary>
	[Designer(typeof(SOLRITRAExtendedControlDesigner))]
	[Description("SOLRITRARadioGroup")]
	public class SOLRITRARadioGroup : GroupBox, IRMSControl
	{
		private SOLRITRALinkedLabel _linkedLabel;
		private PropertyLabel _label;
		private SOLRITRAObjectList _items;
		private SOLRITRAObjectList _values;
		private int _columns = 1;
		private bool _formatFromMetaData = true;
		private object _value = DBNull.Value;
		/// <summary>
		/// True while CheckButtons sets Checked, so ButtonCheckedChanged ignores those changes and
		/// does not write Value back.
		/// </summary>
		private bool _updating = false;

		public event EventHandler ValueChanged;

		public SOLRITRARadioGroup()
		{
			_linkedLabel = new SOLRITRALinkedLabel(this);
			_label = new PropertyLabel(_linkedLabel);
			new SOLRITRAControlHelper(this, "Value", null, null);
		}

		#region Propriedades
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Data")]
		public SOLRITRAObjectList Items
		{
			get
			{
				if (_items == null)
				{
					_items = new SOLRITRAObjectList();
					_items.ListChanged += new EventHandler(ListChanged);
				}
				return _items;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Data")]
		public SOLRITRAObjectList Values
		{
			get
			{
				if (_values == null)
				{
					_values = new SOLRITRAObjectList();
					_values.ListChanged += new EventHandler(ListChanged);
				}
				return _values;
			}
		}

		[DefaultValue(1)]
		public int Columns
		{
			get { return _columns; }
			set
			{
				// Values below 1 are raised to 1, which keeps the divisions in ArrangeButtons and
				// DefaultHeight away from zero.
				_columns = value < 1 ? 1 : value;
				ArrangeButtons();
			}
		}

		/// <summary>
		/// Valor do item escolhido; DBNull quando nenhum está marcado.
		/// </summary>
		[Bindable(true)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Value
		{
			get { return _value; }
			set
			{
				object newValue = value == null ? DBNull.Value : value;
				// Skips the update only when both the text and the runtime type match. For
				// example, "1" assigned over an int 1 still changes Value and raises ValueChanged.
				if (Equals(Convert.ToString(newValue), Convert.ToString(_value)) && newValue.GetType() == _value.GetType())
					return;
				_value = newValue;
				CheckButtons();
				if (ValueChanged != null)
					ValueChanged(this, EventArgs.Empty);
			}
		}
		#endregion

		#region Botões
		private object GetItemValue(int index)
		{
			// With Values empty, the item text itself is the value. Otherwise the value comes from
			// the same index, or is null when Values is shorter than Items.
			if (Values.Count == 0)
				return Items[index];
			return index < Values.Count ? Values[index] : null;
		}

		private void ListChanged(object sender, EventArgs e)
		{
			SuspendLayout();
			try
			{
				Controls.Clear();
				for (int i = 0; i < Items.Count; i++)
				{
					RadioButton button = new RadioButton();
					button.Text = Convert.ToString(Items[i]);
					button.Tag = i;
					button.AutoSize = true;
					button.CheckedChanged += new EventHandler(ButtonCheckedChanged);
					Controls.Add(button);
				}
				ArrangeButtons();
				CheckButtons();
			}
			finally
			{
				ResumeLayout();
			}
		}

		private void ArrangeButtons()
		{
			int rows = (Controls.Count + _columns - 1) / _columns;
			int width = (ClientSize.Width - 12) / _columns;
			// Fills the grid row by row. With 3 columns and a client width of 312, width is 100,
			// so index 4 lands at (106, 40).
			for (int i = 0; i < Controls.Count; i++)
				Controls[i].Location = new Point(6 + (i % _columns) * width, 18 + (i / _columns) * 22);
		}

		/// <summary>
		/// Marca o botão do item cujo valor é Value (comparado pelo texto).
		/// </summary>
		private void CheckButtons()
		{
			_updating = true;
			try
			{
				// Convert.ToString(DBNull.Value) is empty, so the DBNull test keeps an item with
				// empty text from matching an unset Value.
				foreach (RadioButton button in Controls)
					button.Checked = string.Compare(Convert.ToString(GetItemValue((int)button.Tag)), Convert.ToString(_value), true) == 0 && _value != DBNull.Value;
			}
			finally
			{
				_updating = false;
			}
		}

		private void ButtonCheckedChanged(object sender, EventArgs e)
		{
			RadioButton button = (RadioButton)sender;
			// Only the button that turns on reacts; the one turning off also raises CheckedChanged
			// and is ignored.
			if (!_updating && button.Checked)
			{
				object value = GetItemValue((int)button.Tag);
				DataColumn column = MainColumn;
				// Converts the item value to the bound column's type, e.g. the text "2" to Int32
				// 2. Convert.ChangeType throws when the text cannot be converted.
				if (column != null && value != null && !column.DataType.IsInstanceOfType(value))
					value = Convert.ChangeType(value, column.DataType);
				Value = value;
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			ArrangeButtons();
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
			get { return ControlUtils.GetListWidth(this, Items) * _columns + 30; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DefaultHeight
		{
			// 26 pixels for the frame plus 22 per row. For example, 5 items in 2 columns make 3
			// rows, giving 26 + 66 = 92.
			get { return 26 + ((Items.Count + _columns - 1) / _columns) * 22; }
		}

		/// <summary>
		/// Os itens e valores vêm da lista da coluna (ListItems, ListValues).
		/// </summary>
		public void UpdateFromMetaData()
		{
			// Loads only when a column is bound and its ListItems property is not empty. Otherwise
			// the existing Items and Values are kept.
			if (MainColumn != null && !string.IsNullOrEmpty(Convert.ToString(DataProps.GetProps(MainColumn, ColProps.ListItems))))
				SOLRITRAObjectList.LoadListFromSchema(MainColumn, Items, Values, true);
		}
		#endregion
	}
}
