/*
 * Runs one detail node of a master/detail tree: a bottom-aligned tab control holds a grid view tab
 * and, when the action names an edit form, an edit tab. DoInitializeAction builds the tabs and
 * runs the action either standalone or attached to the master's edit form, relying on
 * OnCreateFormView to capture the view; FormView_Load then wires the view's binding source events.
 * Each read of the view keeps the edited row: its primary key is saved before the read and sought
 * afterwards. LockNavigation enables or disables toolbar and grid actions on both forms while
 * changes are pending, and _currentMode follows insert, edit, delete and view state across the
 * callbacks.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
    /// <summary>
    /// Define um nó de visualização "detalhada"
    /// </summary>
    public class SOLRITRADetailTreeNode : SOLRITRADetailTreeNodeAncestral
    {
        /// <summary>
        /// Edit form state; starts as NotBound, and the first InsertItem call with no current row
        /// moves it to Viewing without adding a row.
        /// </summary>
        private enum CurrentModeEnum
        {
            Inserting,
            Editing,
            Deleting,
            Viewing,
            NotBound
        }

        private SOLRITRAFormView _formView = null;

        private TabControl _tabControl = null;
        private TabPage _formViewTabPage = null;
        private TabPage _formEditTabPage = null;
        private CurrentModeEnum _currentMode = CurrentModeEnum.NotBound;
        private bool _lockNavigation = false;
        private EventHandler BindingSource_CurrentItemChangedHandler;
        /// <summary>
        /// Primary key of the edit form's row, captured before each view read and used afterwards
        /// to reposition the view; null when there was no row.
        /// </summary>
        private object[] _lastPK = null;

        /// <summary>
        /// Visão da ação.
        /// </summary>
        public new SOLRITRAActionView Action
        {
            get { return base.Action; }
        }

        /// <summary>
        /// Visão de formulário associado ao nó.
        /// </summary>
        public SOLRITRAFormView FormView
        {
            get { return _formView; }
            set { _formView = value; }
        }

        /// <summary>
        /// Inicializa uma nova instância da classe SOLRITRADetailTreeNode
        /// </summary>
        /// <param name="actionName">Nome da ação a ser instanciada.</param>
        /// <param name="container">Container do nó.</param>
        /// <param name="master">Nó pai.</param>
        public SOLRITRADetailTreeNode(string actionName, Control container, SOLRITRADetailTreeNodeAncestral master) 
            :
            base(actionName, container, master)
        {
            // Created in the constructor so DoInitializeAction can later add its pages to it.
            _container.Controls.Add(CreateTabControl());
        }

        private TabControl CreateTabControl()
        {
            _tabControl = new TabControl();
            _tabControl.Dock = DockStyle.Fill;
            _tabControl.Alignment = TabAlignment.Bottom;

            return _tabControl;
        }

        public override void DisplayContents()
        {
            // Nodes without children open on the edit tab when one exists; other nodes keep the
            // tab already selected.
            if ((Nodes.Count == 0) &&(_formEditTabPage != null))
                _tabControl.SelectedTab = _formEditTabPage;

            SetUpdated();
            _tabControl.BringToFront();
            _tabControl.Focus();
        }

        protected override void DoResetUpdated(SOLRITRADetailTreeNodeAncestral node)
        {
        }

        /// <summary>
        /// Only detail nodes refresh: the master filter is recomputed from the master's current row
        /// before rereading, so the view lists the children of that record.
        /// </summary>
        protected override void DoSetUpdated(SOLRITRADetailTreeNodeAncestral node)
        {
            if (node is SOLRITRADetailTreeNode)
            {
                node.Action.MasterFilter = node.GetMasterFilter();
                ((SOLRITRADetailTreeNode)node).FormView.bindingSource.Read();
            }
        }

        protected override void DoInitializeAction()
        {
            ActionViewOptions options = new ActionViewOptions();
            _formViewTabPage = new TabPage(Resources.SLibCaptionVisao);
            _tabControl.TabPages.Add(_formViewTabPage);

            // Must be attached before the action runs, because the null check below relies on this
            // handler having set _formView.
            Action.OnCreateFormView += new EventHandler(ConfigureFormView);

            if (!String.IsNullOrEmpty(Action.FormName))
            {
                // Only subscribes events on FormEdit, so it can run before the edit page exists.
                ConfigureFormEdit();
                _formEditTabPage = new TabPage(Resources.SLibCaptionEdicao);
                _tabControl.TabPages.Add(_formEditTabPage);
            }

            // With a master edit form set, the action runs attached to it and filtered by the
            // master record instead of standalone.
            if (Master != null) Action.MasterForm = Master.FormEdit;

            if (Action.MasterForm == null)
                Action.Execute(_formViewTabPage, options);
            else
                Action.ShowViewAttached(Action.MasterForm, _formViewTabPage, GetMasterFilter());
            // A licença recusada não cria a visão: o nó não segue para a edição.
            if (_formView == null)
                throw new SOLRITRAAbortException();

            // The edit form is attached into its tab only after the view exists, receiving the
            // view as its data form.
            if (this.FormEdit != null)
                this.FormEdit.ShowEditAttached(Action.MasterForm, (SOLRITRAFormData)Action.FormView, _formEditTabPage);
        }

        /// <summary>
        /// Rereading discards the half-built new row; insert is enabled again and navigation
        /// unlocked.
        /// </summary>
        public override void CancelInsert()
        {
            this.FormEdit.toolBar.enableInsertButton = true;
            this.FormEdit.bindingSource.Read();
            _currentMode = CurrentModeEnum.Viewing;
            this.LockNavigation = false;
        }

        public override void CancelEdit()
        {
            this.FormEdit.bindingSource.CancelEdit();
            // Marking the source unmodified clears HasChanges, so the next UpdateFormEditStatus
            // unlocks navigation.
            this.FormEdit.bindingSource.SetUnModified();
            _currentMode = CurrentModeEnum.Viewing;
            this.LockNavigation = false;      
        }

        private void ConfigureFormView(object sender, EventArgs e)
        {
            _formView = ((SOLRITRAFormView)sender);
            _formView.Load += new EventHandler(FormView_Load);
        }

        private void FormView_Load(object sender, EventArgs e)
        {
            _formView.toolBar.AllowEdit = false;
            _formView.bindingSource.BeforeRead += new EventHandler(BindingSource_BeforeRead);
            _formView.bindingSource.AfterRead += new EventHandler(BindingSource_AfterRead);
            _formView.bindingSource.CustomInsert = new EventHandler(BindingSource_CustomNew);
            _formView.bindingSource.CustomEdit = new EventHandler(BindingSource_CustomEdit);
            _formView.bindingSource.AfterDelete += new EventHandler(BindingSource_AfterDelete);
            ((SOLRITRAFormGridView)_formView).dataGrid.DoubleClick += new EventHandler(dataGrid_DoubleClick);
            // The first read happens before CurrentItemChanged is subscribed, so positioning
            // during that load does not reach the handler.
            _formView.bindingSource.Read();
            BindingSource_CurrentItemChangedHandler = new EventHandler(BindingSource_CurrentItemChanged);
            _formView.bindingSource.CurrentItemChanged += BindingSource_CurrentItemChangedHandler;
        }

        private void dataGrid_DoubleClick(object sender, EventArgs e)
        {
            if (_formEditTabPage != null)
                _tabControl.SelectedTab = _formEditTabPage;
        }

        /// <summary>
        /// Keys match case-insensitively on their ToString text, and a null element on either side
        /// counts as matching. Example: {1,"ab"} and {1,"AB"} match; {null} and {5} match; arrays
        /// of different lengths or a null array never match.
        /// </summary>
        private bool IsPKValuesEquals(object[] pkValues, object[] pkValuesToCompare)
        {
            if ((pkValues == null)
            || (pkValuesToCompare == null)
            || (pkValues.Length != pkValuesToCompare.Length))
            
                return false;
            
            for (int i = 0; i < pkValues.Length; i++)
                if ((pkValues[i] != null)
                && (pkValuesToCompare[i] != null)
                && (!pkValues[i].ToString().ToUpper().Equals(pkValuesToCompare[i].ToString().ToUpper())))
                    return false;
            
            return true;
        }

        private void BindingSource_BeforeRead(object sender, EventArgs e)
        {
            // Cleared first so that, with no edit row, the read repositions to the first row.
            _lastPK = null;
            if (FormEdit != null && FormEdit.bindingSource.Row != null)
            {
                _lastPK = FormEdit.bindingSource.GetPKValues();
            }
        }

        private void BindingSource_AfterRead(object sender, EventArgs e)
        {
            // Locked during the seek so CurrentItemChanged raised by MoveNext only flags the edit
            // form for refresh instead of running the full handler.
            LockNavigation = true;
            // Moves forward until the saved key matches or EOF. Example: saved key {7}, rows with
            // keys 3, 7 and 9: stops on 7 after one MoveNext.
            while ((_lastPK != null)
            && (!_formView.bindingSource.EOF)
            && (!IsPKValuesEquals(_formView.bindingSource.GetPKValues(), _lastPK)))
                _formView.bindingSource.MoveNext();

            // No match, either after running to EOF or with no saved key, falls back to the first
            // row.
            if ((_formView.bindingSource.Row != null)
            && (!IsPKValuesEquals(_formView.bindingSource.GetPKValues(), _lastPK)))
                _formView.bindingSource.MoveFirst();
            LockNavigation = false;

            // With rows, the view enters edit mode; with none, the edit form's table is cleared so
            // it shows no stale record.
            if (_formView.bindingSource.Count > 0)
            {
                _formView.bindingSource.Edit();
                if (this.Initialized && FormEdit != null)
                    SOLRITRAControls.ProtectControls(FormEdit);
            }
            else if (FormEdit != null)
            {
                ClearTable(FormEdit.bindingSource.Table);
                SOLRITRAControls.ProtectControls(FormEdit);
            }
            // Marks this node's contents as current until ResetUpdated clears it.
            _updated = true;
        }

        private void BindingSource_CustomNew(object sender, EventArgs e)
        {
            // Inserts started from the view's toolbar are redirected to the edit tab and performed
            // there.
            _tabControl.SelectedTab = _formEditTabPage;

            if (FormEdit != null)
                FormEdit.bindingSource.Insert();
        }

        private void BindingSource_CustomEdit(object sender, EventArgs e)
        {
			if (FormEdit != null)
                FormEdit.bindingSource.Edit();
        }

        private void BindingSource_AfterDelete(object sender, EventArgs e)
        {
            // Rereads so the grid drops the deleted row; the key saved in BeforeRead repositions
            // the view.
            _formView.bindingSource.Read();
        }

        /// <summary>
        /// When unlocked with rows, pending edits trigger a Yes/No prompt, and Yes rereads the edit
        /// form to discard them; otherwise the view enters edit mode; child nodes are then marked
        /// for refresh. When locked, the edit form is only flagged to refresh its data.
        /// </summary>
        private void BindingSource_CurrentItemChanged(object sender, EventArgs e)
        {
            // Recomputes the insert button and the lock from the edit form's pending changes
            // before the branch below reads LockNavigation.
            UpdateFormEditStatus();
            if (!LockNavigation)
            {
                if (_formView.bindingSource.Count > 0)
                {
                     if ((FormEdit != null) && (FormEdit.bindingSource != null)
                     && (FormEdit.bindingSource.HasChanges()))
                    {
                        String caption = Resources.SLibCaptionFormEditConfirma;
                        // A Detached row is one added but never saved, so the prompt distinguishes
                        // cancelling an insert from cancelling a change.
                        String message = FormEdit.bindingSource.Row.RowState == DataRowState.Detached ? Resources.SLibCaptionFormEditConfirmaCancelamentoInclusao : Resources.SLibCaptionFormEditConfirmaCancelamentoAlteracao;
                        bool cancel = (MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes);
                        if (!cancel)
                        {
                            if (FormEdit.bindingSource.Row.RowState == DataRowState.Detached)
                                FormEdit.toolBar.enableInsertButton = true;
                            FormEdit.bindingSource.Read();
                        }
                    }
                    else
                        _formView.bindingSource.Edit();
                    ResetUpdated();
                }
            }
            else if (FormEdit != null)
                FormEdit.DoRefreshData = true;
        }

        /// <summary>
        /// Each assignment sets every listed toolbar switch on both forms; _formView must already
        /// exist, while FormEdit may be null.
        /// </summary>
        private bool LockNavigation
        {
            get
            {
                return _lockNavigation;
            }
            set
            {
                // Assigns the field and branches on the new value: true disables navigation,
                // refresh, search, delete and insert, and the grid.
                if (_lockNavigation = value)
                {
                    
                    if (FormEdit != null)
                    {
                        FormEdit.toolBar.enableNavigation = false;
                        FormEdit.toolBar.enableRefresh = false;
                        FormEdit.toolBar.AllowSearch = false;
                        FormEdit.toolBar.enableDeleteButton = false;
                        FormEdit.toolBar.enableInsertButton = false;
                    }

                    _formView.toolBar.enableNavigation = false;
                    _formView.toolBar.enableRefresh = false;
                    _formView.toolBar.AllowSearch = false;
                    _formView.toolBar.enableDeleteButton = false;
                    _formView.toolBar.enableInsertButton = false;
                    ((SOLRITRAFormGridView)_formView).dataGrid.Enabled = false;
                }
                else
                {
                    if (FormEdit != null)
                    {
                        FormEdit.toolBar.enableNavigation = true;
                        FormEdit.toolBar.enableRefresh = true;
                        FormEdit.toolBar.AllowSearch = true;
                        FormEdit.toolBar.enableDeleteButton = true;
                        FormEdit.toolBar.enableInsertButton = true;
                    }

                    _formView.toolBar.enableNavigation = true;
                    _formView.toolBar.enableRefresh = true;
                    _formView.toolBar.AllowSearch = true;
                    _formView.toolBar.enableDeleteButton = true;
                    _formView.toolBar.enableInsertButton = true;
                    // The grid is enabled again only while visible, so a hidden grid stays
                    // disabled.
                    if (((SOLRITRAFormGridView)_formView).dataGrid.Visible)
                        ((SOLRITRAFormGridView)_formView).dataGrid.Enabled = true;
                }
            }
        }

        protected override void ConfigureFormEdit()
        {
            // Runs after the base so FormEdit already exists when its events are subscribed.
            base.ConfigureFormEdit();
            FormEdit.bindingSource.AfterDelete += new EventHandler(FormEdit_AfterDelete);
            FormEdit.bindingSource.AfterSave += new EventHandler(FormEdit_AfterSave);
            FormEdit.Idle += new EventHandler(FormEdit_Idle);
            FormEdit.FormClosing += new FormClosingEventHandler(FormEdit_FormClosing);
        }

        private void UpdateFormEditStatus()
        {
            if (FormEdit == null)
                return;
            // Insert stays disabled while an insert is in progress.
            FormEdit.toolBar.enableInsertButton = (_currentMode != CurrentModeEnum.Inserting);
            LockNavigation = FormEdit.bindingSource.HasChanges();
        }

        private void FormEdit_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every close is cancelled, so the edit form stays embedded in its tab.
            e.Cancel = true;
        }

        private void FormEdit_Idle(object sender, EventArgs e)
        {
            // Idle keeps the toolbar state in step with edits as the user types.
            UpdateFormEditStatus();
        }

        private void FormEdit_AfterDelete(object sender, EventArgs e)
        {
            _currentMode = CurrentModeEnum.Deleting;
        }

        protected override void DoFormEdit_Load()
        {
            base.DoFormEdit_Load();
            // The edit toolbar navigates the view's binding source, so moving there moves the grid
            // row and raises CurrentItemChanged here.
            FormEdit.toolBar.NavigatorBindingSource = FormEdit.Action.FormView.toolBar.BindingSource;
            FormEdit.bindingSource.AfterSave += new EventHandler(EditBindingSource_AfterSave);
        }

        private void EditBindingSource_AfterSave(object sender, EventArgs e)
        {
            // After a delete that leaves the view with no current row, all DataSet changes are
            // accepted so HasChanges no longer reports pending edits.
            if ((_currentMode == CurrentModeEnum.Deleting)
            && (this.FormView.bindingSource.Row == null))
               this.FormEdit.bindingSource.DataSet.AcceptChanges();
        }

        private void FormEdit_AfterSave(object sender, EventArgs e)
        {
            // After a save, every sibling detail node with a view rereads and is marked for
            // refresh, then this node is marked as well.
            SOLRITRADetailTreeNodeAncestral node = this;
            if (node.Master != null)
            {
                foreach (SOLRITRADetailTreeNodeAncestral current in node.Master.Nodes)
                    if (current is SOLRITRADetailTreeNode)    
                        if (((SOLRITRADetailTreeNode)current).FormView != null)
                        {
                            ((SOLRITRADetailTreeNode)current).FormView.bindingSource.Read();
                            current.ResetUpdated();
                        }
            }
            ResetUpdated();
        }

        protected override void InsertItem()
        {
            // Acts only when the edit form has no current row; any bound mode adds a new row,
            // locks navigation and switches to Inserting.
            if (FormEdit.bindingSource.Row == null)
            {
                switch (_currentMode)
                {
                    case CurrentModeEnum.Inserting:
                    case CurrentModeEnum.Editing:
                    case CurrentModeEnum.Deleting:
                    case CurrentModeEnum.Viewing:
                        FormEdit.bindingSource.AddNew();
                        LockNavigation = true;
                        _currentMode = CurrentModeEnum.Inserting;
                        break;
                    case CurrentModeEnum.NotBound:
                        _currentMode = CurrentModeEnum.Viewing;
                        break;
                }
            }
        }

        protected override void EditItem()
        {
            // Reloads the edit form by the primary key of the view's current row; without a
            // current row nothing changes.
            if (FormEdit.Action.FormView.bindingSource.Row != null)
            {
                object[] pk = FormEdit.Action.FormView.bindingSource.GetPKValues();
                FormEdit.RefreshData(pk);
                _currentMode = CurrentModeEnum.Editing;
            }
        }
    }
}
