/*
 * A base data-entry form that ties a toolbar and a binding source together, keeps the window title
 * in step with the table and current row, narrows toolbar and control permissions, and checks
 * required fields. Load saves the original title and resets tab pages. OnShown then builds the
 * detail and process action managers and starts the mashup manager. The binding source's read,
 * insert, save and scroll events re-run control security and refresh the title. The required-field
 * check hooked in the constructor walks the form's controls bound to the calling binding source
 * and throws on the first empty non-nullable column, marking that control.
 */
using System;
using CyroTro.Communication;
using System.Windows.Forms;
using System.Data;
using CyroTro.Client;
using CyroTro.Utils;
using System.ComponentModel;
using CyroTro.UserInfo;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms {
    /// <summary>
    /// Implementa uma SOLRITRAForm. A implementação contém um toolBar e um bindingSource, componentes que estão
    /// contidos no <see cref="SOLRITRABindingSource"/> e no <see cref="SOLRITRAToolBar"/>.
    /// Para utilizar um <see cref="SOLRITRAFormData" /> deve-se definir a conexão SOLRITRAConnection e a propriedade TableName.
    /// </summary>
    public class SOLRITRAFormData : SOLRITRAForm {
        private bool _showRowCaption = false;
        private bool _readDataOnLoad = true;
        private bool _showToolBar = true;
        private SOLRITRAActionData _action;
        private SOLRITRAMashupManager _mashupManager = null;
        private bool _autoDelete = false;
        /// <summary>
        /// Captured in Load before any caption is written; GetTableCaption falls back to it when
        /// the table has no caption, so it is null until Load has run.
        /// </summary>
        private string originalFormText = null;

        public delegate void FilteringDetailActionEventHandler(object sender,
             EFilteringActionEventArgs e);

        public delegate void FilteringProcessActionEventHandler(object sender,
             EFilteringActionEventArgs e);

        public SOLRITRAFormData() {
            InitializeComponent();
            // Registers CustomCheck as the binding source's required-field check; a failed check
            // is reported by the exception thrown from CheckRequiredValidateField.
            bindingSource.CustomCheckRequired = new EventHandler(CustomCheck);
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    // The binding source was created inside this container, so it is disposed here
                    // along with it.
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Set by derived forms; when true, OnShown requires Action and builds the detail action
        /// manager.
        /// </summary>
        protected bool EnableDetails = false;
        public SOLRITRAToolBar toolBar;
        public SOLRITRABindingSource bindingSource;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Stays null until OnShown, so ProcessCmdKey ignores it before the form is shown.
        /// </summary>
        private SOLRITRADetailActionManager _detailActionManager;
        private SOLRITRAProcessActionManager _processActionManager;
        /// <summary>
        /// When true, OnShown skips the process action manager, leaving only the detail manager to
        /// handle keys.
        /// </summary>
        private bool _isDetail;

        /// <summary>
        /// Designer-style setup: the toolbar navigates and edits through the same binding source,
        /// and all binding source and form events used below are attached here.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormData));
            this.toolBar = new SOLRITRAToolBar();
            this.bindingSource = new SOLRITRABindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AllowSQLView = false;
            this.toolBar.BindingSource = this.bindingSource;
            this.toolBar.DataGridView = null;
            resources.ApplyResources(this.toolBar, "toolBar");
            this.toolBar.Name = "toolBar";
            this.toolBar.NavigatorBindingSource = this.bindingSource;
            this.toolBar.SearchButtonImage = null;
            this.toolBar.SearchField = "";
            this.toolBar.SearchText = "";
            // 
            // bindingSource
            // 
            this.bindingSource.MasterBindingSource = null;
            this.bindingSource.CurrentChanged += new System.EventHandler(this.bindingSource_CurrentChanged);
            this.bindingSource.AfterRead += new System.EventHandler(this.bindingSource_AfterRead);
            this.bindingSource.AfterScroll += new System.EventHandler(this.bindingSource_AfterScroll);
            this.bindingSource.AfterInsert += new System.EventHandler(this.bindingSource_AfterInsert);
            this.bindingSource.AfterSave += new System.EventHandler(this.bindingSource_AfterSave);
            // 
            // SOLRITRAFormData
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.toolBar);
            this.Name = "SOLRITRAFormData";
            this.Shown += new System.EventHandler(this.SOLRITRAFormData_Shown);
            this.Activated += new System.EventHandler(this.SOLRITRAFormData_Activated);
            this.Load += new System.EventHandler(this.SOLRITRAFormData_Load);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        [DefaultValue(false)]
        public bool ShowRowCaption {
            get { return _showRowCaption; }
            set { _showRowCaption = value; }
        }

        [DefaultValue(true)]
        public bool ReadDataOnLoad {
            get { return _readDataOnLoad; }
            set { _readDataOnLoad = value; }
        }

        [DefaultValue(true)]
        public bool ShowToolBar {
            get { return _showToolBar; }
            set {
                // The stored flag and the toolbar's visibility are set together; the getter
                // returns the flag, not the toolbar's actual Visible state.
                _showToolBar = value;
                this.toolBar.Visible = value;
            }
        }

        [DefaultValue(null)]
        public SOLRITRAActionData Action {
            get { return _action; }
            set { _action = value; }
        }

        public bool IsDetail {
            get { return _isDetail; }
            set { _isDetail = value; }
        }

        public SOLRITRADetailActionManager DetailActionManager {
            get { return _detailActionManager; }
        }

        public SOLRITRAProcessActionManager ProcessActionManager {
            get { return _processActionManager; }
        }

        public SOLRITRAMashupManager MashupManager {
            get {
                // Created on first access; OnShown calls Initialize on it.
                if (_mashupManager == null)
                    _mashupManager = new SOLRITRAMashupManager(this);
                return _mashupManager;
            }
        }

        /// <summary>
        /// One-shot flag consumed by the next Activated event, which deletes the current record and
        /// resets it to false.
        /// </summary>
        [DefaultValue(false)]
        public bool AutoDelete {
            get { return _autoDelete; }
            set { _autoDelete = value; }
        }

        [Category("GARMEREL Sistemas"),
        Description("Filtra os MenuItems das Actions de Detalhe para que seja definido seu estado de visible/enabled")]
        public event FilteringDetailActionEventHandler FilteringDetailAction;

        [Category("GARMEREL Sistemas"),
        Description("Filtra os MenuItems das Actions de Processo para que seja definido seu estado de visible/enabled")]
        public event FilteringProcessActionEventHandler FilteringProcessAction;

        public void Delete() {
            // Reads data into the binding source before deleting through it.
            bindingSource.Read();
            bindingSource.Delete();
        }

        /// <summary>
        /// Insert, delete, print and filter are ANDed with the toolbar's current values, so
        /// repeated calls can only narrow them; edit, SQL view and process are overwritten and may
        /// be turned back on. Example: AllowInsert true, actionX.AllowInsert true,
        /// actionX.AllowView false gives AllowInsert false. When IsOffice is true, every flag
        /// except filter ends up false.
        /// </summary>
        protected void ApplySecurity(SOLRITRAActionView actionX) {
            toolBar.AllowInsert = toolBar.AllowInsert && actionX.AllowInsert && actionX.AllowView && !SOLRITRAContextManager.IsOffice;
            toolBar.AllowDelete = toolBar.AllowDelete && actionX.AllowDelete && actionX.AllowView && !SOLRITRAContextManager.IsOffice;
            bindingSource.AllowEdit = actionX.AllowEdit && actionX.AllowView && !SOLRITRAContextManager.IsOffice;
            toolBar.AllowPrint = toolBar.AllowPrint && actionX.AllowPrint && actionX.AllowView && !SOLRITRAContextManager.IsOffice;
            toolBar.AllowSQLView = actionX.AllowSQLView && actionX.AllowView && !SOLRITRAContextManager.IsOffice;
            toolBar.AllowProcess = !SOLRITRAContextManager.IsOffice;
            toolBar.AllowFilter = toolBar.AllowFilter && actionX.AllowViewFilter;
        }

        protected string GetTableCaption() {
            string tableCaption = "";
            // No table leaves the caption empty, which also triggers the fallback below.
            if (bindingSource.Table != null)
                tableCaption = Convert.ToString(DataProps.GetProps(bindingSource.Table, TabProps.Caption));
            return (!string.IsNullOrEmpty(tableCaption) ? tableCaption : originalFormText);
        }

        protected string GetRowCaption() {
            string rowCaption = null;
            // The Label property holds one column name or several joined by semicolons.
            string columnCaption = (string)DataProps.GetProps(bindingSource.Table, TabProps.Label);
            if (!string.IsNullOrEmpty(columnCaption) && bindingSource.Count > 0) {
                DataRow dataRow = bindingSource.Row;
                // A detached row is one still being inserted, so it shows the "new" resource text
                // instead of column values.
                if (dataRow.RowState == DataRowState.Detached)
                    rowCaption = Resources.SLibCaptionFormDataNovo;
                else {
                    // For "Code;Name" the loop builds "{0} - {1} - ", the trailing " - " is cut
                    // off, and the row's values for both columns fill it, giving e.g. "12 - Acme".
                    if (columnCaption.Split(';').Length > 1) {
                        string prop = "";
                        for (int i = 0; i < columnCaption.Split(';').Length; i++)
                            prop += "{" + i + "} - ";
                        rowCaption = string.Format(prop.Substring(0, prop.Length - 3), DataSetUtils.GetColumnValues(dataRow, columnCaption));
                    }
                    else
                        rowCaption = dataRow[columnCaption].ToString();
                }
            }
            // Null when there is no Label or the binding source has no rows.
            return rowCaption;
        }

        /// <summary>
        /// Returns the table caption, or "Table: Row" (e.g. "Customers: 12 - Acme") when
        /// ShowRowCaption is set and a row caption exists.
        /// </summary>
        protected virtual string GetFormCaption() {
            string caption = GetTableCaption();
            if (ShowRowCaption) {
                string rowCaption = GetRowCaption();
                if (!string.IsNullOrEmpty(rowCaption))
                    caption = String.Format("{0}: {1}", caption, rowCaption);
            }
            return caption;
        }

        protected override void OnShown(EventArgs e) {
            if (DesignMode)
                return;
            // Throws before creating anything if details are enabled without an Action.
            if (EnableDetails) {
                if (Action == null)
                    throw new SOLRITRAApplicationException(Resources.SLibDetailActionMgrFormNaoTemAction);
                _detailActionManager = new SOLRITRADetailActionManager(this);
                // Subscribed before ApplyFilteringDetailAciton runs so the filtering pass already
                // reaches this form's FilteringDetailAction handlers.
                _detailActionManager.FilteringDetailAction += DetailActionManager_FilteringDetailAction;
                _detailActionManager.ApplyFilteringDetailAciton();
                _detailActionManager.AutoLoadDetailActions();
            }

            if (!IsDetail) {
                _processActionManager = new SOLRITRAProcessActionManager(this);
                _processActionManager.FilteringProcessAction += ProcessActionManager_FilteringProcessAction;
                _processActionManager.ApplyFilteringProcessAciton();
            }
            // Managers are built before base.OnShown raises Shown, so SOLRITRAFormData_Shown runs
            // with them in place.
            MashupManager.Initialize();
            base.OnShown(e);
        }

        /// <summary>
        /// Re-raises the manager's event with this form as sender.
        /// </summary>
        void DetailActionManager_FilteringDetailAction(object sender, EFilteringActionEventArgs e) {
            if (FilteringDetailAction != null)
                FilteringDetailAction(this, e);
        }

        private void ProcessActionManager_FilteringProcessAction(object sender, EFilteringActionEventArgs e) {
            if (FilteringProcessAction != null)
                FilteringProcessAction(this, e);
        }

        private void bindingSource_AfterScroll(object sender, EventArgs e) {
            // Skipped while reading, in multi-record mode or under user binding, so title and
            // security refresh only on single-record navigation.
            if (!bindingSource.IsReading && !bindingSource.MultiRecords && !bindingSource.UserBinding) {
                this.Text = GetFormCaption();
                ApplyControlSecurity();
            }
        }

        private void bindingSource_CurrentChanged(object sender, EventArgs e) {
            // A new current row discards the required-field marker left by the last failed check.
            RemoveErrorProvider();
        }

        private void SOLRITRAFormData_Load(object sender, EventArgs e) {
            if (ControlUtils.DesignMode(this))
                return;
            // Must come before any ResetForm call, which overwrites Text with the computed
            // caption.
            this.originalFormText = this.Text;
            toolBar.InitializeSearchBar();
            if (Action != null)
                toolBar.SearchField = Action.SearchField;
            // Every tab control, however deeply nested, starts on its first page.
            ResetTabControls(this);
        }

        private void SOLRITRAFormData_Activated(object sender, EventArgs e) {
            if (ControlUtils.DesignMode(this))
                return;
            if (AutoDelete) {
                // Repaints the form before the delete runs.
                this.Refresh();
                bindingSource.Delete();
                AutoDelete = false;
            }
        }

        private void SOLRITRAFormData_Shown(object sender, EventArgs e) {
            if (ControlUtils.DesignMode(this))
                return;
            // Custom toolbar buttons get their security applied only when the custom toolbar is
            // shown.
            if (toolBar.CustomToolBarVisible)
                toolBar.ApplyCustomButtonsSecurity();
            // Forms derived from SOLRITRAFormView keep their focus. Other forms move it to the first
            // control.
            if (this.GetType().IsSubclassOf(typeof(SOLRITRAFormView)))
                ResetForm(false);
            else
                ResetForm(true);
        }

        private void bindingSource_AfterRead(object sender, EventArgs e) {
            // After a read the caption is refreshed but focus stays where it is.
            ApplyControlSecurity();
            ResetForm(false);
        }

        private void bindingSource_AfterInsert(object sender, EventArgs e) {
            ApplyControlSecurity();
            // After an insert focus moves to the first editable control for the new record.
            ResetForm(true);
        }

        private void bindingSource_AfterSave(object sender, EventArgs e) {
            ApplyControlSecurity();
        }

        /// <summary>
        /// Updates the title and optionally moves focus; does nothing in design mode.
        /// </summary>
        private void ResetForm(bool selectFirstControl) {
            if (ControlUtils.DesignMode(this))
                return;
            this.Text = GetFormCaption();
            if (selectFirstControl)
                SelectFirstControl(this);
        }

        /// <summary>
        /// Depth-first: children are reset before the control itself is tested.
        /// </summary>
        private void ResetTabControls(Control container) {
            foreach (Control control in container.Controls) {
                ResetTabControls(control);
                if (control is TabControl)
                    ((TabControl)control).SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Selects the next tab-stop control inside start without wrapping. If that lands on a
        /// container (UserControl or TabControl, but not a lookup), it recurses into it. Otherwise
        /// it keeps stepping past controls whose ReadOnly property is true. The check against start
        /// stops recursion when selection stays on the container itself.
        /// </summary>
        private void SelectFirstControl(Control start) {
            if (this.SelectNextControl(start, true, true, true, false)) {
                if (this.ActiveControl == start)
                    return;
                if ((this.ActiveControl is UserControl || this.ActiveControl is TabControl) && !(this.ActiveControl is SOLRITRALookupBase))
                    SelectFirstControl(this.ActiveControl);
                else if (start != null) {
                    Control ctrl = null;
                    // ctrl holds the previously active control, so the loop ends once selection
                    // stops moving; controls without a ReadOnly property count as editable through
                    // the false default.
                    while (ctrl != this.ActiveControl && (bool)GetPropertyValue(this.ActiveControl, "ReadOnly", false)) {
                        ctrl = this.ActiveControl;
                        if (!start.SelectNextControl(this.ActiveControl, true, true, true, false))
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// return the property value, or the default value if it has
        /// not.
        /// </summary>
        private object GetPropertyValue(object instance, string propertyName, object defaultValue) {
            object ret;
            // Looks the property up by name on the runtime type; a missing property returns the
            // default.
            System.Reflection.PropertyInfo propertyInfo = instance.GetType().GetProperty(propertyName);
            if (propertyInfo == null)
                ret = defaultValue;
            else
                ret = propertyInfo.GetValue(instance, null);
            return ret;
        }
        protected void ApplyControlSecurity() {
            if (ControlUtils.DesignMode())
                return;
            // ProtectControls runs on every call; the derived-form hook runs only when there is a
            // current row.
            ProtectControls();
            if (bindingSource.DataRowView != null)
                OnApplyControlSecurity();
        }

        /// <summary>
        /// Hook for derived forms to apply per-record control rules; only called when a current row
        /// exists.
        /// </summary>
        protected virtual void OnApplyControlSecurity() {
        }

        /// <summary>
        /// Default means the form has no tab control; the show and hide hooks below do nothing
        /// unless overridden.
        /// </summary>
        protected internal virtual SOLRITRATabControl GetTabControl() {
            return null;
        }

        protected internal virtual void ShowTabControl() {
        }

        protected internal virtual void HideTabControl() {
        }

        /// <summary>
        /// Keys go to the detail manager first, then the process manager, and reach the base form
        /// only if neither handled them.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            bool processed = false;
            if (_detailActionManager != null)
                processed = _detailActionManager.ProcessCmdKey(ref msg, keyData, this);
            if (!processed && _processActionManager != null)
                processed = _processActionManager.ProcessCmdKey(ref msg, keyData, this);
            return processed || base.ProcessCmdKey(ref msg, keyData);
        }

        private BindingSource GetControlBindingSource(Control control) {
            // Only controls implementing this interface report a binding source; all others return
            // null and are never checked by CustomCheck.
            if (control is IRMSControl)
                return ((IRMSControl)control).MainBindingSource;
            else
                return null;
        }

        /// <summary>
        /// Runs before the binding source proceeds. It clears the previous marker, then walks every
        /// control in tab order and checks the fields of those bound to the calling binding source.
        /// The first empty required field throws, which ends the walk.
        /// </summary>
        private void CustomCheck(object sender, EventArgs e) {
            SOLRITRABindingSource controlBindingSource = (SOLRITRABindingSource)sender;
            Control control = this;
            this.RemoveErrorProvider();
            if (controlBindingSource.DataRowView != null) {
                // GetNextControl with forward true visits nested children as well, so controls
                // inside panels and tab pages are included.
                while ((control = this.GetNextControl(control, true)) != null) {
                    if (GetControlBindingSource(control) == controlBindingSource) {
                        if (control is SOLRITRALookupBase) {
                            string[] fields = ((SOLRITRALookupBase)control).KeyFields.Split(';');
                            // Key fields are checked from last to first, so with "A;B" both empty
                            // the error names B.
                            for (int i = fields.Length - 1; i >= 0; i--)
                                CheckRequiredValidateField(controlBindingSource, fields[i], control);
                        }
                        if (control is SOLRITRALookupEdit) {
                            string[] fields = ((SOLRITRALookupEdit)control).LookupServer.KeyFields.Split(';');
                            for (int i = fields.Length - 1; i >= 0; i--)
                                CheckRequiredValidateField(controlBindingSource, fields[i], control);
                        }
                        if (control.DataBindings != null) {
                            foreach (Binding bind in control.DataBindings) {
                                // Only bindings whose data source is this exact binding source are
                                // checked, so bindings to other sources on the same control are
                                // ignored.
                                if ((bind.DataSource != null) && (bind.DataSource.Equals(controlBindingSource))) {
                                    CheckRequiredValidateField(controlBindingSource, bind.BindingMemberInfo.BindingField, control);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void CheckRequiredValidateField(SOLRITRABindingSource controlBindingSource, string field, Control control) {
            // A field name absent from the table gives a null column and is skipped.
            DataColumn dataColumn = controlBindingSource.Table.Columns[field];
            if (dataColumn != null && !dataColumn.AllowDBNull) {
                // Both DBNull and an empty string convert to an empty string, so either fails a
                // non-nullable column.
                if (string.IsNullOrEmpty(Convert.ToString(controlBindingSource.DataRowView[dataColumn.ColumnName]))) {
                    this.SetErrorProvider(control, Properties.Resources.SLibValidCampoObrigatorio);
                    control.Focus();
                    // The message uses the column's display caption; the marker and focus set
                    // above stay visible while the exception propagates.
                    throw new ApplicationException(string.Format(Resources.SLibValidCampoXObrigatorio, DataProps.GetControlCaption(dataColumn)));
                }
            }
        }

        /// <summary>
        /// Holds the marker from the latest failed check, so RemoveErrorProvider can clear it
        /// later.
        /// </summary>
        private SOLRITRAErrorProvider controlCheckRequiredErrorProvider = null;

        private void SetErrorProvider(Control control, string errorMsg) {
            // A new provider is created for each failure and replaces the stored reference.
            controlCheckRequiredErrorProvider = new SOLRITRAErrorProvider(control);
            controlCheckRequiredErrorProvider.ErrorType = SOLRITRAErrorProvider.ErrorTypes.Error;
            controlCheckRequiredErrorProvider.ShowIcon = false;
            controlCheckRequiredErrorProvider.SetError(errorMsg);
        }

        private void RemoveErrorProvider() {
            if (controlCheckRequiredErrorProvider != null)
                controlCheckRequiredErrorProvider.Clear();
        }
    }
}
