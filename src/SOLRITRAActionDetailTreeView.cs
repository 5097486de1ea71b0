/*
 * Opens a tree-view detail form for the action held in MasterAction, either as a modeless window
 * or as a modal dialog depending on ShowModal.
 */
namespace CyroTro.WinForms
{
    /// <summary>
    /// SOLRITRAActionDetailTreeView
    /// </summary>
    public class SOLRITRAActionDetailTreeView: SOLRITRAActionWinForms
    {
        private string _masterAction;
        protected SOLRITRAFormDetailTreeView form;
        [System.ComponentModel.Browsable(false)]
        public string MasterAction {
            get { return _masterAction; }
            set { _masterAction = value; }
        }
        private bool _showModal = false;
        public bool ShowModal {
            get { return _showModal; }
            set { _showModal = value; }
        }
        /// <summary>
        /// A parameter of exactly "MODAL" only switches to modal display, and any other non-empty
        /// string replaces the master action. Null or empty keeps the current settings before
        /// executing.
        /// </summary>
        protected override void DoExecuteWithParams(string parameters) {
            if (parameters == "MODAL")
                ShowModal = true;
            else if (!string.IsNullOrEmpty(parameters))
                MasterAction = parameters;
            DoExecute();
        }
        protected override void DoExecute()
        {
            base.DoExecute();
            form = new SOLRITRAFormDetailTreeView(_masterAction);
            if (!ShowModal)
                form.Show();
            else
                form.ShowDialog();
        }
    }
}
