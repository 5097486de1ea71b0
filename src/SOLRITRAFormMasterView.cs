/*
 * Lists rows in a DevExpress grid and keeps the grid's look per user between sessions. When the
 * form is shown, the grid is configured and a saved XML layout is restored if its file exists.
 * Column and sort preferences read through a GarroBexUserPrefsClient are then applied, followed by
 * grouping taken from the action. On closing, the layout and the preferences are written back.
 * Sorting and grouping done in the grid are copied to the binding source's Sort on the next Idle.
 * A metadata provider, created on first use, decides column visibility and supplies cell hints,
 * and SelectedRows expands selected group rows into their data rows.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using CyroTro;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using DevExpress.XtraGrid.Views.Grid;
using System.IO;
using DevExpress.XtraGrid.Menu;
using CyroTro.Version;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Base;
using System.Reflection;
using DevExpress.Utils; 

namespace CyroTro.WinForms
{
    /// <summary>Form com prévia de leitura para SOLRITRAActions do tipo View</summary>
    public class SOLRITRAFormMasterView : SOLRITRAFormView
    {
        /// <summary>
        /// Set by EndSorting and EndGrouping and cleared on Idle, so the binding source sort is
        /// rebuilt once after a run of grid changes.
        /// </summary>
        private bool _changeGroupOrSort = false;
        /// <summary>
        /// Column preferences as last loaded or saved; SaveGridPreferences writes them only when
        /// the current string differs.
        /// </summary>
        private string _currentPreferences = null;
        private string _currentViewOrder = null;
        private DevExpress.Utils.ToolTipController _toolTipControler;
        private SOLRITRAMetadataProvider _metadataProvider;
        public DevExpress.XtraGrid.GridControl masterViewControl;
        public DevExpress.XtraGrid.Views.Grid.GridView masterView;
        private System.ComponentModel.IContainer components = null;
        public SOLRITRAFormMasterView()
        {            
            // Set globally before the grid is built; GetItemByStringId matches menu captions
            // through this same active localizer.
            DevExpress.XtraGrid.Localization.GridLocalizer.Active = new RMSXTraGridLocalizer();
            InitializeComponent();
            masterView.ShowGridMenu += new GridMenuEventHandler(masterView_ShowGridMenu);
			this.toolBar.DevGridView = this.masterView;           
            _toolTipControler = new DevExpress.Utils.ToolTipController();
            _toolTipControler.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(toolTipControler_GetActiveObjectInfo);
            this.masterViewControl.ToolTipController = _toolTipControler;
        }

        /// <summary>
        /// A hint is given only when no other tooltip is set, the pointer is over a data cell of
        /// the focused view, and the column's metatype is ItemCode; it is looked up from the cell's
        /// display text.
        /// </summary>
        private void toolTipControler_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.Info == null && e.SelectedControl == this.masterViewControl)
            {
                DevExpress.XtraGrid.Views.Grid.GridView view = this.masterViewControl.KeyboardFocusView as DevExpress.XtraGrid.Views.Grid.GridView;
                DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info = view.CalcHitInfo(e.ControlMousePosition);
                if (info.InRowCell)
                {
                    if (MetadataProvider == null) return;
                    string colname = info.Column.FieldName;
                    if (string.IsNullOrEmpty(colname)) return;                    
                    Metatype metaType = MetadataProvider.GetMetatype(colname);
                    if (metaType == Metatype.ItemCode)
                    {
                        string cellText = view.GetRowCellDisplayText(info.RowHandle, info.Column);
                        string hint = MetadataProvider.GetHint(colname, cellText);
                        e.Info = new DevExpress.Utils.ToolTipControlInfo(new DevExpress.XtraGrid.GridToolTipInfo(view, new DevExpress.XtraGrid.Views.Base.CellToolTipInfo(info.RowHandle, info.Column, "Text")), hint);
                    }
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public SOLRITRAMetadataProvider MetadataProvider
        {
            get
            {
                // Built on first access from the grid's current data source and member, then
                // cached, so a later change of data source keeps the first provider.
                if (_metadataProvider == null) _metadataProvider = SOLRITRAMetaDataProviderFactory.CreateMetaDataProvider(masterView.GridControl.DataSource, masterView.GridControl.DataMember);
                return _metadataProvider;
            }
        }
        private string GetLayoutFileName()
        {
            // Joins the action type name, the user code and the library version, then turns every
            // character invalid in file names into '-', so a '/' in the user code becomes '-'. The
            // relative name resolves against the current directory, and a different user or
            // library version starts with no saved layout.
            string name = String.Format("MV-{0}-{1}-{2}.xml", this.Action.GetType().Name, CyroTro.Client.SOLRITRASession.Context.CodUsuario, SOLRITRAVersion.GetLibVersion());
            char[] invalidChars = Path.GetInvalidFileNameChars();
            foreach (char invalidChar in invalidChars)
                name = name.Replace(invalidChar, '-');
            return name;
        }
        private DXMenuItem GetItemByStringId(DXPopupMenu menu, GridStringId id)
        {
            // Compares captions, not ids, so an item is found only when its text equals the active
            // localizer's string for the id; otherwise null.
            foreach (DXMenuItem item in menu.Items)
                if (item.Caption == GridLocalizer.Active.GetLocalizedString(id))
                    return item;
            return null;
        }
        private void masterView_ShowGridMenu(object sender, GridMenuEventArgs e)
        {
            // Hides three column-menu items picked by numeric string id; any that is not in the
            // menu is skipped.
            if (e.MenuType == GridMenuType.Column)
            {
                DXMenuItem item = GetItemByStringId(e.Menu, (GridStringId)47);
                if (item != null) item.Visible = false;
                item = GetItemByStringId(e.Menu, (GridStringId)69);
                if (item != null) item.Visible = false;
                item = GetItemByStringId(e.Menu, (GridStringId)44);
                if (item != null) item.Visible = false;
            }
        }
        private void SOLRITRAFormMasterView_Shown(object sender, EventArgs e)
        {
            if (!SOLRITRAUtils.DesignMode())
            {
                // Order matters: the XML layout overrides the configured grid, column preferences
                // override the layout's visibility, order and widths, and the action's group
                // columns are added last.
                SOLRITRAMasterViewProps.ConfigureGrid(masterView, bindingSource.Table);
                string configFile = GetLayoutFileName();
                if (File.Exists(configFile))
                {
                    masterView.RestoreLayoutFromXml(configFile);
                }
                LoadGridPreferences();
                ConfigureActionSettings();
            }
        }
        private void ConfigureActionSettings()
        {
            if (this.Action != null)
            {
                // Cast throws if the action is not an SOLRITRAActionMasterView.
                SOLRITRAActionMasterView action = (SOLRITRAActionMasterView)this.Action;
                this.masterView.OptionsCustomization.AllowGroup = action.MasterAllowGroup;
                if (!string.IsNullOrEmpty(action.MasterDefaultGroupColumns))
                {
                    try
                    {
                        List<GridColumnSortInfo> sortInfo = new List<GridColumnSortInfo>();
                        // Format "COLUMN:ORDER;COLUMN:ORDER" with ORDER A, D or N in any case;
                        // "NAME:A;CITY:d" groups by NAME ascending, then CITY descending. Another
                        // letter leaves None, and an entry without ':' throws and is rethrown
                        // below with the expected format.
                        string[] columns = action.MasterDefaultGroupColumns.Split(new char[] { ';' });
                        foreach (string column in columns)
                        {
                            string colName = column.Split(new char[] { ':' })[0];
                            DevExpress.Data.ColumnSortOrder sortOrder = DevExpress.Data.ColumnSortOrder.None;
                            switch (column.Split(new char[] { ':' })[1].ToUpper())
                            {
                                case "A" : 
                                    sortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                                    break;
                                case "D" :
                                    sortOrder = DevExpress.Data.ColumnSortOrder.Descending;
                                    break;
                                case "N" :
                                    sortOrder = DevExpress.Data.ColumnSortOrder.None;
                                    break;
                            }
                            sortInfo.Add(new GridColumnSortInfo(this.masterView.Columns.ColumnByFieldName(colName), sortOrder));
                        }
                        // Passing the count as the group count makes every listed column a group
                        // column, not only a sort column.
                        this.masterView.SortInfo.AddRange(sortInfo.ToArray(), sortInfo.Count);                        
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("A propriedade da Action this.MasterDefaultGroupColumns está informada incorretamente. O formato correto é \"COLUNA:ORDENACAO;COLUNA:ORDENACAO\". Verifique a documentação da propriedade.", ex);
                    }
                }
            }
        }
        private void SOLRITRAFormMasterView_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The name is built the same way as in Shown, so the layout saved here is the one
            // restored next time for this user and version.
            this.masterView.SaveLayoutToXml(GetLayoutFileName());           
            SaveGridPreferences();
        }
        private void gridView_DoubleClick(object sender, EventArgs e)
        {
            // The context is reset first; editing opens only when the binding source has a current
            // row.
            SOLRITRAContextManager.Reset();
            if (bindingSource.Row != null)
                bindingSource.Edit();
        }
        /// <summary>
        /// A linear search, so collecting n rows costs about n² comparisons; it returns the given
        /// row when an equal one is already in the list.
        /// </summary>
        private DataRow FindDataRow(List<DataRow> list, DataRow row)
        {
            foreach (DataRow item in list)
                if (item.Equals(row))
                    return row;
            return null;
        }

        /// <summary>
        /// Walks a group depth first and adds every data row below it, however deeply nested,
        /// skipping rows already listed; a handle that is not a group row adds nothing.
        /// </summary>
        private void getChildRows(GridView view, int groupRowHandle, List<DataRow> rows)
        {
            if (!view.IsGroupRow(groupRowHandle))
                return;
            int childRowCount = view.GetChildRowCount(groupRowHandle);
            for (int i = 0; i < childRowCount; i++)
            {
                int childHandle = view.GetChildRowHandle(groupRowHandle, i);
                if (view.IsGroupRow(childHandle))
                {
                    getChildRows(view, childHandle, rows);
                }
                else
                {
                    DataRow row = view.GetDataRow(childHandle);
                    if (this.FindDataRow(rows, row) == null)
                    {
                        rows.Add(row);
                    }
                }
            }
        }

        /// <summary>Rows selecionados</summary>
        public override DataRow[] SelectedRows
        {
            get
            {
                // Selecting a group and one of its own rows returns that row once, because group
                // rows are expanded and duplicates are skipped.
                List<DataRow> list = new List<DataRow>();
                int[] rows = masterView.GetSelectedRows();
                for (int i = 0; i < rows.Length; i++)
                {
                    if (masterView.IsGroupRow(rows[i]))
                        getChildRows(masterView, rows[i], list);
                    else
                    {
                        DataRow row = masterView.GetDataRow(rows[i]);
                        if (FindDataRow(list, row) == null)
                            list.Add(row);
                    }
                }
                return list.ToArray();
            }
        }

        public override bool HasSelectedRows
        {
            get
            {
                // Counts selected row handles, group rows included.
                return masterView.SelectedRowsCount > 0;
            }
        }
        private void SetBindingSort()
        {
            // Builds ",A,B DESC" with a leading comma and strips it, giving "A,B DESC"; ascending
            // and None both add the bare field name. With no sorted columns the string stays empty
            // and the binding source sort is left unchanged.
            string column = "";
            foreach (GridColumnSortInfo item in masterView.SortInfo)
            {
                if (item.SortOrder != DevExpress.Data.ColumnSortOrder.Descending)
                    column += string.Format(",{0}", item.Column.FieldName);
                else
                    column += string.Format(",{0} DESC", item.Column.FieldName);
            }
            if (column.Length > 1)
                bindingSource.Sort = column.Substring(1);
        }
        private void masterView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            SetStatusBarNumRegsSelected(masterView.SelectedRowsCount);
        }
        private void masterView_EndGrouping(object sender, EventArgs e)
        {
            _changeGroupOrSort = true;
        }
        private void masterView_EndSorting(object sender, EventArgs e)
        {
            _changeGroupOrSort = true;
        }

        private void SOLRITRAFormMasterView_Idle(object sender, EventArgs e)
        {
            if (_changeGroupOrSort)
            {
                SetBindingSort();
                _changeGroupOrSort = false;
            }
        }
        private string GetGridID()
        {
            DataTable table = SOLRITRABindingUtils.GetDataTable(masterView.GridControl.DataSource, masterView.GridControl.DataMember);
            if (table != null)
            {
                // The ID is the action's DataServerName, plus ".TableName" when the table is a
                // child in a relation, plus "-" and the table's MasterGridPreferences value when
                // set; server S, child table T and value P give "S.T-P". Null without a table, an
                // action or a server name, and then preferences are neither loaded nor saved.
                string prefix = (this.Action != null ? Action.DataServerName : "");
                if (!string.IsNullOrEmpty(prefix))
                {
                    if (table.ParentRelations.Count > 0) prefix += "." + table.TableName;
                    string gridPreferences = Convert.ToString(DataProps.GetProps(table, TabProps.MasterGridPreferences));
                    if (!string.IsNullOrEmpty(gridPreferences)) prefix += "-" + gridPreferences;
                    return prefix;
                }
            }
            return null;
        }
        private void LoadGridPreferences()
        {
            string gridid = GetGridID();
            if (!string.IsNullOrEmpty(gridid))
            {
                // GetGridID returns a value only when an action is set, so the fallback to
                // Action.Module is reached only then.
                string codname = CyroTro.Client.SOLRITRASession.Context.CodSistema;
                if (string.IsNullOrEmpty(codname)) codname = Action.Module;
                GarroBexUserPrefsClient prefs = new GarroBexUserPrefsClient(codname);
                _currentPreferences = prefs.GetGridConfig(gridid);
                // The view order is read only when SaveViewOrder is on; otherwise
                // _currentViewOrder stays as it was and SetPrefOrder ignores a null or empty
                // value.
                if (prefs.SaveViewOrder)
                    _currentViewOrder = prefs.GetViewOrder(gridid);
                SetCurrentPreferences(_currentPreferences);
                SetPrefOrder(_currentViewOrder);
            }
        }
        private void SaveGridPreferences()
        {
            string gridid = GetGridID();
            if (!string.IsNullOrEmpty(gridid))
            {
                string codname = CyroTro.Client.SOLRITRASession.Context.CodSistema;
                if (string.IsNullOrEmpty(codname)) codname = Action.Module;
                GarroBexUserPrefsClient prefs = new GarroBexUserPrefsClient(codname);

                // The config is written only when it differs from the loaded one, but the view
                // order is written whenever SaveViewOrder is on; SaveLines runs if either was
                // written.
                string currentConfig = GetCurrentPreferences();
                if (currentConfig != _currentPreferences)
                    prefs.SetGridConfig(gridid, currentConfig);
                if (prefs.SaveViewOrder)
                {
                    _currentViewOrder = GetPrefOrder();
                    prefs.SetViewOrder(gridid, _currentViewOrder);
                }
                if ((currentConfig != _currentPreferences) || (prefs.SaveViewOrder))
                {
                    prefs.SaveLines();
                    // Updated after saving, so a second save with no column changes writes no
                    // config.
                    _currentPreferences = currentConfig;
                }
            }
        }
        public string GetCurrentPreferences()
        {
            // "" when the grid has no columns.
            string result = "";
            if (masterView.Columns.Count > 0)
            {
                SortedList<int, GridColumn> colOrder = new SortedList<int, GridColumn>();
                bool visible;
                foreach (GridColumn col in masterView.Columns)
                {
                    visible = col.Visible;
                    // A column shown in the grid still counts as hidden when the metadata provider
                    // says so; columns without a field name are dropped.
                    if (visible && MetadataProvider != null && !string.IsNullOrEmpty(col.FieldName))
                        visible = MetadataProvider.GetVisible(col.FieldName);
                    // Keyed by VisibleIndex so the SortedList yields display order; a second
                    // column with the same index is dropped.
                    if ((!string.IsNullOrEmpty(col.FieldName)) && (visible != false) && (colOrder.IndexOfKey(col.VisibleIndex) == -1))
                        colOrder.Add(col.VisibleIndex, col);
                }
                // Pairs "FIELD,width" joined by ';': A at index 0 with width 80 and B at index 1
                // with width 120 give "A,80;B,120".
                StringBuilder cols = new StringBuilder();
                foreach (int colIndex in colOrder.Keys)
                {
                    if (cols.Length > 0)
                        cols.Append(";");
                    cols.AppendFormat("{0},{1}", colOrder[colIndex].FieldName, colOrder[colIndex].Width);
                }
                result = cols.ToString();
            }
            return result;
        }
        public void SetCurrentPreferences(string preferences)
        {
            if (!string.IsNullOrEmpty(preferences))
            {
                #region "REDEFINIÇÃO DE COLUNAS VISIVEIS"
                // Every column is hidden first, so only columns named in the string can show
                // again; names not found in the grid are skipped.
                foreach (GridColumn item in masterView.Columns)
                    item.Visible = false;
                string[] fields = preferences.Split(new char[] { ';' });
                int nextIndex = 0;
                for (int i = 0; i < fields.Length; i++)
                {
                    string[] data = fields[i].Split(new char[] { ',' });
                    string colname = data[0].Trim();
                    // An entry without a width gives 0 and keeps the current width; a width that
                    // is not a number makes Convert.ToInt32 throw.
                    int width = (data.Length == 1 ? 0 : Convert.ToInt32(data[1].Trim()));
                    if (masterView.Columns.ColumnByFieldName(colname) != null)
                    {
                        GridColumn col = masterView.Columns.ColumnByFieldName(colname);
                        // The metadata provider, when present, can keep a listed column hidden.
                        bool visible = (MetadataProvider != null ? MetadataProvider.GetVisible(col.FieldName) : true);
                        col.Visible = visible;
                        // Raised before use, so the first listed column gets VisibleIndex 1, the
                        // next 2, keeping the listed order.
                        nextIndex++;
                        col.VisibleIndex = nextIndex;
                        if (width > 0)
                            col.Width = width;
                    }
                }
                #endregion
            }
        }
        public void SetPrefOrder(string orderIndex)
        {
            if (!string.IsNullOrEmpty(orderIndex))
            {
                // Comma-separated column names, each optionally ending in " DESC"; names are
                // upper-cased before matching, so only upper-case field names are found.
                string[] columns = orderIndex.Split(new char[] { ',' });
                string order = "";
                // For a BindingSource the order becomes its Sort string, so "name desc, city"
                // gives "NAME DESC, CITY"; otherwise each matched column's SortOrder is set on the
                // grid.
                if (masterView.GridControl.DataSource is BindingSource)
                {

                    foreach (string column in columns)
                    {
                        string col = column.ToUpper().Trim();
                        bool descOrder = GetColumnDescOrder(ref col);

                        if (masterView.Columns.ColumnByFieldName(col) != null)
                        {

                            if (order.Length > 0)
                                order += ", ";
                            order += col;
                            if (descOrder)
                                order += " DESC";
                        }
                    }
                    BindingSource source = (BindingSource)masterView.GridControl.DataSource;
                    // If no name matched, the empty string clears the source's sort.
                    source.Sort = order;
                }
                else
                {
                    foreach (string column in columns)
                    {
                        string col = column.ToUpper().Trim();
                        bool descOrder = GetColumnDescOrder(ref col);
                        if (masterView.Columns.ColumnByFieldName(col) != null)
                            masterView.Columns[col].SortOrder = descOrder ? DevExpress.Data.ColumnSortOrder.Descending : DevExpress.Data.ColumnSortOrder.Ascending;
                    }
                }
            }
        }

        private bool GetColumnDescOrder(ref string col)
        {
            // A case-sensitive match on " DESC", which works because callers upper-case first;
            // strings shorter than 5 characters count as ascending and are left unchanged.
            if (col.Length >= 5)
                if (string.Compare(col.Substring(col.Length - 5, 5), " DESC") == 0)
                {
                    col = col.Substring(0, col.Length - 5);
                    return true;
                }
            return false;
        }
        public string GetPrefOrder()
        {
            if (masterView.GridControl.DataSource is BindingSource)
            {
                BindingSource source = (BindingSource)masterView.GridControl.DataSource;
                // Returned as is, or "" when null, in the format that SetPrefOrder reads back.
                return source.Sort == null ? "" : source.Sort;
            }
            else
            {
                if (masterView.SortedColumns == null)
                    return "";
                else
                {
                    String str = "";
                    string colname;
                    bool descOrder;
                    // Every grid column is listed by field name, with " DESC" after the descending
                    // ones, joined by ", ".
                    foreach (GridColumn col in masterView.Columns)
                    {
                        colname = col.FieldName;
                        descOrder = col.SortOrder == DevExpress.Data.ColumnSortOrder.Descending;
                        if (masterView.Columns.ColumnByFieldName(colname) != null)
                        {
                            if (str.Length > 0)
                                str += ", ";
                            str += colname;
                            if (descOrder)
                                str += " DESC";
                        }
                    }
                    return str;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormMasterView));
            this.masterViewControl = new DevExpress.XtraGrid.GridControl();
            this.masterView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.panelClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.masterViewControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.masterView)).BeginInit();
            this.SuspendLayout();
            // 
            // panelClient
            // 
            this.panelClient.Controls.Add(this.masterViewControl);
            resources.ApplyResources(this.panelClient, "panelClient");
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
            // masterViewControl
            // 
            this.masterViewControl.DataSource = this.bindingSource;
            resources.ApplyResources(this.masterViewControl, "masterViewControl");
            this.masterViewControl.EmbeddedNavigator.Name = "";
            this.masterViewControl.MainView = this.masterView;
            this.masterViewControl.Name = "masterViewControl";
            this.masterViewControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.masterView});
            this.masterViewControl.DoubleClick += new System.EventHandler(this.gridView_DoubleClick);
            // 
            // masterView
            // 
            this.masterView.GridControl = this.masterViewControl;
            this.masterView.Name = "masterView";
            this.masterView.OptionsFilter.AllowFilterEditor = false;
            this.masterView.OptionsSelection.MultiSelect = true;
            this.masterView.OptionsView.ColumnAutoWidth = false;
            this.masterView.EndSorting += new System.EventHandler(this.masterView_EndSorting);
            this.masterView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.masterView_SelectionChanged);
            this.masterView.EndGrouping += new System.EventHandler(this.masterView_EndGrouping);
            // 
            // SOLRITRAFormMasterView
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "SOLRITRAFormMasterView";
            this.Shown += new System.EventHandler(this.SOLRITRAFormMasterView_Shown);
            this.Idle += new System.EventHandler(this.SOLRITRAFormMasterView_Idle);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SOLRITRAFormMasterView_FormClosing);
            this.panelClient.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.masterViewControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.masterView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
