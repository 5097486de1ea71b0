/*
 * Base class for actions that run against a server. It holds the owner data and a primary-key
 * flag, and its Execute overloads only run CheckExecution, for subclasses to override. DoExecute
 * maps a parameterless run onto Execute with an empty row array.
 */
using System.Data;
using System.Data.Design;
using System.Windows.Forms;
using System.Drawing.Design;

namespace CyroTro.WinForms
{
    public class SOLRITRAActionServ : SOLRITRAActionWinForms, IRMSActionServ
    {
        private bool _needPrimaryKey = true;
        public bool NeedPrimaryKey
        {
            get { return _needPrimaryKey; }
            set { _needPrimaryKey = value; }
        }

        private object _ownerData = null;
        public object OwnerData
        {
            get { return _ownerData; }
            set { _ownerData = value; }
        }

        public virtual void Execute(DataRow[] rows)
        {
            base.CheckExecution();
        }

        public virtual void Execute(SOLRITRAParamsProc paramsProc)
        {
            base.CheckExecution();
        }

        protected override void DoExecute()
        {
            Execute(new DataRow[0]);
        }
    }
}
