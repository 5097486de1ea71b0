/*
 * Exposes the checked items of a labeled checked list as one bindable Value, encoded by
 * CheckListType. Reading Value walks every item and builds a sum or a string. Writing Value
 * decodes that form back onto the items while _settingValue mutes per-item notices, then raises
 * ValueChanged once. A click on an item posts ValueChanged through the message queue, so listeners
 * read the state after the change.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using CyroTro.Designers;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Lista de marcação com rótulo; ligada pela propriedade Value, que representa os itens
	/// marcados conforme CheckListType: Decimal (soma de 2^índice), Binary ("1010"), Asterisk
	/// ("* *") ou Ordinal (posições a partir de 1, "1;3").
	/// </summary>
	[Designer(typeof(SOLRITRAExtendedControlDesigner))]
	[Description("SOLRITRACheckedListBox")]
	public class SOLRITRACheckedListBox : CheckedListBox, IRMSControl
	{
		private SOLRITRALinkedLabel _linkedLabel;
		private PropertyLabel _label;
		private CheckListType _checkListType = CheckListType.Decimal;
		private bool _formatFromMetaData = true;
		/// <summary>
		/// True only while the Value setter runs, so the ItemCheck events it causes do not each
		/// post a ValueChanged.
		/// </summary>
		private bool _settingValue = false;

		public event EventHandler ValueChanged;

		public SOLRITRACheckedListBox()
		{
			_linkedLabel = new SOLRITRALinkedLabel(this);
			_label = new PropertyLabel(_linkedLabel);
			new SOLRITRAControlHelper(this, "Value", null, null);
		}

		[Category("GARMEREL Sistemas")]
		[DefaultValue(CheckListType.Decimal)]
		public CheckListType CheckListType
		{
			get { return _checkListType; }
			set { _checkListType = value; }
		}

		[Bindable(true)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Value
		{
			// With items 0 and 2 of four checked, Decimal gives 1 + 4 = 5, Binary "1010", Asterisk
			// "* * " and Ordinal "1;3".
			get
			{
				StringBuilder text = new StringBuilder();
				long sum = 0;
				for (int i = 0; i < Items.Count; i++)
				{
					bool isChecked = GetItemChecked(i);
					switch (_checkListType)
					{
						case CheckListType.Decimal:
							if (isChecked)
								sum += 1L << i;
							break;
						case CheckListType.Binary:
							text.Append(isChecked ? '1' : '0');
							break;
						case CheckListType.Asterisk:
							text.Append(isChecked ? '*' : ' ');
							break;
						case CheckListType.Ordinal:
							if (isChecked)
								text.Append(text.Length > 0 ? ";" : "").Append(i + 1);
							break;
					}
				}
				if (_checkListType == CheckListType.Decimal)
					return sum;
				return text.ToString();
			}
			set
			{
				_settingValue = true;
				try
				{
					// Null and DBNull become an empty text, which unchecks every item in all four
					// modes.
					string text = value == null || value == DBNull.Value ? "" : Convert.ToString(value);
					long sum = 0;
					if (_checkListType == CheckListType.Decimal && text.Length > 0)
						sum = Convert.ToInt64(value);
					// Wrapping in semicolons makes each ordinal match whole: ";13;" does not
					// contain ";1;", so a stored 13 does not check item 1.
					string ordinals = ";" + text + ";";
					for (int i = 0; i < Items.Count; i++)
					{
						bool isChecked;
						// In Binary and Asterisk modes, positions past the end of the text leave
						// the item unchecked, and any character other than '1' or '*' also means
						// unchecked.
						if (_checkListType == CheckListType.Decimal)
							isChecked = (sum & (1L << i)) != 0;
						else if (_checkListType == CheckListType.Ordinal)
							isChecked = ordinals.Contains(";" + (i + 1) + ";");
						else
							isChecked = i < text.Length && (text[i] == '1' || text[i] == '*');
						SetItemChecked(i, isChecked);
					}
				}
				finally
				{
					_settingValue = false;
				}
				// Raised once here, after the flag is cleared, even when no item changed state.
				DoValueChanged();
			}
		}

		protected override void OnItemCheck(ItemCheckEventArgs ice)
		{
			base.OnItemCheck(ice);
			if (!_settingValue)
				BeginInvokeValueChanged();
		}

		/// <summary>
		/// ItemCheck chega antes de a marcação mudar; o aviso sai depois dela.
		/// </summary>
		private void BeginInvokeValueChanged()
		{
			// Without a window handle nothing is posted, so item checks made before the handle
			// exists raise no ValueChanged.
			if (IsHandleCreated)
				BeginInvoke(new MethodInvoker(DoValueChanged));
		}

		private void DoValueChanged()
		{
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}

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
			get { return ControlUtils.GetListWidth(this, Items) + 24; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DefaultHeight
		{
			// The list is at least three rows tall: with ItemHeight 13 and two items, 13 * 3 + 4 =
			// 43.
			get { return ItemHeight * Math.Max(Items.Count, 3) + 4; }
		}

		/// <summary>
		/// Os itens vêm da lista da coluna (ListItems) quando ela tem uma.
		/// </summary>
		public void UpdateFromMetaData()
		{
			if (MainColumn == null)
				return;
			string list = Convert.ToString(DataProps.GetProps(MainColumn, ColProps.ListItems));
			if (string.IsNullOrEmpty(list))
				return;
			// Value is read before the items are replaced and written back after, so the checks
			// are reapplied by position to the new items.
			object value = Value;
			Items.Clear();
			foreach (string item in list.Split(';'))
				Items.Add(item);
			Value = value;
		}
		#endregion
	}
}
