/*
 * Provides a form for editing one record, bound through `bindingSource`, which runs in several
 * modes. It can be a modal dialog for a key, sharing a list's master or a view's binding source
 * (`Show`, `ShowAttached` and `ShowCore`). It can be a modal editor for the current row of a
 * detail view (`ShowDetail`), or an embedded, non-modal page (`ShowEditAttached`). Reading, schema
 * loading and saving run through handlers installed on `bindingSource`, which call `dataClient`
 * with owner data built from `StaticFilter`, `GetOwnerData` and the action name. After a save, a
 * sync form implementing `IRMSFormUpdateSync` is told about the change. The child relations of the
 * edited table become grid tabs, user-field tabs or links that open nested edit forms. `Action`
 * must be assigned before any show method, because its setter creates `dataClient`.
 */
namespace CyroTro.WinForms {
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using CyroTro;
    using CyroTro.Client;
    using CyroTro.Utils;
    using System.Collections.Generic;
    using CyroTro.WinForms.Properties;

    /// <summary>
    /// State shared by all show modes: `pkMaster` selects the record that `Read` loads,
    /// `dataSetMaster` is the dataset that `SaveMaster` copies, and `dataClient` performs every
    /// server call.
    /// </summary>
    public class SOLRITRAFormEdit : SOLRITRAFormData, IRMSFormEdit, IRMSForm {
        public SOLRITRATabControl tabControl;
        protected System.Windows.Forms.Panel panelClient;
        protected System.Windows.Forms.TabPage pageMain;
        private System.Windows.Forms.Panel commitBar;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Form told about saved rows when it implements `IRMSFormUpdateSync`. It is null after
        /// `ShowAttached` or a null `form` in `Show`, and in that case `SaveMaster` only rereads
        /// the record.
        /// </summary>
        private SOLRITRAFormData syncForm;

        /// <summary>
        /// Set true only while `SaveMaster` calls the sync form, so that
        /// `ShowCore_bindingSource_AfterScroll` records the scroll but does not reread in the
        /// middle of the sync.
        /// </summary>
        private bool _isSyncronizing = false;

        /// <summary>
        /// Key of the record `Read` loads. When it is null, `Read` inserts a new row instead.
        /// `SaveMaster` replaces it with the key of the row returned by the server.
        /// </summary>
        private object[] pkMaster;
        /// <summary>
        /// Assigned from `bindingSource.DataSet` in `GetSchemaMaster` and `Read`. `SaveMaster` and
        /// `DetailRequiredCustomInsert` rely on it already being set.
        /// </summary>
        private System.Data.DataSet dataSetMaster;
        /// <summary>
        /// Created only in the `Action` setter, and only once, for the first action with a
        /// non-empty `DataServerName`. Later actions keep this client.
        /// </summary>
        private SOLRITRADataClient dataClient;

        /// <summary>
        /// Keys are compared case-insensitively. Values are cast to `SOLRITRAFormView` when
        /// bookmarks are toggled or restored, and grid views among them save their columns on
        /// close.
        /// </summary>
        private Hashtable _detailViews = CollectionsUtil.CreateCaseInsensitiveHashtable();
        private bool _enableUserFieldInserting = true;
        /// <summary>
        /// Set by every scroll of the master view. `SaveMaster` clears it before syncing and checks
        /// it afterwards to learn whether the sync moved the view.
        /// </summary>
        private bool _doRefreshData = false;
        /// <summary>
        /// When empty, `Read` falls back to the default not-found resource text.
        /// </summary>
        private string _recordNotFoundMessage = "";
        /// <summary>
        /// Packed into the owner data for schema reads and record reads, and handed on to nested
        /// forms in `CreateDialogForm`. `SaveMaster` packs null in its place.
        /// </summary>
        internal SOLRITRAStringList StaticFilter;

        public SOLRITRAFormEdit() {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout, plus the wiring of the binding source's `BeforePost` and `AfterPost`
        /// and the form's `Load`, `Shown`, `Idle`, `FormClosing` and `FormClosed` handlers.
        /// `commitBar` and `btnCancel` have `CausesValidation` false, so Cancel can be clicked
        /// while the focused field holds input that would fail validation.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormEdit));
            this.panelClient = new System.Windows.Forms.Panel();
            this.tabControl = new CyroTro.WinForms.SOLRITRATabControl();
            this.pageMain = new System.Windows.Forms.TabPage();
            this.commitBar = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.panelClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.tabControl.SuspendLayout();
            this.commitBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.CustomToolBar.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("toolBar.CustomToolBar.Appearance")));
            this.toolBar.CustomToolBar.DropDownArrows = ((bool)(resources.GetObject("toolBar.CustomToolBar.DropDownArrows")));
            this.toolBar.CustomToolBar.Font = ((System.Drawing.Font)(resources.GetObject("toolBar.CustomToolBar.Font")));
            this.toolBar.CustomToolBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBar.CustomToolBar.ImeMode")));
            this.toolBar.CustomToolBar.Location = ((System.Drawing.Point)(resources.GetObject("toolBar.CustomToolBar.Location")));
            this.toolBar.CustomToolBar.Name = "customToolBar";
            this.toolBar.CustomToolBar.ShowToolTips = ((bool)(resources.GetObject("toolBar.CustomToolBar.ShowToolTips")));
            this.toolBar.CustomToolBar.Size = ((System.Drawing.Size)(resources.GetObject("toolBar.CustomToolBar.Size")));
            this.toolBar.CustomToolBar.TabIndex = ((int)(resources.GetObject("toolBar.CustomToolBar.TabIndex")));
            this.toolBar.CustomToolBar.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("toolBar.CustomToolBar.TextAlign")));
            this.toolBar.CustomToolBar.Visible = ((bool)(resources.GetObject("toolBar.CustomToolBar.Visible")));
            this.toolBar.CustomToolBar.Wrappable = ((bool)(resources.GetObject("toolBar.CustomToolBar.Wrappable")));
            resources.ApplyResources(this.toolBar, "toolBar");
            // 
            // bindingSource
            // 
            this.bindingSource.MultiRecords = false;
            this.bindingSource.AfterPost += new System.EventHandler(this.bindingSource_AfterPost);
            this.bindingSource.BeforePost += new System.EventHandler(this.bindingSource_BeforePost);
            // 
            // panelClient
            // 
            this.panelClient.Controls.Add(this.tabControl);
            resources.ApplyResources(this.panelClient, "panelClient");
            this.panelClient.Name = "panelClient";
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.pageMain);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.SizeChanged += new System.EventHandler(this.tabControl_SizeChanged);
            // 
            // pageMain
            // 
            resources.ApplyResources(this.pageMain, "pageMain");
            this.pageMain.Name = "pageMain";
            this.pageMain.UseVisualStyleBackColor = true;
            // 
            // commitBar
            // 
            this.commitBar.CausesValidation = false;
            this.commitBar.Controls.Add(this.btnSave);
            this.commitBar.Controls.Add(this.btnCancel);
            this.commitBar.Controls.Add(this.btnOK);
            resources.ApplyResources(this.commitBar, "commitBar");
            this.commitBar.Name = "commitBar";
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.CausesValidation = false;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // SOLRITRAFormEdit
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelClient);
            this.Controls.Add(this.commitBar);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SOLRITRAFormEdit";
            this.ShowIcon = false;
            this.ShowRowCaption = true;
            this.Load += new System.EventHandler(this.SOLRITRAFormEdit_Load);
            this.Shown += new System.EventHandler(this.SOLRITRAFormEdit_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SOLRITRAFormEdit_FormClosed);
            this.Idle += new System.EventHandler(this.SOLRITRAFormEdit_Idle);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SOLRITRAFormEdit_FormClosing);
            this.Controls.SetChildIndex(this.commitBar, 0);
            this.Controls.SetChildIndex(this.toolBar, 0);
            this.Controls.SetChildIndex(this.panelClient, 0);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.panelClient.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.commitBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Hides the base `Action` with a typed view. The getter casts, so a base action of another
        /// type throws `InvalidCastException`.
        /// </summary>
        public new SOLRITRAActionView Action {
            get { return (SOLRITRAActionView)base.Action; }
            set {
                base.Action = value;
                // The client is built only while none exists. For example,
                // `ProcessDetailRequiredSecurity` replacing the action later keeps the first
                // client and its `ActionModule`.
                if (dataClient == null)
                    if (!string.IsNullOrEmpty(value.DataServerName)) {
                        dataClient = new SOLRITRADataClient(value.DataServerName);
                        dataClient.ActionModule = Action.Module;
                    }
            }
        }

        public bool IsSyncronizing {
            get {
                return _isSyncronizing;
            }
            set {
                _isSyncronizing = value;
            }
        }

        public Hashtable DetailViews {
            get {
                return _detailViews;
            }
        }

        /// <summary>
        /// Null until an action with a data server name has been assigned.
        /// </summary>
        public IRMSDataServer DataServer {
            get {
                return this.dataClient == null ? null : this.dataClient.DataServer;
            }
        }

        /// <summary>
        /// Copied to each user-fields view in `CreateUserFields`. It also decides whether a user
        /// field is inserted automatically for a new master row.
        /// </summary>
        protected bool EnableUserFieldInserting {
            get {
                return _enableUserFieldInserting;
            }
            set {
                _enableUserFieldInserting = value;
            }
        }

        internal bool DoRefreshData {
            get {
                return _doRefreshData;
            }
            set {
                _doRefreshData = value;
            }
        }

        #region Attached to a SOLRITRAFormList.

        /// <summary>
        /// List mode: the edited record shares the list's master binding source, not the list's own
        /// source, and deletions are confirmed through `ConfirmDeletion`. `syncForm` is stored
        /// first so `SaveMaster` can update the list after each save.
        /// </summary>
        public void Show(SOLRITRAFormData form, object[] pk) {
            syncForm = form;
            if (form != null) {
                bindingSource.MasterBindingSource = form.bindingSource.MasterBindingSource;
                bindingSource.ConfirmDeletion = new ConfirmDeletionEventHandler(ConfirmDeletion);
            }
            ShowCore(pk);
        }

        /// <summary>
        /// True only when the user answers Yes.
        /// </summary>
        bool Confirm(string caption, string message) {
            return (MessageBox.Show(message, caption,
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question) == DialogResult.Yes);
        }

        /// <summary>
        /// Builds the delete message arguments for a single row (the current one). The action can
        /// rewrite `DeleteMessage` through `DoBeforeShowDeleteMessage`, and the final text is what
        /// the user confirms. Answering No leaves `CanDelete` false.
        /// </summary>
        void ConfirmDeletion(object sender, ConfirmDeletionEventArgs e) {
            BeforeShowDeleteMessageArgs args = new BeforeShowDeleteMessageArgs(1, Resources.SLibCaptionBindingConfirmaExclusaoRegistro, new System.Data.DataRow[]{this.bindingSource.Row});
            Action.DoBeforeShowDeleteMessage((IRMSForm)this, args);
            e.CanDelete = Confirm(Resources.SLibCaptionBindingExcluindo, args.DeleteMessage);
        }

        #endregion

        #region Attached to a SOLRITRAFormView.

        /// <summary>
        /// View mode: the master form's own binding source becomes the master. `syncForm` is
        /// cleared, so after each save `SaveMaster` only rereads by `pkMaster`.
        /// </summary>
        public void ShowAttached(SOLRITRAFormData masterForm, object[] pk) {
            syncForm = null;
            bindingSource.MasterBindingSource = masterForm.bindingSource;
            ShowCore(pk);
        }

        #endregion

        #region Shown as Detail.

        /// <summary>
        /// Opens a modal editor over the current row of `viewBindingSource` and blocks until it
        /// closes. It then unbinds and disposes itself, so callers may only read the result, such
        /// as `DialogResult`. Refresh and process are disabled in the toolbar.
        /// </summary>
        public void ShowDetail(SOLRITRABindingSource viewBindingSource, bool inserting) {
            SOLRITRABindingSource bsMaster = viewBindingSource.MasterBindingSource;
            // Posts pending edits in the master before the detail row is edited on top of it.
            if (bsMaster != null) bsMaster.Post(false);
            StartPosition = FormStartPosition.CenterScreen;
            toolBar.AllowRefresh = false;
            toolBar.AllowProcess = false;
            try {
                // `UserBinding` is true only while the source is rebound, and the `finally` block
                // resets it even if rebinding throws.
                bindingSource.UserBinding = true;
                bindingSource.DataSource = viewBindingSource;
                bindingSource.MasterBindingSource = bsMaster;
                bindingSource.Position = viewBindingSource.Position;
            } finally {
                bindingSource.UserBinding = false;
            }
            // The two handlers mirror position in both directions. Each one writes only when the
            // positions differ, so one move does not bounce back and forth.
            bindingSource.PositionChanged += new EventHandler(bindingSource_PositionChanged);
            viewBindingSource.PositionChanged += new EventHandler(viewBindingSource_PositionChanged);
            toolBar.NavigatorBindingSource = bindingSource;
            bindingSource.CustomSave = new EventHandler(SaveDetail);
            // Deleting the detail row closes the dialog with OK, so the caller refreshes as it
            // would after a save.
            bindingSource.AfterDelete += new EventHandler(AfterDeleteDetail);
            CreateDetailViews();
            CreateLookupMultiRecords();
            CreateUserFields();
            RemoveParentLookupFromDetailRequired();
            // A new row is added only after detail views, lookups and user fields exist, so they
            // bind to it.
            if (inserting) bindingSource.Insert();
            if (bindingSource.DataSource is SOLRITRABindingSource) {
                var bsMasterSource = bindingSource.DataSource as SOLRITRABindingSource;
                // Locks the dialog only for an existing row (not `Added` and not `Detached`) whose
                // source forbids editing. In that case editing, inserting and deleting are all
                // turned off. New rows stay editable.
                if (bsMasterSource.Row != null)
                    if (!(bsMasterSource.Row.RowState == DataRowState.Added ||
                          bsMasterSource.Row.RowState == DataRowState.Detached))
                        if (!bsMasterSource.AllowEdit) {
                            bindingSource.AllowEdit = false;
                            toolBar.AllowInsert = false;
                            toolBar.AllowDelete = false;
                        }
                ProcessDetailRequiredSecurity(bsMasterSource);
            }
            ApplyControlSecurity();
            IsDetail = true;
            ShowDialog();
            bindingSource.DataSource = null;
            // Removing with a new delegate works because delegates for the same target and method
            // compare equal.
            viewBindingSource.PositionChanged -= new EventHandler(viewBindingSource_PositionChanged);
            bindingSource.PositionChanged -= new EventHandler(bindingSource_PositionChanged);
            toolBar.NavigatorBindingSource = null;
            base.Dispose();
        }

        /// <summary>
        /// Pushes this form's position into the view's source, so navigating in the dialog moves
        /// the view.
        /// </summary>
        void bindingSource_PositionChanged(object sender, EventArgs e) {
            if (bindingSource != null && bindingSource.DataSource != null)
                if (bindingSource.Position != ((System.Windows.Forms.BindingSource)bindingSource.DataSource).Position)
                    ((System.Windows.Forms.BindingSource)bindingSource.DataSource).Position = bindingSource.Position;
        }

        /// <summary>
        /// Pulls the view's position into this form when the view moves.
        /// </summary>
        void viewBindingSource_PositionChanged(object sender, EventArgs e) {
            if (bindingSource != null && bindingSource.DataSource != null)
                if (((System.Windows.Forms.BindingSource)bindingSource.DataSource).Position != bindingSource.Position)
                    bindingSource.Position = ((System.Windows.Forms.BindingSource)bindingSource.DataSource).Position;
        }

        #endregion

        /// <summary>
        /// Override point for extra owner data. The base returns null. `DataOperation` tells the
        /// override whether it is called for reading, inserting or saving.
        /// </summary>
        public virtual object GetOwnerData(DataOperation action) {
            return null;
        }

        protected internal override SOLRITRATabControl GetTabControl() {
            return tabControl;
        }

        #region Initialize

        /// <summary>
        /// Shared body of `Show` and `ShowAttached`. It installs the custom read, save and schema
        /// handlers, applies security, reads the record and builds user fields. The dialog is shown
        /// only if the read left at least one row: when the key is not found, `Read` warns and this
        /// method returns without showing it. The `finally` block always unbinds, unhooks the
        /// scroll handler and disposes the form.
        /// </summary>
        void ShowCore(object[] pk) {
            Cursor.Current = Cursors.WaitCursor;
            try {
                StartPosition = FormStartPosition.CenterScreen;
                bindingSource.CustomRead = new EventHandler(Read);
                bindingSource.CustomSave = new EventHandler(SaveMaster);
                bindingSource.CustomGetSchema += new EventHandler(GetSchemaMaster);
                bindingSource.AfterSave += new EventHandler(AfterSaveMaster);
                // With a view present, the toolbar navigates the view's rows. Each scroll there
                // rereads this form through `ShowCore_bindingSource_AfterScroll`, and the toolbar
                // save button is hidden.
                if (Action.FormView != null) {
                    toolBar.NavigatorBindingSource = Action.FormView.toolBar.BindingSource;
                    toolBar.ShowSaveButton = false;
                    Action.FormView.bindingSource.AfterScroll += new EventHandler(ShowCore_bindingSource_AfterScroll);
                }
                // Must be set before `Read` runs, because the read handler uses it to choose
                // between inserting and loading.
                pkMaster = pk;
                ApplySecurity(Action);
                bindingSource.Read();
                CreateUserFields();
                if (bindingSource.Count != 0) {
                    CreateDetailViews();
                    CreateLookupMultiRecords();
                    EnableDetails = true;
                    ShowDialog();
                }
            } finally {
                bindingSource.DataSource = null;
                if (Action.FormView != null) {
                    Action.FormView.bindingSource.AfterScroll -= new EventHandler(ShowCore_bindingSource_AfterScroll);
                    toolBar.NavigatorBindingSource = null;
                }
                base.Dispose();
                Cursor.Current = Cursors.Default;
            }
        }

        #endregion
        #region Attached to a SOLRITRAFormList and shown inside a SOLRITRAFormWorkspace.

        public void ShowEditAttached(SOLRITRAFormData masterForm, SOLRITRAFormData syncForm, Control container) {
            ShowEditAttached(masterForm, syncForm, container, null);
        }

        /// <summary>
        /// Embedded mode: the form is loaded like `ShowCore` but shown non-modally inside
        /// `container` without the commit bar. A null `pk` keeps the current key, which may itself
        /// be null, meaning insert. Unlike `ShowCore`, it does not check the row count and does not
        /// dispose itself.
        /// </summary>
        public void ShowEditAttached(SOLRITRAFormData masterForm, SOLRITRAFormData syncForm, Control container, object[] pk) {
            if (masterForm != null) bindingSource.MasterBindingSource = masterForm.bindingSource;
            if (pk != null) pkMaster = pk;
            bindingSource.CustomRead = new EventHandler(Read);
            bindingSource.CustomSave = new EventHandler(SaveMaster);
            bindingSource.CustomGetSchema += new EventHandler(GetSchemaMaster);
            bindingSource.AfterSave += new EventHandler(AfterSaveMaster);
            ApplySecurity(Action);
            bindingSource.Read();
            CreateDetailViews();
            CreateLookupMultiRecords();
            CreateUserFields();
            EnableDetails = true;
            this.Controls.Remove(this.commitBar);
            // A top-level form cannot be parented to another control, so `TopLevel` is cleared
            // before `Parent` is set.
            this.TopLevel = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Dock = DockStyle.Fill;
            this.Parent = container;
            this.syncForm = syncForm;
            base.Show();
        }
        #endregion

        /// <summary>
        /// Replaces the key and reloads through the installed read handler.
        /// </summary>
        public void RefreshData(object[] pk) {
            pkMaster = pk;
            bindingSource.Read();
        }

        /// <summary>
        /// Rereads the record under the view's current row. It does nothing when there is no
        /// action, view, source or row, or when the row is `Detached` (not yet in a table, so it
        /// has no stored key).
        /// </summary>
        void RefreshData() {
            if (Action != null)
                if (Action.FormView != null)
                    if (Action.FormView.bindingSource != null)
                        if (Action.FormView.bindingSource.Row != null)
                            if (Action.FormView.bindingSource.Row.RowState != DataRowState.Detached) {
                                var pk = Action.FormView.bindingSource.GetPKValues();
                                RefreshData(pk);
                            }
        }

        /// <summary>
        /// The next `Read` will then insert a new row instead of loading one.
        /// </summary>
        internal void ClearPkMaster() {
            this.pkMaster = null;
        }

        /// <summary>
        /// Moving focus to `btnSave` makes the control being edited lose focus, so its value is
        /// validated and written to the binding before the post. The `finally` block puts focus
        /// back even if that throws. Bookmarks are toggled here and restored in
        /// `bindingSource_AfterPost`.
        /// </summary>
        void bindingSource_BeforePost(object sender, EventArgs e) {
            ToggleDetailBookmark();
            Control ctl = ActiveControl;
            try {
                btnSave.Focus();
            } finally {
                if (ctl != null) ctl.Focus();
            }
        }

        /// <summary>
        /// An empty source after a save, for example after the record was deleted, closes the form
        /// with OK.
        /// </summary>
        void AfterSaveMaster(object sender, EventArgs e) {
            if (bindingSource.Count == 0) {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        void AfterDeleteDetail(object sender, EventArgs e) {
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Owner data is packed in layers, starting from the static filter and the inserting owner
        /// data and then adding the action name. `MoveDefaultToMaster` runs after the schema so the
        /// default values land on the columns just read.
        /// </summary>
        void GetSchemaMaster(object sender, EventArgs e) {
            object ownerMaster = GetOwnerData(DataOperation.Inserting);
            object ownerData = SOLRITRAOwnerData.Pack(StaticFilter, ownerMaster);
            ownerData = SOLRITRAOwnerData.Pack(ownerData, SOLRITRAUtils.GetNameAction(Action));
            dataSetMaster = bindingSource.DataSet;
            dataClient.ReadSchema(dataSetMaster, ownerData);
            MoveDefaultToMaster();
        }

        [DefaultValue("")]
        [Browsable(false)]
        internal string RecordNotFoundMessage {
            get { return this._recordNotFoundMessage; }
            set { this._recordNotFoundMessage = value; }
        }

        /// <summary>
        /// With no key, a new row is inserted, or an `ApplicationException` is thrown when the
        /// action forbids inserting. With a key, the record is loaded with the detail-required list
        /// in the owner data. If nothing comes back, a warning is shown. When the form is already
        /// visible, a close hint is added to the warning and the form closes with Cancel. Before
        /// the form is shown, the warning alone is given and `ShowCore` then skips the dialog.
        /// </summary>
        void Read(object sender, EventArgs e) {
            if (pkMaster == null) {
                if (Action.AllowInsert) {
                    bindingSource.Insert();
                    // May reload the schema and insert a second time when the action has
                    // detail-required entries.
                    this.DetailRequiredCustomInsert();
                } else throw new ApplicationException(Resources.SLibValidSemPermissaoParaInserirUmRegistro);
            } else {
                object ownerMaster = GetOwnerData(DataOperation.Reading);
                Object ownerData = SOLRITRAOwnerData.Pack(StaticFilter, ownerMaster);
                ownerData = SOLRITRAOwnerData.Pack(ownerData, SOLRITRAUtils.GetNameAction(Action));
                this.SetDetailRequiredOwnerData(ref ownerData);
                dataSetMaster = bindingSource.DataSet;
                dataClient.ReadRecord(dataSetMaster, pkMaster, ownerData);
                if (bindingSource.Count == 0) {
                    string msg;
                    if (string.IsNullOrEmpty(this.RecordNotFoundMessage))
                        msg = Resources.SLibFormEditRecordNotFound;
                    else 
                        msg = this.RecordNotFoundMessage;
                    if (this.Visible)
                        msg += "\n" + Resources.SLibFormEditCloseWindow;
                    SOLRITRAMessage.ShowWarning(msg);
                    if (this.Visible) {
                        DialogResult = DialogResult.Cancel;
                        Close();
                    }
                }
                // Runs even when no record was found.
                GoToDetailBookmark();
            }
        }

        void ToggleDetailBookmark() {
            foreach (SOLRITRAFormView formView in DetailViews.Values)
                formView.ToggleBookmark();
        }

        void GoToDetailBookmark() {
            foreach (SOLRITRAFormView formView in DetailViews.Values)
                formView.GoToBookmark();
        }

        /// <summary>
        /// Saves a merged copy of the dataset, never `dataSetMaster` itself. The row state is
        /// captured before the save, because the copy comes back with new states. If the row was
        /// not deleted, `pkMaster` takes the key of the returned row, so keys assigned by the
        /// server are picked up.
        /// </summary>
        void SaveMaster(object sender, EventArgs e) {
            DataRow dr = bindingSource.Table.Rows[0];
            DataRowState rs = dr.RowState;
            object ownerMaster = GetOwnerData(DataOperation.Saving);
            Object ownerData = SOLRITRAOwnerData.Pack(null, ownerMaster);
            ownerData = SOLRITRAOwnerData.Pack(ownerData, SOLRITRAUtils.GetNameAction(Action));
            DataSet changes = dataSetMaster.Clone();
            changes.Merge(dataSetMaster);
            dataClient.SaveRecord(changes, ownerData);
            if (rs != DataRowState.Deleted) {
                dr = changes.Tables[0].Rows[0];
                pkMaster = bindingSource.GetPKValues(changes.Tables[0].Rows[0]);
            }
            // Sync and refresh happen only when the copy returns with no rows or with its first
            // row `Unchanged`. Any other state is left as it is.
            if (changes.Tables[0].Rows.Count == 0 || changes.Tables[0].Rows[0].RowState == DataRowState.Unchanged) {
                bool autoSync = false;
                if (syncForm != null)
                    if (syncForm is IRMSFormUpdateSync) {
                        try {
                            IsSyncronizing = true;
                            _doRefreshData = false;
                            switch (rs) {
                                case DataRowState.Deleted:
                                    ((IRMSFormUpdateSync)syncForm).SyncDeletedRow(dr);
                                    break;
                                case DataRowState.Added:
                                    ((IRMSFormUpdateSync)syncForm).SyncAddedRow(dr);
                                    break;
                                default:
                                    ((IRMSFormUpdateSync)syncForm).SyncModifiedRow(dr);
                                    break;
                            }
                        }
                        finally {
                            IsSyncronizing = false;
                        }
                        // Example: a modified row is synced into a list, and the list scrolls
                        // during the sync. `_doRefreshData` becomes true, the record is reread
                        // from the view's current row, and with `FormView` set the reread by
                        // `pkMaster` is skipped. Without a view, `RefreshData()` returns early and
                        // the reread by `pkMaster` still runs.
                        if (_doRefreshData) {
                            autoSync = true;
                            RefreshData();
                        }
                    }
                if (!autoSync || Action.FormView == null)
                    RefreshData(pkMaster);
            }
        }

        void SaveDetail(object sender, EventArgs e) {
        }

        /// <summary>
        /// Splits on ';' and drops everything up to the first '.', for example "Orders.Id;Line"
        /// becomes ["Id", "Line"]. A name with two dots keeps everything after the first one.
        /// </summary>
        string[] GetFieldNames(string fieldNames) {
            string[] columns = fieldNames.Split(';');
            for (int i = 0; i < columns.Length; i++) {
                int p = columns[i].IndexOf(".");
                if (p >= 0)
                    columns[i] = columns[i].Substring(p + 1);
            }
            return columns;
        }

        /// <summary>
        /// Only for detail actions: gives each detail column the value of the paired master column
        /// in the master's current row as its default. Fields pair by position, so `DetailFields`
        /// needs at least as many entries as `MasterFields`. For example, MasterFields "Orders.Id"
        /// with DetailFields "Items.OrderId" makes the current order's Id the default for
        /// Items.OrderId.
        /// </summary>
        void MoveDefaultToMaster() {
            SOLRITRABindingSource currentBindingSource = bindingSource;
            if (Action.MasterAction != null) {
                SOLRITRABindingSource masterBindingSource = currentBindingSource.MasterBindingSource;
                string[] masterColumns = GetFieldNames(Action.MasterFields);
                string[] detailColumns = GetFieldNames(Action.DetailFields);
				for (int i = 0; i < masterColumns.Length; i++)
					currentBindingSource.Table.Columns[detailColumns[i]].DefaultValue = masterBindingSource.DataRowView[masterColumns[i]];
            }
        }

        void CreateLookupMultiRecords() {
            FindLookupMultiRecords(this);
        }

        /// <summary>
        /// Walks the whole control tree, including the children of a lookup that was just filled,
        /// so lookups inside panels and tabs are found.
        /// </summary>
        void FindLookupMultiRecords(Control parent) {
            foreach (Control ctl in parent.Controls) {
                if (ctl is SOLRITRALookupMultiRecords)
                    FillLookupMultiRecords(ctl as SOLRITRALookupMultiRecords);
                FindLookupMultiRecords(ctl);
            }
        }

        /// <summary>
        /// Records the lookup's edit form under its table name, and only the first registration per
        /// table is kept. `CreateDialogForm` reads this map by table name. The lookup's view then
        /// gets this form's action and is shown as a detail of this form.
        /// </summary>
        void FillLookupMultiRecords(SOLRITRALookupMultiRecords lookupMultiRecords) {
            DataTable table = SOLRITRABindingUtils.GetDataTable(lookupMultiRecords.DataSource, lookupMultiRecords.DataMember);
            if (table != null)
                if (!Action.DetailFormNames.ContainsKey(table.TableName))
                    Action.DetailFormNames.Add(table.TableName, lookupMultiRecords.LookupEditFormName);
            lookupMultiRecords.FormView.Action = Action;
            lookupMultiRecords.FormView.ShowAsDetail(this, lookupMultiRecords, lookupMultiRecords.DataSource, lookupMultiRecords.DataMember);
        }

        /// <summary>
        /// With `AutoShowDetails`, one tab and grid is created per child relation in `Visible` or
        /// `ReadOnly` mode, skipping extender tables. Otherwise only `SOLRITRADetailPanel` controls
        /// already placed on the form are filled. Extender links are built in both cases.
        /// </summary>
        void CreateDetailViews() {
            if (Action.AutoShowDetails) {
                foreach (DataRelation rel in bindingSource.Table.ChildRelations) {
                    string tabCaption = (string)DataProps.GetProps(rel.ChildTable, TabProps.Caption);
                    DetailMode detailMode = (DetailMode)DataProps.GetProps(rel.ChildTable, TabProps.DetailMode);
                    var detailTable = rel.ChildTable;
                    // The child table is copied to a local because `IsDetailExtender` takes it by
                    // ref, and a property cannot be passed that way.
                    if ((detailMode == DetailMode.Visible || detailMode == DetailMode.ReadOnly) && !IsDetailExtender(ref detailTable)) {
                        System.Windows.Forms.TabPage page = new System.Windows.Forms.TabPage(tabCaption);
                        tabControl.TabPages.Add(page);
                        SOLRITRADetailPanel detailPanel = new SOLRITRADetailPanel();
                        detailPanel.Dock = DockStyle.Fill;
                        detailPanel.Parent = page;
                        detailPanel.DataSource = bindingSource;
                        detailPanel.DataMember = rel.RelationName;
                        FillDetailPanel(detailPanel);
                    }
                }
            } else {
                FindDetailPanels(this);
            }
            DetailRequiredCreateExtenderView();
        }

        void FindDetailPanels(Control parent) {
            foreach (Control ctl in parent.Controls) {
                if (ctl is SOLRITRADetailPanel)
                    FillDetailPanel(ctl as SOLRITRADetailPanel);
                FindDetailPanels(ctl);
            }
        }

        /// <summary>
        /// Creates a grid view for the panel with editable columns unless the table's mode is
        /// `ReadOnly`, and with processing turned off. The panel then holds that view and its
        /// binding source, and `CustomizeDetailPanel` subscribers get the view and tab caption
        /// last, so their changes apply on top.
        /// </summary>
        void FillDetailPanel(SOLRITRADetailPanel detailPanel) {
            SOLRITRAFormGridView formView = new SOLRITRAFormGridView();
            DataTable detailTable = SOLRITRABindingUtils.GetDataTable(detailPanel.DataSource, detailPanel.DataMember);
            DetailMode detailMode = (DetailMode)DataProps.GetProps(detailTable, TabProps.DetailMode);
            string tabCaption = (string)DataProps.GetProps(detailTable, TabProps.Caption);
            if (detailMode != DetailMode.ReadOnly)
                formView.dataGrid.ColumnsReadOnly = false;
            formView.Action = Action;
			formView.toolBar.AllowProcess = false;
            formView.ShowAsDetail(this, detailPanel, detailPanel.DataSource, detailPanel.DataMember);
            detailPanel.SetFormView(formView);
            detailPanel.SetBindingSource(formView.bindingSource);
            if (CustomizeDetailPanel != null) {
                EDetailPanelEventArgs processDetailPanelEventArgs =
                    new EDetailPanelEventArgs(formView, tabCaption);
                CustomizeDetailPanel(this, processDetailPanelEventArgs);
            }
        }

        /// <summary>
        /// Adds a tab for each `UserField` relation with a user-fields view bound to the child rows
        /// of the current record, and editable only if this source is. For a new master row (still
        /// `Detached`), one user field is inserted when inserting is enabled. A tab whose view
        /// shows no fields is removed again by clearing its parent.
        /// </summary>
        void CreateUserFields() {
            foreach (DataRelation rel in bindingSource.Table.ChildRelations) {
                string tabCaption = (string)DataProps.GetProps(rel.ChildTable, TabProps.Caption);
                DetailMode detailMode = (DetailMode)DataProps.GetProps(rel.ChildTable, TabProps.DetailMode);

                if (detailMode == DetailMode.UserField) {
                    System.Windows.Forms.TabPage page = new System.Windows.Forms.TabPage(tabCaption);
                    page.BackColor = Color.Transparent;
                    page.UseVisualStyleBackColor = true;
                    tabControl.TabPages.Add(page);
                    // A new local container per tab holds the child binding source, separate from
                    // the `components` field.
                    System.ComponentModel.Container components = new System.ComponentModel.Container();

                    SOLRITRABindingSource myBindingSource = new SOLRITRABindingSource(components);
                    myBindingSource.DataSource = this.bindingSource;
                    myBindingSource.DataMember = rel.RelationName;
                    myBindingSource.MasterBindingSource = this.bindingSource;
                    myBindingSource.AllowEdit = this.bindingSource.AllowEdit;
                    SOLRITRAUserFieldsView view = new SOLRITRAUserFieldsView();
                    view.EnableUserFieldInserting = this.EnableUserFieldInserting;
                    view.Parent = page;
                    view.Dock = DockStyle.Fill;
                    view.CodAplicacao = Convert.ToString(DataProps.GetProps(rel.ChildTable, TabProps.CodAplicacao));
                    view.BindingSource = myBindingSource;
                    if (EnableUserFieldInserting)
                        if (myBindingSource.MasterBindingSource != null)
                            if (myBindingSource.MasterBindingSource.Row != null)
                                if (myBindingSource.MasterBindingSource.Row.RowState == DataRowState.Detached)
                                    view.InsertUserField();
                    if (view.VisibleCount == 0) {
                        page.Parent = null;
                    } 
                } 
            }
        }

        /// <summary>
        /// In a form that is not a master, Save is hidden: OK moves into Cancel's slot and Cancel
        /// into Save's. The Enter-as-Tab preference is applied only when the session has a system
        /// code.
        /// </summary>
        void SOLRITRAFormEdit_Load(object sender, EventArgs e) {
            if (ControlUtils.DesignMode(this)) return;
            if (!bindingSource.IsMaster) {
                btnOK.Left = btnCancel.Left;
                btnCancel.Left = btnSave.Left;
                btnSave.Visible = false;
            }
            if (!string.IsNullOrEmpty(SOLRITRASession.Context.CodSistema)) {
                GarroBexUserPrefsClient enterAsTab = new GarroBexUserPrefsClient(SOLRITRASession.Context.CodSistema);
                enterAsTab.SetEnterAsTab(this);
            }
            new SOLRITRACopyPasteRec(this);
        }

        /// <summary>
        /// Always records the scroll, and rereads at once unless a sync is running. In that case
        /// `SaveMaster` decides whether to reread afterwards.
        /// </summary>
        void ShowCore_bindingSource_AfterScroll(object sender, EventArgs e) {
            _doRefreshData = true;
            if (!IsSyncronizing) RefreshData();
        }

        /// <summary>
        /// Saves the column layout of each grid view among the detail views. It runs when the form
        /// closes.
        /// </summary>
        internal void SaveDetailGridConfig() {
            foreach (String key in DetailViews.Keys) {
                if (DetailViews[key] is SOLRITRAFormGridView) {
                    SOLRITRAFormGridView formGrid = (SOLRITRAFormGridView)DetailViews[key];
                    formGrid.dataGrid.SaveColumns();
                }
            }
        }
        /// <summary>
        /// Only a Cancel result asks for confirmation, and closing a modal dialog from its title
        /// bar also gives Cancel. Unless closing was stopped, pending edits are discarded; after OK
        /// the save has already run.
        /// </summary>
        private void SOLRITRAFormEdit_FormClosing(object sender, FormClosingEventArgs e) {
            if (DialogResult == DialogResult.Cancel) e.Cancel = !CancelPermited();
            if (!e.Cancel) bindingSource.CancelEdit();
        }
        private bool CancelPermited() {
            bool result = true;
            if (bindingSource.HasChanges()) {
                string caption = Resources.SLibCaptionFormEditConfirma;
                // A `Detached` row means a new record, so the question is about discarding an
                // insert rather than changes.
                string message = bindingSource.Row.RowState == DataRowState.Detached ? Resources.SLibCaptionFormEditConfirmaCancelamentoInclusao : Resources.SLibCaptionFormEditConfirmaCancelamentoAlteracao;
                result = (System.Windows.Forms.MessageBox.Show(
                                                               message, caption,
                                                               MessageBoxButtons.YesNo,
                                                               MessageBoxIcon.Question) == DialogResult.Yes);
            }
            return result;
        }
        /// <summary>
        /// If `Save` throws, the exception leaves the handler before `Close`, so the form stays
        /// open. The `finally` block still restores the cursor.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e) {
            Cursor.Current = Cursors.WaitCursor;
            try {
            bindingSource.Save();
            } finally {
                Cursor.Current = Cursors.Default;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, System.EventArgs e) {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        private void btnSave_Click(object sender, System.EventArgs e) {
            Cursor.Current = Cursors.WaitCursor;
            try {
            bindingSource.Save();
            } finally {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs on every idle pass, so Save is enabled exactly while there are unsaved changes, and
        /// the toolbar mirrors it.
        /// </summary>
        void SOLRITRAFormEdit_Idle(object sender, EventArgs e) {
            if (!ControlUtils.DesignMode(this)) {
            btnSave.Enabled = bindingSource.HasChanges();
            toolBar.enableSaveButton = btnSave.Enabled;
            }
        }

        void SOLRITRAFormEdit_FormClosed(object sender, FormClosedEventArgs e) {
            SaveDetailGridConfig();
        }

        void SOLRITRAFormEdit_Shown(object sender, EventArgs e) {
            if (ControlUtils.DesignMode(this)) return;
            new SOLRITRATipFieldNames(this, toolBar.contextMenu, null);
        }

        /// <summary>
        /// Forces a repaint of the tab control after each resize.
        /// </summary>
        private void tabControl_SizeChanged(object sender, EventArgs e) {
            tabControl.Invalidate();
        }

        private void bindingSource_AfterPost(object sender, EventArgs e) {
            GoToDetailBookmark();
        }

        /// <summary>
        /// Does nothing when the action has no detail-required entries. Otherwise the schema is
        /// reread into `dataSetMaster` with the list in the owner data, and a row is inserted again
        /// over that schema. `dataSetMaster` must already have been set by `GetSchemaMaster`.
        /// </summary>
        private void DetailRequiredCustomInsert() {
            if (this.Action.DetailRequiredList.Count > 0) {
                object ownerMaster = this.GetOwnerData(DataOperation.Reading);
                Object ownerData = SOLRITRAOwnerData.Pack(this.StaticFilter, ownerMaster);
                ownerData = SOLRITRAOwnerData.Pack(ownerData, SOLRITRAUtils.GetNameAction(this.Action));
                this.SetDetailRequiredOwnerData(ref ownerData);
                dataClient.ReadSchema(this.dataSetMaster, ownerData);
                bindingSource.Insert();
            }
        }

        /// <summary>
        /// Adds the action's detail-required list as the outermost layer of the owner data.
        /// </summary>
        private void SetDetailRequiredOwnerData(ref object ownerData) {
            ownerData = SOLRITRAOwnerData.Pack(ownerData, Action.DetailRequiredList);
        }

        /// <summary>
        /// For detail-required data only: hides lookups whose key maps to a primary-key column of
        /// the master, because that value comes from the parent row. Controls are visited in tab
        /// order, and a key qualified with a table other than the master's is skipped. For example,
        /// a lookup key "OrderId" is mapped through a matching entry (DetailFields "Items.OrderId",
        /// MasterFields "Orders.Id") to "Id", and if Id is in the master key the lookup is unbound
        /// and hidden. `MasterBindingSource` and `Action.MasterForm` must be set.
        /// </summary>
        private void RemoveParentLookupFromDetailRequired() {
            var dataSet = this.bindingSource.DataSet;
            if (SOLRITRADetailRequired.GetDetailRequired(ref dataSet)) {
                var masterColumns = this.bindingSource.MasterBindingSource.Table.PrimaryKey;
                Control control = this;
                while ((control = this.GetNextControl(control, true)) != null) {
                    string[] keyFields;
                    if (control is SOLRITRALookupBase) {
                        var lookupBase = (SOLRITRALookupBase)control;
                        keyFields = lookupBase.KeyFields.Split(';');
                    } else if (control is SOLRITRALookupEdit) {
                        var lookupEdit = (SOLRITRALookupEdit)control;
                        keyFields = lookupEdit.LookupServer.KeyFields.Split(';');
                    } else {
                        continue;
                    }
                    var sourceRemove = false;
                    // Only the last key field is checked; a "Table.Column" entry for another table
                    // skips this control.
                    var lastKey = keyFields[keyFields.Length - 1];
                    var detailColumnName = "";
                    if (lastKey.Contains(".")) {
                        var tableColumn = lastKey.Split('.');
                        var detailTableName = tableColumn[0];
                        if (string.Compare(this.bindingSource.MasterBindingSource.Table.TableName, detailTableName, true) != 0) {
                            sourceRemove = false;
                            continue;
                        }
                        detailColumnName = tableColumn[1];
                    } else
                        detailColumnName = lastKey;
                    var detailTable = this.bindingSource.Table;
                    var detailActionName = SOLRITRADetailRequired.GetActionName(ref detailTable);
                    // Action names are compared case-sensitively here, while column names are
                    // compared case-insensitively.
                    foreach (var item in ((SOLRITRAActionView)Action.MasterForm.Action).DetailRequiredList)
                        if (item.IsDetailAction) {
                            if (string.Compare(item.ActionName, detailActionName) == 0) {
                                var masterFields = this.GetColumnNames(item.MasterFields.Split(';'));
                                var detailFields = this.GetColumnNames(item.DetailFields.Split(';'));
                                for (int i = 0; i < detailFields.Length; i++) {
                                    if (string.Compare(detailColumnName, detailFields[i], true) == 0) {
                                        detailColumnName = masterFields[i];
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    foreach (var column in masterColumns)
                        if (string.Compare(column.ColumnName, detailColumnName, true) == 0) {
                            sourceRemove = true;
                            break;
                        }
                    if (sourceRemove) {
                        if (control is SOLRITRALookupBase) {
                            ((SOLRITRALookupBase)control).BindingSource = null;
                            ((SOLRITRALookupBase)control).BindingSource = null;
                            ((SOLRITRALookupBase)control).KeyFields = null;
                        } else if (control is SOLRITRALookupEdit) {
                            ((SOLRITRALookupEdit)control).LookupServer.BindingSource = null;
                            ((SOLRITRALookupEdit)control).LookupServer.BindingSource = null;
                            ((SOLRITRALookupEdit)control).LookupServer.KeyFields = null;
                        }
                        control.Visible = false;
                    }
                }
            }


        }

        

        /// <summary>
        /// Strips everything up to the last '.', unlike `GetFieldNames`. It changes the array
        /// passed in and returns that same array.
        /// </summary>
        private string[] GetColumnNames(string[] columns) {
            for (int i = 0; i < columns.Length; i++) {
                int p = columns[i].LastIndexOf('.');
                if (p >= 0)
                    columns[i] = columns[i].Substring(p + 1);
            }
            return columns;
        }

        /// <summary>
        /// When the table of the viewed source is detail-required, the parent-relation columns have
        /// `VirtualReadOnly` cleared and details are enabled. For an extender, insert and delete
        /// are also turned off. If the current action's type name differs from the table's action
        /// name, a new action is created, but `dataClient` stays the one made for the first action.
        /// </summary>
        private void ProcessDetailRequiredSecurity(SOLRITRABindingSource bsMaster) {
            var dataTable = bsMaster.Table;
            if (dataTable != null) {
                var detailRequiredType = SOLRITRADetailRequired.GetDetailRequiredType(ref dataTable);
                if (detailRequiredType != SOLRITRADetailRequired.DetailRequiredType.None) {
                    if (detailRequiredType == SOLRITRADetailRequired.DetailRequiredType.DetailExtender) {
                        this.toolBar.AllowInsert = false;
                        this.toolBar.AllowDelete = false;
                    }
                    foreach (DataRelation relation in bsMaster.Table.ParentRelations)
                        foreach (DataColumn column in relation.ChildColumns)
                            DataProps.SetProps(column, ColProps.VirtualReadOnly, false);
                    this.EnableDetails = true;
                    var currentActionName = SOLRITRADetailRequired.GetActionName(ref dataTable);
                    if (this.Action == null || string.Compare(this.Action.GetType().Name, currentActionName) != 0)
                        this.Action = (SOLRITRAActionView)SOLRITRABroker.CreateAction(currentActionName);
                }
            }
        }

        private bool IsDetailExtender(ref System.Data.DataTable dataTable) {
            return SOLRITRADetailRequired.GetDetailRequiredType(ref dataTable) == SOLRITRADetailRequired.DetailRequiredType.DetailExtender;
        }

        private List<DetailRequiredExtender> _detailRequiredExtenderList = new List<DetailRequiredExtender>();
        /// <summary>
        /// Created on the first extender relation found. It stays null when there is none, and then
        /// the link update adds nothing.
        /// </summary>
        private TabPage _tabExtenderActions = null;

        /// <summary>
        /// For each `Visible` extender relation, keeps a child binding source over this form's
        /// source and rebuilds the links after every read of the master. One `AfterRead`
        /// subscription is added per extender, all on this form's binding source.
        /// </summary>
        private void DetailRequiredCreateExtenderView() {
            foreach (DataRelation relation in this.bindingSource.Table.ChildRelations) {
                var detailMode = (DetailMode)DataProps.GetProps(relation.ChildTable, TabProps.DetailMode);
                var childTable = relation.ChildTable;
                if (detailMode == DetailMode.Visible && this.IsDetailExtender(ref childTable)) {
                    this.DetailRequiredCreateTabPageForExtenderView();
                    DetailRequiredExtender newExtItem = new DetailRequiredExtender();
                    newExtItem.ChildTable = childTable;
                    // Counts every row of the child table, not only rows for the current master.
                    newExtItem.Empty = childTable.Rows.Count > 0 ? false : true;
                    newExtItem.BindingSource = new SOLRITRABindingSource(this.bindingSource.Container);
                    newExtItem.BindingSource.DataSource = this.bindingSource;
                    newExtItem.BindingSource.DataMember = relation.RelationName;
                    newExtItem.BindingSource.MasterBindingSource = this.bindingSource;
                    newExtItem.BindingSource.MasterBindingSource.AfterRead += new EventHandler(MasterBindingSource_AfterRead);
                    this._detailRequiredExtenderList.Add(newExtItem);
                }
            }
            this.DetailRequiredUpdateExtenderView();
        }
        void MasterBindingSource_AfterRead(object sender, EventArgs e) {
            this.DetailRequiredUpdateExtenderView();
        }

        /// <summary>
        /// Rebuilds one link per extender, 20 pixels apart starting at 20, so the third sits at 60.
        /// An empty extender gets the "new" caption. Otherwise the first child row's caption is
        /// appended after " - ", or the table caption is used alone when that row has none. Each
        /// link's `Tag` holds its extender for the click handler.
        /// </summary>
        private void DetailRequiredUpdateExtenderView() {
            if (this._tabExtenderActions != null)
                this._tabExtenderActions.Controls.Clear();
            var i = 1;
            foreach (var item in this._detailRequiredExtenderList) {
                string caption = (string)DataProps.GetProps(item.ChildTable, TabProps.Caption);
                item.Empty = item.ChildTable.Rows.Count > 0 ? false : true;
                if (item.Empty)
                    caption = string.Format("{0} {1}", caption, Resources.SLibCaptionFormDataNovo);
                else {
                    string rowCaption = this.DetailRequiredExtGetRowCaption(item.ChildTable.Rows[0]);
                    if (!string.IsNullOrEmpty(rowCaption))
                        caption = string.Format("{0} - {1}", caption, rowCaption);
                    else
                        caption = string.Format("{0}", caption);
                }
                var label = new LinkLabel();
                label.Text = caption;
                label.Left = 10;
                label.Top = 20 * i;
                label.Tag = item;
                label.Parent = this._tabExtenderActions;
                label.AutoSize = true;
                label.Click += new EventHandler(this.label_Click);
                i++;
            }

            
        }

        /// <summary>
        /// Returns null when the table names no caption column. A `Detached` row gets the "new"
        /// text. A ';'-separated list of columns is formatted from `GetColumnValues`, and a single
        /// column gives that value as text.
        /// </summary>
        protected string DetailRequiredExtGetRowCaption(DataRow row) {
            string rowCaption = null;
            var columnName = (string)DataProps.GetProps(row.Table, TabProps.RowCaption);
            if (!string.IsNullOrEmpty(columnName)) {
			if (row.RowState == DataRowState.Detached)
                    rowCaption = Resources.SLibCaptionFormDataNovo;
			else
				if (columnName.Split(new char[] { ';' }).Length > 1)
					rowCaption = string.Format("{0} - {1}", DataSetUtils.GetColumnValues(row, columnName));
				else
					rowCaption = row[columnName].ToString();
            }
            return rowCaption;
        }

        /// <summary>
        /// An empty extender opens the dialog in insert mode, and any other opens it on the
        /// existing row.
        /// </summary>
        void label_Click(object sender, EventArgs e) {
            var item = (DetailRequiredExtender)((Control)sender).Tag;
            if (item.Empty)
                DetailRequiredInsertDetail(item);
            else
                DetailRequiredEditDetail(item);
        }

        private void DetailRequiredCreateTabPageForExtenderView() {
            if (this._tabExtenderActions == null) {
                this._tabExtenderActions = new TabPage(Resources.SLibCaptionInformacoesAdiconais);
                this._tabExtenderActions.AutoScroll = true;
                this.tabControl.TabPages.Add(this._tabExtenderActions);
            }
        }

        /// <summary>
        /// The links are rebuilt only when the dialog ends with OK.
        /// </summary>
        private void DetailRequiredInsertDetail(DetailRequiredExtender extItem) {
            this.Focus();
            var form = this.CreateDialogForm(extItem);
            form.ShowDetail(extItem.BindingSource, true);
            if (form.DialogResult == DialogResult.OK)
                this.DetailRequiredUpdateExtenderView();
        }

        private void DetailRequiredEditDetail(DetailRequiredExtender extItem) {
            var form = this.CreateDialogForm(extItem);
            form.ShowDetail(extItem.BindingSource, false);
            if (form.DialogResult == DialogResult.OK)
                this.DetailRequiredUpdateExtenderView();
        }

        /// <summary>
        /// The edit form type is looked up by child table name in `DetailFormNames`, and the action
        /// is created from the table's action name. The action is assigned first so the form
        /// creates its data client. `MasterForm` is needed by
        /// `RemoveParentLookupFromDetailRequired`, and `StaticFilter` is shared so nested reads use
        /// the same filter.
        /// </summary>
        private SOLRITRAFormEdit CreateDialogForm(DetailRequiredExtender extItem) {
            var formEditName = (string) this.Action.DetailFormNames[extItem.ChildTable.TableName];
            SOLRITRAFormEdit form = (SOLRITRAFormEdit)SOLRITRABroker.CreateLocalObject(formEditName);
            var childTable = extItem.ChildTable;
            var actionName = SOLRITRADetailRequired.GetActionName(ref childTable);
            SOLRITRAActionView action = (SOLRITRAActionView)SOLRITRABroker.CreateAction(actionName);
            form.Action = action;
			form.Action.MasterForm = this;
            form.StaticFilter = this.StaticFilter;
            return form;
        }

        /// <summary>
        /// Raised once per detail panel from `FillDetailPanel`, after the panel's view is created
        /// and shown.
        /// </summary>
        public delegate void CustomizeDetailPanelEventHandler(object sender, EDetailPanelEventArgs e);
        [Category("GARMEREL Sistemas")]
        [Description("Permite a customização das visões de detalhe adicionadas pelo Form de Edição.")]
        public event CustomizeDetailPanelEventHandler CustomizeDetailPanel;
    }
}
