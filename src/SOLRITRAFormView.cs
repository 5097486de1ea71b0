/*
 * Lists records from a data server in a grid-style view and opens the edit form for insert, edit
 * and delete. It can run as a standalone window, as a modal window over a master form, or embedded
 * in a container as the detail of an edit form. Show or ShowAsDetail must run first: they set up
 * the data client, the dialog form name and the binding-source hooks, and then trigger the first
 * read. Reads go through Read, which combines the static, master, action and user filters before
 * calling the server. The custom toolbar, the tab control and the Sync methods build on that
 * state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using CyroTro.Client;
using CyroTro.Reports;
using Infragistics.Win.UltraWinGrid;
using CyroTro.Retaguarda;
using CyroTro.Localization;
using CyroTro.WinForms.Properties;
using CyroTro.Utils;

namespace CyroTro.WinForms {

  public class SOLRITRAFormView : SOLRITRAFormData, IRMSFormUpdateSync {

    private IContainer components = null;

    /// <summary>
    /// Action family codes kept in each custom toolbar button's Tag; DETAIL and EXTENDER look in
    /// the btnDetail menu, and PROCESS looks in the btnProcess menu.
    /// </summary>
    const int DETAIL    = 0;
    const int EXTENDER  = 1;
    const int PROCESS   = 2;

    /// <summary>
    /// When true, Read returns an empty result until a user filter exists, so the view opens empty
    /// and waits for the filter dialog.
    /// </summary>
    private bool usingFilter = false;
    /// <summary>
    /// Set to false only by ShowAsDetail, which stops the Shown handler from building the filter
    /// and the custom toolbar buttons.
    /// </summary>
    private bool filterEnabled = true;
    /// <summary>
    /// Primary-key values of the row stored by ToggleBookmark; GoToBookmark uses them to find that
    /// row again after the view changes.
    /// </summary>
    private object[] _bookmark = null;
    private SOLRITRAStringList _staticFilter = new SOLRITRAStringList();

    protected SOLRITRADataClient dataClient;
    internal Filter filter;
    protected DataSet dataSetView;
    public EventHandler EditRecord;
    private string _dialogFormName;

    public SOLRITRAFormView() {
      InitializeComponent();
    }

    protected override void Dispose(bool disposing) {
      // Only managed components are released when called from Dispose(); the finalizer path goes
      // straight to the base class.
      if (disposing) {
        if (components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Designer-generated layout; each SetChildIndex(…, 0) moves a control to the front, so
    /// panelClient ends front-most and is docked last, taking the space the toolbar and status bar
    /// leave.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormView));
      this.panelClient = new System.Windows.Forms.Panel();
      this.statusBar = new System.Windows.Forms.StatusStrip();
      this.StatusRegsSelected = new System.Windows.Forms.ToolStripStatusLabel();
      this.StatusWarningMessage = new System.Windows.Forms.ToolStripStatusLabel();
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
      this.statusBar.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolBar
      // 
      this.toolBar.AutoEdit = false;
      this.toolBar.ConfirmRefresh = false;
      // 
      // 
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
      // panelClient
      // 
      resources.ApplyResources(this.panelClient, "panelClient");
      this.panelClient.Name = "panelClient";
      // 
      // statusBar
      // 
      this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatusRegsSelected,
            this.StatusWarningMessage});
      resources.ApplyResources(this.statusBar, "statusBar");
      this.statusBar.Name = "statusBar";
      // 
      // StatusRegsSelected
      // 
      this.StatusRegsSelected.Name = "StatusRegsSelected";
      resources.ApplyResources(this.StatusRegsSelected, "StatusRegsSelected");
      // 
      // StatusWarningMessage
      // 
      resources.ApplyResources(this.StatusWarningMessage, "StatusWarningMessage");
      this.StatusWarningMessage.ForeColor = System.Drawing.Color.DarkRed;
      this.StatusWarningMessage.Name = "StatusWarningMessage";
      // 
      // SOLRITRAFormView
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.panelClient);
      this.Controls.Add(this.statusBar);
      this.Name = "SOLRITRAFormView";
      this.Shown += new System.EventHandler(this.SOLRITRAFormView_Shown);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SOLRITRAFormView_FormClosed);
      this.Controls.SetChildIndex(this.statusBar, 0);
      this.Controls.SetChildIndex(this.toolBar, 0);
      this.Controls.SetChildIndex(this.panelClient, 0);
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
      this.statusBar.ResumeLayout(false);
      this.statusBar.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    /// <summary>
    /// Retypes the inherited Action as SOLRITRAActionView; the getter casts, so any other action
    /// type stored through the base class throws InvalidCastException here.
    /// </summary>
    public new SOLRITRAActionView Action {
      get { return (SOLRITRAActionView)base.Action; }
      set { base.Action = value; }
    }

    /// <summary>
    /// The base view returns null and reports no selection, so ConfirmDeletion refuses every delete
    /// until a subclass overrides both members.
    /// </summary>
    public virtual DataRow[] SelectedRows {
      get { return null; }
    }

    public virtual bool HasSelectedRows {
      get { return false; }
    }

    /// <summary>
    /// Null until Show creates a data client, and also when the action names no data server.
    /// </summary>
    public IRMSDataServer DataServer {
      get { return dataClient == null ? null : dataClient.DataServer; }
    }

    /// <summary>
    /// Filtro estático fornecido pelo form principal ao form de detalhe
    /// </summary>
    [Browsable(false)]
    public SOLRITRAStringList StaticFilter {
      get { return _staticFilter; }
    }

    /// <summary>
    /// Nome do form de edição deste form de visão
    /// </summary>
    private string DialogFormName {
      get { return _dialogFormName; }
    }


    public void ShowNormal() {
      Show(null, null);
    }

    public void Show(SOLRITRAFormData masterForm, Control container) {
      filter = null;
      // The dialog form name decides later whether insert, edit and delete open an edit form or
      // are turned off.
      _dialogFormName = Action.FormName;
      dataSetView = new DataSet();
      if (!String.IsNullOrEmpty(Action.DataServerName))
        dataClient = new SOLRITRADataClient(Action.DataServerName);
      else
        dataClient = null;
      Text = Action.Caption;

      // The hooks must be wired before bindingSource.Read below, so the read is routed to Read and
      // the grid refresh goes to AfterRead.
      bindingSource.CustomRead = new EventHandler(Read);
      bindingSource.AfterRead += new EventHandler(AfterRead);
      bindingSource.AfterDelete += new EventHandler(bindingSource_AfterDelete);

      if (HasDialogForm()) {
        bindingSource.CustomInsert = new EventHandler(InsertMaster);
        bindingSource.CustomEdit = new EventHandler(EditMaster);
        bindingSource.CustomDelete = new EventHandler(DeleteMaster);
      }
      else {
        // Without an edit form, insert and edit are disabled, and delete is allowed only when the
        // action permits deleting straight from the view.
        toolBar.AllowInsert = false;
        toolBar.AllowEdit = false;
        toolBar.AllowDelete = Action.AllowViewDelete;
        if (toolBar.AllowDelete)
          bindingSource.CustomDelete = new EventHandler(DeleteMaster);
      }

      ApplySecurity(Action);

      CreateSelectionManager();
      bindingSource.ConfirmDeletion = new ConfirmDeletionEventHandler(ConfirmDeletion);

      // Runs before the first read, because it fills Action.DetailFormNames and
      // DetailRequiredList, which detail forms use later.
      ProcessDetailRequired();

      // Standalone mode: there is no master form, the view fills the screen's working area, and it
      // is shown through the application shell.
      if (masterForm == null && container == null) {
        bindingSource.MasterBindingSource = null;
        EnableDetails = true;
        usingFilter = Action.UseFilter;
        bindingSource.Read();

        Bounds = Screen.GetWorkingArea(this);
        SOLRITRAApplication.ShowForm(this);
      }
      else {
        // An action with its own container keeps its own filter setting; otherwise the view is a
        // detail tied to the master's binding source and uses the detail filter setting.
        if (Action.ActionContainer != null) {
          EnableDetails = true;
          usingFilter = Action.UseFilter;
        }
        else {
          if (masterForm != null)
            bindingSource.MasterBindingSource = masterForm.bindingSource;
          usingFilter = Action.UseFilterAsDetailAction;
        }
        
        bindingSource.Read();

        // Reaching this branch means masterForm is not null, because both being null is handled
        // above; the modal window copies the master's position and size.
        if (container == null) {
          Location = masterForm.Location;
          Size = masterForm.Size;
          ShowDialog();
        }
        else {
          // Embedded mode turns the form into a borderless child control that fills the container.
          TopLevel = false;
          FormBorderStyle = FormBorderStyle.None;
          statusBar.Visible = false;
          Dock = DockStyle.Fill;
          Parent = container;
          Show();
        }
      }
    }

    private void bindingSource_AfterDelete(object sender, EventArgs e) {
      if (DetailActionManager != null)
        DetailActionManager.UpdateDetailState(bindingSource);
    }

    //Utilizado por SOLRITRADetail
    public void ShowAsDetail(SOLRITRAFormEdit masterForm, Control container, object dataSource, string dataMember) {
      // Turns off filtering completely: the data comes from the master's data set through
      // dataSource and dataMember instead of from the server.
      filter = null;
      usingFilter = false;
      filterEnabled = false;

      if (masterForm != null)
        bindingSource.MasterBindingSource = masterForm.bindingSource;
      bindingSource.DataSource = dataSource;
      bindingSource.DataMember = dataMember;
      bindingSource.PositionChanged += new EventHandler(bindingSource_PositionChanged);


      // DataSource and DataMember must be set before this line, because bindingSource.Table
      // depends on them; the dialog form name is looked up by table name in the map filled by
      // ProcessDetailRequired.
      _dialogFormName = (string)Action.DetailFormNames[bindingSource.Table.TableName];
      if (masterForm != null)
        masterForm.DetailViews.Add(bindingSource.Table.TableName, this);
      toolBar.AllowRefresh = false;

      if (masterForm != null)
        bindingSource.AllowEdit = masterForm.bindingSource.AllowEdit;

      // Inside a multi-record lookup, insert opens the lookup picker instead of an edit form, and
      // delete always removes local rows.
      if (!(container is SOLRITRALookupMultiRecords)) {
        if (HasDialogForm()) {
          bindingSource.CustomInsert = new EventHandler(InsertDetail);
          bindingSource.CustomEdit = new EventHandler(EditDetail);
          bindingSource.CustomDelete = new EventHandler(DeleteDetail);
					bindingSource.ConfirmDeletion = new ConfirmDeletionEventHandler(ConfirmDeletion);
        }
        else {
          toolBar.AllowInsert = false;
          toolBar.AllowEdit = false;
        }
      }
      else{
        bindingSource.CustomInsert = delegate(object sender, EventArgs e) {
          InsertLookupMultiRecordsItems((SOLRITRALookupMultiRecords)container);
        };

        if (HasDialogForm()) {
          bindingSource.CustomEdit = delegate(object sender, EventArgs e) {
            EditLookupMultiRecordsItems((SOLRITRALookupMultiRecords)container);
          };
        }
        else
          toolBar.AllowEdit = false;

        bindingSource.CustomDelete = new EventHandler(DeleteDetail);
				bindingSource.ConfirmDeletion = new ConfirmDeletionEventHandler(ConfirmDeletion);
      }

      // If the action allows neither editing nor inserting, the detail grid is read-only for
      // insert and delete too.
      if (!Action.AllowEdit && !Action.AllowInsert) {
        toolBar.AllowInsert = false;
        toolBar.AllowDelete = false;
      }

      DisplayDataTable();

      TopLevel = false;
      statusBar.Visible = false;
      FormBorderStyle = FormBorderStyle.None;
      Dock = DockStyle.Fill;
      Parent = container;
      Show();
    }

    /// <summary>
    /// Converts StaticFilter into the filter array format that Read combines with the other
    /// filters.
    /// </summary>
    public object[] GetStaticFilter() {
			return SOLRITRAFilter.ConvertFilter(StaticFilter);
    }

    internal virtual void SelectRow(DataRow row) {
    }

    internal void ToggleBookmark() {
      // Overwrites any earlier bookmark, and only when a current row exists.
      if (bindingSource != null && bindingSource.Row != null)
        _bookmark = bindingSource.GetPKValues();
    }

    internal void GoToBookmark() {
      // Scans the view in display order and moves to the first row whose key matches; if no row
      // matches, the position stays where it was.
      if (bindingSource != null && bindingSource.DataView != null && _bookmark != null) {
        DataView dv = bindingSource.DataView;

        for (int i = 0; i < dv.Count; i++) {
          DataRowView drw = dv[i];
          if (IsSamePk(drw.Row, _bookmark)) {
            bindingSource.Position = i;
            break;
          }
        }
      }
    }

    /// <summary>
    /// Linear search of the current view; returns null when no visible row has those key values.
    /// </summary>
    internal DataRow GetDataRow(object[] pkValues) {
      DataView dv = bindingSource.DataView;
      foreach (DataRowView drw in dv)
        if (IsSamePk(drw.Row, pkValues))
          return drw.Row;

      return null;
    }
    
    /// <summary>
    /// Compares column by column in PrimaryKey order using object.Equals, so a boxed int 5 does not
    /// equal a boxed long 5; a table with no primary key matches every row.
    /// </summary>
    internal bool IsSamePk(DataRow row, object[] pkValues) {
      DataColumn[] pk = row.Table.PrimaryKey;

      for (int i = 0; i < pk.Length; i++)
        if (!object.Equals(row[pk[i]], pkValues[i]))
          return false;

      return true;
    }

    protected void SetStatusBarNumRegsSelected(int numRegs) {
      // Zero or a negative count hides the label and clears its text.
      if (numRegs > 0){
        StatusRegsSelected.Text = string.Format(Resources.SLibStatusNumRegs, numRegs);
        StatusRegsSelected.Visible = true;
      }
      else{
        this.StatusRegsSelected.Visible = false;
        this.StatusRegsSelected.Text = "";
      }
    }

    protected virtual void CreateSelectionManager() {
    }

    protected virtual void DisplayDataTable() {
    }

    /// <summary>
    /// Reloads the record from the server with the same owner data as the view, then deletes it and
    /// saves it there, so the server copy is the one deleted.
    /// </summary>
    protected virtual void DeleteRow(DataRow row) {
      object userFilter = SOLRITRAOwnerData.Pack(null, Action.ViewOwnerData);
      userFilter = SOLRITRAOwnerData.Pack(userFilter, SOLRITRAUtils.GetNameAction(Action));

      DataSet deleteDataSet = new DataSet();

      object[] filterPK = bindingSource.GetPKValues(row);
      dataClient.ReadRecord(deleteDataSet, filterPK, userFilter);
      if (deleteDataSet.Tables[0].Rows.Count > 0) {
        deleteDataSet.Tables[0].Rows[0].Delete();
        dataClient.SaveRecord(deleteDataSet, userFilter);
      }

      // A row marked Deleted still counts in Rows, so this holds only when the server returned
      // nothing or SaveRecord left no row behind; then the local row is removed and accepted so it
      // is not treated as a pending change.
      if (deleteDataSet.Tables[0].Rows.Count == 0) {
        row.Delete();
        row.AcceptChanges();
      }
    }

    #region Help
    /// <summary>
    /// Builds the help file name from the first two namespace segments of the action type, for
    /// example A.B.C gives "..\GARMEREL.Net\A-B.CHM"; a namespace with fewer than two segments
    /// throws.
    /// </summary>
    protected override string GetHelpFileName() {
      string[] namespaceParts = Action.GetType().Namespace.Split('.');
      return "..\\GARMEREL.Net\\" + namespaceParts[0] + "-" + namespaceParts[1] + ".CHM";
    }
    #endregion
    
    //trecho para preservar o estado do search field
    #region Trecho por causa do search field

		private string _currentSearchField = null;

    /// <summary>
    /// Key used to store the user's search field preference. For example, data server "Srv", table
    /// "Items" with a parent relation and codigo "X" give "Srv.Items-X"; it is empty when there is
    /// no table or no data server name.
    /// </summary>
    protected string GetGridID(){
      string result = "";
      DataTable dataTable = bindingSource.Table;
      if (dataTable != null) {
        result = Action != null ? Action.DataServerName : "";
        if (!string.IsNullOrEmpty(result)) {
          if (dataTable.ParentRelations.Count > 0)
            result = result + "." + dataTable.TableName;
          string name = Convert.ToString(DataProps.GetProps(dataTable, TabProps.codigo));
          if (!string.IsNullOrEmpty(name))
            result = result + "-" + name;
        }
      }
      return result;
    }

    /// <summary>
    /// Builds a readable key for error messages, e.g. "ID = 7; Line = 2", using each key column's
    /// codigo property as its label.
    /// </summary>
    private string GetFormattedPK(DataRow row) {
      StringBuilder result = new StringBuilder();
      foreach (DataColumn column in row.Table.PrimaryKey) {
        string name = (string)DataProps.GetProps(column, ColProps.codigo);
        string value = row[column].ToString();
        if (result.Length > 0)
          result.Append("; ");
        result.Append(string.Format("{0} = {1}", name, value));
      }
      return result.ToString();
    }

    private SOLRITRAFormEdit CreateDialogForm() {
      // The broker creates the edit form by name; it gets this view's action and static filter, so
      // it reads and saves under the same constraints.
      SOLRITRAFormEdit dialogForm = (SOLRITRAFormEdit)SOLRITRABroker.CreateLocalObject(DialogFormName);
      dialogForm.Action = Action;
      // Runs after Action is assigned, so a detail-required action it sets takes the place of the
      // view's action.
      SetDialogFormRequiredAction(dialogForm);

      dialogForm.StaticFilter = StaticFilter;
      
      return dialogForm;
    }

    private void ValidMaxRecords() {
      // The warning is cleared on every read; it reappears only when the data set carries the
      // default max-record property and the row count goes over it, e.g. max 500 and 501 rows.
      StatusWarningMessage.Text = string.Empty;
      if (bindingSource.DataSet.ExtendedProperties.Contains( "@DataServerDataSetDefaultMaxRecs"))
      {
        int maxRecs = Convert.ToInt32(bindingSource.DataSet.ExtendedProperties["@DataServerDataSetDefaultMaxRecs"]);
        if (bindingSource.Count > maxRecs)
          StatusWarningMessage.Text = string.Format(Resources.SLibValidFiltroMaiorMaxRecs, maxRecs);
      }
    }

    private bool HasDialogForm() {
      return !String.IsNullOrEmpty(DialogFormName);
    }

    /// <summary>
    /// When this detail is bound straight to another binding source (no DataMember), its position
    /// is copied there so both stay on the same row.
    /// </summary>
    private void bindingSource_PositionChanged(object sender, EventArgs e) {
      if (bindingSource.DataSource != null && bindingSource.DataSource is SOLRITRABindingSource && String.IsNullOrEmpty(bindingSource.DataMember))
        ((SOLRITRABindingSource)bindingSource.DataSource).Position = bindingSource.Position;
    }

    //Este evento é executado apenas uma vez
    private void SOLRITRAFormView_Shown(object sender, EventArgs e) {
      if (!this.DesignMode) {
        // Builds the filter and the custom toolbar only for views opened through Show, and opens
        // the filter dialog when filtering is on and no filter is selected yet.
        if (filterEnabled) {
          if (filter == null)
            filter = new Filter(this, Action);

          CreateCustomToolBarButtons();

          if (usingFilter && filter.SelectedFilter == null) {
            filter.Show();
            if (DetailActionManager != null)
              DetailActionManager.UpdateDetailState(bindingSource);
          }
        }

        // Restores the saved search field from user preferences, keyed by grid ID and by the
        // session's system code, or by the action's module when no code is set.
        if (string.IsNullOrEmpty(_currentSearchField)) {
          string gridId = GetGridID();
          if (!string.IsNullOrEmpty(gridId)) {
            string sisName = SOLRITRASession.Context.CodSistema;
            if(string.IsNullOrEmpty(sisName))
              sisName = Action.Module;

            GarroBexUserPrefsClient prefsClient = new GarroBexUserPrefsClient(sisName);
            _currentSearchField = prefsClient.GetViewSearchField(gridId);
          }
        }
        if (!string.IsNullOrEmpty(_currentSearchField))
          toolBar.SearchField = _currentSearchField;
      }
      // Runs on every path, including design mode.
      SOLRITRAApplication.DoIdle();
    }
    #endregion

    #region CustomToolBar
    /// <summary>
    /// Buttons are added in groups (detail, extender, process), with a separator after each group;
    /// the custom toolbar shows only if at least one button exists.
    /// </summary>
    private void CreateCustomToolBarButtons() {
      toolBar.CustomToolBar.ButtonClick += new ToolBarButtonClickEventHandler(CustomToolBar_Click);

      addDetail(Action.DetailActions.getShowOnCustomToolbarItems(), DETAIL);
      addSeparator();
      addDetail(Action.ExtenderActions.getShowOnCustomToolbarItems(), EXTENDER);
      addSeparator();
      addProcess();
      addSeparator();

      toolBar.CustomToolBarVisible = toolBar.CustomToolBar.Buttons.Count > 0;
    }

    private void addSeparator() {
      // Adds a separator only after a non-separator button, so empty groups never produce a
      // leading or doubled separator.
      if (toolBar.CustomToolBar.Buttons.Count > 0 && toolBar.CustomToolBar.Buttons[toolBar.CustomToolBar.Buttons.Count - 1].Style != ToolBarButtonStyle.Separator) {
        ToolBarButton btn = new ToolBarButton();
        btn.Style = ToolBarButtonStyle.Separator;
        toolBar.CustomToolBar.Buttons.Add(btn);
      }
    }

    private void addDetail(List<SOLRITRADetailActionManager.SOLRITRADetailActionItem> items, int actionFamily) {
      foreach (SOLRITRADetailActionManager.SOLRITRADetailActionItem item in items) {
        AddButton(item.ActionName, item.Image, actionFamily);
      }
    }

    private void AddButton(string ActionName, Image image, int actionFamily) {
      // Skips actions that are not in the menu or that fail the permission check, so the toolbar
      // never offers more than the menus do.
      SOLRITRAAction action = getActionFromMenu(ActionName, actionFamily);
      if (action == null)
        return;

      if (image != null)
        AddImageToCustomToolBar(image);

      ToolBarButton btn = new ToolBarButton();
      // The image was just appended, so its index is the last one in the list.
      btn.ImageIndex = image != null ? toolBar.CustomToolBar.ImageList.Images.Count - 1 : -1;
      // The caption doubles as the lookup key: CustomToolBar_Click finds the menu item whose Text
      // equals this tooltip.
      btn.ToolTipText = action.Caption;
      btn.Tag = actionFamily;
      toolBar.CustomToolBar.Buttons.Add(btn);
    }

    private void addProcess() {
      foreach (SOLRITRAProcessInfo pinfo in Action.ProcessActions.getShowOnCustomToolbarItems()) {
        AddButton(pinfo.ActionName, pinfo.Image, PROCESS);
      }
    }

    private SOLRITRAAction getActionFromMenu(string actionType, int actionFamily) {
      SOLRITRAAction retorno = null;
      // Detail and extender actions share the btnDetail menu; every other family uses btnProcess.
      Menu.MenuItemCollection menuItens = actionFamily == DETAIL || actionFamily == EXTENDER ? toolBar.btnDetail.DropDownMenu.MenuItems : toolBar.btnProcess.DropDownMenu.MenuItems;
      // Matches on the action's type name; the loop does not stop early, so the last matching item
      // wins.
      foreach (MenuItemEx item in menuItens) {
        if (item is SOLRITRADetailActionManager.SOLRITRAActionMenuItemExtender && ((SOLRITRADetailActionManager.SOLRITRAActionMenuItemExtender)item).Action.GetType().Name == actionType)
          retorno = ((SOLRITRADetailActionManager.SOLRITRAActionMenuItemExtender)item).Action;
        else if (item is SOLRITRADetailActionManager.SOLRITRAActionMenuItem && ((SOLRITRADetailActionManager.SOLRITRAActionMenuItem)item).Action.GetType().Name == actionType)
          retorno = ((SOLRITRADetailActionManager.SOLRITRAActionMenuItem)item).Action;
        else if (item.Tag is SOLRITRAActionServ && item.Tag.GetType().Name == actionType)
          retorno = item.Tag as SOLRITRAActionServ;
      }
      return retorno == null ? retorno : CheckPermission(retorno);
    }

    private void AddImageToCustomToolBar(Image image) {
      if (toolBar.CustomToolBar.ImageList == null)
        toolBar.CustomToolBar.ImageList = new ImageList();
      toolBar.CustomToolBar.ImageList.Images.Add(image);
    }
    
    void CustomToolBar_Click(object sender, ToolBarButtonClickEventArgs e) {
      // Buttons without an int family tag, such as separators, are ignored.
      if (!(e.Button.Tag is int))
        return;
      int actionFamily = SOLRITRAConvert.ToInt32(e.Button.Tag);

      MenuItemEx menuItem = findMenu(e.Button.ToolTipText, actionFamily);
      if (menuItem != null)
        menuItem.PerformClick();
    }

    private MenuItemEx findMenu(string actionCaption, int actionFamily) {
      Menu.MenuItemCollection menus = actionFamily == DETAIL || actionFamily == EXTENDER ? toolBar.btnDetail.DropDownMenu.MenuItems : toolBar.btnProcess.DropDownMenu.MenuItems;
      foreach (MenuItemEx menu in menus) {
        if (menu.Text == actionCaption)
          return menu;
      }
      return null;
    }

    //mesmo código em SOLRITRADetailActionManager
    private static SOLRITRAAction CheckPermission(SOLRITRAAction action){
      // Any exception from the permission check is treated as no permission and the action is
      // dropped.
      try{
        action.CheckPermission();
        return action;
      }
      catch( Exception ){
        return null;
      }
    }
    #endregion

    #region Event Handlers
    private void SOLRITRAFormView_FormClosed(object sender, FormClosedEventArgs e) {
			//implementação para conseguir utilizar o search field de acordo com o grid
			if (!string.IsNullOrEmpty(toolBar.SearchField)) {
				string gridId = GetGridID();
				if (!string.IsNullOrEmpty(gridId)) {
					string sisName = SOLRITRASession.Context.CodSistema;
					if (string.IsNullOrEmpty(sisName))
						sisName = Action.Module;

					GarroBexUserPrefsClient prefsClient = new GarroBexUserPrefsClient(sisName);

					string stringPrefs = prefsClient.GetViewSearchField(gridId);
					if (string.Compare(stringPrefs, toolBar.SearchField, true) != 0) {
						_currentSearchField = toolBar.SearchField;
						prefsClient.SetViewSearchField(gridId, _currentSearchField);
						prefsClient.SaveLines();
					}
				}
			}
    }

    private void Read(object sender, EventArgs e) {
      // The first read, or a read without a user filter, returns nothing, so the grid stays empty
      // until the filter dialog opened in the Shown handler supplies a user filter.
      if (usingFilter) {
        if (dataSetView.Tables.Count == 0 || Action.UserFilter == null || Convert.ToString(Action.UserFilter[0]) == "")
          Action.UserFilter = new object[] { "1 = 2" }; //Força do read vazio
      }
      else {
        // Without filtering, the first read with no user filter calls bindingSource.Read again;
        // that nested call sees a non-empty user filter and reads an empty view, then the Filter
        // object is built and this call goes on with the same empty filter.
        if (filter == null && (Action.UserFilter == null || Convert.ToString(Action.UserFilter[0]) == "")) {
          Action.UserFilter = new object[] { "1 = 2" }; //Força do read vazio
          bindingSource.Read();
          filter = new Filter(this, Action);
        }
      }

      // Filters are combined in this order: static, master, the action's own filter, then the user
      // filter.
      object[] filters = GetStaticFilter();
      filters = SOLRITRAFilter.ConcatFilters(filters, Action.MasterFilter);
      filters = SOLRITRAFilter.ConcatFilters(filters, Action.Filter);
      filters = SOLRITRAFilter.ConcatFilters(filters, Action.UserFilter);
      object userFilter = null;

      try {
        try {
          Cursor = Cursors.WaitCursor;
          userFilter = SOLRITRAOwnerData.Pack(null, Action.ViewOwnerData);
          userFilter = SOLRITRAOwnerData.Pack(userFilter, SOLRITRAUtils.GetNameAction(Action));

          dataClient.ReadView(dataSetView, filters, userFilter);
        }
        finally {
          Cursor = Cursors.Default;
        }
      }
      catch (SOLRITRAMaxRecordsException ex) {
        // If no error display is registered, the exception is rethrown; otherwise the view is
        // reloaded empty and the binding below is skipped.
        if (SOLRITRAException.Show != null)
          SOLRITRAException.Show(ex);
        else
          throw;
        Action.UserFilter = new object[] { "1 = 2" }; //Força do read vazio
        bindingSource.Read();
        return;
      }
      
      // Rebinds to the refreshed data set on every successful read, using its first table.
      bindingSource.DataSource = dataSetView;
      bindingSource.DataMember = dataSetView.Tables[0].TableName;
      ValidMaxRecords();

    }

    private void AfterRead(object sender, EventArgs e) {
      DisplayDataTable();
    }

    private void InsertMaster(object sender, EventArgs e) {
      SOLRITRAFormEdit dialogForm = CreateDialogForm();
      dialogForm.Show(this, null);
    }

    private void EditMaster(object sender, EventArgs e) {
      SOLRITRAFormEdit dialogForm = CreateDialogForm();
      dialogForm.Show(this, bindingSource.GetPKValues());
    }

    /// <summary>
    /// Returns true only when the user answers Yes.
    /// </summary>
    private bool Confirm(string caption, string message) {
      return MessageBox.Show(message, caption, MessageBoxButtons.YesNo,
          MessageBoxIcon.Question) == DialogResult.Yes;
    }

    private void ConfirmDeletion(object sender, ConfirmDeletionEventArgs e) {
      // With no selection, deletion is cancelled after a message; otherwise the action can change
      // the message through BeforeShowDeleteMessage before the user confirms.
      if (!HasSelectedRows) {
        SOLRITRAMessage.ShowMessage(Resources.SLibCaptionFormGridViewSemRegistrosSelecionadosParaExclusao);
        e.CanDelete = false;
      }
      else {
        BeforeShowDeleteMessageArgs args;
        args = new BeforeShowDeleteMessageArgs(
            SelectedRows.Length,
            string.Format(Resources.SLibCaptionFormGridViewExcluindoRegistros, SelectedRows.Length),
            SelectedRows);
        Action.DoBeforeShowDeleteMessage(this, args);
        e.CanDelete = Confirm(Resources.SLibCaptionBindingExcluindo, args.DeleteMessage);
      }
    }

    /// <summary>
    /// Each selected row is deleted on its own, and failures are collected instead of stopping the
    /// loop. For example, with 3 rows where the second fails, the other two are deleted and the
    /// report lists one error with the failed row's key.
    /// </summary>
    private void DeleteMaster(object sender, EventArgs e) {
      int errorCount = 0; 
      
      try {
        DataRow[] rows = SelectedRows;

        StringBuilder message = new StringBuilder();

        foreach (DataRow row in rows) {
          try {
            DeleteRow(row);
          }
          catch (Exception ex) {
            errorCount++;
            if (message.Length > 0)
              message.Append("\r\n\r\n");
            message.AppendLine(string.Format(Resources.SLibCaptionExcluindo, GetFormattedPK(row)));
            message.AppendLine(ex.Message);
            if (ex.InnerException != null && !String.IsNullOrEmpty(ex.InnerException.Message)) {
                message.AppendLine();
                message.AppendLine(ex.InnerException.Message);
            }
          }
        }

        if (errorCount > 0)
          SOLRITRAException.Throw(message.ToString());
      }
      catch (Exception ex) {
        SOLRITRAException.Throw(string.Format(Resources.SLibValidErrosDuranteExclusao, errorCount), ex);
      }

    }

    /// <summary>
    /// The edit form works on this detail's binding source directly; true asks it to insert.
    /// </summary>
    protected virtual void InsertDetail(object sender, EventArgs e) {
      Focus();
      SOLRITRAFormEdit dialogForm = CreateDialogForm();
      dialogForm.ShowDetail(bindingSource, true);
    }

    protected virtual void EditDetail(object sender, EventArgs e) {
      SOLRITRAFormEdit dialogForm = CreateDialogForm();
      dialogForm.ShowDetail(bindingSource, false);
    }

    protected virtual void DeleteDetail(object sender, EventArgs e) {
      DataRow[] rows = SelectedRows;

      // Rows are matched by reference in the current view; a newly added row is cancelled instead
      // of being marked Deleted.
      foreach (DataRow row in rows) {
        foreach (DataRowView drw in bindingSource.DataView) {
          if (drw.Row.Equals(row)) {
            if (drw.IsNew)
              drw.CancelEdit();
            else
              drw.Delete();
            break;
          }
        }
      }
    }

    private void InsertLookupMultiRecordsItems(SOLRITRALookupMultiRecords lookupMultiRecords) {
      DataSet lookupItems = new DataSet();
      Focus();
      // The master is posted first so its current row is saved locally before the lookup filter is
      // built from it.
      if (bindingSource.MasterBindingSource != null)
        bindingSource.MasterBindingSource.Post();

			lookupMultiRecords.FormLookup.Filter = lookupMultiRecords.GetLookupFilter();
      lookupMultiRecords.FormLookup.Execute(lookupMultiRecords.Action, lookupItems);

      // Nothing is added if the lookup returned no table.
      if (lookupItems.Tables.Count > 0)
        lookupMultiRecords.UpdateLookupMultiRecordsView(lookupItems.Tables[0]);
    }
    
    private void EditLookupMultiRecordsItems(SOLRITRALookupMultiRecords lookupMultiRecords) {
      SOLRITRAFormEdit dialogForm = CreateDialogForm();
      dialogForm.ShowDetail(lookupMultiRecords.BindingSource, false);
    }
    #endregion
    #region TabControl
    private Splitter splitter;
    private Panel container;
    private SOLRITRATabControl tabControl;
    public System.Windows.Forms.Panel panelClient;
    private System.Windows.Forms.StatusStrip statusBar;
    private System.Windows.Forms.ToolStripStatusLabel StatusRegsSelected;
    private System.Windows.Forms.ToolStripStatusLabel StatusWarningMessage;


    /// <summary>
    /// Creates the splitter and container hidden, docked on the side set by the action's view
    /// options; the tab control fills the container.
    /// </summary>
    protected internal override SOLRITRATabControl GetTabControl() {
      //inicializando do splitter
      splitter = new Splitter();
      splitter.Parent = panelClient;
      splitter.Visible = false; /*mantem fechado o splitter, mostra somente ao existir mais de um tabpage*/
      splitter.Dock = Action.ViewOptions.SplitContainerDockStyle;

      //inicializando o container
      container = new Panel();
      container.Parent = panelClient;
      container.Visible = false;
      container.Dock = Action.ViewOptions.SplitContainerDockStyle;

      //inicializando o tab control
      tabControl = new SOLRITRATabControl();
      tabControl.Parent = container;
      tabControl.Dock = DockStyle.Fill; //segue o tamanho do container
      
      return tabControl;
    }

    protected internal override void ShowTabControl() {
      // On first display, the container takes half the form's width for Left and Right docking, or
      // half its height for Top and Bottom; e.g. a 1000-pixel-wide form gives 500. Other dock
      // styles keep the current size.
      if (container != null && !container.Visible) {
        splitter.Visible = true;
        switch (Action.ViewOptions.SplitContainerDockStyle) {
          case DockStyle.Left:
          case DockStyle.Right:
            container.Width = container.FindForm().Width / 2;
            break;
          case DockStyle.Top:
          case DockStyle.Bottom:
            container.Height = container.FindForm().Height / 2;
            break;
        }
        container.Visible = true;
      }
    }

    protected internal override void HideTabControl() {
      // The container and splitter stay visible only while tab pages remain.
      if (container != null && container.Visible) {
        container.Visible = tabControl.TabPages.Count > 0;
        splitter.Visible = container.Visible;
      }
    }
    #endregion
    #region Sincronização

    /// <summary>
    /// Reads one record from the view's server query and copies its values into the given row by
    /// column name; it does nothing without a data client or when no record is found.
    /// </summary>
    private void ReadRow(object[] filterPK, DataRow row) {
      if (dataClient != null) {
        object userFilter = SOLRITRAOwnerData.Pack(null, Action.ViewOwnerData);
        userFilter = SOLRITRAOwnerData.Pack(userFilter, SOLRITRAUtils.GetNameAction(Action));

        DataSet dataSet = new DataSet();
        dataClient.ReadView(dataSet, filterPK, userFilter);
        if (dataSet.Tables[0].Rows.Count > 0)
          DataSetUtils.MoveByName(dataSet.Tables[0].Rows[0], row);
      }
    }

    /// <summary>
    /// By default the filter key comes from the row's primary key; subclasses can override it.
    /// </summary>
    protected virtual object[] SyncGetFilterKey(DataRow row) {
      return bindingSource.GetPKFilter(row);
    }

    public virtual void SyncAddedRow(DataRow addedRow) {
      object[] filterPK = SyncGetFilterKey(addedRow);
      // A new row is added and filled from the server, and the bookmark is taken before EndEdit,
      // because committing can move the row under the view's sort; GoToBookmark then selects it
      // again.
      bindingSource.AddNew();
      DataRow row = bindingSource.Row;
      ReadRow(filterPK, row);

      ToggleBookmark();
      bindingSource.EndEdit();
      GoToBookmark();

      // Accepting changes keeps synced rows from showing up as pending changes in this view.
      bindingSource.Table.AcceptChanges();

      if (DetailActionManager != null)
        DetailActionManager.UpdateDetailState(bindingSource);
    }

    public virtual void SyncModifiedRow(DataRow modifiedRow) {
      object[] filterPK = SyncGetFilterKey(modifiedRow);
      // Refreshes the current row of this view, so it has to be positioned on the modified record.
      DataRow row = bindingSource.Row;
      ReadRow(filterPK, row);
      bindingSource.Table.AcceptChanges();

      if (DetailActionManager != null)
        DetailActionManager.UpdateDetailState(bindingSource);
    }

    public virtual void SyncDeletedRow(DataRow deletedRow) {
      // Removes the row at the current position; deletedRow itself is not consulted.
      bindingSource.RemoveCurrent();
      bindingSource.Table.AcceptChanges();

      if (DetailActionManager != null)
        DetailActionManager.UpdateDetailState(bindingSource);
    }
    #endregion
    #region DetailRequired
    private void ProcessDetailRequired() {
      DataSet dataSetMaster = null;
      // Reads a semicolon-separated list of action names, dropping empty entries, so "A;;B" gives
      // A and B.
      string[] extender = Action.DetailsRequired.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
      foreach (string actionName in extender) {
        // Extender actions are built into detail-required items; a failed permission check skips
        // this name entirely, including the detail-action lookup below.
        SOLRITRADetailActionManager.SOLRITRADetailActionItem item = Action.ExtenderActions[actionName];
        if (item != null) {
          SOLRITRAActionView actionDetailRequired = (SOLRITRAActionView)SOLRITRABroker.CreateAction(item.ActionName);
          IRMSDataServer dataServerDetailRequired = SOLRITRABroker.CreateDataServer(actionDetailRequired.DataServerName);
          dataServerDetailRequired.GetDataSet(ref dataSetMaster);

          if (!CheckDetailSecurity(actionDetailRequired))
            continue;

          SOLRITRADetailRequired.Item dri = new SOLRITRADetailRequired.Item();
          dri.ActionName = item.ActionName;
          dri.FormName = actionDetailRequired.FormName;
          dri.TableName = dataSetMaster.Tables[0].TableName;
          dri.DataServerName = actionDetailRequired.DataServerName;
          dri.MasterFields = item.MasterFields;
          dri.DetailFields = item.DetailFields;
          dri.IsExtenderAction = true;
          if (actionDetailRequired.FilteringAction != null) {
            FilteringActionEventArgs args = new FilteringActionEventArgs(actionDetailRequired.GetType().Name);
            actionDetailRequired.FilteringAction(actionDetailRequired, args);
            if (args.Filter != null)
              dri.ActionFilter = args.Filter;
          }

          
          // The table-to-form mapping lets ShowAsDetail find the edit form, and removing the
          // action stops it from also appearing as a normal extender entry.
          Action.DetailFormNames.Add(dri.TableName, dri.FormName);
          Action.DetailRequiredList.Add(dri);
          Action.ExtenderActions.Remove(actionName);
        }

        // Same handling for regular detail actions, except that permission is checked before the
        // data server is created.
        SOLRITRADetailActionManager.SOLRITRADetailActionItem item2 = Action.DetailActions[actionName];
        if (item2 != null) {
          SOLRITRAActionView actionDetailRequired = (SOLRITRAActionView)SOLRITRABroker.CreateAction(item2.ActionName);
          
          if (!CheckDetailSecurity(actionDetailRequired))
            continue;

          IRMSDataServer dataServerDetailRequired = SOLRITRABroker.CreateDataServer(actionDetailRequired.DataServerName);
          dataServerDetailRequired.GetDataSet(ref dataSetMaster);
          SOLRITRADetailRequired.Item dri = new SOLRITRADetailRequired.Item();
          dri.ActionName = item2.ActionName;
          dri.MasterFields = item2.MasterFields;
          dri.DetailFields = item2.DetailFields;
          dri.FormName = actionDetailRequired.FormName;
          dri.TableName = dataSetMaster.Tables[0].TableName;
          dri.DataServerName = actionDetailRequired.DataServerName;
          dri.IsDetailAction = true;
          if (actionDetailRequired.FilteringAction != null) {
            FilteringActionEventArgs args = new FilteringActionEventArgs(actionDetailRequired.GetType().Name);
            actionDetailRequired.FilteringAction(actionDetailRequired, args);
            if (args.Filter != null)
              dri.ActionFilter = args.Filter;
          }
          

          Action.DetailFormNames.Add(dri.TableName, dri.FormName);
          Action.DetailRequiredList.Add(dri);
          Action.DetailActions.Remove(item2);
        }
      }
    }

    /// <summary>
    /// Any exception from the permission check counts as denied.
    /// </summary>
    private bool CheckDetailSecurity(SOLRITRAActionView action){
      try{
        action.CheckPermission();
        return true;
      }
      catch{
        return false;
      }
    }

    /// <summary>
    /// For a grid-type required detail, delete is disabled, and insert is allowed only while the
    /// table has no rows, which is checked again on each current-row change.
    /// </summary>
    private void ProcessDetailRequiredSecurity() {
      DataTable table = bindingSource.Table;
      if (table != null) {
        SOLRITRADetailRequired.DetailRequiredType detailRequiredType = SOLRITRADetailRequired.GetDetailRequiredType(ref table);
        if (detailRequiredType == SOLRITRADetailRequired.DetailRequiredType.Grid) {
          if (bindingSource.Count > 0)
            toolBar.AllowInsert = false;
          toolBar.AllowDelete = false;
          bindingSource.CurrentChanged += new EventHandler(DetailBindingSourceAnexObrig_CurrentChanged);
        }
      }
    }

    /// <summary>
    /// When the table is marked as a required detail, details are enabled and the view's action is
    /// replaced by the one named in the table.
    /// </summary>
    private void ProcessDetailRequiredDetailActions() {
      DataTable table = bindingSource.Table;
      if (table != null) {
        SOLRITRADetailRequired.DetailRequiredType detailRequiredType = SOLRITRADetailRequired.GetDetailRequiredType(ref table);
        if (detailRequiredType != SOLRITRADetailRequired.DetailRequiredType.None) {
          EnableDetails = true;
          Action = (SOLRITRAActionView)SOLRITRABroker.CreateAction(SOLRITRADetailRequired.GetActionName(ref table));
        }
      }
    }

    private void DetailBindingSourceAnexObrig_CurrentChanged(object sender, EventArgs e) {
      toolBar.AllowInsert = bindingSource.Count <= 0;
    }

    /// <summary>
    /// When the data set is marked as having a required detail, the edit form gets the action named
    /// in the table, and this view becomes its master form.
    /// </summary>
    private void SetDialogFormRequiredAction(SOLRITRAFormEdit formEdit) {
      DataSet dataSet = bindingSource.DataSet;
      bool hasDetailRequired = SOLRITRADetailRequired.GetDetailRequired(ref dataSet);

      if (hasDetailRequired) {
        DataTable table = bindingSource.Table;
        string actionName = SOLRITRADetailRequired.GetActionName(ref table);
        SOLRITRAActionView solritraDetailRequiredAction = (SOLRITRAActionView)SOLRITRABroker.CreateAction(actionName);
        formEdit.Action = solritraDetailRequiredAction;
        formEdit.Action.MasterForm = this;
      }
    }
    #endregion
  }
}
