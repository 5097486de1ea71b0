/*
 * Shows the base view's binding source in a checklist data grid, keeps the grid's layout and sort
 * order in per-module user preferences, and builds an instant chart from cells picked while Ctrl
 * is held. Holding Ctrl in the grid switches it to multi-cell selection and attaches the chart
 * menu. Releasing Ctrl arms a flag, so the next left click restores single full-row selection; a
 * right click on an unselected cell restores it at once. A chart type from the menu copies the
 * selected cells, column by column, into a DataTable for SOLRITRAInstantChartAction. Selection as
 * seen by callers means checked rows, not highlighted rows.
 */
namespace CyroTro.WinForms
{
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using Infragistics.UltraChart.Shared.Styles;
    using System.Collections;
    using CyroTro.Client;
    using Infragistics.UltraChart.Data;
    using CyroTro.Utils;
    using System.Data;

    public class SOLRITRAFormGridView : SOLRITRAFormView
    {
        /// <summary>
        /// Read once in OnLoad to decide whether the chart menu is built, and again on every Ctrl
        /// key event, so clearing it after load stops Ctrl from entering cell-selection mode.
        /// </summary>
        private bool _InstantChartEnabled = true;
        /// <summary>
        /// Armed when Ctrl is released and consumed by the next CellMouseClick, which clears it for
        /// any button but restores row selection only for a left click.
        /// </summary>
        private bool removeCellSelect = false;
        private bool _GenerateInstantChartEnabled;
        /// <summary>
        /// Stays null until CreateComponentMenu runs, so with instant charts disabled at load the
        /// grid never gets a context menu from this form.
        /// </summary>
        private ContextMenuStrip ComponentStrip = null;
        /// <summary>
        /// Cached grid preference string from the last load or save; LoadGridPreferences returns it
        /// without creating a preferences client, and SaveGridPreferences compares against it to
        /// skip rewriting an unchanged grid config.
        /// </summary>
        private string _currentPreferences = null;

        public SOLRITRADataGridCheckList dataGrid;
        private IContainer components = null;


        //==================================================================
        // CONSTRUTORES
        //==================================================================
        public SOLRITRAFormGridView()
        {
      		// Must run first: it creates dataGrid, which every following line dereferences.
      		InitializeComponent();

            toolBar.DataGridView = dataGrid;
            dataGrid.MouseUp += new MouseEventHandler(DataGridMouseUp);
            dataGrid.LoadPreferences += new DataGridViewPreferencesEventHandler(LoadGridPreferences);
            dataGrid.SavePreferences += new DataGridViewPreferencesEventHandler(SaveGridPreferences);
            // Saves the grid's columns before each read of the binding source.
            bindingSource.BeforeRead += new EventHandler(bindingSource_BeforeRead);
            // Double-clicking a data cell raises EditRecord, which through this handler puts the
            // binding source into edit.
            this.EditRecord = new EventHandler(ViewEditRecord);
        }

        //==================================================================
        // PROPRIEDADES
        //==================================================================

        public bool InstantChartEnabled
        {
            get { return _InstantChartEnabled; }
            set { _InstantChartEnabled = value; }
        }

        //==================================================================
        // MÉTODOS
        //==================================================================

        //------------------------------------------------------------------
        // Comandos
        //------------------------------------------------------------------
        protected override void OnLoad(EventArgs e)
        {
            // Built once per load; the flag's later value does not add or remove this menu.
            if (_InstantChartEnabled)
                CreateComponentMenu();
            
            base.OnLoad(e);
        }

        //-------------------------------------------------------------
        //evento click com componente ctrl pressinado
        //-------------------------------------------------------------
        private void dataGrid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A click right after Ctrl was released ends chart mode; without the flag, ordinary
            // clicks while Ctrl is held would drop the selection being built.
            if (removeCellSelect)
            {
                removeCellSelect = false;

                if (e.Button == MouseButtons.Left)
                    RemoveGridInstantChart();
             
                return;
            }
        }

        //---------------------------------------------------------------
        //---------------------------------------------------------------
        private void dataGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Indexes of -1 mean a header cell and are skipped. A right click on a cell already in
            // the selection keeps chart mode so the menu can act on it; a right click elsewhere
            // returns to row selection.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                if (e.Button == MouseButtons.Right
                    && !dataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Selected)
                    RemoveGridInstantChart();
        }

        //---------------------------------------------------------------
        //---------------------------------------------------------------
        private void dataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // e.Control is true for any key pressed while Ctrl is down, including Ctrl itself, so
            // the switch happens as soon as Ctrl goes down.
            if (e.Control && _InstantChartEnabled)
            {
                dataGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
                dataGrid.MultiSelect = true;
                dataGrid.ContextMenuStrip = ComponentStrip;
            }
        }

        //---------------------------------------------------------------
        //---------------------------------------------------------------
        private void CreateComponentMenu()
        {
            // Each submenu entry maps to one ChartType through its own click handler; the 3D
            // entries reuse the 2D icons.
            ComponentStrip = new ContextMenuStrip();

            ToolStripMenuItem toolMenu = new ToolStripMenuItem("Gerar Gráfico");
            ComponentStrip.Items.Add(toolMenu);

            toolMenu.DropDownItems.Add("Colunas", Properties.Resources.ColumnChart).Click +=
           new EventHandler(colunasToolStripMenuItem_Click);

            toolMenu.DropDownItems.Add("Linhas", Properties.Resources.LineChart).Click +=
            new EventHandler(linhasToolStripMenuItem_Click);

            toolMenu.DropDownItems.Add("Barras", Properties.Resources.BarChart).Click +=
            new EventHandler(barrasToolStripMenuItem_Click);

            toolMenu.DropDownItems.Add("Pizza", Properties.Resources.PieChart).Click +=
            new EventHandler(pizzaToolStripMenuItem_Click);

            toolMenu.DropDownItems.Add("Colunas 3D", Properties.Resources.ColumnChart).Click +=
            new EventHandler(Column3DToolStripMenuItem_Click);

            toolMenu.DropDownItems.Add("Linhas 3D", Properties.Resources.LineChart).Click +=
            new EventHandler(linhas3DToolStripMenuItem_Click);

            toolMenu.DropDownItems.Add("Barras 3D", Properties.Resources.BarChart).Click +=
            new EventHandler(barras3DToolStripMenuItem_Click);

            toolMenu.DropDownItems.Add("Pizza 3D", Properties.Resources.PieChart).Click +=
            new EventHandler(pizza3DToolStripMenuItem_Click);
            toolMenu.ImageTransparentColor = System.Drawing.Color.White;

            ComponentStrip.Opening += new System.ComponentModel.CancelEventHandler(ComponentStrip_Opening);
        }

        //---------------------------------------------------------------
        //---------------------------------------------------------------
        void ComponentStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Keeps the menu from opening when no cell is selected, so ViewInstantChart is not
            // reached with an empty selection from this menu.
            if (dataGrid.SelectedCells.Count == 0)
                e.Cancel = true;
        }

        [Category("BrasaTix")]
        public bool GenerateInstantChartEnabled
        {
            get { return _GenerateInstantChartEnabled; }
            set { _GenerateInstantChartEnabled = value; }
        }


        //---------------------------------------------------------------
        //---------------------------------------------------------------
        private void colunasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewInstantChart(ChartType.ColumnChart);
        }

        //---------------------------------------------------------------
        //---------------------------------------------------------------
        private void linhasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewInstantChart(ChartType.LineChart);
        }

        //---------------------------------------------------------------
        //---------------------------------------------------------------
        private void barrasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewInstantChart(ChartType.BarChart);
        }

        //---------------------------------------------------------------
        //---------------------------------------------------------------
        private void pizzaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewInstantChart(ChartType.PieChart);
        }

        //---------------------------------------------------------------
        //---------------------------------------------------------------
        private void Column3DToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewInstantChart(ChartType.Column3DChart);
        }

        //---------------------------------------------------------------
        //---------------------------------------------------------------
        private void linhas3DToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewInstantChart(ChartType.Line3DChart);
        }

        //---------------------------------------------------------------
        //---------------------------------------------------------------
        private void barras3DToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewInstantChart(ChartType.Bar3DChart);
        }

        //---------------------------------------------------------------
        //---------------------------------------------------------------
        private void pizza3DToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewInstantChart(ChartType.Pie3DChart);
        }

        //---------------------------------------------------------------
        //---------------------------------------------------------------
        private void ViewInstantChart(ChartType chartType)
        {
            // Cells are grouped by column name into lists in visit order, so the i-th value of
            // each column goes into chart row i. For example, cells A1, A2, B1 and B2 give lists
            // A=[A1,A2] and B=[B1,B2] and two rows.
            System.Windows.Forms.DataGridViewSelectedCellCollection selectedCells = dataGrid.SelectedCells;
            if (selectedCells != null && selectedCells.Count > 0)
            {
                Hashtable colHash = new Hashtable();
                // Holds the length of the list of the column touched by the last visited cell, not
                // the longest list.
                int nRows = 0;

                DataTable dsTable = new DataTable();

                foreach (System.Windows.Forms.DataGridViewCell selectedCell in selectedCells)
                {
                    DataGridViewColumn column = dataGrid.Columns[selectedCell.ColumnIndex];
                    // The Hashtable indexer returns null for a missing key, so this finds the
                    // first cell of each column.
                    if (colHash[column.Name] == null)
                    {
                        colHash.Add(column.Name, new ArrayList());

                        // The chart table column takes the grid column's value type, so selected
                        // values must fit that type when the rows are filled.
                        dsTable.Columns.Add(column.Name, column.ValueType);
                    }

                    ArrayList rows = (ArrayList)colHash[column.Name];
                    rows.Add(selectedCell.Value);
                    nRows = rows.Count;
                }


                try
                {
                    // With uneven lists, say A has three values and B two: if the last visited
                    // cell was in B, nRows is 2 and A's third value is left out; if it was in A,
                    // nRows is 3 and reading index 2 of B raises ArgumentOutOfRangeException.
                    for (int i = 0; i < nRows; i++)
                    {
                        DataRow dsRow = dsTable.NewRow();
                        foreach (string key in colHash.Keys)
                        {
                            dsRow[key] = ((ArrayList)colHash[key])[i];
                        }

                        dsTable.Rows.Add(dsRow);
                    }
                }
                catch (ArgumentOutOfRangeException )
                {
                    // An uneven selection that overruns a shorter list ends here and goes to
                    // SOLRITRAException.Throw with the invalid-chart-table message.
                    SOLRITRAException.Throw(Properties.Resources.SLibInvalidDataTableChart);
                }

                // A new action object is created for each chart request, and it gets the filled
                // table along with the chosen chart type.
                SOLRITRAInstantChartAction instantChartAction = new SOLRITRAInstantChartAction();
                instantChartAction.Execute(dsTable, chartType);
            }           
        }

        //--------------------------------------------------------------
        //--------------------------------------------------------------
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            // Form-level key release: only the Ctrl key itself arms the flag here.
            if ((e.KeyCode == Keys.Control || e.KeyCode == Keys.ControlKey) && _InstantChartEnabled)
            {
                removeCellSelect = true;
            }
        }

        //--------------------------------------------------------------
        //--------------------------------------------------------------
        private void dataGrid_KeyUp(object sender, KeyEventArgs e)
        {
            // The grid's handler also accepts e.Control, so releasing any other key while Ctrl is
            // still down arms the flag too.
            if ((e.KeyCode == Keys.Control || e.KeyCode == Keys.ControlKey || e.Control) && _InstantChartEnabled)
            {
                removeCellSelect = true;
            }
        }

        //-----------------------------------------------------------------
        //-----------------------------------------------------------------
        private void RemoveGridInstantChart()
        {               
            //returna a seleção normal           
            dataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Together with the line above, this undoes what dataGrid_KeyDown set, putting the
            // grid back in the designer's starting state of single full-row selection with no
            // chart menu.
            dataGrid.MultiSelect = false;
            dataGrid.ContextMenuStrip = null;
        }
        #region Componente Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose, not from a
            // finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
     
        #region Code generated by designer

        /// <summary>
        /// Sets the grid's starting state: virtual mode, single full-row selection, no user-added
        /// or deleted rows, and the handlers for clicks, keys, sorting and value changes.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormGridView));
            this.dataGrid = new SOLRITRADataGridCheckList();
            this.panelClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // panelClient
            // 
            this.panelClient.Controls.Add(this.dataGrid);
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
            // dataGrid
            // 
            this.dataGrid.AllowUserToAddRows = false;
            this.dataGrid.AllowUserToDeleteRows = false;
            this.dataGrid.AllowUserToOrderColumns = true;
            this.dataGrid.AllowUserToResizeRows = false;
            this.dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            resources.ApplyResources(this.dataGrid, "dataGrid");
            this.dataGrid.MultiSelect = false;
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.RowHeadersVisible = false;
            this.dataGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGrid.RowTemplate.Height = 19;
            this.dataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGrid.VirtualMode = true;
            this.dataGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellValueChanged);
            this.dataGrid.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGrid_CellMouseClick);
            this.dataGrid.Sorted += new System.EventHandler(this.dataGrid_Sorted);
            this.dataGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellDoubleClick);
            this.dataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGrid_KeyDown);
            this.dataGrid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dataGrid_KeyUp);
            this.dataGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGrid_CellMouseDown);
            // 
            // SOLRITRAFormGridView
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "SOLRITRAFormGridView";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SOLRITRAFormGridView_FormClosed);
            this.panelClient.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion

        //------------------------------------------------------------------
        // IRMSViewBase
        //------------------------------------------------------------------
        #region IRMSViewBase Propriedades

        //------------------------------------------------------------------
        // Propriedade: SelectedRows
        //------------------------------------------------------------------
        public override DataRow[] SelectedRows
        {
            get
            {
                // Rows checked in the checklist grid, not the highlighted grid rows, count as
                // selected.
                return dataGrid.CheckedRows;
            }
        }

        #endregion

        //------------------------------------------------------------------
        //------------------------------------------------------------------
        public override bool HasSelectedRows
        {
            get
            {
                // Follows the same checked-row meaning as SelectedRows.
                return dataGrid.HasCheckedRows;
            }
        }        
        #region IRMSViewBase Métodos

        //------------------------------------------------------------------
        // Método: SelectRow
        //------------------------------------------------------------------
        internal override void SelectRow(DataRow row)
        {
            // Besides the base selection, the row is marked as checked so SelectedRows includes
            // it.
            base.SelectRow(row);

            dataGrid.AddCheckedRow(row);
        }

        //------------------------------------------------------------------
        // Método: DisplayDataTable
        //------------------------------------------------------------------
        protected override void DisplayDataTable()
        {
            // Turned off before DataSource is set, so binding does not generate columns;
            // CreateColumns builds them from the binding source instead.
            dataGrid.AutoGenerateColumns = false;
            dataGrid.DataSource = bindingSource;
            dataGrid.CreateColumns();
        }

        //------------------------------------------------------------------
        //------------------------------------------------------------------
        protected override void InsertDetail(object sender, System.EventArgs e)
        {
            base.InsertDetail(sender,e);
            // Forces a repaint after the base insert, since the grid only fetches the values it
            // draws.
            dataGrid.Invalidate();
        }

        //------------------------------------------------------------------
        //------------------------------------------------------------------
        protected override void EditDetail(object sender, System.EventArgs e)
        {
            // Forces the same repaint after the base edit.
            base.EditDetail(sender,e);
            dataGrid.Invalidate();
        }

        #endregion

        //------------------------------------------------------------------
        // EVENTOS
        //------------------------------------------------------------------
        #region Eventos

        //------------------------------------------------------------------
        //------------------------------------------------------------------
        private void DataGridMouseUp(object sender, MouseEventArgs e)
        {
            // A right click in row mode moves the binding source to the clicked row, so commands
            // act on it. In cell-selection mode this is skipped so the multi-cell selection stays.
            if (e.Button == MouseButtons.Right && dataGrid.SelectionMode != DataGridViewSelectionMode.CellSelect)
            {
                DataGridView.HitTestInfo hitTestInfo;
                hitTestInfo = dataGrid.HitTest(e.X, e.Y);
                if (hitTestInfo != null)
                {
                    // Header and empty-area hits give a row index of -1 and leave the position
                    // unchanged.
                    if (hitTestInfo.RowIndex >= 0)
                        this.bindingSource.Position = hitTestInfo.RowIndex;
                }
            }
        }

        //------------------------------------------------------------------
        // Método: LoadGridPreferences
        // Origem: Evento dataGrid.LoadPreferences
        // Descrição:
        //  Carrega do arquivo de preferências (config) as configurações do
        // grid.
        //------------------------------------------------------------------
        private void LoadGridPreferences(object sender, DataGridViewPreferencesEventArgs e)
        {
            // A cached string is returned without creating a preferences client, and the sort
            // order is not set on this path.
            if (!string.IsNullOrEmpty(_currentPreferences))
                e.Preferences = _currentPreferences;
            else
            {
                // Without a grid id nothing is loaded and the grid keeps its own column setup.
                string gridID = GetGridID();
                if (!string.IsNullOrEmpty(gridID))
                {
                    string module = SOLRITRASession.Context.CodSistema;
                    // The session's system code picks the preferences module; Action.Module is
                    // used only when it is null or empty.
                    if (string.IsNullOrEmpty(module))
                        module = Action.Module;
                    GarroBexUserPrefsClient userPrefs = new GarroBexUserPrefsClient(module);
                    e.Preferences = userPrefs.GetGridConfig(gridID);
                    // The saved sort order is applied only when the preferences client says view
                    // order is saved.
                    if (userPrefs.SaveViewOrder)
                        e.SortOrder = userPrefs.GetViewOrder(gridID);
                    // Caches the loaded string so the next load skips the preferences client and
                    // the next save can tell whether it changed.
                    _currentPreferences = e.Preferences;
                }
            }
        }

        //--------------------------------------------------------------
        // Método: SaveGridPreferences
        // Origem: Evento dataGrid.SavePreferences
        //--------------------------------------------------------------
        private void SaveGridPreferences(object sender, DataGridViewPreferencesEventArgs e)
        {
             // A grid with no id saves nothing, matching LoadGridPreferences, which also loads
             // nothing without an id.
             string id = GetGridID();
             if (!string.IsNullOrEmpty(id))
             {
                 string module = SOLRITRASession.Context.CodSistema;
                 if (string.IsNullOrEmpty(module))
                     module = Action.Module;
                 GarroBexUserPrefsClient userPrefs = new GarroBexUserPrefsClient(module);
                 bool changed = false;
                 // String inequality compares content, so an identical layout string is not
                 // rewritten.
                 if (e.Preferences != _currentPreferences)
                 {
                     userPrefs.SetGridConfig(id, e.Preferences);
                     changed = true;
                 }
                 // When view order is saved, the sort order is written on every save even if it
                 // did not change, which also forces the SaveLines call below.
                 if (userPrefs.SaveViewOrder)
                 {
                     userPrefs.SetViewOrder(id, e.SortOrder);
                     changed = true;
                 }
                 if (changed)
                 {
                     // grava t.to as prefs num só arquivo. A chamada de Save() a cada
                     // set... baixava performance. A desvantagem é que não sobrevive
                     // a quedas ou fechamento abrupto fora do Logoff.
                     userPrefs.SaveLines();
                     // Updated only after a write, so the cache keeps the last saved value.
                     _currentPreferences = e.Preferences;
                 }
             }
        }

        private void bindingSource_BeforeRead(object sender, EventArgs e)
        {
            // The grid's column layout is saved before the binding source reads again.
            dataGrid.SaveColumns();
        }

        //------------------------------------------------------------------
        //------------------------------------------------------------------
        private void dataGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Reset runs before the header check, so a double click on a header cell resets the
            // context as well.
            SOLRITRAContextManager.Reset();

            if (e.RowIndex == -1 || e.ColumnIndex == -1)
                return;

            // EditRecord is ViewEditRecord unless replaced after construction; when null, the
            // double click does nothing more.
            if (EditRecord != null) 
                EditRecord(this, EventArgs.Empty);
        }

        //------------------------------------------------------------------
        // ViewEditRecord
        //------------------------------------------------------------------
        private void ViewEditRecord(object sender, EventArgs args)
        {
            // Edits the binding source's current row, which a left click, or a right click in row
            // mode, has already moved to.
            bindingSource.Edit();
        }

        //------------------------------------------------------------------
        // dataGrid_Sorted
        //------------------------------------------------------------------
        private void dataGrid_Sorted(object sender, System.EventArgs e)
        {
            // The toolbar's search field follows the sorted column's bound property name; when no
            // column is sorted, the search field stays as it was.
            if (dataGrid.SortedColumn != null)
                toolBar.SearchField = dataGrid.SortedColumn.DataPropertyName;
        }

        //------------------------------------------------------------------
        // SOLRITRAFormGridView_FormClosed
        //------------------------------------------------------------------
        private void SOLRITRAFormGridView_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Saves the column layout when the form closes, along with the save before each read.
            dataGrid.SaveColumns();
        }

        #endregion

        private void dataGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Updates the status bar with the checked-row count after any cell value change,
            // including checkbox toggles.
            SetStatusBarNumRegsSelected(dataGrid.CheckedRows.Length);
        }

    }
}
