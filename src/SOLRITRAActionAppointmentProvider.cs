/*
 * Checks that grid data can be shown in the agenda before running the base procedure action, and
 * warns the user with a message box when it can't. First it checks that the owner is a grid-view
 * form whose action is a grid-view action, then that the grid has at least one DateTime column.
 * The first check replaces OwnerData with that grid-view action, and the column check reads the
 * grid through the replaced value, so the two checks must run in that order.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CyroTro.Utils;

namespace CyroTro.WinForms
{
    [ActionInfoAttribute(typeof(CyroTro.WinForms.Properties.Resources), "SLibCaptionVisualizarDadosNaAgenda", "G", 0)]
    public class SOLRITRAActionAppointmentProvider : SOLRITRAActionProc
    {
        /// <summary>
        /// Scheduling is turned off, and the base Execute will read parameters from the named
        /// server and open the named form.
        /// </summary>
        public SOLRITRAActionAppointmentProvider()
        {
            AllowSchedule = false;
            ServerName = "SOLRITRAAppointmentServer";
            FormName = "SOLRITRAFormAppointmentProvider";
            NeedPrimaryKey = false;
        }

        public override void Execute(DataRow[] rows)
        {
            if (!IsRightActionType())
                MessageBox.Show(Properties.Resources.SLibMsgAgendaDadosVisao, Properties.Resources.SLibCaptionEnviarParaAgenda, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            else if (!HasDateTimeColumn())
                MessageBox.Show(Properties.Resources.SLibMsgColunaDataParaAgenda, Properties.Resources.SLibCaptionEnviarParaAgenda, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                base.Execute(rows);
        }

        private bool IsRightActionType()
        {
            SOLRITRAFormGridView gridView;
            try
            {
                gridView = (SOLRITRAFormGridView)OwnerData;
            }
            catch
            {
                return false;
            }

            try
            {
                gridView = (SOLRITRAFormGridView)OwnerData;
                SOLRITRAActionGridView action = (SOLRITRAActionGridView)gridView.Action;
                // Replacing OwnerData with the action is what lets HasDateTimeColumn cast it back
                // to SOLRITRAActionGridView and reach the form's grid; a failed cast at either
                // step returns false instead of throwing.
                OwnerData = action;
            }
            catch
            {
                return false;
            }

            return true;
        }

        private bool HasDateTimeColumn()
        {
            // Relies on IsRightActionType having succeeded first; with any other OwnerData these
            // casts throw InvalidCastException.
            SOLRITRADataGridView grid = ((SOLRITRAFormGridView)((SOLRITRAActionGridView)OwnerData).FormView).dataGrid;
            // Example: a grid with a string column and a DateTime column returns true at the
            // DateTime one; a grid with no columns returns false.
            foreach (DataGridViewColumn column in grid.Columns)
                if (column.ValueType == typeof (DateTime))
                    return true;

            return false;
        }
    }
}
