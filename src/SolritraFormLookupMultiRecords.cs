/*
 * Lookup form that lets the user tick several rows instead of picking one. It creates a check-list
 * grid, makes it read-only with a check column, and builds its columns in the CustomizeGridView
 * handler; RowsToImport returns the checked rows and DoSelect only closes the form with OK.
 */
using System;
using System.Data;

namespace CyroTro.WinForms
{
    public class SOLRITRAFormLookupMultiRecords : SOLRITRAFormLookupBase
    {
        private System.ComponentModel.IContainer components = null;

        public SOLRITRAFormLookupMultiRecords()
        {
        }

        #region Implementação das propriedades e métodos abstratos

        protected override System.Windows.Forms.DataGridView CreateDataGridView()
        {
            return new SOLRITRADataGridCheckList();
        }

        protected override void ConfigureDataGrid()
        {
            // The casts here rely on CreateDataGridView having returned a
            // SOLRITRADataGridCheckList.
            dataGrid.ReadOnly = true;
            ((SOLRITRADataGridView)dataGrid).FormatFromMetaData = true;
            dataGrid.AllowUserToAddRows = false;
            dataGrid.AllowUserToDeleteRows = false;
            dataGrid.MultiSelect = false;
            ((SOLRITRADataGridCheckList)dataGrid).ShowCheckColumn = true;
            toolBar.AllowDelete = false;

            CustomizeGridView += this.SOLRITRAFormLookup_CustomizeGridView;
        }

        protected override DataRow[] RowsToImport
        {
            get { return ((SOLRITRADataGridCheckList)dataGrid).CheckedRows; }
        }

        protected override void DoSelect()
        {
            // Selecting does not pick the current row; the rows to import come from the check
            // marks through RowsToImport.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        void SOLRITRAFormLookup_CustomizeGridView(object sender, EventArgs e)
        {
            ((SOLRITRADataGridView)dataGrid).CreateColumns();
        }

        #endregion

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
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "SOLRITRAFormLookupMultiRecords";
        }
    }
}
