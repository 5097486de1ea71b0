/*
 * Static helpers that tie Windows Forms controls to the data behind their bindings. A text box's
 * Text binding resolves to a DataColumn when the source yields a table, and to a
 * PropertyDescriptor otherwise. That gives the data type, used to validate values and filter
 * numeric keystrokes, and the caption. CompleteMask pads partly typed masked text with zeros and
 * passes it through CheckSpaces. GetControlSource finds a control's SOLRITRABindingSource and
 * column, which the visibility and read-only checks combine with column properties and the
 * source's edit state; ProtectControls applies the result to a whole control tree.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Reflection;

namespace CyroTro.WinForms
{
    public class SOLRITRAControls
    {
        /// <summary>
        /// Converts through IConvertible.ToType with no format provider. For Nullable&lt;T&gt;,
        /// null or empty text passes and the check runs against T, so Nullable&lt;int&gt; accepts
        /// "" and "12" but not "abc"; plain int rejects "". Any exception gives false.
        /// </summary>
        internal static bool ValidateValueForType(Type dataType, string value)
        {
            try
            {
                if (dataType.IsGenericType && (dataType.GetGenericTypeDefinition() == typeof(Nullable<>)))
                {
                    if (string.IsNullOrEmpty(value))
                        return true;
                    dataType = dataType.GetGenericArguments()[0];
                }
                ((IConvertible)value).ToType(dataType, null);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Null when there is no Text binding or no resolvable table, or when the table lacks the
        /// field, because the DataColumnCollection string indexer returns null.
        /// </summary>
        internal static DataColumn GetDataColumn(TextBoxBase textBox)
        {
            Binding Binding = textBox.DataBindings["Text"];
            if (Binding != null)
            {
                DataTable Table = SOLRITRABindingUtils.GetDataTable(Binding.DataSource, "");
                if (Table != null)
                    return Table.Columns[Binding.BindingMemberInfo.BindingField];
            }
            return null;
        }

        /// <summary>
        /// Searches the list items' properties when the source is a BindingSource with a
        /// CurrencyManager, and otherwise the source object's own properties; Find ignores case.
        /// </summary>
        internal static PropertyDescriptor GetPropertyDescriptor(TextBoxBase textBox)
        {
            Binding Binding = textBox.DataBindings["Text"];
            if (Binding != null)
            {
                PropertyDescriptor pd = null;
                if (Binding.DataSource is BindingSource && ((BindingSource)Binding.DataSource).CurrencyManager != null)
                    pd = ((BindingSource)Binding.DataSource).CurrencyManager.GetItemProperties().Find(Binding.BindingMemberInfo.BindingField, true);
                else
                    pd = TypeDescriptor.GetProperties(Binding.DataSource).Find(Binding.BindingMemberInfo.BindingField, true);
                return pd;
            }
            return null;
        }

        /// <summary>
        /// The column type wins over the property type; null makes the type-deriving
        /// ValidateKeyPress skip filtering.
        /// </summary>
        internal static Type GetDataType(TextBoxBase textBox)
        {
            DataColumn Column = GetDataColumn(textBox);
            if (Column != null)
                return Column.DataType;
            else
            {
                PropertyDescriptor pd = GetPropertyDescriptor(textBox);
                if (pd != null)
                    return pd.PropertyType;
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// A column gives its Caption, or ColumnName when that is empty; a property gives its
        /// DescriptionAttribute text, else its name; no binding gives "".
        /// </summary>
        internal static string GetCaption(TextBoxBase textBox)
        {
            string Caption = "";
            DataColumn Column = GetDataColumn(textBox);
            if (Column != null)
                Caption = string.IsNullOrEmpty(Column.Caption) ? Column.ColumnName : Column.Caption;
            else
            {
                PropertyDescriptor pd = GetPropertyDescriptor(textBox);
                if (pd != null)
                {
                    Attribute descripAttribute = pd.Attributes[typeof(DescriptionAttribute)];
                    if (descripAttribute != null)
                        Caption = ((DescriptionAttribute)descripAttribute).Description;
                    if (string.IsNullOrEmpty(Caption))
                        Caption = pd.Name;
                }
            }
            return Caption;
        }

        /// <summary>
        /// Only printable keys of the listed numeric types are filtered, so Backspace always
        /// passes. Integral types pass 0 and float, double and decimal pass -1 as the fraction
        /// argument. The helper may rewrite the character by ref, and the box then receives the
        /// replacement; a rejected key is swallowed through Handled.
        /// </summary>
        internal static void ValidateKeyPress(string currentText, KeyPressEventArgs e, Type dataType, int position)
        {
            char keyChar;
            int fraction;

            if (!char.IsControl(e.KeyChar) && SOLRITRAUtils.IsType(dataType, typeof(int), typeof(uint), typeof(short), typeof(float), typeof(long), typeof(double), typeof(decimal)))
            {
                keyChar = e.KeyChar;
                fraction = 0;
                if (SOLRITRAUtils.IsType(dataType, typeof(float), typeof(double), typeof(decimal)))
                    fraction = -1;
                if (SOLRITRAUtils.ValidateKeyPress(currentText, ref keyChar, position, fraction))
                    e.KeyChar = keyChar;
                else
                    e.Handled = true;
            }
        }

        internal static void ValidateKeyPress(TextBoxBase textBox, KeyPressEventArgs e, Type dataType)
        {
            ValidateKeyPress(textBox.Text, e, dataType, textBox.SelectionStart);
        }

        internal static void ValidateKeyPress(TextBoxBase textBox, KeyPressEventArgs e)
        {
            Type dataType = GetDataType(textBox);
            if (dataType != null)
                ValidateKeyPress(textBox.Text, e, dataType, textBox.SelectionStart);
        }


        /// <summary>
        /// The characters '&gt;', '&lt;', '|' and '\\' are stripped first, and '#', '9' and '0'
        /// count as digit positions. Text at least as long as the stripped mask comes back
        /// unchanged.
        /// </summary>
        internal static string CompleteMask(string Mask, string Text, bool isStructured)
        {
            string MaskText = "";
            // -V3058
            for (int i = 0; i < Mask.Length; i++)
                if ((Mask[i] != '>') && (Mask[i] != '<') && (Mask[i] != '|') && (Mask[i] != '\\'))
                    MaskText += Mask[i];
            if ((Text.Length < MaskText.Length) && (Text.Length > 0))
            {
                //remove caracteres extras na mask
                if (isStructured)
                {
                    // Structured masks are cut at the first non-digit position at or after the
                    // last typed character, or kept whole when the scan reaches the end:
                    // "99.99-99" with "12.5" stops at '-' (index 5), leaving "99.99".
                    for (int a = (Text.Length - 1); a < MaskText.Length; a++)
                        if (((MaskText[a] != '#') && (MaskText[a] != '9') && (MaskText[a] != '0')) || (a == (MaskText.Length - 1)))
                        {
                            MaskText = MaskText.Substring(0, (a == MaskText.Length - 1) ? a + 1 : a);
                            break;
                        }
                }
                // FirstMask becomes the start of the trailing run of digit positions, 3 for
                // "99.99". It is 0 for an all-digit mask and the mask length when the mask ends in
                // a literal, which skips padding.
                int FirstMask = MaskText.Length;
                for (int j = (MaskText.Length - 1); j >= 0; j--)
                    if (((MaskText[j] != '#') && (MaskText[j] != '9') && (MaskText[j] != '0')) || (j == 0))
                    {
                        FirstMask = ((MaskText[j] == '#') || (MaskText[j] == '9') || (MaskText[j] == '0')) ? j : j + 1;
                        break;
                    }
                // COMPLETAR O RADICAL
                if (FirstMask != MaskText.Length)
                    if (Text.Length > FirstMask)
                    {
                        // Zeros are inserted between the head and the typed tail so the tail ends
                        // the mask: "12.5" with FirstMask 3 gives 5-1-3 = 1 zero, making "12.05".
                        // A zero or negative count inserts nothing.
                        string TextFifo = "";
                        if (Text.Length > FirstMask)
                            TextFifo = Text.Substring(FirstMask);
                        int Radical = MaskText.Length - TextFifo.Length - FirstMask;
                        string ZERO = "";
                        for (int w = 1; w <= Radical; w++)
                            ZERO += "0";
                        Text = Text.Substring(0, FirstMask) + ZERO + TextFifo;
                        Text = CheckSpaces(Text, MaskText);
                    }

            }
            // COLOCA TODA A MASCARA CASO SEJA VAZIO
            else if ((Text.Length < MaskText.Length) && (Text.Length == 0))
            {
                // Every mask character becomes a zero, literals included, so "99.99" yields
                // "00000".
                for (int i = 0; i < MaskText.Length; i++)
                {
                    Text += "0";
                }
            }
            return Text;
        }

        /// <summary>
        /// Se o text tem espaco em branco na mascara coloca zero para que o firebird nao brigue com float
        /// Ainda que defina float <--> vanarchar o firebird trata como string
        /// Caso implemente blob text ou vanarchar unicode ai sim eu nao preciso fazer isso aqui
        /// </summary>
        /// <param name="text">string a ser validade</param>
        /// <param name="mask">mascaraem referencia</param>
        /// <returns>string validade</returns>
        internal static string CheckSpaces(string text, string mask)
        {
            // A space past the mask's end is kept; text "1 .5" with mask "99.9" becomes "10.5".
            string newText = string.Empty;
            int j = 0;
            while(j <= text.Length - 1)
            {
                if(((text[j] == ' ') && (j <= mask.Length - 1)) && (mask[j] != ' '))
                    newText = newText + '0';
                else
                    newText = newText + text[j];
                j++;
            }
            return newText;
        }

        /// <summary>
        /// Does nothing when the type has no such public instance property, so Visible and ReadOnly
        /// can be applied to any control.
        /// </summary>
        private static void SetPropertyValue(object instance, string propertyName, object propertyValue)
        {
            PropertyInfo Property = instance.GetType().GetProperty(propertyName);
            if (Property != null)
                Property.SetValue(instance, propertyValue, null);
        }

        /// <summary>
        /// Finds the binding source and column for a control. The order tried is IRMSControl main
        /// column, then the first binding when it is an SOLRITRABindingSource, then the last lookup key
        /// field. Both outputs may be null.
        /// </summary>
        private static void GetControlSource(Control control, out SOLRITRABindingSource controlBindingSource, out DataColumn controlColumn)
        {
            controlBindingSource = null;
            controlColumn = null;
            if (control is IRMSControl)
            {
                IRMSControl ctrl = (IRMSControl)control;
                if (ctrl.MainColumn != null)
                {
                    controlBindingSource = ctrl.MainBindingSource;
                    controlColumn = ctrl.MainColumn; 
                }
            }
            if (controlColumn == null)
            {
                if ((control.DataBindings.Count > 0) && (control.DataBindings[0].DataSource is SOLRITRABindingSource))
                {
                    controlBindingSource = (SOLRITRABindingSource)control.DataBindings[0].DataSource;
                    string Field = control.DataBindings[0].BindingMemberInfo.BindingField;
                    // A field missing from the table, or a source without a table, falls back to
                    // the parameter-class lookup when IsBingParamClass accepts the source.
                    if ((controlBindingSource.Table != null) && (controlBindingSource.Table.Columns.Contains(Field)))
                        controlColumn = controlBindingSource.Table.Columns[Field];
                    else if (SOLRITRAApplicationParamsBase.IsBingParamClass(controlBindingSource))
                        controlColumn = SOLRITRAApplicationParamsBase.GetDataColumnParamClass(controlBindingSource, Field);
                }
                else if (control is SOLRITRALookupBase)
                {
                    SOLRITRALookupBase SOLRITRALookup = (SOLRITRALookupBase)control;
                    if ((SOLRITRALookup.BindingSource != null) && (SOLRITRALookup.KeyFields != null))
                    {
                        controlBindingSource = SOLRITRALookup.BindingSource;
                        // Keys are ';'-separated and the last one is used: "A;B" resolves B.
                        string[] Columns = SOLRITRALookup.KeyFields.Split(';');
                        if (Columns.Length > 0)
                            if (SOLRITRAApplicationParamsBase.IsBingParamClass(controlBindingSource))
                                controlColumn = SOLRITRAApplicationParamsBase.GetDataColumnParamClass(controlBindingSource, Columns[Columns.Length- 1]);
                    }
                }
            }
        }

        internal static bool IsControlVisible(DataColumn col)
        {
            if (!(bool)DataProps.GetProps(col, ColProps.ShowInControls) || !(bool)DataProps.GetProps(col, ColProps.VisibleWhereEditing))
                return false;
            else
                return true;
        }

        /// <summary>
        /// A control without a resolvable column stays visible.
        /// </summary>
        internal static bool IsControlVisible(Control control)
        {
            SOLRITRABindingSource BindingSource = null;
            DataColumn DataColumn = null;
            GetControlSource(control, out BindingSource, out DataColumn);
            if (DataColumn != null)
                return IsControlVisible(DataColumn);
            else
                return true;
        }

        /// <summary>
        /// With a row, editing needs AllowEdit or a new (Detached) row, an editable column and the
        /// matching insert or edit flag; TableReadOnly overrides. Example: an existing row with
        /// AllowEdit and EnabledWhereEditing is editable unless the column is a primary key and
        /// AllowEditPK is off.
        /// </summary>
        internal static bool IsControlReadOnly(SOLRITRABindingSource bs, DataColumn col)
        {
            if (!(bool)DataProps.GetProps(col, ColProps.ShowInControls) || !(bool)DataProps.GetProps(col, ColProps.VisibleWhereEditing))
                return true;
            else
            {
                bool ReadOnly = false;
                if (bs.Row != null)
                {
                    bool IsNew = bs.Row.RowState == DataRowState.Detached;
                    if (((bs.AllowEdit || (!bs.AllowEdit && (IsNew != false))) && (!col.ReadOnly)) && (!(bool)DataProps.GetProps(col, ColProps.ReadOnlyWhereEditing)))
                    {
                        if (IsNew && !(bool)DataProps.GetProps(col, ColProps.EnabledWhereInserting))
                            ReadOnly = true;
                        else if (!IsNew && !(bool)DataProps.GetProps(col, ColProps.EnabledWhereEditing))
                            ReadOnly = true;
                    }
                    else
                        ReadOnly = true;
                    if (bs.TableReadOnly)
                        ReadOnly = true;
                    if (!ReadOnly && !bs.AllowEditPK)
                    {
                        // Existing rows lock the table's primary key; new rows lock only the child
                        // columns of the relation named by DataMember, if the DataSet has one.
                        DataColumn[] Keys = null;
                        if (!IsNew)
                            Keys = bs.Table.PrimaryKey;
                        else if (bs.DataSet.Relations.Contains(bs.DataMember))
                            Keys = bs.DataSet.Relations[bs.DataMember].ChildColumns;
                        if (Keys != null)
                            foreach (DataColumn Key in Keys)
                                if (Key == col)
                                {
                                    ReadOnly = true;
                                    break;
                                }
                    }
                }
                else if (bs.Current != null && !col.ReadOnly && !(bool)DataProps.GetProps(col, ColProps.ReadOnlyWhereEditing))
                    ReadOnly = false;
                else
                    ReadOnly = true;
                return ReadOnly;
            }
        }

        /// <summary>
        /// Controls missing either a source or a column are treated as editable.
        /// </summary>
        internal static bool IsControlReadOnly(Control control)
        {
            SOLRITRABindingSource BindingSource = null;
            DataColumn DataColumn = null;
            GetControlSource(control, out BindingSource, out DataColumn);
            if ((BindingSource != null) && (DataColumn != null))
                return IsControlReadOnly(BindingSource, DataColumn);
            else
                return false;
        }

        /// <summary>
        /// A hidden control keeps its previous ReadOnly and TabStop; a visible read-only control
        /// leaves the tab order even if it has no ReadOnly property.
        /// </summary>
        public static void ProtectControl(Control control)
        {
            SOLRITRABindingSource BindingSource = null;
            DataColumn DataColumn = null;
            GetControlSource(control, out BindingSource, out DataColumn);
            if ((BindingSource != null) && (DataColumn != null))
            {
                bool IsVisible = IsControlVisible(DataColumn);
                bool IsReadOnly = IsControlReadOnly(BindingSource, DataColumn);
                SetPropertyValue(control, "Visible", IsVisible);
                if (IsVisible) 
                {
                    SetPropertyValue(control, "ReadOnly", IsReadOnly);
                    control.TabStop = !IsReadOnly;
                }
            }
        }

        /// <summary>
        /// Each child subtree is handled before its parent control.
        /// </summary>
        public static void ProtectControls(Control control)
        {
            foreach (Control SubControl in control.Controls)
                ProtectControls(SubControl);
            ProtectControl(control);
        }
    }
}
