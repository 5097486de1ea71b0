/*
 * Adds Copy and Paste entries, with Ctrl+Shift+C and Ctrl+Shift+V shortcuts, to an edit form's
 * toolbar context menu. The user can copy every column value of a saved, unchanged current row and
 * paste some of them into a new row that is not yet in the table. Opening enables each entry from
 * the current row's state. Both entries' Click events go through menu_ItemClicked to Copy or
 * Paste. The copied values stay in _copiedValues across row changes until the next copy replaces
 * them.
 */
#region

using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using CyroTro.WinForms.Properties;

#endregion

namespace CyroTro.WinForms
{
    /// <summary>
    /// Summary description for SOLRITRACopyPasteRec.
    /// </summary>
    public class SOLRITRACopyPasteRec
    {
        private SOLRITRABindingSource _bindingSource;
        private ToolStripMenuItem _menuCopy;
        private ToolStripMenuItem _menuPaste;
        /// <summary>
        /// Holds one value per column, in the table's column order, so Paste can read them back by
        /// index. It is empty until the first copy, and while it is empty Paste stays disabled.
        /// </summary>
        private ArrayList _copiedValues;

        public SOLRITRACopyPasteRec(SOLRITRAFormEdit form)
        {
            _bindingSource = form.bindingSource;
            ContextMenuStrip menu = form.toolBar.contextMenu;
            menu.Opening += new System.ComponentModel.CancelEventHandler(menu_Opening);

            menu.Items.Add("-");
            _menuCopy = CreateMenu(menu, Properties.Resources.SLibCaptionCopyPasteRecCopiar, Keys.C);
            _menuCopy.Image = global::CyroTro.WinForms.Properties.RM_Lib_WinForms_Resources.CopyImage;
            _menuPaste = CreateMenu(menu, Properties.Resources.SLibCaptionCopyPasteRecColar, Keys.V);
            _menuPaste.Image = global::CyroTro.WinForms.Properties.RM_Lib_WinForms_Resources.PasteImage;
            _copiedValues = new ArrayList();
            // The items' own Click: the toolbar's shortcuts run them with PerformClick, which under
            // Mono does not raise the menu's ItemClicked.
            _menuCopy.Click += new EventHandler(menu_ItemClicked);
            _menuPaste.Click += new EventHandler(menu_ItemClicked);
        }

        private ToolStripMenuItem CreateMenu(ContextMenuStrip menu, string text, Keys key)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)menu.Items.Add(text);
            menuItem.ShortcutKeys = Keys.Shift | Keys.Control | key;
            menuItem.ShowShortcutKeys = true;
            return menuItem;
        }

        private void menu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A Detached row is a new row that has not yet been added to the table. That is the
            // only state Paste writes into. Copy accepts only Unchanged rows, so rows with unsaved
            // edits cannot be copied.
            bool addState = (_bindingSource.Row != null) && (_bindingSource.Row.RowState == DataRowState.Detached);
            bool showState = (_bindingSource.Row != null) && (_bindingSource.Row.RowState == DataRowState.Unchanged);
            _menuCopy.Enabled = showState;
            // Paste needs both a prior copy and a detached current row. Either one alone leaves it
            // disabled.
            _menuPaste.Enabled = ((_copiedValues.Count > 0) ? addState : false);
        }

        private void menu_ItemClicked(object sender, EventArgs e)
        {
            if (sender == _menuCopy)
                Copy();
            else if (sender == _menuPaste)
                Paste();
        }

        private void Copy()
        {
            // The state is checked again here because the shortcut path reaches Copy without
            // passing through the menu's Opening handler.
            bool showState = (_bindingSource.Row != null) && (_bindingSource.Row.RowState == DataRowState.Unchanged);
            if (showState)
            {
                DataColumnCollection colums = _bindingSource.Table.Columns;
                // A fresh list replaces the previous copy, so earlier values never mix with new
                // ones.
                _copiedValues = new ArrayList();
                DataRow dataRow = _bindingSource.Row;
                for (int i = 0; i < colums.Count; i++)
                {
                    _copiedValues.Add(dataRow[colums[i]]);
                }
            }
        }

        private void Paste()
        {
            bool addState = (_bindingSource.Row != null) && (_bindingSource.Row.RowState == DataRowState.Detached);
            // Paste also checks again, for the same reason as Copy.
            if ((_copiedValues.Count > 0) && addState)
            {
                DataColumnCollection colums = _bindingSource.Table.Columns;
                ArrayList primaryKey = new ArrayList();
                foreach (DataColumn key in _bindingSource.Table.PrimaryKey)
                    primaryKey.Add(key);
                DataRow dataRow = _bindingSource.Row;
                for (int i = 0; i < colums.Count; i++)
                {
                    // Primary key columns are never pasted, so the new row keeps its own key.
                    if (!primaryKey.Contains(colums[i]))
                    {
                        // A column is filled only when its metadata has both DefaultOnInsert and
                        // Required, and the new row's value is empty (DBNull prints as "").
                        // Example: with columns ID (key), NAME and CODE, where only CODE has both
                        // flags and is empty, CODE alone receives the copied value. The value is
                        // taken by column position i.
                        if ((Convert.ToBoolean(DataProps.GetProps(colums[i], ColProps.DefaultOnInsert))) &&
                            (Convert.ToBoolean(DataProps.GetProps(colums[i], ColProps.Required))))
                            if (string.IsNullOrEmpty(dataRow[colums[i]].ToString()))
                                _bindingSource.SetFieldValue(colums[i].ColumnName, _copiedValues[i]);
                    }
                }
                // Tells the bound controls to re-read their values after SetFieldValue. Passing
                // false means the schema did not change.
                _bindingSource.ResetBindings(false);
            }
        }
    }
}
