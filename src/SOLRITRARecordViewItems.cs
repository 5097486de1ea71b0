/*
 * Supplies the item types a record view lists and the collection that holds them. The lookup item
 * builds a lookup control that stores its KeyField and shows its DisplayField. The combo item maps
 * displayed texts to stored values through two parallel lists. Each item creates its control,
 * binds it to the view's source, and reports edits through DoValueChanged. The collection sets
 * View to the owning view for each added or inserted item and clears it on removal.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Text;
using CyroTro.Utils;

namespace CyroTro.WinForms
{
    public class SOLRITRARecordViewLookupItem : SOLRITRARecordViewItemBase
    {

        public SOLRITRARecordViewLookupItem()
        {
            base.Type = SOLRITRARecordViewItemType.Lookup;
            ExecutePost = false;
        }

        private string _lookupAction = "";

        public string LookupAction
        {
            get { return _lookupAction; }
            set { _lookupAction = value; }
        }

        private string _keyField = "";

        public string KeyField
        {
            get { return _keyField; }
            set { _keyField = value; }
        }

        private string _displayField = "";

        public string DisplayField
        {
            get { return _displayField; }
            set { _displayField = value; }
        }

        private string _filter = "";

        public string Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }


        /// <summary>
        /// Constant key-value pairs passed to the lookup control. The list is created empty on
        /// first read, so callers can Add without a null check.
        /// </summary>
        private SOLRITRAStringList _lookupKeyConst = null;

        public SOLRITRAStringList LookupKeyConst
        {
            get 
            {
                if (_lookupKeyConst == null)
                    _lookupKeyConst = new SOLRITRAStringList();
                return _lookupKeyConst; 
            }
            set { _lookupKeyConst = value; }
        }

        private object _ownerData = null;

        public object OwnerData
        {
            get { return _ownerData; }
            set { _ownerData = value; }
        }

        #region SOLRITRARecordViewItemBase Members

        /// <summary>
        /// The type is fixed: the getter reports Lookup and the setter ignores the value it is
        /// given.
        /// </summary>
        public override SOLRITRARecordViewItemType Type
        {
            get
            {
                return SOLRITRARecordViewItemType.Lookup;
            }
            set
            {
                base.Type = SOLRITRARecordViewItemType.Lookup;
            }
        }

        /// <summary>
        /// The item's Name is the bound column that receives the key, and KeyField is the matching
        /// field in the lookup result. The result fields join KeyField and DisplayField with a
        /// semicolon; for CODCLIENTE and DESCRICAO that gives CODCLIENTE;DESCRICAO.
        /// </summary>
        protected override Control OnGetControl()
        {
            SOLRITRALookup result = new SOLRITRALookup();
            result.Action = LookupAction;
            result.KeyFields = Name;
            result.LookupKeyFields = KeyField;
            result.LookupResultFields = String.Format("{0};{1}", KeyField, DisplayField);
            result.LookupField = DisplayField;
            result.Filter = this.Filter;
            result.LookupKeyConst = LookupKeyConst;
            result.OwnerData = OwnerData;
            result.AfterLookup += lookup_AfterLookup;
            return result;
        }


        /// <summary>
        /// A completed lookup counts as a value change for the view.
        /// </summary>
        void lookup_AfterLookup(object sender, EventArgs e)
        {
            DoValueChanged();
        }


        protected override void OnUpdateBinding(Control control, SOLRITRABindingSource bindingSource)
        {
            ((SOLRITRALookup)control).BindingSource = bindingSource;
        }

        /// <summary>
        /// Returns the KeyField value from the lookup result, not the displayed text.
        /// </summary>
        public override object GetValue()
        {
            Control control = GetControl();
            return ((SOLRITRALookup)control).GetLookupResultData(KeyField);
        }

        /// <summary>
        /// Null is turned into DBNull before it reaches the lookup control.
        /// </summary>
        public override void SetValue(object Value)
        {
            Control control = GetControl();
            if (Value != null)
                ((SOLRITRALookup)control).SetLookupValues(Value);
            else
                ((SOLRITRALookup)control).SetLookupValues(DBNull.Value);
        }

        #endregion
    }

    public class SOLRITRARecordViewComboItem : SOLRITRARecordViewItemBase
    {
        public SOLRITRARecordViewComboItem()
        {
            base.Type = SOLRITRARecordViewItemType.ComboBox;
        }

        /// <summary>
        /// Display texts; Values holds the stored value for the text at the same index.
        /// </summary>
        private SOLRITRAObjectList _items = null;

        public SOLRITRAObjectList Items
        {
            get 
            {
                if (_items == null)
                    _items = new SOLRITRAObjectList();
                return _items; 
            }
        }
        
        private SOLRITRAObjectList _values;
        public SOLRITRAObjectList Values
        {
            get 
            {
                if (_values == null) _values = new SOLRITRAObjectList();
                return _values; 
            }
        }

        private ComboBoxStyle _style = ComboBoxStyle.DropDown;

        public ComboBoxStyle Style
        {
            get { return _style; }
            set { _style = value; }
        }

        #region SOLRITRARecordViewItemBase Members

        public override SOLRITRARecordViewItemType Type
        {
            get
            {
                return SOLRITRARecordViewItemType.ComboBox;
            }
            set
            {
                base.Type = SOLRITRARecordViewItemType.ComboBox;
            }
        }

        protected override Control OnGetControl()
        {
            SOLRITRAComboBox result = new SOLRITRAComboBox();
            result.DropDownStyle = Style;
            result.Items.AddRange(Items);
            result.Values.AddRange(Values);
            // The change is reported on Validated, so the view hears of it once the editor
            // validates, not on each keystroke.
            result.Validated += combo_ValueChanged;
            return result;
        }

        void combo_ValueChanged(object sender, EventArgs e)
        {
            DoValueChanged();
        }

        /// <summary>
        /// Existing bindings are cleared first, because adding a second SelectedValue binding would
        /// throw. A null source leaves the combo unbound.
        /// </summary>
        protected override void OnUpdateBinding(Control control, SOLRITRABindingSource bindingSource)
        {
            control.DataBindings.Clear();
            if (bindingSource != null)
                control.DataBindings.Add("SelectedValue", bindingSource, Name);
        }

        /// <summary>
        /// Maps the shown text back to a value. Empty text gives DBNull. With Values, the text's
        /// index in Items selects the value, and text not found in Items gives DBNull; without
        /// Values the text itself is returned. Example: Items Yes, No with Values 1, 0 and text No
        /// give index 1 and value 0.
        /// </summary>
        public override object GetValue()
        {
            Control control = GetControl();
            string s = ((SOLRITRAComboBox)control).Text;
            if (!String.IsNullOrEmpty(s))
            {
                if (((SOLRITRAComboBox)control).Values.Count > 0)
                {
                    int p = ((SOLRITRAComboBox)control).Items.IndexOf(s);
                    if (p >= 0)
                        return ((SOLRITRAComboBox)control).Values[p];
                    else
                        return DBNull.Value;
                }
                else
                    return s;
            }
            else
                return DBNull.Value;
        }

        /// <summary>
        /// With Values, the value is selected directly and null becomes DBNull; without them the
        /// value's string form becomes the text, and null gives an empty string.
        /// </summary>
        public override void SetValue(object Value)
        {
            Control control = GetControl();
            if (((SOLRITRAComboBox)control).Values.Count > 0)
                ((SOLRITRAComboBox)control).SelectedValue = (Value != null) ? Value : DBNull.Value;
            else
                ((SOLRITRAComboBox)control).Text = Convert.ToString(Value);
        }

        #endregion
    }

    /// <summary>
    /// Typed list of view items whose owning view is fixed at construction.
    /// </summary>
    public class SOLRITRARecordViewItems : CollectionBase
    {
        private SOLRITRARecordView _view = null;

        public SOLRITRARecordViewItems(SOLRITRARecordView view)
        {
            _view = view;
        }

        public SOLRITRARecordViewItemBase this[int index]
        {
            get { return ((SOLRITRARecordViewItemBase)List[index]); }
            set { List[index] = value; }
        }

        public void Add(SOLRITRARecordViewItemBase value)
        {
            value.View = _view;
            List.Add(value);
        }

        public int IndexOf(SOLRITRARecordViewItemBase value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, SOLRITRARecordViewItemBase value)
        {
            value.View = _view;
            List.Insert(index, value);
        }

        public void Remove(SOLRITRARecordViewItemBase value)
        {
            value.View = null;
            List.Remove(value);
        }

        public bool Contains(SOLRITRARecordViewItemBase value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// The item keeps its View because it stays in this list. Index counts positions after the
        /// removal: with A, B, C, Move(A, 2) gives B, C, A.
        /// </summary>
        public void Move(SOLRITRARecordViewItemBase value, int Index)
        {
            List.Remove(value);
            List.Insert(Index, value);
        }

        /// <summary>
        /// Hides CollectionBase.Clear so every item is detached from the view before the list is
        /// emptied.
        /// </summary>
        public new void Clear()
        {
            foreach (SOLRITRARecordViewItemBase item in List)
                item.View = null;
            base.Clear();
        }
    }
}
