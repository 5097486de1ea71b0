/*
 * Keeps an edit control's label and the conversion of its bound value in step with column
 * metadata. The constructor subscribes to the control's binding collection and, outside design
 * mode, to its handle creation. Both paths end in the static UpdateMetaData, which refreshes the
 * control and then sets the label's required flag and caption from the main column. When a binding
 * for the watched property is added, the given Format and Parse handlers are attached and the
 * helper listens for metadata refreshes from an SOLRITRABindingSource; removing the binding
 * detaches them again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
    class SOLRITRAControlHelper
    {
        private IRMSControl Control = null;
        /// <summary>
        /// Name a binding must have to be handled; an empty value makes every binding on the
        /// control count.
        /// </summary>
        private string Property = "";
        /// <summary>
        /// Either handler may be null, in which case it is not attached.
        /// </summary>
        private ConvertEventHandler OnFormat = null;
        private ConvertEventHandler OnParse = null;

        public SOLRITRAControlHelper(IRMSControl control, string property, ConvertEventHandler format, ConvertEventHandler parse)
        {
            Control = control;
            Property = property;
            OnFormat = format;
            OnParse = parse;
            ((Control)control).DataBindings.CollectionChanged += new System.ComponentModel.CollectionChangeEventHandler(DataBindingsCollectionChanged);
            // Handle creation re-applies metadata at run time only; designer instances get it
            // solely through binding changes.
            if (!ControlUtils.DesignMode((Control)control))
                ((Control)control).HandleCreated += new EventHandler(HandleCreated);
        }

        /// <summary>
        /// Null and DBNull.Value count as the same empty value: two empties are equal, and one
        /// empty with one filled is not. Otherwise value1's CompareTo decides, so 5 and 5 give
        /// true, while Int32 5 against Int64 5 throws inside CompareTo and yields false, as does a
        /// value1 that is not IComparable.
        /// </summary>
        public static bool ValuesEqual(object value1, object value2)
        {
            if ((value1 == null || value1 == DBNull.Value) && (value2 == null || value2 == DBNull.Value))
                return true; // -V3063
            else if (value1 != null && value1 != DBNull.Value)
            {
                try
                {
                    return (value1 as IComparable).CompareTo(value2) == 0;
                }
                catch
                {
                    return false;
                }
            }
            else
                return false;
        }

        public static void UpdateMetaData(IRMSControl control)
        {
            if (control.FormatFromMetaData)
            {
                control.UpdateFromMetaData();
                System.Data.DataColumn Column = control.MainColumn;
                if (Column != null)
                {
                    #region Required
                    bool IsPrimaryKey = false;
                    // Compares by reference; a table with no primary key skips the loop and leaves
                    // the flag false.
                    for (int i = 0; i < Column.Table.PrimaryKey.Length; i++)
                        if (Column.Table.PrimaryKey[i] == Column)
                        {
                            IsPrimaryKey = true;
                            break;
                        }

                    // A column is marked required when it is NotNull, unless that flag came from a
                    // type change, and a primary key column is always marked.
                    control.Label.Required = ((bool)DataProps.GetProps(Column, ColProps.NotNull) && ! (bool)DataProps.GetProps(Column, ColProps.NotNullTypeChanged)) || IsPrimaryKey;
                    #endregion
                    #region Caption
                    string Caption = DataProps.GetControlCaption(Column);
                    if (Caption != null)
                        control.Label.Caption = Caption;
                    #endregion
                }
            }
        }

        private void UpdateMetaData()
        {
            SOLRITRAControlHelper.UpdateMetaData(Control);
        }

        private void HandleCreated(object sender, EventArgs e)
        {
            UpdateMetaData();
        }

        private void DataBindingsCollectionChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
        {
            Binding Binding = (Binding)e.Element;
            // A null element or a binding for another property is ignored; the match ignores case,
            // so "text" matches "Text".
            if ((Binding != null) && (string.IsNullOrEmpty(Property) || (string.Compare(Binding.PropertyName, Property, true) == 0)))
            {
                if (e.Action == System.ComponentModel.CollectionChangeAction.Add)
                {
                    // Runs before the design-mode check, so designer instances get metadata too;
                    // only the handler wiring is limited to run time.
                    UpdateMetaData();
                    if (!ControlUtils.DesignMode(Binding.Control))
                    {
                        // Mono raises Add twice for one binding; detaching first keeps one handler each.
                        if (Binding.DataSource is SOLRITRABindingSource)
                            ((SOLRITRABindingSource)Binding.DataSource).UpdateFromMetaData -= new EventHandler(BindingSourceUpdateFromMetaData);
                        Binding.Parse -= OnParse;
                        Binding.Format -= OnFormat;
                        if (Binding.DataSource is SOLRITRABindingSource)
                            ((SOLRITRABindingSource)Binding.DataSource).UpdateFromMetaData += new EventHandler(BindingSourceUpdateFromMetaData);
                        if (OnParse != null)
                            Binding.Parse += OnParse;
                        if (OnFormat != null)
                            Binding.Format += OnFormat;
                        // A binding added to a control already on a form has shown its value
                        // before the handlers were attached; it is read again through them.
                        if (OnFormat != null && Binding.IsBinding)
                            Binding.ReadValue();
                    }
                }
                else if (e.Action == System.ComponentModel.CollectionChangeAction.Remove)
                {
                    // Mirrors the Add branch, so no helper handler stays on a binding that has
                    // left the control.
                    if (!ControlUtils.DesignMode(Binding.Control))
                    {
                        if (Binding.DataSource is SOLRITRABindingSource)
                            ((SOLRITRABindingSource)Binding.DataSource).UpdateFromMetaData -= new EventHandler(BindingSourceUpdateFromMetaData);
                        if (OnParse != null)
                            Binding.Parse -= OnParse;
                        if (OnFormat != null)
                            Binding.Format -= OnFormat;
                    }
                }
            }
        }

        /// <summary>
        /// Re-applies the control's metadata whenever the binding source raises UpdateFromMetaData,
        /// without rebinding.
        /// </summary>
        private void BindingSourceUpdateFromMetaData(object sender, EventArgs e)
        {
            this.UpdateMetaData();
        }
    }
}
