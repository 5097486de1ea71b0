/*
 * Lets the user edit the master grid in place. When the form is shown, lookup columns get popup
 * lookup editors and the other columns get visibility, read-only flags, editors and formats from
 * metadata. Grid events are forwarded to the action, which must be an
 * SOLRITRAActionMasterViewEditable. Delete, save and (optionally) insert on the binding source are
 * redirected to this form. New rows come from a server template with negative placeholder values
 * in auto-increment columns. Saving merges the local data into a data set obtained from the server
 * before sending it. An idle check shows a Save/Cancel panel while changes are pending, and
 * closing offers to save, then detaches each lookup control from its popup.
 */
#region

using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using CyroTro.Client;
using CyroTro.Version;
using CyroTro.WinForms.Properties;
using CyroTro.WinForms.Service;

#endregion

namespace CyroTro.WinForms
{
    /// <summary>
    /// Summary description for SOLRITRAFormMasterViewEditable.
    /// </summary>
    public class SOLRITRAFormMasterViewEditable : SOLRITRAFormMasterView
    {
        //
        //manter sincronizado com a SOLRITRAMasterViewEditable
        //
        private bool _showCustomEditors;
        /// <summary>
        /// This panel is shown by CheckDataSetStatusIdle whenever the binding source has changes,
        /// and hidden after Save or Cancel.
        /// </summary>
        private Panel pnlSave;
        private Label lbSaveInfo;
        private Button btnSave;
        private Button btnCancel;
        private PictureBox pictureBox1;
        /// <summary>
        /// When true, setGridColumnDataProps swaps in date, calculator and spin editors for
        /// DateTime, float/decimal/double and int columns. It takes effect only for columns set up
        /// after it is set, such as at Shown or a later column change.
        /// </summary>
        public bool ShowCustomEditors
        {
            get { return _showCustomEditors; }
            set { _showCustomEditors = value; }
        }

        private bool Inserting = false;

        /// <summary>
        /// True while setGridColumnDataProps runs from masterView_ColumnChanged, so property
        /// changes made there do not start that handler again. startColumnChange and
        /// endColumnChange are public, so other code can suppress the handler as well.
        /// </summary>
        private bool changingColumn = false;

        private System.ComponentModel.IContainer components = null;

        public SOLRITRAFormMasterViewEditable() : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Throws whenever Action is not an SOLRITRAActionMasterViewEditable. Every grid handler here
        /// goes through this property.
        /// </summary>
        public SOLRITRAActionMasterViewEditable editAction
        {
            get
            {
                SOLRITRAActionMasterViewEditable editableAction = Action as SOLRITRAActionMasterViewEditable;
                if (editableAction == null)
                    throw new Exception(
                        "O form SOLRITRAEditableFormMasterView só pode ser usado em conjunto com Action que herdem de SOLRITRAActionEditableMasterView!");
                return editableAction;
            }
        }

        #region Events - tratamento de eventos de click em botões

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // RejectChanges undoes every pending edit, added row and deletion in the whole data
            // set, not just the current row.
            bindingSource.DataSet.RejectChanges();
            pnlSave.Visible = false;
        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            bindingSource.Save();
            // Hiding at once is safe because the idle check shows the panel again if changes
            // remain.
            pnlSave.Visible = false;
        }

        #endregion

        #region tratamento de eventos deste form
        private void SOLRITRAEditableFormMasterView_Shown(object sender, System.EventArgs e)
        {
            // Grid setup and all handlers except ColumnChanged are wired only at runtime.
            // ColumnChanged is hooked in both modes.
            if (!SOLRITRAUtils.DesignMode())
            {
                foreach (GridColumn column in masterView.Columns)
                {
                    if (MetadataProvider != null && MetadataProvider.GetMetatype(column.FieldName) == Metatype.Lookup)
                    {
                        var editor = new RepositoryItemPopupContainerEdit();
                        var popupLookup = new SOLRITRAPopupContainerControlLookup();
                        // The popup lookup works on the same binding source. Its key fields come
                        // from the column's Lookup metadata.
                        popupLookup.LookupControl.BindingSource = bindingSource;
                        popupLookup.LookupControl.KeyFields =
                            SOLRITRAConvert.ToString(DataProps.GetProps(bindingSource.Table, column.FieldName,
                                                                   ColProps.Lookup));
                        popupLookup.LookupControl.UpdateFromMetaData();

                        popupLookup.LookupControl.BeforeLookup += editAction.BeforeLookupOnGrid;
                        popupLookup.LookupControl.AfterLookup += editAction.AfterLookupOnGrid;

                        editor.PopupControl = popupLookup;
                        editor.PopupSizeable = false;
                        editor.ShowPopupCloseButton = false;
                        editor.Enter += popupLookup.OwnerEdit_Enter;

                        // The editor goes on the description column named by the DescName metadata
                        // when the grid has one; otherwise it goes on the lookup column itself.
                        var col =
                            findColumnToBindEditor(bindingSource.Table, column, masterView.Columns);
                        popupLookup.FieldLookupName = column.FieldName;
                        if (col != null)
                        {
                            col.ColumnEdit = editor;
                            popupLookup.FieldDescName = col.FieldName;
                        }
                        else
                            column.ColumnEdit = editor;
                        // ConfigureGrid left every column read-only; the popup editor opens where it is.
                        (col ?? column).OptionsColumn.ReadOnly = false;
                        (col ?? column).OptionsColumn.AllowEdit = true;

                        // For columns marked ReadOnly, the key column takes its read-only flag
                        // from DefaultReadOnly and is shown only when that flag is true. Example:
                        // ReadOnly true and DefaultReadOnly false leave the key column hidden and
                        // editable.
                        if (SOLRITRAConvert.ToBoolean(DataProps.GetProps(bindingSource.Table, column.FieldName, ColProps.ReadOnly)))
                        {
                            column.OptionsColumn.ReadOnly =
                                SOLRITRAConvert.ToBoolean(DataProps.GetProps(bindingSource.Table, column.FieldName, ColProps.DefaultReadOnly));
                            column.Visible = column.OptionsColumn.ReadOnly;
                        }
                    }
                    else
                    {
                        // Every non-lookup column gets its visibility, read-only flag, editor and
                        // format from metadata.
                        setGridColumnDataProps(column);
                    }
                }

                masterView.ValidateRow += masterView_ValidateRow;
                masterView.CellValueChanged += masterView_CellValueChanged;
                masterView.FocusedRowChanged += masterView_FocusedRowChanged;

                // These hooks send the binding source's delete and save to this form.
                bindingSource.CustomDelete = DeleteOnGrid;
                bindingSource.CustomSave = SaveView;
                // Only when the action does not open a dialog on insert is insertion done inline
                // on the grid through OnCustomInsert.
                if (!editAction.ShowDialogOnInsert)
                    bindingSource.CustomInsert = OnCustomInsert;
                Idle += CheckDataSetStatusIdle;
            }
            masterView.ColumnChanged += masterView_ColumnChanged;
        }

        private void masterView_ColumnChanged(object sender, EventArgs e)
        {
            // Skips column changes made while setGridColumnDataProps is already running from here.
            if (changingColumn)
                return;
            startColumnChange();
            setGridColumnDataProps(sender as GridColumn);
            endColumnChange();
        }

        public void endColumnChange()
        {
            changingColumn = false;
        }

        public void startColumnChange()
        {
            changingColumn = true;
        }

        /// <summary>
        /// Inserts a row directly into the grid's table from a record template the data server
        /// returns. If the server returns null, nothing is inserted.
        /// </summary>
        private void OnCustomInsert(object sender, EventArgs e)
        {
            object ownerData = SOLRITRAOwnerData.Pack(null, SOLRITRAUtils.GetNameAction(Action));
            DataSet dstIns = GetTypedDs(dataClient);
            dstIns = dataClient.DataServer.ReadRecord(SOLRITRASession.Context, null, ownerData);
            if (dstIns != null)
            {
                // The template row comes from the server table with the same name, and its values
                // are copied into a new row of the bound table by position. The two tables'
                // columns therefore have to line up in order.
                DataRow rowIns = dstIns.Tables[this.bindingSource.Table.TableName].NewRow();

                // Only rows in Added state are considered. After RejectChanges removes the added
                // rows, the placeholder values start again at -1.
                DataView dv = new DataView(bindingSource.Table);
                dv.RowStateFilter = DataViewRowState.Added;

                // Finds the largest placeholder magnitude in use. Example: added rows holding -1
                // and -2 give 2. A positive value such as 5 becomes -5 and loses to Max.
                int usedPlaceholders = 0;
                foreach (DataRowView drv in dv)
                    foreach (DataColumn col in rowIns.Table.Columns)
                        if (SOLRITRAConvert.ToBoolean(DataProps.GetProps(col, ColProps.IsAutoInc), false)
                            && drv.Row.Table.Columns.Contains(col.ColumnName)
                            && drv.Row[col.ColumnName] != DBNull.Value)
                            usedPlaceholders = Math.Max(usedPlaceholders, -Convert.ToInt32(drv.Row[col.ColumnName]));

                AjustAutoInc(rowIns, usedPlaceholders);

                DataRow dr = this.bindingSource.Table.NewRow();
                dr.ItemArray = rowIns.ItemArray;

                this.bindingSource.Table.Rows.Add(dr);
                // After Rows.Add the new row is last in the table, so Count - 1 is its index
                // there.
                masterView_OnRowInserted(this.bindingSource, this.bindingSource.Table.Rows.Count - 1);
            }
        }

        /// <summary>
        /// Every auto-increment column gets a negative value that differs per pending added row.
        /// For example, with -2 the lowest placeholder a pending added row holds, the new row gets -3.
        /// </summary>
        private void AjustAutoInc(DataRow row, int usedPlaceholders)
        {
            // Every auto-increment column of the row receives the same value.
            foreach (DataColumn col in row.Table.Columns)
                if (SOLRITRAConvert.ToBoolean(DataProps.GetProps(col, ColProps.IsAutoInc), false))
                    row[col] = -(usedPlaceholders + 1);
        }

        private void masterView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // Closes any open in-place editor when focus moves to another row.
            masterView.HideEditor();
        }

        private void masterView_ValidateRow(object sender, ValidateRowEventArgs e)
        {
            // When the action allows editing only new rows, any row that is neither Added nor
            // Detached is rejected with a message. All other rows are validated by the action.
            if (editAction.AllowEditOnlyNew
                && (((DataRowView)e.Row).Row.RowState != DataRowState.Added)
                && (((DataRowView)e.Row).Row.RowState != DataRowState.Detached))
            {
                e.ErrorText = "As alterações são permitidas apenas em novos registros!";
                e.Valid = false;
            }
            else
                editAction.OnValidateRow(bindingSource, e);
        }

        private void masterView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            editAction.OnCellValueChanged(bindingSource, e);
        }

        private void masterView_OnRowInserted(SOLRITRABindingSource bindingSource, int rowIndex)
        {
            editAction.OnRowInserted(bindingSource, rowIndex);
        }

        private void masterView_CheckedChanged(object sender, EventArgs e)
        {
            // The field name is read from the repository item's Tag, set in
            // setGridColumnDataProps.
            string CheckField = SOLRITRAConvert.ToString(((RepositoryItem)((CheckEdit)sender).Properties).Tag);
            editAction.CheckedChanged(bindingSource, (CheckEdit)sender, CheckField);
        }

        private void GenerateStatusCondition()
        {
            // Colours a whole row light gray when its ROWCHANGED column equals true.
            StyleFormatCondition statusColorCondition =
                new StyleFormatCondition(FormatConditionEnum.Equal, masterView.Columns["ROWCHANGED"], null, true);
            statusColorCondition.Appearance.BackColor = System.Drawing.Color.LightGray;
            statusColorCondition.ApplyToRow = true;
            masterView.FormatConditions.Add(statusColorCondition);
        }

        private void setGridColumnDataProps(GridColumn column)
        {
            // Without a metadata provider, every column set up here is hidden.
            column.Visible = MetadataProvider != null ? MetadataProvider.GetVisible(column.FieldName) : false;
            // The cast unboxes directly, so the DefaultReadOnly metadata must be a boxed bool.
            column.OptionsColumn.ReadOnly =
                (bool)DataProps.GetProps(bindingSource.Table, column.FieldName, ColProps.DefaultReadOnly);
            column.OptionsColumn.AllowEdit = !column.OptionsColumn.ReadOnly;

            // Pega e seta o formato da coluna
            string format = DataProps.GetFormat(bindingSource.Table,
                                                column.FieldName);
            // An editor is replaced only when the column does not already have one of that kind.
            // Int columns keep an existing check or spin editor.
            if (_showCustomEditors)
            {
                if ((column.ColumnType == typeof(DateTime) &&
                     !(column.ColumnEdit is RepositoryItemDateEdit)))
                {
                    column.ColumnEdit = new RepositoryItemDateEdit();
                }
                if ((((column.ColumnType == typeof(float) ||
                       column.ColumnType == typeof(decimal)) ||
                      column.ColumnType == typeof(double)) &&
                     !(column.ColumnEdit is RepositoryItemCalcEdit)))
                {
                    column.ColumnEdit = new RepositoryItemCalcEdit();
                }
                if ((column.ColumnType == typeof(int) &&
                     !(column.ColumnEdit is RepositoryItemCheckEdit) &&
                     !(column.ColumnEdit is RepositoryItemSpinEdit)))
                {
                    column.ColumnEdit = new RepositoryItemSpinEdit();
                }
            }
            // o formato será aplicado ao editor de controle repositorio
            // caso não exista um editor então cria um e aplica o formato.
            if (column.ColumnEdit != null)
            {
                // Only grid lookup editors get NullText from the column's metadata.
                if (column.ColumnEdit is RepositoryItemGridLookUpEdit)
                    column.ColumnEdit.NullText =
                        SOLRITRAConvert.ToString(DataProps.GetProps(bindingSource.Table, column.FieldName, ColProps.NullText));

                // The Tag tells masterView_CheckedChanged which field changed. The handler is
                // removed before it is added so that repeated calls from ColumnChanged leave
                // exactly one subscription.
                if (column.ColumnEdit is RepositoryItemCheckEdit)
                {
                    column.ColumnEdit.Tag = column.FieldName;
                    ((RepositoryItemCheckEdit)column.ColumnEdit).CheckedChanged -=
                        masterView_CheckedChanged;
                    ((RepositoryItemCheckEdit)column.ColumnEdit).CheckedChanged +=
                        masterView_CheckedChanged;
                }
            }
            else
            {
                // A plain text editor is created only for columns with no editor, using the
                // metadata display format.
                column.ColumnEdit = new RepositoryItemTextEdit();
                column.ColumnEdit.DisplayFormat.FormatType =
                    FormatType.Custom;
                column.ColumnEdit.DisplayFormat.FormatString =
                    format;
                string mask =
                    DataProps.GetMask(bindingSource.Table, column.FieldName);

                // The edit mask is applied only when the display format is non-empty.
                if (!string.IsNullOrEmpty(format))
                    ((RepositoryItemTextEdit)column.ColumnEdit).
                        Mask.EditMask = mask;
            }
        }

        /// <summary>
        /// Idle fires repeatedly, so the panel's visibility follows HasChanges almost as soon as
        /// data changes.
        /// </summary>
        private void CheckDataSetStatusIdle(object sender, System.EventArgs e)
        {
            if (!Inserting)
                pnlSave.Visible = bindingSource.HasChanges();
        }

        private DevExpress.XtraGrid.Columns.GridColumn findColumnToBindEditor(DataTable dataTable, GridColumn column, GridColumnCollection gridColumnCollection)
        {
            // If the DescName metadata is missing or is not a string, nameLink is null and no
            // description column is found.
            string nameLink = DataProps.GetProps(dataTable.Columns[column.FieldName],
                ColProps.DescName) as string;
            GridColumn col = gridColumnCollection.ColumnByFieldName(nameLink);
            return col;
        }

        private void SaveView(object sender, EventArgs e)
        {
            // The position is remembered because Read reloads the rows. It is restored by index,
            // not by record.
            int currPos = bindingSource.Position;

            object ownerData = SOLRITRAOwnerData.Pack(null, SOLRITRAUtils.GetNameAction(Action));
            DataSet dstIns = GetTypedDs(dataClient);
            // Merge with preserveChanges true keeps each row's state, so SaveRecord receives the
            // added, modified and deleted rows.
            dstIns.Merge(bindingSource.DataSet, true);
            dataClient.SaveRecord(dstIns, ownerData);
            // Re-reads from the server so server-assigned values replace the negative
            // placeholders.
            bindingSource.Read();

            bindingSource.Position = currPos;
        }

        /// <summary>
        /// Asks the data server to fill an empty DataSet through the ref argument.
        /// </summary>
        private DataSet GetTypedDs(SOLRITRADataClient dataClient)
        {
            DataSet dstIns = new DataSet();
            dataClient.DataServer.GetDataSet(ref dstIns);
            return dstIns;
        }

        private void DeleteOnGrid(object sender, EventArgs e)
        {
            // A new row still being edited is cancelled. An existing row is marked deleted and
            // goes to the server on the next save.
            if (bindingSource.DataRowView.IsNew)
                bindingSource.CancelEdit();
            else
                bindingSource.DataRowView.Delete();
        }

        private void SOLRITRAEditableFormMasterView_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Answering No, or having no changes at all, rejects every pending change before the
            // form closes.
            if (bindingSource.HasChanges()
                && MessageBox.Show("Existem alterações pendentes, Deseja Salvar ?", "Atencão",
                                   MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                SaveView(this, null);
            else
                bindingSource.DataSet.RejectChanges();

            // With no rows left, the lookup detaching below is skipped.
            if (bindingSource.Count == 0)
                return;

            foreach (GridColumn column in masterView.Columns)
            {
                if (MetadataProvider != null && MetadataProvider.GetMetatype(column.FieldName) == Metatype.Lookup)
                {
                    // This resolves the same column the Shown handler gave the popup editor to, so
                    // the casts below expect that editor and popup.
                    GridColumn editorColumn =
                        findColumnToBindEditor(bindingSource.Table, column, masterView.Columns) ?? column;
                    RepositoryItemPopupContainerEdit editor =
                        (RepositoryItemPopupContainerEdit)editorColumn.ColumnEdit;
                    SOLRITRAPopupContainerControlLookup popupLookup =
                        (SOLRITRAPopupContainerControlLookup)editor.PopupControl;
                    popupLookup.Controls.Remove(popupLookup.LookupControl);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The grid's data source is cleared before the components and the base form are
            // disposed.
            masterViewControl.DataSource = null;
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the Save/Cancel panel docked at the top of panelClient, hidden at start, and
        /// hooks Shown and FormClosing, which set up the grid and handle closing.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormMasterViewEditable));
            this.pnlSave = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lbSaveInfo = new System.Windows.Forms.Label();
            this.panelClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.pnlSave.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.masterViewControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.masterView)).BeginInit();
            this.SuspendLayout();
            // 
            // panelClient
            // 
            this.panelClient.Controls.Add(this.pnlSave);
            this.panelClient.Location = new System.Drawing.Point(0, 36);
            this.panelClient.Size = new System.Drawing.Size(606, 252);
            // 
            // toolBar.CustomToolBar
            // 
            this.toolBar.CustomToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar.CustomToolBar.DropDownArrows = true;
            this.toolBar.CustomToolBar.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.toolBar.CustomToolBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.toolBar.CustomToolBar.Location = new System.Drawing.Point(0, 28);
            this.toolBar.CustomToolBar.Name = "customToolBar";
            this.toolBar.CustomToolBar.ShowToolTips = true;
            this.toolBar.CustomToolBar.Size = new System.Drawing.Size(742, 28);
            this.toolBar.CustomToolBar.TabIndex = 1;
            this.toolBar.CustomToolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
            this.toolBar.CustomToolBar.Visible = false;
            this.toolBar.CustomToolBar.Wrappable = false;
            this.toolBar.Size = new System.Drawing.Size(606, 36);
            // 
            // pnlSave
            // 
            this.pnlSave.BackColor = System.Drawing.SystemColors.Info;
            this.pnlSave.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlSave.Controls.Add(this.pictureBox1);
            this.pnlSave.Controls.Add(this.btnSave);
            this.pnlSave.Controls.Add(this.btnCancel);
            this.pnlSave.Controls.Add(this.lbSaveInfo);
            this.pnlSave.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSave.Location = new System.Drawing.Point(0, 0);
            this.pnlSave.Name = "pnlSave";
            this.pnlSave.Size = new System.Drawing.Size(606, 37);
            this.pnlSave.TabIndex = 6;
            this.pnlSave.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(4, 2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 11;
            this.pictureBox1.TabStop = false;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSave.Location = new System.Drawing.Point(522, 6);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 10;
            this.btnSave.Text = "&Salvar";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.CausesValidation = false;
            this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCancel.Location = new System.Drawing.Point(441, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "&Cancelar";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lbSaveInfo
            // 
            this.lbSaveInfo.AutoSize = true;
            this.lbSaveInfo.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbSaveInfo.Location = new System.Drawing.Point(41, 12);
            this.lbSaveInfo.Name = "lbSaveInfo";
            this.lbSaveInfo.Size = new System.Drawing.Size(182, 13);
            this.lbSaveInfo.TabIndex = 0;
            this.lbSaveInfo.Text = "Existem alterações pendentes!";
            // 
            // SOLRITRAFormMasterViewEditable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(606, 310);
            this.Name = "SOLRITRAFormMasterViewEditable";
            this.Text = "PrjFormView";
            this.Shown += new System.EventHandler(this.SOLRITRAEditableFormMasterView_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SOLRITRAEditableFormMasterView_FormClosing);
            this.panelClient.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.pnlSave.ResumeLayout(false);
            this.pnlSave.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.masterViewControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.masterView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
