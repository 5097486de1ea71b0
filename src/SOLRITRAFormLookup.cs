/*
 * Lookup dialog that shows a read-only, single-selection grid whose columns come from metadata.
 * The grid's current row is the selection handed to the base class through RowsToImport. A
 * double-click or DoSelect closes the dialog with OK, but only when a row is current.
 */
#region

using System.Data;
using System.Windows.Forms;

#endregion

namespace CyroTro.WinForms
{
    public class SOLRITRAFormLookup : SOLRITRAFormLookupBase
    {
        public SOLRITRAFormLookup()
        {
            dataGrid.DoubleClick += new System.EventHandler(dataGrid_DoubleClick);
        }

        /// <summary>
        /// ConfigureDataGrid and the CustomizeGridView handler cast dataGrid to
        /// SOLRITRADataGridView, so they rely on this override.
        /// </summary>
        protected override DataGridView CreateDataGridView()
        {
            return new SOLRITRADataGridView();
        }

        protected override void ConfigureDataGrid()
        {
            dataGrid.ReadOnly = true;
            ((SOLRITRADataGridView)dataGrid).FormatFromMetaData = true;
            dataGrid.AllowUserToAddRows = false;
            dataGrid.AllowUserToDeleteRows = false;
            dataGrid.MultiSelect = false;
            // Grid columns are built when the base class raises CustomizeGridView, not here.
            CustomizeGridView += new System.EventHandler(SOLRITRAFormLookup_CustomizeGridView);
        }

        private void SOLRITRAFormLookup_CustomizeGridView(object sender, System.EventArgs e)
        {
            ((SOLRITRADataGridView)dataGrid).CreateColumns();
        }

        protected override DataRow[] RowsToImport
        {
            get
            {
                // Returns exactly one row, or an empty array when no row is current, never null.
                if (dataGrid.CurrentRow != null)
                    return new DataRow[] {((DataRowView) (dataGrid.CurrentRow.DataBoundItem)).Row};
                else
                    return new DataRow[0];
            }
        }

        protected override void DoSelect()
        {
            // With no current row the dialog simply stays open.
            if (dataGrid.CurrentRow != null) DialogResult = DialogResult.OK;
        }

        private void dataGrid_DoubleClick(object sender, System.EventArgs e)
        {
            DoSelect();
        }
    }
}
