/*
 * Turns the grid into a selection list: users cannot add or delete rows, row headers are hidden
 * and a click selects the whole row. After the base class arranges the columns, each column is
 * made read-only while ColumnsReadOnly is true, and combo box columns lose their drop-down look.
 */
using System.Windows.Forms;

namespace CyroTro.WinForms {
    /// <summary>
    /// An SOLRITRADataGridView implemented as a list.
    /// </summary>
    public class SOLRITRADataGridList : SOLRITRADataGridView {
        #region Properties

        /// <summary>
        /// The columns read only
        /// </summary>
        private bool _columnsReadOnly = true;

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SOLRITRADataGridList"/> class.
        /// </summary>
        public SOLRITRADataGridList() {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        }
        #endregion Constructors

        /// <summary>
        /// A change only takes effect at the next ArrangeColumns. Clearing it leaves each column's
        /// ReadOnly as the base class set it.
        /// </summary>
        internal bool ColumnsReadOnly {
            get { return _columnsReadOnly; }
            set { _columnsReadOnly = value; }
        }

        /// <summary>
        /// The loop runs after the base call because the base can replace columns with new types,
        /// such as combo box columns for pick lists. It therefore needs to see the final set.
        /// </summary>
        protected override void ArrangeColumns() {
            base.ArrangeColumns();
            foreach (DataGridViewColumn dgvc in Columns) {
                if (_columnsReadOnly)
                    dgvc.ReadOnly = true;
                // The base class gives pick-list columns a drop-down button. Nothing makes them
                // show as plain text.
                if (dgvc is DataGridViewComboBoxColumn)
                    (dgvc as DataGridViewComboBoxColumn).DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            }
        }
    }
}
