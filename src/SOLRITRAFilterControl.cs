/*
 * Builds the editor that captures one filter parameter, choosing among a text box, a fixed list, a
 * date box, a lookup box and two IN-list editors. The choice depends on the operator, the column's
 * filter definition and the column type. The abstract base exposes Value, Description, Visible and
 * Control only through four hooks. The static factory picks the subclass and then sets
 * AllowExpression. Each subclass builds its inner control in its constructor and configures it
 * (caption, mask, items) in GetControl, so Caption and AllowExpression should be set before the
 * control is first requested.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
    #region SOLRITRAFilterControl
    /// <summary>
    /// Base of every parameter editor; holds the filter, column and operator that subclasses read
    /// when configuring and converting values.
    /// </summary>
    public abstract class SOLRITRAFilterControl
    {
        public DataColumn Column = null;
        protected SOLRITRAFilter Filter = null;
        protected SOLRITRAExpressionOperator Operator = SOLRITRAExpressionOperator.Equal;

        public SOLRITRAFilterControl(SOLRITRAFilter filter, DataColumn column, SOLRITRAExpressionOperator op)
        {
            this.Filter = filter;
            this.Column = column;
            this.Operator = op;
        }

        #region Properties
        /// <summary>
        /// Description is the text shown to the user, while Value is the converted parameter value;
        /// both come straight from the subclass hooks.
        /// </summary>
        public string Description { get { return GetDescription(); } }
        public virtual object Value { get { return GetValue(); } set { SetValue(value); } }
        /// <summary>
        /// Goes through the Control property, so every read or write of Visible runs GetControl
        /// again and reapplies that subclass's configuration.
        /// </summary>
        public bool Visible
        {
            get { return this.Control.Visible; }
            set { this.Control.Visible = value; }
        }

        /// <summary>
        /// Each access calls GetControl; subclasses return the instance made in their constructor,
        /// reconfigured, not a new control.
        /// </summary>
        public Control Control { get { return GetControl(); } }

        /// <summary>
        /// Set by the factory after construction, so constructors see false. Subclasses check it in
        /// GetControl and validation to drop masks, free the list style or allow typing.
        /// </summary>
        private bool _allowExpression = false;
        public bool AllowExpression
        {
            get { return _allowExpression; }
            set { _allowExpression = value; }
        }

        private string _caption = "";
        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }
        #endregion

        #region Abstract methods
        protected abstract string GetDescription();
        protected abstract object GetValue();
        protected abstract void SetValue(object value);
        protected abstract Control GetControl();
        #endregion

        #region static GetControlFilter
        /// <summary>
        /// Checks run in a fixed order and the first match wins. IN operators win regardless of
        /// column; Lookup and List definitions apply unless the operator is Like or NotLike; then
        /// Code definitions, then DateTime columns, else a masked text box. Example: a Lookup
        /// definition with Like fails the Lookup, List and Code tests, so it gets a masked text box
        /// unless the column is DateTime. A null column yields a masked text box unless the
        /// operator is an IN kind.
        /// </summary>
        public static SOLRITRAFilterControl GetFilterControl(SOLRITRAFilter Filter, 
            DataColumn Col, 
            SOLRITRAExpressionOperator Operator,
            bool AllowExpression)
        {
            SOLRITRAFilterControl Control = null;
            // Filter is only dereferenced when a column is given.
            SOLRITRAFilterDefs filterDefs = (Col == null ? null : Filter.GetFilterDef(Col.ColumnName));

            if (Operator == SOLRITRAExpressionOperator.InNotInSQL ||
                Operator == SOLRITRAExpressionOperator.InSQLSQL)
                Control = new SOLRITRAFilterINControl(Filter, Col, Operator);
            else if (Operator == SOLRITRAExpressionOperator.InNotInValues ||
                     Operator == SOLRITRAExpressionOperator.InValuesValues)
                Control = new SOLRITRAFilterINValuesControl(Filter, Col, Operator);
            else if (filterDefs != null && filterDefs.InputType == SOLRITRAFilterDefsType.Lookup && 
                Operator != SOLRITRAExpressionOperator.Like && Operator != SOLRITRAExpressionOperator.NotLike)
                Control = new SOLRITRAFilterLookupControl(Filter, Col, Operator);
            else if (filterDefs != null && filterDefs.InputType == SOLRITRAFilterDefsType.List &&
                     Operator != SOLRITRAExpressionOperator.Like && Operator != SOLRITRAExpressionOperator.NotLike)
                Control = new SOLRITRAFilterListControl(Filter, Col, Operator);
            else if (filterDefs != null && filterDefs.InputType == SOLRITRAFilterDefsType.Code)
                Control = new SOLRITRAFilterTextBoxControl(Filter, Col, Operator, SOLRITRAFilterTextBoxControl.TextBoxType.Code);
            else if (Col != null && Col.DataType == typeof(DateTime))
                Control = new SOLRITRAFilterDateTimeControl(Filter, Col, Operator);
            else
                Control = new SOLRITRAFilterTextBoxControl(Filter, Col, Operator, SOLRITRAFilterTextBoxControl.TextBoxType.Masked);

            // Applied after the constructor, so anything depending on AllowExpression must happen
            // in GetControl or later.
            Control.AllowExpression = AllowExpression;
            return Control;
        }
        #endregion
    }
    #endregion

    #region SOLRITRAFilterTextBoxControl
    /// <summary>
    /// Free-text editor; Value and Description are both the raw text, with no type conversion.
    /// </summary>
    public class SOLRITRAFilterTextBoxControl : SOLRITRAFilterControl
    {
        public enum TextBoxType { Masked, Code }
        private TextBoxBase textBox = null;

        public SOLRITRAFilterTextBoxControl(SOLRITRAFilter filter,
            DataColumn column, SOLRITRAExpressionOperator op, 
            SOLRITRAFilterTextBoxControl.TextBoxType textBoxType) : base(filter, column, op)
        {
            // Code boxes and masked boxes expose their mask differently, which SetMask handles.
            if (textBoxType == SOLRITRAFilterTextBoxControl.TextBoxType.Code)
                textBox = new SOLRITRACodeTextBox();
            else
                textBox = new SOLRITRAMaskedTextBox();
        }

        #region Methods
        protected override string GetDescription()
        {
            return this.textBox.Text;
        }

        protected override object GetValue()
        {
            return this.textBox.Text;
        }

        protected override void SetValue(object value)
        {
            this.textBox.Text = Convert.ToString(value);
        }

        /// <summary>
        /// The caption cast requires both text box types to implement IRMSControl.
        /// </summary>
        protected override Control GetControl()
        {
            ((IRMSControl)textBox).Label.Caption = this.Caption;

            // With expressions allowed or a Like/NotLike pattern the mask is emptied so any text
            // can be typed; otherwise the definition's InputMask applies, or none when the column
            // has no definition.
            if (AllowExpression || Operator == SOLRITRAExpressionOperator.Like ||
                Operator == SOLRITRAExpressionOperator.NotLike)
                SetMask("");
            else
            {
                SOLRITRAFilterDefs filterDefs = (this.Column == null ? null : this.Filter.GetFilterDef(this.Column.ColumnName));
                SetMask(filterDefs != null ? filterDefs.InputMask : "");
            }

            return textBox;
        }

        /// <summary>
        /// Dispatches on the runtime type because the code box uses InputMask and the masked box
        /// uses Mask.
        /// </summary>
        private void SetMask(string mask)
        {
            if (textBox is SOLRITRACodeTextBox)
                ((SOLRITRACodeTextBox)textBox).InputMask = mask;
            else
                ((SOLRITRAMaskedTextBox)textBox).Mask = mask;
        }

        #endregion
    }

    #endregion

    #region SOLRITRAFilterListControl
    /// <summary>
    /// Combo editor whose display Items and parallel Values come from the semicolon-separated
    /// ListItems and ListValues of the column's definition.
    /// </summary>
    public class SOLRITRAFilterListControl : SOLRITRAFilterControl
    {
        private SOLRITRAComboBox comboBox = null;
        public SOLRITRAFilterListControl(SOLRITRAFilter filter, DataColumn column, SOLRITRAExpressionOperator op) :
            base(filter, column, op)
        {
            comboBox = new SOLRITRAComboBox();
        }

        #region Metodos
        protected override string GetDescription()
        {
            return comboBox.Text;
        }

        /// <summary>
        /// Prefers the selected value. Otherwise typed text is matched case-insensitively against
        /// the items and the value at the same index is returned. Example: items "Open;Closed",
        /// values "O;C", typed "closed" returns "C". With no match the typed text itself is
        /// returned.
        /// </summary>
        protected override object GetValue()
        {
            if (comboBox.SelectedValue != null && comboBox.SelectedValue != DBNull.Value)
                return comboBox.SelectedValue;
            else
            {
                if (!String.IsNullOrEmpty(comboBox.Text))
                {
                    for (int i = 0; i < comboBox.Items.Count; i++)
                    {
                        Object item = comboBox.Items[i];
                        if (String.Compare(Convert.ToString(item), comboBox.Text, true) == 0)
                        {
                            // Guards against a Values list shorter than Items; the text is then
                            // returned as is.
                            if (comboBox.Values.Count > i)
                                return comboBox.Values[i];
                        }
                    }
                }
                return comboBox.Text;
            }
        }

        /// <summary>
        /// Matches the value's string form exactly (case-sensitive) against Values and selects that
        /// entry. Example: integer 1 matches the stored value "1". With no match the string is
        /// shown as free text.
        /// </summary>
        protected override void SetValue(object value)
        {
            string strValue = Convert.ToString(value);
            foreach (Object ob in comboBox.Values)
                if (String.Compare(Convert.ToString(ob), strValue) == 0)
                {
                    comboBox.Text = "";
                    comboBox.SelectedValue = ob;
                    return;
                }
            comboBox.Text = strValue;
        }

        /// <summary>
        /// DropDownList limits the user to listed entries; DropDown, used when expressions are
        /// allowed, also accepts typed text.
        /// </summary>
        protected override Control GetControl()
        {
            comboBox.Label.Caption = Caption;
            comboBox.IncludeDbNull = true;
            if (!AllowExpression)
                comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            else
                comboBox.DropDownStyle = ComboBoxStyle.DropDown;

            // Column is dereferenced directly, so this editor requires a non-null column.
            SOLRITRAFilterDefs filterDefs = Filter.GetFilterDef(Column.ColumnName);
            if (filterDefs != null)
            {
                // Example: "A;B;C" becomes three items; the items and values are paired by
                // position.
                string[] listItems = filterDefs.ListItems.Split(new char[] { ';' });
                string[] listValues = filterDefs.ListValues.Split(new char[] { ';' });
                // Reloads only when a count differs, so repeated GetControl calls keep the current
                // selection. A definition with the same counts but different text is not reloaded.
                if (comboBox.Items.Count != listItems.Length ||
                    comboBox.Values.Count != listValues.Length)
                {
                    // BeginUpdate/EndUpdate in try/finally keeps both lists from staying in update
                    // mode if loading throws.
                    comboBox.Items.BeginUpdate();
                    comboBox.Values.BeginUpdate();
                    try
                    {
                        comboBox.Items.Clear();
                        comboBox.Values.Clear();
                        comboBox.Items.AddRange(listItems);
                        comboBox.Values.AddRange(listValues);
                    }
                    finally
                    {
                        comboBox.Items.EndUpdate();
                        comboBox.Values.EndUpdate();
                    }
                }
            }
            return comboBox;
        }
        #endregion
    }
    #endregion

    #region SOLRITRAFilterDateTimeControl
    /// <summary>
    /// Date editor with a mask, a calendar popup and '$'-prefixed expressions that bypass the mask.
    /// </summary>
    public class SOLRITRAFilterDateTimeControl : SOLRITRAFilterControl
    {
        private SOLRITRATextBoxButton textBox = null;
        /// <summary>
        /// The date mask chosen in GetControl, kept so it can be restored after '$' input cleared
        /// it; stays empty when expressions are allowed.
        /// </summary>
        private String _mask = "";
        /// <summary>
        /// Makes GetControl set the caption and mask only once, so later Caption changes are not
        /// shown.
        /// </summary>
        private bool _maskInitialized = false;


        public SOLRITRAFilterDateTimeControl(SOLRITRAFilter filter, DataColumn column, 
            SOLRITRAExpressionOperator op) : base(filter, column, op)
        {
            textBox = new SOLRITRATextBoxButton();
            textBox.InputType = SOLRITRAMaskedTextBox.MaskTextBoxInputType.Default;
            textBox.Click += new EventHandler(TextBoxClick);
            textBox.Validating += new System.ComponentModel.CancelEventHandler(TextBoxValidating);
            textBox.innerEdit.KeyDown += new KeyEventHandler(innerEdit_KeyDownUp);
            textBox.innerEdit.KeyUp += new KeyEventHandler(innerEdit_KeyDownUp);
        }

        #region Methods
        /// <summary>
        /// A value starting with '$' clears the mask before the text is written so it fits. Any
        /// other non-null value restores _mask, which is empty until GetControl has run. Null
        /// leaves the mask unchanged.
        /// </summary>
        public override object Value
        {
            get
            {
                return GetValue();
            }
            set
            {
                if (value != null)
                    if (value.ToString().Length > 0 && value.ToString()[0] == '$')
                        textBox.Mask = "";
                    else
                        textBox.Mask = _mask;
                SetValue(value);
            }
        }

        protected override string GetDescription()
        {
            return textBox.Text;
        }

        /// <summary>
        /// Returns a DateTime when the text parses under the current culture; otherwise the raw
        /// text, such as a '$' expression or an empty string.
        /// </summary>
        protected override object GetValue()
        {
            DateTime dtParse;
            if (DateTime.TryParse(textBox.Text, out dtParse))
                return dtParse;
            else 
                return textBox.Text;
        }

        /// <summary>
        /// Display format comes from the definition's Format, or else the system date format.
        /// DateTimes are formatted; strings that parse as dates are reformatted; anything else,
        /// such as "$X", is shown unchanged.
        /// </summary>
        protected override void SetValue(object value)
        {
            SOLRITRAFilterDefs filterDefs = (this.Column == null ? null : this.Filter.GetFilterDef(this.Column.ColumnName));
            string format = (filterDefs != null ? filterDefs.Format : "");
            if (String.IsNullOrEmpty(format))
                format = SOLRITRACulture.GetSysDateFormat();
            if (value is DateTime)
                textBox.Text = ((DateTime)value).ToString(format, null);
            else
            {
                DateTime dtParse;
                if (DateTime.TryParse(Convert.ToString(value), out dtParse))
                    textBox.Text = dtParse.ToString(format);
                else
                    textBox.Text = Convert.ToString(value);
            }
        }

        /// <summary>
        /// AllowExpression leaves the box unmasked and _mask empty. Otherwise the definition's
        /// InputMask is used, falling back to the system date mask, and is remembered in _mask.
        /// </summary>
        protected override Control GetControl()
        {
            if (!_maskInitialized)
            {
                textBox.Label.Caption = Caption;
                if (AllowExpression)
                    textBox.Mask = "";
                else
                {
                    SOLRITRAFilterDefs filterDefs = (this.Column == null ? null : this.Filter.GetFilterDef(this.Column.ColumnName));
                    String mask = (filterDefs != null ? filterDefs.InputMask : "");
                    if (String.IsNullOrEmpty(mask))
                        mask = SOLRITRACulture.GetSysDateMask();
                    textBox.Mask = mask;
                    _mask = mask;
                }
            }
            _maskInitialized = true;
            return textBox;
        }

        /// <summary>
        /// Skipped when expressions are allowed, the box is empty, or the text starts with '$'.
        /// Otherwise the text must parse as a date, because Value goes through GetValue. Cancelling
        /// keeps focus in the box after the warning.
        /// </summary>
        private void TextBoxValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!AllowExpression && !textBox.IsNull && !textBox.Text.StartsWith("$"))
            {
                if (!(Value is DateTime))
                {
                    SOLRITRAMessage.ShowWarning(String.Format(Properties.Resources.SLibFilterParamValorInvalido, Caption));
                    this.Control.Focus();
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Opens the calendar form just below the box, converting the box location to screen
        /// coordinates through its parent.
        /// </summary>
        private void TextBoxClick(object sender, EventArgs e)
        {
            SOLRITRAFormFilterCalendar form = new SOLRITRAFormFilterCalendar(this);
            form.Left = textBox.Parent.PointToScreen(textBox.Location).X;
            form.Top = textBox.Parent.PointToScreen(textBox.Location).Y + textBox.Height;
            
            // Variables in the calendar are offered only for the comparison operators and Between.
            form.EnableVars = (Operator == SOLRITRAExpressionOperator.Equal || 
                 Operator == SOLRITRAExpressionOperator.NotEqual || 
                 Operator == SOLRITRAExpressionOperator.Greater || 
                 Operator == SOLRITRAExpressionOperator.GreaterEqual || 
                 Operator == SOLRITRAExpressionOperator.Less || 
                 Operator == SOLRITRAExpressionOperator.LessEqual ) || 
                 Operator == SOLRITRAExpressionOperator.Between;

            // Preselects the typed date in the calendar. A parsed date earlier than minDate throws
            // with a localized message and the form is not shown.
            DateTime dtParse;
            if (DateTime.TryParse(textBox.Text, out dtParse))
            {
                DateTime minDate = new DateTime(1753, 1, 1);
                if (dtParse >= minDate)
                {
                    form.Calendar.SelectionStart = dtParse;
                    form.Calendar.SelectionEnd = dtParse;
                }
                else
                    throw new Exception(String.Format(Properties.Resources.SLibValidDataInvalidaMenorQue, minDate.Date));
            }
            form.Show();
        }

        /// <summary>
        /// Attached to both KeyDown and KeyUp. Clears the inner text when its first character is
        /// not a digit, '$' or '['. At caret position 0, Shift+D4 (the '$' key on US layouts)
        /// removes the mask, and an empty box gets _mask back.
        /// </summary>
        private void innerEdit_KeyDownUp(object sender, KeyEventArgs e)
        {
            if (textBox.innerEdit.Text.Length > 0)
            {
                String strKey = textBox.innerEdit.Text.Substring(0, 1);
                if (!"0123456789$[".Contains(strKey))
                    textBox.innerEdit.Text = "";
            }

            if (textBox.innerEdit.SelectionStart == 0)
            {
                if (e.Shift && e.KeyCode == Keys.D4)
                    textBox.Mask = "";
                else if (String.IsNullOrEmpty(this.textBox.Text))
                    textBox.Mask = _mask;
            }
        }
        #endregion
    }
    #endregion

    #region SOLRITRAFilterLookupControl
    /// <summary>
    /// Lookup editor: the box shows the display field, while the value holds the key fields joined
    /// with ';'.
    /// </summary>
    public class SOLRITRAFilterLookupControl : SOLRITRAFilterControl
    {
        private SOLRITRATextBoxButton textBox = null;
        /// <summary>
        /// Key string from the last lookup or SetValue; null while the text is unresolved.
        /// </summary>
        private object value = null;
        /// <summary>
        /// Text set by the last lookup or SetValue; used to tell whether the user has typed
        /// something new to search for.
        /// </summary>
        private String lastText = "";
        /// <summary>
        /// Raised while code writes the text so TextChanged does not discard the key just set.
        /// </summary>
        private bool ignoreTextChanged = false;

        public SOLRITRAFilterLookupControl(SOLRITRAFilter filter, DataColumn column, SOLRITRAExpressionOperator op) : 
            base(filter, column, op)
        {
            textBox = new SOLRITRATextBoxButton();
            textBox.InputType = SOLRITRAMaskedTextBox.MaskTextBoxInputType.Default;
            textBox.Click += new EventHandler(TextBoxClick);
            textBox.Validating += new System.ComponentModel.CancelEventHandler(TextBoxValidating);
            textBox.TextChanged += new EventHandler(TextBoxTextChanged);
        }

        /// <summary>
        /// Any user edit drops the key, so changed text never keeps a stale key.
        /// </summary>
        void TextBoxTextChanged(object sender, EventArgs e)
        {
            if (!ignoreTextChanged)
                value = null;
        }

        /// <summary>
        /// Works only when the column definition names both LookupAction and LookupKeyField. The
        /// search box is prefilled only with text typed since the last lookup, and the action's own
        /// filter is built by GetLookupFilter.
        /// </summary>
        private void TextBoxClick(object sender, EventArgs e)
        {
            SOLRITRAFilterDefs filterDefs = Filter.GetFilterDef(Column.ColumnName);
            if (filterDefs != null)
                if (!String.IsNullOrEmpty(filterDefs.LookupAction))
                    if (!String.IsNullOrEmpty(filterDefs.LookupKeyField))
                    {
                        SOLRITRAActionView action = (SOLRITRAActionView)SOLRITRABroker.CreateAction(filterDefs.LookupAction);
                        DataSet result = new DataSet();
                        LookupFilter lookFilter = new LookupFilter();
                        lookFilter.KeyFilter = GetLookupFilter(action, filterDefs);
                        SOLRITRAFormLookup lookup = new SOLRITRAFormLookup();
                        lookup.DefaultValue = String.Compare(textBox.Text, lastText) != 0 ? textBox.Text : "";
                        lookup.Filter = lookFilter;
                        lookup.SearchField = filterDefs.LookupDisplayField;
                        lookup.AutoLoadView = !action.UseFilter;
                        lookup.AllowNull = true;
                        // On success the first row of the first table supplies the key fields and
                        // the display field. Example: LookupKeyField "K1;K2" with row values 1 and
                        // "A7" gives value "1;A7". A result without tables clears both value and
                        // text.
                        if (lookup.Execute(action, result))
                        {
                            ignoreTextChanged = true;
                            try
                            {
                                if (result.Tables.Count > 0)
                                {
                                    string[] keys = filterDefs.LookupKeyField.Split(new char[] { ';' });
                                    string[] vals = new string[keys.Length];
                                    for (int i = 0; i < keys.Length; i++)
                                        vals[i] = Convert.ToString(result.Tables[0].Rows[0][keys[i]]);
                                    Object text = result.Tables[0].Rows[0][filterDefs.LookupDisplayField];
                                    value = String.Join(";", vals);
                                    textBox.Text = Convert.ToString(text);
                                }
                                else
                                {
                                    value = null;
                                    textBox.Text = "";
                                }
                            }
                            finally
                            {
                                // Runs even if reading the row throws, so the suppression flag is
                                // always reset.
                                lastText = textBox.Text;
                                ignoreTextChanged = false;
                            }
                        }
                    }
        }

        /// <summary>
        /// Text typed without a resolved key, and without '[' or ']', is sent to the lookup form to
        /// be resolved.
        /// </summary>
        private void TextBoxValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (String.IsNullOrEmpty(Convert.ToString(value)))
                if (!String.IsNullOrEmpty(textBox.Text))
                {
                    if (!textBox.Text.Contains("[") && (!textBox.Text.Contains("]")))
                        TextBoxClick(this, EventArgs.Empty);
                }
        }

        protected override string GetDescription()
        {
            return textBox.Text;
        }

        /// <summary>
        /// Text containing both '[' and ']' is returned as an expression; otherwise the resolved
        /// key, which may be null.
        /// </summary>
        protected override object GetValue()
        {
            if (textBox.Text.Contains("[") && textBox.Text.Contains("]"))
                return textBox.Text;
            else
                return value;
        }

        /// <summary>
        /// For a plain, non-empty value, each ';' part is bound to the matching key field and the
        /// display field is read from the action's data server. Example: keys "K1;K2" and value
        /// "1;A7" give "K1 = :0 AND K2 = :1" with ["1","A7"]. Errors from the read are swallowed,
        /// and any miss falls through to showing the raw string with no key.
        /// </summary>
        protected override void SetValue(object value)
        {
            String strValue = Convert.ToString(value);
            SOLRITRAFilterDefs filterDefs = Filter.GetFilterDef(Column.ColumnName);
            if (filterDefs != null)
                if (!String.IsNullOrEmpty(filterDefs.LookupAction))
                    if (!String.IsNullOrEmpty(filterDefs.LookupKeyField))
                        if (!String.IsNullOrEmpty(strValue))
                            if (!strValue.Contains("[") && (!strValue.Contains("]")))
                            {
                                SOLRITRAActionView action = (SOLRITRAActionView)SOLRITRABroker.CreateAction(filterDefs.LookupAction);
                                SOLRITRADataClient client = new SOLRITRADataClient(action.DataServerName);
                                string[] keys = filterDefs.LookupKeyField.Split(new char[] { ';' });
                                string[] vals = strValue.Split(new char[] { ';' });
                                string whereClause = "";
                                for (int i = 0; i < keys.Length; i++)
                                {
                                    whereClause += String.IsNullOrEmpty(whereClause) ? "" : " AND ";
                                    whereClause += String.Format("{0} = :{1}", keys[i], i);
                                }
                                LookupFilter filter = new LookupFilter();
                                filter.KeyFilter = SOLRITRAFilter.CreateFilter(whereClause, vals);

                                Object[] returnValue = null;
                                try
                                {
                                    string[] retFields = { filterDefs.LookupDisplayField };
                                    returnValue = client.ReadLookupValues(retFields, filter.GetFilter(), null, false);
                                }
                                catch
                                {
                                }

                                if (returnValue != null)
                                    if (returnValue.Length > 0)
                                    {
                                        // The key is assigned after the text because the text
                                        // change event has already cleared it.
                                        textBox.Text = Convert.ToString(returnValue[0]);
                                        lastText = textBox.Text;
                                        this.value = value;
                                        return;
                                    }
                            }
            // Fallback: the raw string is shown and treated as already looked up, so the next
            // lookup opens without a default search text.
            lastText = strValue;
            textBox.Text = strValue;
            this.value = null;
        }

        /// <summary>
        /// Read-only unless expressions are allowed; values are then chosen through the lookup
        /// button.
        /// </summary>
        protected override Control GetControl()
        {
            textBox.Label.Caption = Caption;
            if (!AllowExpression)
                textBox.TextBoxReadOnly = true;
            else
                textBox.TextBoxReadOnly = false;
            return textBox;
        }

        /// <summary>
        /// Runs the action's BeforeLookup to collect column values, then builds one OR group per
        /// key field. Placeholders :P1, :P2… are numbered by a running count. The groups are joined
        /// with AND. The result is [criteria, values…], merged with any extra filter from the
        /// event. Example: LookupKeyField "X;Y", LookupKey "A;B", values 5 and 6 for X give ["(X =
        /// :P1 OR X = :P2)", "5", "6"].
        /// </summary>
        private object[] GetLookupFilter(SOLRITRAActionView action, SOLRITRAFilterDefs filterDefs)
        {
            #region Busca parametros na Action
            BeforeLookupArgs e = new BeforeLookupArgs();
            action.BeforeLookup(e);
            #endregion

            string criteriaFiltro = "";
            System.Collections.ArrayList valuesFiltro = new System.Collections.ArrayList();

            #region Colunas de filtro da grid foram retornadas no evento BeforeLookup da action?
            string[] lookupKeys = filterDefs.LookupKey.Split(new char[] { ';' });
            string[] lookupValues = filterDefs.LookupKeyField.Split(new char[] { ';' });
            if (lookupKeys.Length > 0)
            {
                string andStrFiltro = "";
                // Iterates one fewer than the LookupKey count, and reads ColumnValues by
                // LookupKeyField names, so each such name must be present in the event's values.
                for (int i = 0; i < lookupKeys.Length - 1; i++)
                {
                    string orStrFiltro = "";
                    for (int j = 0; j < e.ColumnValues[lookupValues[i]].Values.Count; j++)
                    {
                        string oValue = Convert.ToString(e.ColumnValues[lookupValues[i]].Values[j]);


                        if (!IsNullOrDbNull(oValue))
                        {
                            valuesFiltro.Add(oValue);
                            orStrFiltro += orStrFiltro != "" ? " OR " : "";
                            orStrFiltro += String.Format("{0} = :P{1}", lookupValues[i], valuesFiltro.Count);
                        }
                    }
                    if (orStrFiltro != "")
                    {
                        andStrFiltro += andStrFiltro != "" ? " AND " : "";
                        andStrFiltro += String.Format("({0})", orStrFiltro);
                    }
                }
                if (!String.IsNullOrEmpty(andStrFiltro))
                {
                    if (!String.IsNullOrEmpty(criteriaFiltro))
                        criteriaFiltro = String.Format("({0}) AND ({1})", andStrFiltro, criteriaFiltro);
                    else
                        criteriaFiltro = andStrFiltro;
                }
            }
            #endregion

            #region Filtros extras que vieram do BeforeLookup
            // Slot 0 holds the criteria text and the remaining slots its parameter values in
            // placeholder order.
            Object[] baseFilter = new Object[valuesFiltro.Count + 1];
            baseFilter[0] = criteriaFiltro;
            valuesFiltro.CopyTo(baseFilter, 1);
            if (e.Filter != null)
                if (e.Filter.Length > 0)
                    baseFilter = SOLRITRAFilter.ConcatFilters(baseFilter, e.Filter);
            #endregion

            return baseFilter;
        }

        private bool IsNullOrDbNull(object value)
        {
            string strValue = Convert.ToString(value);
            return (String.IsNullOrEmpty(strValue) || (String.Compare(strValue, Convert.ToString(null)) == 0));
        }
    }
    #endregion

    #region SOLRITRAFilterINControl
    /// <summary>
    /// IN editor filled from the filter's SQL query list: TITULO as the shown text and CODIGO as
    /// the value; typed text is also accepted.
    /// </summary>
    public class SOLRITRAFilterINControl : SOLRITRAFilterControl
    {
        private SOLRITRAComboBox comboBox = null;
        private System.Data.DataTable tableSQLList = null;
        public SOLRITRAFilterINControl(SOLRITRAFilter filter, DataColumn column, SOLRITRAExpressionOperator op) :
            base(filter, column, op)
        {
            comboBox = new SOLRITRAComboBox();
            comboBox.DropDownStyle = ComboBoxStyle.DropDown;
            comboBox.IncludeDbNull = true;
            // The list is loaded once, in the constructor; SetValue later searches the same table.
            tableSQLList = filter.GetSQLQueryList();
            comboBox.Items.BeginUpdate();
            comboBox.Values.BeginUpdate();
            try
            {
                comboBox.Items.Clear();
                comboBox.Values.Clear();
                foreach (DataRow idRow in tableSQLList.Rows)
                {
                    comboBox.Items.Add(idRow["TITULO"]);
                    comboBox.Values.Add(idRow["CODIGO"]);
                }
            }
            finally
            {
                comboBox.Items.EndUpdate();
                comboBox.Values.EndUpdate();
            }
        }

        protected override string GetDescription()
        {
            return comboBox.Text;
        }

        /// <summary>
        /// Selected CODIGO if any, else whatever was typed.
        /// </summary>
        protected override object GetValue()
        {
            if (comboBox.SelectedValue != null && comboBox.SelectedValue != DBNull.Value)
                return comboBox.SelectedValue;
            else
                return comboBox.Text;
        }

        /// <summary>
        /// Uses the filter's current CODCOLIGADA.
        /// </summary>
        private DataRow GetRow(String codSentenca, String codAplicacao)
        {
            return GetRow(codSentenca, codAplicacao, Filter.CodColigada);
        }
        /// <summary>
        /// Returns the first row matching CODCOLIGADA and CODSENTENCA; an empty or null
        /// codAplicacao matches any APLICACAO.
        /// </summary>
        private DataRow GetRow(String codSentenca, String codAplicacao, int codColigada)
        {
            foreach (DataRow idRow in tableSQLList.Rows)
                if (Convert.ToInt32(idRow["CODCOLIGADA"]) == codColigada &&
                    String.Compare(Convert.ToString(idRow["CODSENTENCA"]), codSentenca) == 0)
                    if (String.IsNullOrEmpty(codAplicacao) ||
                        String.Compare(Convert.ToString(idRow["APLICACAO"]), codAplicacao) == 0)
                    {
                        return idRow;
                    }
            return null;
        }

        /// <summary>
        /// Accepts "coligada:aplicacao;sentenca", with both prefixes optional. Example: "2:X;Q01"
        /// gives CODCOLIGADA 2, APLICACAO "X" and CODSENTENCA "Q01". A prefix before ':' counts
        /// only if it parses as an integer. The fallback search uses the filter's CODCOLIGADA and
        /// any application; without a match the remaining string is shown as text.
        /// </summary>
        protected override void SetValue(object value)
        {
            String strValue = Convert.ToString(value);
            if (String.IsNullOrEmpty(strValue))
                comboBox.Text = "";
            else
            {
                String codAplicacao = Filter.CodAplicacao;
                int codColigada = Filter.CodColigada;

                int noPos = strValue.IndexOf(":");
                int newCod = 0;
                // A separator at position 0 is ignored, so ":Q01" keeps the colon in the code.
                if (noPos > 0)
                {
                    if (int.TryParse(strValue.Substring(0, noPos), out newCod))
                    {
                        codColigada = newCod;
                        strValue = strValue.Substring(noPos + 1);
                    }
                }

                noPos = strValue.IndexOf(";");
                if (noPos > 0)
                {
                    codAplicacao = strValue.Substring(0, noPos);
                    strValue = strValue.Substring(noPos + 1);
                }
                DataRow row = GetRow(strValue, codAplicacao, codColigada);
                if (row == null)
                    row = GetRow(strValue, null);
                if (row == null)
                    comboBox.Text = strValue;
                else
                {
                    comboBox.Text = Convert.ToString(row["TITULO"]);
                    comboBox.SelectedValue = row["CODIGO"];
                }
            }
        }

        protected override Control GetControl()
        {
            comboBox.Label.Caption = Caption;
            return comboBox;
        }
    }
    #endregion

    #region SOLRITRAFilterINValuesControl
    /// <summary>
    /// Read-only box whose button opens a dialog for choosing several values of the column; the
    /// value is whatever the dialog returns.
    /// </summary>
    public class SOLRITRAFilterINValuesControl : SOLRITRAFilterControl
    {
        private DataColumn _column;
        private Object _value;
        private SOLRITRATextBoxButton _textBox = null;

        public SOLRITRAFilterINValuesControl(SOLRITRAFilter filter, DataColumn column, SOLRITRAExpressionOperator op) :
            base(filter, column, op)
        {
            _textBox = new SOLRITRATextBoxButton();
            _textBox.Click += new EventHandler(TextBoxClick);
            _textBox.TextBoxReadOnly = true;
            _textBox.InputType = SOLRITRAMaskedTextBox.MaskTextBoxInputType.Default;
            _column = column;
        }

        /// <summary>
        /// When nothing is chosen yet, GetValue yields the placeholder resource text, which is what
        /// the dialog receives.
        /// </summary>
        private void TextBoxClick(object sender, EventArgs e)
        {
            SOLRITRAFormFilterChooseItems formFilterInDialog = new SOLRITRAFormFilterChooseItems();
            SetValue(formFilterInDialog.ChooseItems(_column, Convert.ToString(GetValue())));
        }

        protected override string GetDescription()
        {
            return _textBox.Text;
        }

        /// <summary>
        /// An unset or empty value reads back as the placeholder resource string, never as null.
        /// </summary>
        protected override object GetValue()
        {
            if (_value != null && !String.IsNullOrEmpty(Convert.ToString(_value)))
                return _value;
            else
                return Properties.Resources.SLibFilterInValuesTextParams;
        }

        /// <summary>
        /// Stored unchanged; only the shown text is converted to a string.
        /// </summary>
        protected override void SetValue(object value)
        {
            _value = value;
            _textBox.Text = Convert.ToString(value);
        }

        protected override Control GetControl()
        {
            _textBox.Label.Caption = Caption;
            return _textBox;
        }

        private bool IsNullOrDbNull(object value)
        {
            string strValue = Convert.ToString(value);
            return (String.IsNullOrEmpty(strValue) || (String.Compare(strValue, Convert.ToString(null)) == 0));
        }
    }
    #endregion
}
