/*
 * Builds and edits a user's tabbed layout of part controls from the rows of a SOLRITRAPartsDetail
 * data set. Each tab row (GPartsUsr) gets a SOLRITRALayoutTabPage, and each part row
 * (GPartsUsrPart) gets a control created by type and placed by its Y (column) and X (line).
 * SOLRITRAPartsLayoutManager creates tabs, adds, moves, removes and restores parts, and writes
 * positions, heights and names back into the rows. A tab page holds a list of column objects, and
 * each column holds line panels that it adds straight to the tab page. After each change,
 * UpdateInterface normalizes the lines and Update positions and sizes them, in that order.
 */
using CyroTro.SOLRITRAParts;
using System;
using System.Collections.Generic;
using CyroTro.WinForms;
using System.Windows.Forms;
using System.Drawing;

namespace CyroTro.WinForms.SOLRITRAParts
{
    /// <summary>
    /// Drives one SOLRITRAPartsFormView; Initialize must run before any other member, since most of
    /// them read _pInd or _selectedTabPage.
    /// </summary>
    class SOLRITRAPartsLayoutManager
    {
        /// <summary>
        /// Raised while tabs are inserted, removed or reselected by this class; only this class and
        /// the property below set it in the code shown.
        /// </summary>
        bool _initializing;
        private SOLRITRAPartsFormView _form = null;
        /// <summary>
        /// Data set given to Initialize; every tab, part and parameter row created or deleted here
        /// goes into its tables.
        /// </summary>
        private SOLRITRAPartsDetail _pInd;
        /// <summary>
        /// Page that AddItem, MoveItem, Update, UpdateInterface and the tab-name members act on;
        /// LoadTabPage and FocusTabPage(tabPage) change it.
        /// </summary>
        private SOLRITRALayoutTabPage _selectedTabPage = null;

        public SOLRITRAPartsLayoutManager(SOLRITRAPartsFormView form)
        {
            _form = form;
        }

        public bool Initializing
        {
            get
            {
                return _initializing;
            }
            set
            {
                _initializing = value;
            }
        }
        
        /// <summary>
        /// Faz a inicializacao do painel indicadores
        /// </summary>
        /// <param name="painelIndicadores"></param>
        public void Initialize(ref SOLRITRAPartsDetail painelIndicadores)
        {
            // The flag stays raised for the whole rebuild and is lowered in finally even if
            // loading a tab throws.
            try
            {
                Initializing = true;

                _pInd = painelIndicadores;
                // The tab control is rebuilt from scratch, so calling Initialize again discards
                // all previous pages.
                _form.tabControl.TabPages.Clear();

                // The "new" tab is added first, so each LoadTabPage inserts its page before it and
                // "Novo Cenário..." stays last.
                CreateTabPageNew();
                if (_pInd.GPartsUsr.Count > 0)
                {
                    foreach (SOLRITRAPartsDetail.GPartsUsrRow lGuiaRow in _pInd.GPartsUsr.Rows)
                        LoadTabPage(lGuiaRow, false);
                }
                else
                {
                    // With no saved tabs, one default tab is created and its row is added, so
                    // GPartsUsr[0] below always exists.
                    NewTabPage("Indicadores");
                }
            }
            finally
            {
                Initializing = false;
            }
            
            // Selects the page of the first tab row by its name, which LoadTabPage sets to
            // CODGUIA.
            FocusTab(_pInd.GPartsUsr[0]);
            LoadTabPageItems(_selectedTabPage);
        }

        private void CreateTabPageNew()
        {
            _form.tabControl.TabPages.Add("new", "Novo Cenário...");
        }
        private void RemoveTabPageNew()
        {
            TabPage tp = _form.tabControl.TabPages["new"];
            if (tp != null)
                _form.tabControl.TabPages.Remove(tp);
        }

        public void AddItem()
        {
            using (SOLRITRAPartsFormNew frm = new SOLRITRAPartsFormNew())
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // The new part row is attached to the selected tab row before it is added to
                    // the table.
                    SOLRITRAPartsDetail.GPartsUsrPartRow linha = _pInd.GPartsUsrPart.NewGPartsUsrPartRow();

                    linha.SetParentRow(_selectedTabPage.Guia);

                    linha.TIPOPART = frm.SelectedIndicator;
                    // Takes the next free part code, one above the highest code in use, so codes
                    // stay unique among rows not deleted.
                    linha.CODPART = GetNextPanelCod();

                    // Y = 0 and X = last line of column 0 put the part at the bottom of the first
                    // column; GetLastX returns Count - 1, so with lines [E, P, E] X is 2.
                    linha.X = GetLastX(0);
                    linha.Y = 0;
                    // HEIGHT 0 makes CreateUserControl take the control's own default height and
                    // store it in the row.
                    linha.HEIGHT = 0;
                    // 'R' is the state that CreateUserControl leaves as it is; only 'M' minimizes
                    // the part.
                    linha.WINDOWSTATE = 'R';


                    _pInd.GPartsUsrPart.Rows.Add(linha);
                
                    // isNew true makes the control open its configuration and, on failure, removes
                    // the part without asking.
                    CreateUserControl(_selectedTabPage, linha, true);
                    _form.picNovoIndicador.Visible = false;

                    // Lines are normalized before Update lays them out, so positions are computed
                    // on the final set of lines.
                    UpdateInterface();
                    Update();
                }
            }
        }

        /// <summary>
        /// Column indexer is used, so a missing column is created before its lines are counted.
        /// </summary>
        private int GetLastX(int col)
        {
            return _selectedTabPage[col].Linhas.Count - 1;
        }

        /// <summary>
        /// Rows marked Deleted are skipped, since reading a field of a deleted DataRow throws;
        /// example: codes 1 and 3 plus a deleted 7 give 4, and an empty table gives 1.
        /// </summary>
        private int GetNextPanelCod()
        {
            int nextCod = 1;
            foreach (SOLRITRAPartsDetail.GPartsUsrPartRow linha in _pInd.GPartsUsrPart.Rows)
            {
                if (linha.RowState != System.Data.DataRowState.Deleted)
                    if (linha.CODPART >= nextCod)
                        nextCod = linha.CODPART + 1;
            }
            return nextCod;
        }

        /// <summary>
        /// SelectTab by name works because every layout page is named with its CODGUIA.
        /// </summary>
        private void FocusTab(SOLRITRAPartsDetail.GPartsUsrRow gGuia) 
        {
            _form.tabControl.SelectTab(gGuia.CODGUIA.ToString());
        }

        /// <summary>
        /// Creates the tab row for the current session's company and user, adds it to the data set
        /// and opens its page already marked as loaded.
        /// </summary>
        public void NewTabPage(string nome)
        {
            SOLRITRAPartsDetail.GPartsUsrRow g = _pInd.GPartsUsr.NewGPartsUsrRow();

            g.CODCOLIGADA = CyroTro.Client.SOLRITRASession.Context.CodColigada;
            g.CODUSUARIO = CyroTro.Client.SOLRITRASession.Context.CodUsuario;
            // Same rule as GetNextPanelCod: highest CODGUIA among rows not deleted plus one, or 1
            // when there is none.
            g.CODGUIA = GetGuiaInc();
            g.NOME = nome;
            g.PINDEX = 0;

            _pInd.GPartsUsr.Rows.Add(g);
            
            LoadTabPage(g, true);
        }

        private int GetGuiaInc()
        {
            int cInc = 1;
            foreach (SOLRITRAPartsDetail.GPartsUsrRow lGuiaRow in _pInd.GPartsUsr.Rows)
                if (lGuiaRow.RowState != System.Data.DataRowState.Deleted)
                    if (lGuiaRow.CODGUIA >= cInc)
                        cInc = lGuiaRow.CODGUIA + 1;
            
            return cInc;
        }

        /// <summary>
        /// Count - 1 is the index of the "new" tab, which Initialize and ToggleFullScreen keep
        /// last, so the page goes just before it.
        /// </summary>
        private void LoadTabPage(SOLRITRAPartsDetail.GPartsUsrRow gGuia, bool newTab)
        {
            int i = _form.tabControl.TabPages.Count - 1;

            SOLRITRALayoutTabPage tabPage = new SOLRITRALayoutTabPage(gGuia);
            // The new page becomes the current one, so Update and FocusTabPage below act on it.
            _selectedTabPage = tabPage;
            
            tabPage.AutoScroll = true;
            tabPage.BackColor = SystemColors.Window;
            tabPage.Name = gGuia.CODGUIA.ToString();
            tabPage.Tag = gGuia;
            tabPage.VerticalScroll.Enabled = true;
            tabPage.HorizontalScroll.Enabled = false;

            _form.tabControl.TabPages.Insert(i, tabPage);
            // Columns are created only after the page is in the tab control; with the default
            // NumColunas of 1 this makes two columns, the second one the narrow spare.
            tabPage.InicializeCols();
            // Mono keeps the selected index when a tab is inserted before the selected one, while
            // the page shown is still the one that was selected: that one is selected again first.
            if (_form.tabControl.SelectedIndex == i)
            {
                // The previous value is put back instead of false, because inside Initialize the
                // flag must stay raised until Initialize clears it.
                bool initializing = Initializing;
                Initializing = true;
                _form.tabControl.SelectedIndex = i + 1;
                Initializing = initializing;
            }
            FocusTabPage(false);
            
            // A freshly created tab has no part rows, so it is marked loaded and LoadTabPageItems
            // will not scan it; saved tabs load their parts only when first focused.
            if (newTab)
                tabPage.Inicialized = true;

            Update();
        }

        /// <summary>
        /// Creates controls for every part row of the tab once; later calls do nothing because
        /// Inicialized is set at the end.
        /// </summary>
        private void LoadTabPageItems(SOLRITRALayoutTabPage tabPage)
        {
            if (!tabPage.Inicialized)
            {
                try
                {
                    // Layout is suspended while the controls are added and resumed in finally even
                    // if creating a control throws.
                    tabPage.SuspendLayout();

                    foreach (SOLRITRAPartsDetail.GPartsUsrPartRow linha in tabPage.Guia.GetGPartsUsrPartRows())
                        CreateUserControl(tabPage, linha, false);

                    UpdateInterface();
                    Update();
                    
                    // The hint picture is shown only when the tab has no part rows at all.
                    if (tabPage.Guia.GetGPartsUsrPartRows().Length == 0)
                        _form.picNovoIndicador.Visible = true;
                    tabPage.Inicialized = true;
                }
                finally
                {
                    tabPage.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Creates the control whose type is named by TIPOPART, places it in the line panel at
        /// [Y][X] and applies the stored height and window state; on error it reports the failure
        /// and can remove the part.
        /// </summary>
        private void CreateUserControl(SOLRITRALayoutTabPage tabPage, SOLRITRAPartsDetail.GPartsUsrPartRow painel, bool isNew)
        {
            SOLRITRAPartControl lParte = null;
            try
            {
                lParte = (SOLRITRAPartControl)SOLRITRABroker.CreateLocalObject(painel.TIPOPART);

                lParte.Manager = this;
                
                lParte.Dock = DockStyle.Top;
                int h = lParte.Height;
                // The real height is kept in h and applied below, once the control has been placed
                // and its row checked.
                lParte.Height = 0; //codigo temporário para funcionar o collapse e expand


                lParte.PartRow = painel;
                // The column and line indexers create any missing column or line, so a stored
                // position past the current grid grows the grid to reach it.
                lParte.CurrentParent = tabPage[painel.Y][painel.X];
                tabPage[painel.Y][painel.X].Controls.Add(lParte);

                // New parts run their configuration first; if the row is deleted or detached after
                // that, height, state and Initialize are skipped.
                if (isNew)
                    lParte.Config(true);

                if (lParte.PartRow.RowState != System.Data.DataRowState.Deleted && lParte.PartRow.RowState != System.Data.DataRowState.Detached)
                {
                    // HEIGHT 0 means no stored size: the control's default height is written to
                    // the row, so the next load restores it.
                    if (painel.HEIGHT == 0)
                    {
                        painel.HEIGHT = h;
                        lParte.Height = h;
                    }
                    else
                        lParte.Height = painel.HEIGHT;

                    // 'M' in the row means the part was saved minimized.
                    if (painel.WINDOWSTATE == 'M')
                        lParte.Minimize();

                    lParte.Initialize();
                }
                UpdateInterface();
            }
            catch (Exception ex)
            {

                string msg = string.Format("Erro ao carregar o RMPart \"{0}\" do tipo '{1}'.\n\n{2}", painel.CODPART, painel.TIPOPART, ex.Message);
                bool removePanel = false;

                // A failed new part is always removed; for a saved part the user is asked, and
                // only Yes removes it.
                if (isNew)
                {
                    CyroTro.WinForms.SOLRITRAFormError.Show(ex, msg, "");
                    removePanel = true;
                }
                else
                {
                    if (CyroTro.WinForms.SOLRITRAParts.SOLRITRAPartsFormError.Show(ex, msg, "") == DialogResult.Yes)
                        removePanel = true;
                }

                if (removePanel)
                {
                    // With a control, Close handles the removal; with no control (creation itself
                    // failed), the parameter rows and then the part row are deleted here.
                    if (lParte != null)
                        lParte.Close();
                    else
                    {
                        foreach (SOLRITRAPartsDetail.GPartsUsrPartParamRow lRow in painel.GetGPartsUsrPartParamRows())
                            lRow.Delete();
                        painel.Delete();
                    }
                }
            }
        }

        private TabPage GetTabPage(SOLRITRAPartsDetail.GPartsUsrPartRow gGuia)
        {
            foreach (SOLRITRALayoutTabPage page in _form.tabControl.TabPages)
                if (page.Guia.Equals(gGuia))
                    return page;

            return null;
        }

        

        /// <summary>
        /// Moves a part into another line panel, writes its new line into X and column into Y, then
        /// drops emptied middle columns and normalizes the lines.
        /// </summary>
        internal void MoveItem(SOLRITRAPartControl partControl, SOLRITRALayoutLinPanel newPanel)
        {
            partControl.CurrentParent.Controls.Remove(partControl);
            // The old line is set to cMin so it shrinks to an empty slot at once.
            partControl.CurrentParent.Height = 10;


            newPanel.Controls.Add(partControl);
            partControl.CurrentParent = newPanel;

            int x, y;
            // GetPanelPosition returns the line as x and the column as y, matching how
            // CreateUserControl reads them back as [Y][X].
            _selectedTabPage.GetPanelPosition(newPanel, out x, out y);
            partControl.PartRow.X = x;
            partControl.PartRow.Y = y;

            _selectedTabPage.RemoveEmptyColumns();
            UpdateInterface();
        }

        /// <summary>
        /// Positions and sizes every line of the current page, then shows or hides the hint
        /// picture.
        /// </summary>
        internal void Update()
        {
            _selectedTabPage.UpdateLayout();
            SetInfoPictureState();
        }

        /// <summary>
        /// Normalizes the current page's lines so that parts and empty lines alternate.
        /// </summary>
        internal void UpdateInterface()
        {
           _selectedTabPage.UpdateInterface();
        }

        #region TabPage

        /// <summary>
        /// Selects the current page in the tab control; with true it also normalizes and lays it
        /// out.
        /// </summary>
        internal void FocusTabPage(bool update)
        {
            _form.tabControl.SelectedTab = _selectedTabPage;
            if (update)
            {
                UpdateInterface();
                Update();
            }
        }

        /// <summary>
        /// Makes the given page current, loads its parts the first time it is focused, selects it
        /// and updates the hint picture.
        /// </summary>
        internal void FocusTabPage(SOLRITRALayoutTabPage tabPage)
        {
            _selectedTabPage = tabPage;
            if (!tabPage.Inicialized)
                LoadTabPageItems(tabPage);

            FocusTabPage(false);
            SetInfoPictureState();
        }
        
        internal void RemoveTab()
        {
            int index = _form.tabControl.TabPages.IndexOf(_selectedTabPage);
            // The tab's rows are deleted in the data set before its page is taken out of the tab
            // control.
            DeleteGuia(_selectedTabPage.Guia);
            // The removal must not select "Novo Cenário..." (that asks for a new tab): the tab before
            // the removed one is shown, or a new tab when none is left, as Initialize does.
            Initializing = true;
            _form.tabControl.Controls.Remove(_selectedTabPage);
            _form.tabControl.SelectedIndex = _form.tabControl.TabPages.Count - 1;
            Initializing = false;
            // A Count of 1 means only the "new" tab is left, so a default tab is created;
            // otherwise the page before the removed one is focused, or the first page when index 0
            // was removed.
            if (_form.tabControl.TabPages.Count == 1)
                NewTabPage("Indicadores");
            else
                FocusTabPage((SOLRITRALayoutTabPage)_form.tabControl.TabPages[Math.Max(0, index - 1)]);
        }

        internal string GetTabPageName()
        {
            return _selectedTabPage.Guia.NOME;
        }

        /// <summary>
        /// Renames the tab in both the row and the page caption, keeping them in step.
        /// </summary>
        internal void SetTabPageName(string name)
        {
            _selectedTabPage.Guia.NOME = name;
            _selectedTabPage.Text = name;
        }

        /// <summary>
        /// Parameter rows are deleted before their part row and each part row before the tab row,
        /// so no child is left on a deleted parent.
        /// </summary>
        private void DeleteGuia(SOLRITRAPartsDetail.GPartsUsrRow guia)
        {
            foreach (SOLRITRAPartsDetail.GPartsUsrPartRow painel in guia.GetGPartsUsrPartRows())
            {
                foreach (SOLRITRAPartsDetail.GPartsUsrPartParamRow param in painel.GetGPartsUsrPartParamRows())
                    param.Delete();

                painel.Delete();
            }
            guia.Delete();
        }

        

        /// <summary>
        /// Does nothing until the current page exists and is loaded, so the picture is not shown
        /// for a tab whose parts are not yet read.
        /// </summary>
        internal void SetInfoPictureState()
        {
            if(_selectedTabPage != null)
                if (_selectedTabPage.Inicialized)
                {
                    if (_selectedTabPage.Guia.GetGPartsUsrPartRows().Length == 0)
                        _form.picNovoIndicador.Visible = true;
                    else
                        _form.picNovoIndicador.Visible = false;
                }
        }

        /// <summary>
        /// Full screen takes out the "new" tab and normal mode adds it back at the end; each layout
        /// page gets the flag that UpdateLayout uses for its margin.
        /// </summary>
        internal void ToggleFullScreen(bool fullScreen)
        {
            //Disable new tab page
            if (fullScreen)
                RemoveTabPageNew();
            else
                CreateTabPageNew();

            //Update layout to full screen
            SOLRITRALayoutTabPage page;
            // Only SOLRITRALayoutTabPage pages get the flag; the "new" tab is a plain TabPage and
            // is skipped.
            foreach (TabPage tp in _form.tabControl.TabPages)
            {
                page = tp as SOLRITRALayoutTabPage;
                if (page != null)
                    page.FullScreen = fullScreen;
            }
        }

        #endregion

        /// <summary>
        /// Maximizing moves the control into pnlShowState, brought to the front and filling the
        /// form; restoring sends the panel back and returns the control to its CurrentParent line.
        /// </summary>
        internal void ShowState(SOLRITRAPartControl solriTraPartControl, bool maximized)
        {
            if (maximized)
            {
                _form.pnlShowState.BringToFront();
                _form.pnlShowState.Controls.Add(solriTraPartControl);
                solriTraPartControl.Dock = DockStyle.Fill;
                _form.pnlShowState.Dock = DockStyle.Fill;
                _form.pnlShowState.Visible = true;
            }
            else
            {
                _form.pnlShowState.Dock = DockStyle.None;
                _form.pnlShowState.SendToBack();
                solriTraPartControl.CurrentParent.Controls.Add(solriTraPartControl);
                _form.pnlShowState.Visible = false;
            }
        }
    }

    /// <summary>
    /// Tab page that keeps the grid of columns and lines for one tab row and lays them out by its
    /// own width; the last column is always kept as a narrow spare.
    /// </summary>
    public class SOLRITRALayoutTabPage : TabPage
    {
        /// <summary>
        /// Height of an empty line and width of the spare column; also the height MoveItem gives an
        /// emptied line.
        /// </summary>
        public const int cMin = 10; //Defini o tamanho minimo da lacuna de coluna
        const int cMinNumColumns = 1; //Numero minimo de colunas na tela
        /// <summary>
        /// Always subtracted from the width, and subtracted a second time when not in full screen.
        /// </summary>
        private const int menuBorder = 20;

        SOLRITRAPartsDetail.GPartsUsrRow _guia;
        bool _inicialized = false;
        bool _fullScreen = false;
        /// <summary>
        /// Every column object; the last one is the spare column.
        /// </summary>
        List<SOLRITRALayoutColPanel> _colunas = new List<SOLRITRALayoutColPanel>();
        /// <summary>
        /// Number of full-width columns used to divide the width; normally one less than the column
        /// count, since the spare column is not counted.
        /// </summary>
        int _numColunas = cMinNumColumns;

        public SOLRITRALayoutTabPage(SOLRITRAPartsDetail.GPartsUsrRow guia)
            :base(guia.NOME)
        {
            _guia = guia;
        }


        public bool Inicialized
        {
            get { return _inicialized; }
            set { _inicialized = value; }
        }

        public bool FullScreen
        {
            get { return _fullScreen; }
            set { _fullScreen = value; }
        }
        
    #region Colunas e Linhas

        #region Propriedades

        public List<SOLRITRALayoutColPanel> Colunas
        {
            get { return _colunas; }
        }

        /// <summary>
        /// Reading past the end adds one column with one line and calls itself again until the
        /// index exists; example: with 2 columns, index 4 adds columns 2, 3 and 4.
        /// </summary>
        public SOLRITRALayoutColPanel this[int index]
        {
            get
            {
                if (index > _colunas.Count - 1)
                {
                    SOLRITRALayoutColPanel col = new SOLRITRALayoutColPanel(this);
                    _colunas.Add(col);
                    
                    col.NewLine();
                    
                    // NumColunas is raised to Count - 1 only when index + 1 is above it, keeping
                    // the newest column as the spare.
                    if (index + 1 > NumColunas)
                        NumColunas = _colunas.Count - 1;                    
                }

                if (index > _colunas.Count - 1) //Recursão
                    return this[index];

                return _colunas[index];
            }
        }

        public SOLRITRAPartsDetail.GPartsUsrRow Guia
        {
            get { return _guia; }
            set { _guia = value; }
        }

        public int NumColunas
        {
            get { return _numColunas; }
            set { _numColunas = value; }
        }

        #endregion

        /// <summary>
        /// Creates NumColunas + 1 columns, the extra one being the spare.
        /// </summary>
        public void InicializeCols()
        {
            for (int i = 0; i < _numColunas + 1; i++)
            {
                CreateCol();
            }
        }

        /// <summary>
        /// Each new column starts with three empty lines; UpdateInterface merges them into one.
        /// </summary>
        public void CreateCol()
        {
            SOLRITRALayoutColPanel col = new SOLRITRALayoutColPanel(this);
            _colunas.Add(col);
            
            col.NewLine();
            col.NewLine();
            col.NewLine();
        }

        /// <summary>
        /// Removes the column's line panels from the page and then the column from the list; the
        /// lines are not disposed here.
        /// </summary>
        public void RemoveCol(int index)
        {
            _colunas[index].RemoveItems();
            _colunas.Remove(_colunas[index]);            
        }

        /// <summary>
        /// Adds a spare column when the last one has a part, then sets every line's position, width
        /// and height.
        /// </summary>
        public void UpdateLayout()
        {
            int espaco = 5; //Espaco entre as colunas

            //Verificar necessidade de adicionar mais uma coluna
            for (int l = 0; l < _colunas[_colunas.Count - 1].Linhas.Count; l++)
                if (_colunas[_colunas.Count - 1].Linhas[l].Control != null)
                {
                    // The former spare becomes a full column and a new spare is appended, so a
                    // part dropped in the spare column widens the grid by one.
                    NumColunas = _colunas.Count;
                    CreateCol();
                    break;
                }

            //Redimensionar todos paineis
            int defMargin = menuBorder;
            if (FullScreen)
                defMargin = 0;

            // Width per column; example: Width 800, NumColunas 1, not full screen gives (800 - 10
            // - 20 - (2*5 + 5 + 20)) / 1 = 735, and 755 in full screen.
            int b = (this.Width - cMin - defMargin - ((_numColunas + 1) * espaco + espaco + menuBorder)) / _numColunas;
            int h = this.Height;

            for (int col = 0; col < _colunas.Count; col++)
            {
                for (int lin = 0; lin < _colunas[col].Linhas.Count; lin ++)
                {
                    SOLRITRALayoutLinPanel p = _colunas[col].Linhas[lin];

                    // Lines are stacked from the heights above them and shifted up by the scroll
                    // offset, since Top is in client coordinates.
                    p.Top = GetTop(col, lin) - this.VerticalScroll.Value;
                    // Each column starts after the previous full columns and one 5-pixel gap per
                    // column; example: b 735, column 1 is at 745.
                    p.Left = (b*col) + (espaco * (col + 1));

                    if (col != _colunas.Count - 1)
                    {
                        int f = 0;
                        // Last line of a full column has minimum height 110 (cMin + 100), leaving
                        // a tall empty area under the column's parts.
                        if (lin == _colunas[col].Linhas.Count - 1)
                            f = 100;
                        p.MinimumSize = new Size(b, cMin + f);
                        p.Width = b;
                    }
                    else
                    {
                        // Spare column: width cMin, minimum width 30, minimum height the page
                        // height.
                        p.MinimumSize = new Size(30, h);
                        p.Width = cMin;
                    }
                        
                    // A line with a part takes the part's height.
                    if (p.Control != null)
                        p.Height = p.Control.Height;
                    

                    // An interacting line is painted light blue and takes InteractHeight, whether
                    // or not it holds a part.
                    if (p.Interacting)
                    {
                        p.BackColor = Color.LightBlue;
                        p.Height = p.InteractHeight;
                    }
                    else
                    {
                        // An empty line that is not interacting returns to white and cMin high.
                        if (p.Control == null)
                        {
                            p.BackColor = Color.White;
                            p.Height = cMin;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites each column into the pattern empty, part, empty, part, ..., empty; example: [P,
        /// P] becomes [E, P, E, P, E], and [E, E, E] becomes [E].
        /// </summary>
        internal void UpdateInterface()
        {
            for (int col = 0; col < _colunas.Count; col++)
            {
                for (int lin = 0; lin < _colunas[col].Linhas.Count; lin++)
                {
                    // A filled last line gets an empty line after it.
                    if (lin == _colunas[col].Linhas.Count - 1 && _colunas[col].Linhas[lin].Control != null)
                        _colunas[col].NewLine();
                    
                    //Linha atual recebe um controle e a anterior não tem, movendo para frente
                    if (lin - 1 >= 0)
                    {
                        // Two filled lines in a row get an empty line between them; lin is
                        // advanced past the insert so the same pair is not seen again.
                        if (_colunas[col].Linhas[lin].Control != null)
                        {
                            if (_colunas[col].Linhas[lin - 1].Control != null)
                            {
                                _colunas[col].NewLine(lin);
                                lin++;
                            }
                        }
                        else
                        {
                            // Two empty lines in a row are merged by removing the first; lin steps
                            // back so the next line is compared with the remaining one.
                            if (_colunas[col].Linhas[lin - 1].Control == null)
                            {
                                _colunas[col].RemoveLine(lin - 1);
                                lin--;
                            }
                        }
                    }
                    
                    //Cria nova linha em cima do primeiro item
                    if (lin == 0 && _colunas[col].Linhas[lin].Control != null)
                    {
                        // A filled first line gets an empty line above it.
                        _colunas[col].NewLine(lin);
                        lin++;
                    }
                }
            }
        }

        /// <summary>
        /// Sum of the heights of the lines above lin in column col.
        /// </summary>
        private int GetTop(int col, int lin)
        {
            int S = 0;
            for (int b = 0; b < lin; b++)
            {
                // Uses the column indexer, which creates missing lines, unlike reading Linhas
                // directly.
                S += _colunas[col][b].Height;
            }
            return S;
        }

        #endregion

        /// <summary>
        /// Looks up a line panel by reference and returns its line in x and column in y; a panel
        /// not found gives 0, 0.
        /// </summary>
        public void GetPanelPosition(SOLRITRALayoutLinPanel panel, out int x, out int y)
        {
            x=0;
            y=0;
            for (int col = 0; col < _colunas.Count; col++)
            {
                for (int lin = 0; lin < _colunas[col].Linhas.Count; lin++)
                    if(panel.Equals(_colunas[col][lin]))
                    {
                        x=lin;
                        y=col;
                        return;
                    }
            }
        }

        /// <summary>
        /// Walks from the next-to-last column down to column 1, so column 0 and the spare column
        /// are never removed; going backwards keeps the indices not yet visited valid.
        /// </summary>
        internal void RemoveEmptyColumns()
        {
            for (int f = _colunas.Count - 2; f >= 1; f--)
            {
                bool naoNulo = false;
                for (int i = 0; i < _colunas[f].Linhas.Count; i++)
                {
                    if (_colunas[f].Linhas[i].Control != null)
                        naoNulo = true;
                }
                if (!naoNulo)
                {
                    RemoveCol(f);
                    // Example: columns [A, empty, B, spare] lose column 1, leaving 3 columns and
                    // NumColunas 2.
                    NumColunas = _colunas.Count - 1;
                }
            }
        }

        /// <summary>
        /// Focuses the first line of the first column when one exists.
        /// </summary>
        internal void SetFocusTop()
        {
            if(_colunas.Count > 0 && _colunas[0].Linhas.Count > 0)
                _colunas[0].Linhas[0].Focus();
        }
    }

    /// <summary>
    /// Not a control itself: it keeps an ordered list of line panels and adds each one straight to
    /// its tab page's Controls.
    /// </summary>
    public class SOLRITRALayoutColPanel
    {
        SOLRITRALayoutTabPage _tabPage;
        int _y;

        List<SOLRITRALayoutLinPanel> _linhas = new List<SOLRITRALayoutLinPanel>();
        
        public SOLRITRALayoutColPanel(SOLRITRALayoutTabPage tabPage)
        {
            _tabPage = tabPage;
        }

        public List<SOLRITRALayoutLinPanel> Linhas
        {
            get { return _linhas; }
        }

        public SOLRITRALayoutTabPage TabPage
        {
            get { return _tabPage;}
        }

        /// <summary>
        /// Reading past the end appends empty lines until the index exists.
        /// </summary>
        public SOLRITRALayoutLinPanel this[int index]
        {
            get
            {
                while (_linhas.Count - 1 < index)
                    NewLine();
                return _linhas[index];
            }
        }

        public int Y
        {
            get { return _y; }
            set { _y = value; }
        }

        public void NewLine()
        {
            NewLine(_linhas.Count);
        }

        /// <summary>
        /// Inserts an empty line at index and adds it to the tab page; its place comes from
        /// UpdateLayout, not from its position in Controls.
        /// </summary>
        public void NewLine(int index)
        {
            SOLRITRALayoutLinPanel linha = new SOLRITRALayoutLinPanel(this);
            linha.MinimumSize = new Size(0, SOLRITRALayoutTabPage.cMin);

            linha.BorderStyle = System.Windows.Forms.BorderStyle.None;
            linha.BackColor = System.Drawing.Color.SkyBlue;
            // Grow-and-shrink autosize lets the line fit the part it holds.
            linha.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            linha.AutoSize = true;

            _linhas.Insert(index, linha);
            
            TabPage.Controls.Add(linha);
        }

        internal void RemoveItems()
        {
            for (int i = _linhas.Count - 1; i >= 0; i--)
            {
                // Each line is taken off its parent but stays in _linhas and is not disposed;
                // RemoveCol then drops the whole column.
                _linhas[i].Parent.Controls.Remove(_linhas[i]);
            }
        }

        /// <summary>
        /// Unlike RemoveItems, the line is removed from both the page and the list and is then
        /// disposed.
        /// </summary>
        internal void RemoveLine(int index)
        {
            SOLRITRALayoutLinPanel lin = _linhas[index];
            TabPage.Controls.Remove(lin);
            _linhas.Remove(lin);
            lin.Dispose();
        }
    }
    /// <summary>
    /// Panel for one line of a column; it holds at most the one part that Control reads.
    /// </summary>
    public class SOLRITRALayoutLinPanel : Panel
    {
        int _x;
        int _y;
        int _colSpan = 0;
        SOLRITRAPartControl _control;
        SOLRITRALayoutColPanel _colPanel;

        bool _interacting = false;
        int _interactHeight = 0;

        public SOLRITRALayoutLinPanel(SOLRITRALayoutColPanel colPanel)
        {
            _colPanel = colPanel;
        }

        public int X
        {
            get { return _x; }
            set { _x = value; }
        }

        public int Y
        {
            get { return _y; }
            set { _y = value; }
        }

        public int ColSpan
        {
            get { return _colSpan; }
            set { _colSpan = value; }
        }

        public SOLRITRAPartControl Control
        {
            get
            {
                // Only the first child is checked; a first child that is not a SOLRITRAPartControl
                // also gives null.
                if (this.Controls.Count > 0)
                    return this.Controls[0] as SOLRITRAPartControl;
                return null;
            }
        }

        public SOLRITRALayoutColPanel ColPanel
        {
            get { return _colPanel; }
        }

        /// <summary>
        /// Read by UpdateLayout, which highlights the line and sizes it with InteractHeight while
        /// this is true.
        /// </summary>
        public bool Interacting
        {
            get { return _interacting; }
            set { _interacting = value; }
        }

        public int InteractHeight
        {
            get { return _interactHeight; }
            set { _interactHeight = value; }
        }
    }
}
