/*
 * Lets the user choose which columns of a grid are shown and in what order, for either a WinForms
 * DataGridView or a DevExpress GridView. Each constructor fills listCampos with wrapper items:
 * columns shown now go in checked and sorted by display position, then hidden columns that the
 * data table's properties allow go in unchecked. The up and down buttons reorder items through
 * MoveField, and checkDefault asks for a reset instead. Execute shows the dialog modally and then
 * either rebuilds the grid's default columns or writes each item's check state and list position
 * back to its grid column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace CyroTro.WinForms
{
    /// <summary>
    /// Form para configuração das colunas do grid.
    /// </summary>
    public class SOLRITRAFormDataGridConfig : Form
    {
        #region Ajuda

        /// <summary>
        /// Retorna true se a coluna esta disponivel para o usuario exibir em um grid.
        /// </summary>
        /// <param name="column">Coluna do DataGridView.</param>
        /// <param name="table">Tabela com a fonte de dados com as definições de coluna.</param>
        public bool IsColumnAvailable(System.Windows.Forms.DataGridViewColumn column, DataTable table)
        {
            // For WinForms columns the lookup key is DataPropertyName, the name of the bound data
            // column.
            return CheckColumnAvailable(column.DataPropertyName, table);
        }

        internal bool IsColumnAvailable(DevExpress.XtraGrid.Columns.GridColumn column, DataTable table)
        {
            // DevExpress columns are looked up by FieldName instead.
            return CheckColumnAvailable(column.FieldName, table);
        }

        /// <summary>
        /// A column is available only if the table has a column of that name and its column
        /// properties mark it both Visible and View; a name missing from the table, for which the
        /// DataColumnCollection indexer gives null, yields false.
        /// </summary>
        private bool CheckColumnAvailable(string dataColumnName, DataTable table)
        {
            System.Data.DataColumn column = table.Columns[dataColumnName];

            if (column != null)
                return (bool)DataProps.GetProps(column, ColProps.Visible) && (bool)DataProps.GetProps(column, ColProps.View);
            else
                return false;
        }

        #endregion

        /// <summary>
        /// Each constructor sets only one of these two fields, and Execute branches on which grid
        /// it holds.
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridView = null;
        private DevExpress.XtraGrid.Views.Grid.GridView devGridView = null;
        /// <summary>
        /// List item wrapping a WinForms grid column: ToString supplies the text shown in
        /// listCampos (HeaderText, or DataPropertyName when the header is empty), and DisplayIndex
        /// is a snapshot used only to sort items while the list is filled.
        /// </summary>
        private class SOLRITRADataGridConfigColumn
        {
            public System.Windows.Forms.DataGridViewColumn GridColumn = null;
            public int DisplayIndex = 0;

            public SOLRITRADataGridConfigColumn(System.Windows.Forms.DataGridViewColumn gridColumn, int displayIndex)
            {
                GridColumn = gridColumn;
                DisplayIndex = displayIndex;
            }

            public override string ToString()
            {
                string result = GridColumn != null ? GridColumn.HeaderText : "";
                if (string.IsNullOrEmpty(result) && GridColumn != null)
                    result = GridColumn.DataPropertyName;
                return result;
            }
        }

        /// <summary>
        /// Same wrapper for a DevExpress column, showing Caption or else FieldName; its
        /// DisplayIndex holds the column's VisibleIndex.
        /// </summary>
        private class SOLRITRADevGridConfigColumn
        {
            public DevExpress.XtraGrid.Columns.GridColumn GridColumn = null;
            public int DisplayIndex = 0;

            public SOLRITRADevGridConfigColumn(DevExpress.XtraGrid.Columns.GridColumn gridColumn, int displayIndex)
            {
                GridColumn = gridColumn;
                DisplayIndex = displayIndex;
            }

            public override string ToString()
            {
                string result = GridColumn != null ? GridColumn.Caption : "";
                if (string.IsNullOrEmpty(result) && GridColumn != null)
                    result = GridColumn.FieldName;
                return result;
            }
        }

        /// <summary>
        /// Construtor SOLRITRAFormDataGridConfig
        /// </summary>
        /// <param name="Grid"></param>
        public SOLRITRAFormDataGridConfig(System.Windows.Forms.DataGridView Grid)
        {
            InitializeComponent();

            dataGridView = Grid;

            // Without a resolvable DataTable the list stays empty and the order buttons are not
            // updated.
            System.Data.DataTable table = SOLRITRABindingUtils.GetDataTable(Grid.DataSource, Grid.DataMember);

            if (table != null)
            {
                // BeginUpdate and EndUpdate suppress repainting while many items are inserted; the
                // finally ends the update even if filling throws.
                this.listCampos.BeginUpdate();
                try 
                {
                    this.listCampos.Items.Clear();

                    foreach (System.Windows.Forms.DataGridViewColumn column in Grid.Columns)
                    {
                        // Visible bound columns go in checked, in their current display order;
                        // unlike hidden ones they are not checked against the table's properties.
                        if (column.Visible && !string.IsNullOrEmpty(column.DataPropertyName))
                        {
                            SOLRITRAFormDataGridConfig.SOLRITRADataGridConfigColumn item = new SOLRITRAFormDataGridConfig.SOLRITRADataGridConfigColumn(column, column.DisplayIndex);

                            // Insertion sort: scan from the end for the last item with a lower
                            // DisplayIndex and insert after it, else at the top. Example: items
                            // with indexes 1 and 4, new column 3: 3 > 4 fails, 3 > 1 holds at
                            // position 0, so it goes to position 1, giving 1, 3, 4. A column equal
                            // to an existing index lands before it.
                            int wantedIndex = 0;
                            for (int iIndex = this.listCampos.Items.Count - 1; iIndex >= 0; iIndex--)
                            {
                                if (column.DisplayIndex > ((SOLRITRAFormDataGridConfig.SOLRITRADataGridConfigColumn)this.listCampos.Items[iIndex]).DisplayIndex)
                                {
                                    wantedIndex = iIndex + 1;
                                    break;
                                }
                            }

                            this.listCampos.Items.Insert(wantedIndex, item);
                            this.listCampos.SetItemChecked(wantedIndex, true);
                        }
                    }

                    // Hidden columns that the table allows are appended unchecked after all
                    // visible ones; their DisplayIndex of 0 is never used for sorting.
                    foreach (System.Windows.Forms.DataGridViewColumn column in Grid.Columns)
                    {
                        if (!column.Visible && IsColumnAvailable(column, table))
                            this.listCampos.Items.Add(new SOLRITRAFormDataGridConfig.SOLRITRADataGridConfigColumn(column, 0), false);
                    }
                }
                finally { this.listCampos.EndUpdate(); }

                UpdateOrderButtons();
            }

        }

        /// <summary>
        /// Construtor SOLRITRAFormDataGridConfig para DevExpress
        /// </summary>
        /// <param name="Grid"></param>
        internal SOLRITRAFormDataGridConfig(DevExpress.XtraGrid.Views.Grid.GridView Grid)
        {
            InitializeComponent();

            devGridView = Grid;

            System.Data.DataTable table = SOLRITRABindingUtils.GetDataTable(Grid.GridControl.DataSource, Grid.GridControl.DataMember);

            if (table != null)
            {
                this.listCampos.BeginUpdate();
                try
                {
                    this.listCampos.Items.Clear();

                    foreach (DevExpress.XtraGrid.Columns.GridColumn column in Grid.Columns)
                    {
                        // A DevExpress column counts as shown if it is visible or used for
                        // grouping (GroupIndex above -1), so grouped columns start checked even
                        // when hidden.
                        if (!string.IsNullOrEmpty(column.FieldName) && (column.Visible || column.GroupIndex > -1))
                        {
                            SOLRITRAFormDataGridConfig.SOLRITRADevGridConfigColumn item = new SOLRITRAFormDataGridConfig.SOLRITRADevGridConfigColumn(column, column.VisibleIndex);

                            int wantedIndex = 0;
                            for (int iIndex = this.listCampos.Items.Count - 1; iIndex >= 0; iIndex--)
                            {
                                if (column.VisibleIndex > ((SOLRITRAFormDataGridConfig.SOLRITRADevGridConfigColumn)this.listCampos.Items[iIndex]).DisplayIndex)
                                {
                                    wantedIndex = iIndex + 1;
                                    break;
                                }
                            }

                            this.listCampos.Items.Insert(wantedIndex, item);
                            this.listCampos.SetItemChecked(wantedIndex, true);
                        }
                    }

                    foreach (DevExpress.XtraGrid.Columns.GridColumn column in Grid.Columns)
                    {
                        // The GroupIndex test keeps grouped columns, already listed above, from
                        // being added twice.
                        if (!column.Visible && column.GroupIndex < 0 && IsColumnAvailable(column, table))
                            this.listCampos.Items.Add(new SOLRITRAFormDataGridConfig.SOLRITRADevGridConfigColumn(column, 0), false);
                    }
                }
                finally { this.listCampos.EndUpdate(); }

                UpdateOrderButtons();
            }

        }

        /// <summary>
        /// Exibe a tela para edição das colunas.
        /// Retorna False somente, se o usuário clicar em Cancelar.
        /// </summary>
        public bool Execute()
        {
            // ShowDialog blocks until a button handler sets DialogResult; OK means apply the list,
            // Abort means restore the grid's default columns.
            DialogResult result = ShowDialog();

            switch (result)
            {
                // Restoring defaults rebuilds columns from the data: a WinForms grid must be a
                // SOLRITRADataGridView, a DevExpress view is reconfigured from its table, and any
                // other grid raises an exception with a resource message.
                case DialogResult.Abort:
                    //limpa os estilos salvos (volta as configs defaults)
                    if (dataGridView is SOLRITRADataGridView)
                        ((SOLRITRADataGridView)dataGridView).CreateColumns(false);
                    else if (devGridView != null)
                    {
                        DataTable table = SOLRITRABindingUtils.GetDataTable(devGridView.GridControl.DataSource, devGridView.GridControl.DataMember);
                        SOLRITRAMasterViewProps.ConfigureGrid(devGridView, table);
                    }
                    else
                        throw new Exception(Properties.Resources.SLibValidGridViewDesconhecido);
                    return true;
                case DialogResult.OK:
                    // Display positions start at 1 when the grid has a leading check column, so
                    // that column keeps position 0 and the chosen columns follow it.
                    int displayIndex = 0;

                    if (dataGridView is SOLRITRADataGridCheckList)
                        displayIndex = ((SOLRITRADataGridCheckList)dataGridView).ShowCheckColumn ? 1 : 0;
                    else if (devGridView != null)
                    {
                        if (devGridView.Columns[0].ColumnEdit is DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit)
                            displayIndex = 1;
                    }
                        
                    // Checked items get consecutive positions in list order, e.g. three checked
                    // items on a grid with a check column become 1, 2 and 3; unchecked items are
                    // only hidden and get no position.
                    for (int i = 0; i < listCampos.Items.Count; i++)
                    {
                        if (listCampos.Items[i] is SOLRITRADataGridConfigColumn)
                        {
                            SOLRITRADataGridConfigColumn column = (SOLRITRADataGridConfigColumn)listCampos.Items[i];
                            if (column.GridColumn != null)
                            {
                                if (!listCampos.CheckedItems.Contains(column))
                                    column.GridColumn.Visible = false;
                                else
                                {
                                    column.GridColumn.DisplayIndex = displayIndex++;
                                    column.GridColumn.Visible = true;
                                }
                            }
                        }
                        else if (listCampos.Items[i] is SOLRITRADevGridConfigColumn)
                        {
                            SOLRITRADevGridConfigColumn column = (SOLRITRADevGridConfigColumn)listCampos.Items[i];
                            if (column.GridColumn != null)
                            {
                                if (!listCampos.CheckedItems.Contains(column))
                                {
                                    // An unchecked grouped column is ungrouped before it is
                                    // hidden, so hiding it also removes it from the grouping.
                                    if (column.GridColumn.GroupIndex > -1)
                                        column.GridColumn.UnGroup();

                                    column.GridColumn.Visible = false;
                                }
                                else
                                {
                                    column.GridColumn.VisibleIndex = displayIndex++;
                                    column.GridColumn.Visible = true;
                                }
                            }
                        }
                    }
                    return true;
                // Cancel, including closing the window or pressing Esc, leaves the grid untouched
                // and returns false.
                default:
                    return false;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // With checkDefault ticked the user must confirm the reset; answering no leaves
            // DialogResult unset, so the dialog stays open.
            if (!checkDefault.Checked)
                DialogResult = DialogResult.OK;
            else if (SOLRITRAMessage.ConfirmYES(Properties.Resources.SLibInfoConfiguracaoPadraoColunasSeraRestaurada))
                DialogResult = DialogResult.Abort;            
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Reordering is disabled while checkDefault is ticked, since a confirmed reset ignores the
        /// list order; Up needs a selection below the first item and Down a selection above the
        /// last.
        /// </summary>
        private void UpdateOrderButtons()
        {
            buttonUp.Enabled = !checkDefault.Checked && listCampos.SelectedIndex > 0;
            buttonDown.Enabled = !checkDefault.Checked && listCampos.SelectedIndex != -1 && listCampos.SelectedIndex < listCampos.Items.Count - 1;
        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            int fromIndex = listCampos.SelectedIndex;
            MoveField(fromIndex, fromIndex - 1);
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            int fromIndex = listCampos.SelectedIndex;
            MoveField(fromIndex, fromIndex + 1);
        }

        /// <summary>
        /// Moves one item by removing and reinserting it; targets outside the list and moves onto
        /// the same position are ignored.
        /// </summary>
        private void MoveField(int fromIndex, int toIndex)
        {
            if (toIndex >= 0 && toIndex < listCampos.Items.Count && fromIndex != toIndex)
            {
                object item = listCampos.Items[fromIndex];
                // The checked state is read first because removing and reinserting the item loses
                // it.
                bool checkedItem = listCampos.CheckedItems.Contains(item);

                listCampos.BeginUpdate();
                try
                {
                    listCampos.Items.Remove(item);
                    listCampos.Items.Insert(toIndex, item);
                    listCampos.SetItemChecked(toIndex, checkedItem);
                    // Reselecting the moved item lets repeated clicks keep moving it and, through
                    // listCampos_SelectedIndexChanged, refreshes the buttons for its new position.
                    listCampos.SelectedIndex = toIndex;
                }
                finally { listCampos.EndUpdate(); }
            }
        }

        private void listCampos_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateOrderButtons();
        }

        #region Designer

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonDown;
        private System.Windows.Forms.Button buttonUp;
        /// <summary>
        /// Item order is the column order applied on OK, and each item's check is its column's
        /// visibility.
        /// </summary>
        private SOLRITRACheckedListBox listCampos;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox checkDefault;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormDataGridConfig));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonDown = new System.Windows.Forms.Button();
            this.buttonUp = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.checkDefault = new System.Windows.Forms.CheckBox();
            this.listCampos = new SOLRITRACheckedListBox();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonDown
            // 
            resources.ApplyResources(this.buttonDown, "buttonDown");
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            // 
            // buttonUp
            // 
            resources.ApplyResources(this.buttonUp, "buttonUp");
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // checkDefault
            // 
            resources.ApplyResources(this.checkDefault, "checkDefault");
            this.checkDefault.Name = "checkDefault";
            this.checkDefault.UseVisualStyleBackColor = true;
            // 
            // listCampos
            // 
            this.listCampos.AllowDrop = true;
            this.listCampos.CheckListType = CheckListType.Asterisk;
            this.listCampos.CheckOnClick = true;
            this.listCampos.Label.Caption = resources.GetString("listCampos.Label.Caption");
            this.listCampos.Label.Width = 10;
            resources.ApplyResources(this.listCampos, "listCampos");
            this.listCampos.Name = "listCampos";
            this.listCampos.SelectedIndexChanged += new System.EventHandler(this.listCampos_SelectedIndexChanged);
            // 
            // SOLRITRAFormDataGridConfig
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.checkDefault);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listCampos);
            this.Controls.Add(this.buttonDown);
            this.Controls.Add(this.buttonUp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SOLRITRAFormDataGridConfig";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
