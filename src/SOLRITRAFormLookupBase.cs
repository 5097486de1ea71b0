/*
 * Runs a modal lookup dialog. A caller invokes one of the public Execute overloads, which points
 * the lookup either at an in-memory DataTable or at a server action through a data client. The
 * private Execute then wires the binding source's custom read and search handlers, reads once and
 * shows the dialog. Both reads and searches build a LookupFilter with GetLookupFilter and fill a
 * fresh DataSet through DoReadLookupView, which then replaces the grid's data source. On OK, the
 * rows a subclass returns from RowsToImport are copied into the caller's DataSet. The
 * IRMSFormUpdateSync methods keep the grid in step by re-reading single rows by primary key.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.Version;
using CyroTro.Localization;
using System.Data.Common;


namespace CyroTro.WinForms
{
  public abstract class SOLRITRAFormLookupBase : SOLRITRAFormData, IRMSFormUpdateSync
  {
    protected System.Windows.Forms.Button buttonOk;
    protected System.Windows.Forms.Button buttonCancel;
    protected System.Windows.Forms.Button buttonLimpar;
    private System.Windows.Forms.Panel panelButtons;
    private System.Windows.Forms.DataGridView _dataGrid;
    /// <summary>
    /// Set only by the action overload of Execute; supplies the caption, form name, module and
    /// server name.
    /// </summary>
    private SOLRITRAActionView actionX;
    /// <summary>
    /// Created only by the action overload; the table overload never sets it.
    /// </summary>
    private SOLRITRADataClient dataClient;
    /// <summary>
    /// When non-null, DoReadLookupView filters this table locally instead of asking the server.
    /// </summary>
    private DataTable dataTable;
    /// <summary>
    /// Value behind the rows now shown; Return selects only while the toolbar's search text still
    /// equals it.
    /// </summary>
    private String LastSearch;

    protected abstract System.Windows.Forms.DataGridView CreateDataGridView();
    protected abstract void ConfigureDataGrid();
    protected abstract DataRow[] RowsToImport { get; }
    protected abstract void DoSelect();


    private System.ComponentModel.IContainer components = null;
    public String SearchField = "";
    /// <summary>
    /// GetLookupFilter writes StateFilter into this object and returns it, so it must be assigned
    /// before Execute, or that write throws.
    /// </summary>
    public LookupFilter Filter = null;
    public Object OwnerData = null;
    public object DefaultValue = null;
    /// <summary>
    /// When false and there is no search value, the first read uses a "1 = 2" filter, so the lookup
    /// opens empty.
    /// </summary>
    public bool AutoLoadView = false;
    /// <summary>
    /// Shows the clear button, whose Ignore result makes Execute empty the caller's DataSet yet
    /// still return true.
    /// </summary>
    public bool AllowNull = true;
    public bool AllowInsert = true;
    public bool AllowEdit = true;

    public SOLRITRAFormLookupBase()
    {
      InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Created lazily through the abstract CreateDataGridView. InitializeComponent reads this
    /// property from the base constructor, so the subclass override runs before the subclass
    /// constructor body.
    /// </summary>
    public System.Windows.Forms.DataGridView dataGrid
    {
      get
      {
        if (this._dataGrid != null)
          return this._dataGrid;
        else
          return this._dataGrid = CreateDataGridView();
      }
      set { this._dataGrid = value; }
    }

    #region Código gerado pelo designer

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormLookupBase));
      this.panelButtons = new System.Windows.Forms.Panel();
      this.buttonLimpar = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOk = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
      this.panelButtons.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
      this.SuspendLayout();
      // 
      // toolBar
      // 
      this.toolBar.AllowRefresh = false;
      this.toolBar.AutoEdit = false;
      this.toolBar.SearchBarVisible = true;
      this.toolBar.SearchButtonImage = ((System.Drawing.Image)(resources.GetObject("toolBar.SearchButtonImage")));
      this.toolBar.SearchLabel = "Filtrar por:";
      this.toolBar.SearchMode = SOLRITRAToolBar.SearchModeType.Server;
      resources.ApplyResources(this.toolBar, "toolBar");
      this.toolBar.ValidateTypeOnKeyPress = true;
      // 
      // panelButtons
      // 
      this.panelButtons.Controls.Add(this.buttonLimpar);
      this.panelButtons.Controls.Add(this.buttonCancel);
      this.panelButtons.Controls.Add(this.buttonOk);
      resources.ApplyResources(this.panelButtons, "panelButtons");
      this.panelButtons.Name = "panelButtons";
      // 
      // buttonLimpar
      // 
      resources.ApplyResources(this.buttonLimpar, "buttonLimpar");
      this.buttonLimpar.Name = "buttonLimpar";
      this.buttonLimpar.Click += new System.EventHandler(this.buttonNenhum_Click);
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // buttonOk
      // 
      resources.ApplyResources(this.buttonOk, "buttonOk");
      this.buttonOk.Name = "buttonOk";
      this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
      // 
      // dataGrid
      // 
      resources.ApplyResources(this.dataGrid, "dataGrid");
      this.dataGrid.MultiSelect = false;
      this.dataGrid.Name = "dataGrid";
      this.dataGrid.ReadOnly = true;
      // 
      // SOLRITRAFormLookup
      // 
      this.CancelButton = this.buttonCancel;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.dataGrid);
      this.Controls.Add(this.panelButtons);
      this.KeyPreview = true;
      this.Name = "SOLRITRAFormLookup";
      this.Shown += new System.EventHandler(this.SOLRITRAFormLookup_Shown);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SOLRITRAFormLookup_KeyDown);
      this.Load += new System.EventHandler(this.SOLRITRAFormLookup_Load);
      this.Controls.SetChildIndex(this.panelButtons, 0);
      this.Controls.SetChildIndex(this.toolBar, 0);
      this.Controls.SetChildIndex(this.dataGrid, 0);
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
      this.panelButtons.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    /// <summary>
    /// Text is cleared so the private Execute can take the caption from the table's DisplayName
    /// property.
    /// </summary>
    public bool Execute(DataTable table, DataSet dataSet)
    {
      dataTable = table;
      toolBar.AllowInsert = false;
      toolBar.AllowEdit = false;
      this.Text = "";
      return Execute(dataSet);
    }

    public bool Execute(SOLRITRAActionView action, DataSet dataSet)
    {
      actionX = action;
      dataClient = new SOLRITRADataClient(actionX.DataServerName);
      dataClient.ActionModule = action.Module;
      this.Text = actionX.Caption;
      // Insert and edit are wired only when the action names a form, because ShowMaster creates
      // that form by name.
      if (!String.IsNullOrEmpty(actionX.FormName))
      {
        if (AllowInsert)
          bindingSource.CustomInsert = new EventHandler(InsertFromLookup);
        else
          toolBar.AllowInsert = false;
        if (AllowEdit)
          bindingSource.CustomEdit = new EventHandler(EditFromLookup);
        else
          toolBar.AllowEdit = false;
      }
      else
      {
        toolBar.AllowInsert = false;
        toolBar.AllowEdit = false;
      }
      ApplySecurity(actionX);
      // Edit stays enabled only when both the toolbar and the binding source allow it.
      toolBar.AllowEdit = toolBar.AllowEdit && bindingSource.AllowEdit;
      return Execute(dataSet);
    }

    private bool Execute(DataSet dataSet)
    {
      ConfigureDataGrid();

      toolBar.AllowDelete = false;
      // Deletion and the toolbar's own search are turned off; reads and searches go through the
      // two handlers assigned here.
      bindingSource.CustomRead = new EventHandler(ReadLookupView);
      bindingSource.CustomSearch = new CustomSearchEventHandler(SearchLookupView);
      toolBar.AllowSearch = false;

      toolBar.SearchBarVisible = true;
      buttonLimpar.Visible = AllowNull;

      bindingSource.Read();
      if (String.IsNullOrEmpty(this.Text) && (bindingSource.Table != null))
        this.Text = Convert.ToString(DataProps.GetProps(bindingSource.Table, TabProps.DisplayName));

      // Blocks until the dialog closes; the result comes from OK, Cancel or the clear button.
      DialogResult resultado = ShowDialog();

      if (resultado == DialogResult.OK)
      {
        DataTable dataTableResult = bindingSource.Table;
        dataSet.Clear();
        if (dataTableResult != null)
        {
          // The clone brings over the result DataSet's structure without rows; the selected rows
          // are then imported into its first table. An OK result with no bound table returns
          // false.
          dataSet.Merge(dataTableResult.DataSet.Clone());
          foreach (DataRow itemToAdd in this.RowsToImport)
            dataSet.Tables[0].ImportRow(itemToAdd);
          return true;
        }
      }
      else
      {
        // Cancel and Ignore both empty the caller's DataSet; only Ignore counts as success.
        dataSet.Clear();
        if (resultado == DialogResult.Ignore)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Examples: column Name with value O'B gives "Name Like 'O''B%'". A DateTime column gives a
    /// parameterised equality on the parsed date. With no value and AutoLoadView true the filter is
    /// null. With neither, it is "1 = 2", which matches no row.
    /// </summary>
    private LookupFilter GetLookupFilter(String Column, String Value)
    {
      DataColumn column = null;
      if (this.bindingSource.Table != null)
      {
        column = this.bindingSource.Table.Columns[Column];
        if ((column != null) && (!String.IsNullOrEmpty(Value)))
        {
          // Text longer than MaxLength raises SOLRITRAApplicationException, as does text not
          // convertible to the column type. With MaxLength 10, an 11-character value is rejected.
          if ((column.MaxLength > 0) && (Value.Length > column.MaxLength))
            throw new SOLRITRAApplicationException(String.Format(Properties.Resources.SLibValidValorInvalidoParaCampo, column.Caption));
          try
          {
            Convert.ChangeType(Value, column.DataType);
          }
          catch
          {
            throw new SOLRITRAApplicationException(String.Format(Properties.Resources.SLibValidValorInvalidoParaCampo, column.Caption));
          }
        }
      }
      object[] filter = null;
      bool bSearchByWord = (!String.IsNullOrEmpty(Value) && !String.IsNullOrEmpty(Column));

      if (AutoLoadView || bSearchByWord)
      {
        if (bSearchByWord)
        {
          // A ManualDataField column property, when set, replaces the column name in the filter
          // text.
          String ManualDataField = (this.bindingSource.Table != null) ? Convert.ToString(DataProps.GetProps(bindingSource.Table, Column, ColProps.ManualDataField)) : "";
          if (String.IsNullOrEmpty(ManualDataField))
            ManualDataField = Column;
          // A column that cannot be found falls through to the Like branch.
          if ((column == null) || (column.DataType != typeof(DateTime)))
            filter = SOLRITRAFilter.CreateFilter(String.Format("{0} Like '{1}%'", ManualDataField, Value.Replace("'", "''")));
          else
          {
            DateTime dateValue = Convert.ToDateTime(Value);
            filter = SOLRITRAFilter.CreateFilter(String.Format("{0} = :{0}", ManualDataField), dateValue);
          }
        }
      }
      else
        filter = SOLRITRAFilter.CreateFilter("1 = 2");
      this.Filter.StateFilter = filter;
      return this.Filter;
    }

    public event EventHandler CustomizeGridView;

    private void ReadLookupView(object sender, EventArgs e)
    {
      // Recording DefaultValue lets Return select straight after the first read.
      LastSearch = Convert.ToString(DefaultValue);
      DataSet dataSet = new DataSet();
      object ownerData;
      try
      {
        ownerData = SOLRITRAOwnerData.Pack(null, OwnerData);
        ownerData = SOLRITRAOwnerData.Pack(ownerData, SOLRITRAUtils.GetNameAction(actionX));
        DoReadLookupView(dataSet, GetLookupFilter(this.SearchField, Convert.ToString(DefaultValue)), ownerData);
      }
      catch (Exception err)
      {
        // Too many rows: the read is repeated through dataClient with "1 = 2", so the grid is
        // bound to an empty result instead of showing an error.
        if ((err is SOLRITRAMaxRecordsException) || (err.InnerException is SOLRITRAMaxRecordsException))
        {
          ownerData = SOLRITRAOwnerData.Pack(null, OwnerData);
          ownerData = SOLRITRAOwnerData.Pack(ownerData, SOLRITRAUtils.GetNameAction(actionX));
          dataClient.ReadLookupView(dataSet, new object[] { "1 = 2" }, ownerData);
        }
        else
        {
          // Any other error is shown, and the grid keeps its previous binding.
          SOLRITRAFormError.Show(err);
          return;
        }
      }
      if ((dataSet != null) && (dataSet.Tables.Count > 0))
      {
        // Every successful read rebinds to a new DataSet, then raises CustomizeGridView so
        // subscribers can adjust the new columns.
        bindingSource.DataSource = dataSet;
        bindingSource.DataMember = dataSet.Tables[0].TableName;
        dataGrid.DataSource = bindingSource;

        if (CustomizeGridView != null)
          CustomizeGridView(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// A blank local row filter copies every row. Rows are added by ItemArray, so they are new rows
    /// holding copied values, and AcceptChanges leaves them Unchanged.
    /// </summary>
    private void DoReadLookupView(DataSet dataSet, LookupFilter filter, object ownerData)
    {
      if (dataTable == null)
        dataClient.ReadLookupView(dataSet, filter.GetFilter(), ownerData);
      else
      {
        DataRow[] selectedRows = null;
        string rowFilter = filter.GetDataTableFilter();
        if (!String.IsNullOrEmpty(rowFilter.Trim()))
          selectedRows = dataTable.Select(rowFilter);
        else
        {
          int i = 0;
          selectedRows = new DataRow[dataTable.Rows.Count];
          foreach (DataRow row in dataTable.Rows)
            selectedRows[i++] = row;
        }
        // The first call clones the source table's structure; later calls clear the existing rows.
        if (dataSet.Tables.Count == 0)
          dataSet.Tables.Add(dataTable.Clone());
        else
          dataSet.Tables[0].Rows.Clear();
        foreach (DataRow selectedRow in selectedRows)
          dataSet.Tables[0].Rows.Add(selectedRow.ItemArray);
        dataSet.AcceptChanges();
      }
    }

    /// <summary>
    /// A null key comes from InsertFromLookup; EditFromLookup passes the current row's key values.
    /// </summary>
    private void ShowMaster(Object[] pk)
    {
      SOLRITRAFormEdit formMaster = (SOLRITRAFormEdit)SOLRITRABroker.CreateLocalObject(actionX.FormName);
      formMaster.Action = actionX;
      formMaster.Show(this, pk);
    }

    private void InsertFromLookup(object sender, EventArgs e)
    {
      ShowMaster(null);
    }

    private void EditFromLookup(object sender, EventArgs e)
    {
      ShowMaster(bindingSource.GetPKValues());
    }

    #region Search

    /// <summary>
    /// Returns true only when rows were found; the first displayed cell then becomes current.
    /// </summary>
    private bool SearchLookupView(object sender, CustomSearchEventArgs e)
    {
      LastSearch = e.SearchValue;
      Object ownerData = SOLRITRAOwnerData.Pack(null, OwnerData);
      ownerData = SOLRITRAOwnerData.Pack(ownerData, SOLRITRAUtils.GetNameAction(this.Action));
      DataSet dataSet = new DataSet();
      DoReadLookupView(dataSet, GetLookupFilter(e.SearchField, e.SearchValue), ownerData);
      if ((dataSet != null) && (dataSet.Tables.Count > 0))
      {
        bindingSource.DataSource = dataSet;
        bindingSource.DataMember = dataSet.Tables[0].TableName;
        dataGrid.DataSource = bindingSource;

        if (CustomizeGridView != null)
          CustomizeGridView(this, EventArgs.Empty);

        if (bindingSource.Count > 0)
        {
          dataGrid.CurrentCell = dataGrid.FirstDisplayedCell;
          return true;
        }
      }
      return false;
    }

    #endregion

    private void buttonOk_Click(object sender, EventArgs e)
    {
      DoSelect();
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
    }

    private void SOLRITRAFormLookup_Load(object sender, EventArgs e)
    {
      // If the toolbar does not keep the same field name (compared case-insensitively), LastSearch
      // is cleared, so Return will not select.
      toolBar.SearchField = this.SearchField;
      if (String.Compare(this.SearchField, toolBar.SearchField, true) == 0)
        toolBar.SearchText = Convert.ToString(DefaultValue);
      else
        LastSearch = "";

      // When the first read found no rows but there is search text, the toolbar runs a search.
      if ((bindingSource.Count == 0) && !String.IsNullOrEmpty(toolBar.SearchField) &&
          !String.IsNullOrEmpty(toolBar.SearchText))
        toolBar.Search();
    }

    private void SOLRITRAFormLookup_KeyDown(object sender, KeyEventArgs e)
    {
      // KeyPreview lets the form see these keys before the grid does; with no rows they are
      // ignored.
      if (bindingSource.Count > 0)
      {
        switch (e.KeyCode)
        {
          case Keys.Up:
            bindingSource.Prior();
            e.Handled = true;
            break;
          case Keys.Down:
            bindingSource.Next();
            e.Handled = true;
            break;
          case Keys.Return:
            // Return is always marked handled, even when it does not select.
            if (String.Compare(LastSearch, toolBar.SearchText) == 0)
              DoSelect();
            e.Handled = true;
            break;
          case Keys.Right:
            break;
        }
      }
    }

    private void buttonNenhum_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Ignore;
    }

    private void SOLRITRAFormLookup_Shown(object sender, EventArgs e)
    {
      toolBar.FocusSearch();
    }

    #region IRMSFormUpdateSync Members

    /// <summary>
    /// Reads through dataClient by key and copies the first returned row into row by column name;
    /// returns false when nothing matches.
    /// </summary>
    private bool ReadRow(object[] filterPK, DataRow row)
    {
      Object ownerData = SOLRITRAOwnerData.Pack(null, OwnerData);
      ownerData = SOLRITRAOwnerData.Pack(ownerData, SOLRITRAUtils.GetNameAction(this.Action));
      DataSet ds = new DataSet();
      dataClient.ReadLookupView(ds, filterPK, ownerData);
      if (ds.Tables[0].Rows.Count > 0)
      {
        DataSetUtils.MoveByName(ds.Tables[0].Rows[0], row);
        return true;
      }
      else
        return false;
    }

    public void SyncAddedRow(DataRow addedRow)
    {
      // The key filter is taken before AddNew, which makes the new empty row current.
      object[] filterPK = bindingSource.GetPKFilter(addedRow);
      bindingSource.AddNew();
      DataRow row = bindingSource.Row;
      if (ReadRow(filterPK, row))
        bindingSource.EndEdit();
      else
        bindingSource.CancelEdit();
      // Accepting changes leaves the synced row with no pending edits.
      bindingSource.Table.AcceptChanges();
    }

    public void SyncModifiedRow(DataRow modifiedRow)
    {
      object[] filterPK = bindingSource.GetPKFilter(modifiedRow);
      // The re-read values go into the binding source's current row.
      DataRow row = bindingSource.Row;
      if (ReadRow(filterPK, row))
        bindingSource.EndEdit();
      else
        bindingSource.CancelEdit();
      bindingSource.Table.AcceptChanges();
    }

    public void SyncDeletedRow(DataRow deletedRow)
    {
      // Removes the binding source's current row.
      bindingSource.RemoveCurrent();
      bindingSource.Table.AcceptChanges();
    }

    #endregion
  }
}
