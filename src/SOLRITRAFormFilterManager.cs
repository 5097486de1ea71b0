/*
 * Shows the filter items of one filter object in a modal dialog, split into global and user
 * entries, and shows the expression of the selected entry beside them. From there the user can
 * create, edit, delete, rename or copy an entry, switch its access type or toolbar flag, and mark
 * a default. Every list rebuild goes through LoadFilterList, which ends by calling
 * listFilters_SelectedIndexChanged; that handler refreshes the expression list, sets
 * _selectedFilter and calls EnableButtons. Callers set the Allow* properties before showing the
 * dialog. After it closes they read SelectedFilter, DefaultFilter and IsDefaultFilter, and an OK
 * result means the selected filter should be run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyroTro.Client;

namespace CyroTro.WinForms
{
    public partial class SOLRITRAFormFilterManager : SOLRITRAForm
    {
        /// <summary>
        /// List and placeholder panel height while the default check box is visible; it is 18
        /// pixels shorter than listHeightNoDefault to make room for the box.
        /// </summary>
        private const int listHeightDefault = 238;
        private const int listHeightNoDefault = 256;

        /// <summary>
        /// Header texts for the bold rows that stand in for list groups on Linux. They are kept in
        /// fields because the groups they are read from are removed on the first Linux load, so
        /// later loads reuse the saved text.
        /// </summary>
        private string stGrpGlobHdr;
        private string stGrpUsrHdr;

        /// <summary>
        /// Filter passed to the constructor. Its Items collection is the data source for the list,
        /// and LoadExpression casts it to GarroBexFilter to fill the expression list.
        /// </summary>
        private SOLRITRAFilter _filter = null;
        /// <summary>
        /// Current selection. The selection handler updates it, callers read it through
        /// SelectedFilter, and buttonNovo_Click sets it directly to an unsaved item before closing.
        /// </summary>
        private SOLRITRAFilterItem _selectedFilter = null;
        /// <summary>
        /// Null until AllowGlobal is first read, so the security lookup runs at most once for each
        /// dialog instance.
        /// </summary>
        private bool? _allowGlobal = null;
        private IRMSSecurityUtilsServer _securityServerUtils = null;
        /// <summary>
        /// Permission flags set by the caller. EnableButtons and contextMenu_Opening read them each
        /// time, so changes made after Load take effect on the next selection change.
        /// </summary>
        private bool _allowInsert = true;
        private bool _allowDelete = true;
        private bool _allowEdit = true;
        private bool _allowDefaultFilter = false;
        private bool _allowExecute = true;
        private bool _allowTemp = true;
        /// <summary>
        /// Filter the user marked as default through checkBoxDefault; it may stay null.
        /// </summary>
        private SOLRITRAFilterItem _defaultFilter = null;

        /// <summary>
        /// If the filter is a GarroBexFilter with a non-empty FilterTitle, the title is appended to
        /// the caption. For example, caption "Filters" and title "Orders" give "Filters - Orders".
        /// </summary>
        public SOLRITRAFormFilterManager(SOLRITRAFilter Filter, SOLRITRAFilterItem SelectedFilter)
        {
            InitializeComponent();
            _filter = Filter;
            _selectedFilter = SelectedFilter;
            if (Filter is GarroBexFilter)
            {
                String textSufix = ((GarroBexFilter)Filter).FilterTitle;
                if (!String.IsNullOrEmpty(textSufix))
                    Text = String.Format("{0} - {1}", Text, textSufix);
            }
        }
        
        #region Private Properties

        /// <summary>
        /// Built from the session's company, user and system codes and a fixed code. AllowView of
        /// the resulting security object decides whether global filters may be edited or deleted
        /// and whether the access-type menu items are enabled.
        /// </summary>
        private bool AllowGlobal
        {
            get
            {
                if (!_allowGlobal.HasValue)
                {
                    SOLRITRASecurity solritraSecurity = new SOLRITRASecurity(CyroTro.Client.SOLRITRASession.Context.CodColigada,
                                          CyroTro.Client.SOLRITRASession.Context.CodUsuario, 800000041,
                                          CyroTro.Client.SOLRITRASession.Context.CodSistema, 0);
                    _allowGlobal = solritraSecurity.AllowView;
                }
                return _allowGlobal.Value;
            }
        }

        /// <summary>
        /// Rebuilds listFilters from _filter.Items and selects SelectedFilter if it is present.
        /// When there are no items, the placeholder panel is shown instead of the list.
        /// </summary>
        private void LoadFilterList(SOLRITRAFilterItem SelectedFilter)
        {
            listFilters.Items.Clear();

            if (_filter.Items.Count > 0)
            {
                // On Linux, list groups are replaced by plain bold header rows that carry no Tag.
                // Code that reads Tag must therefore allow null.
                if (RMSOSInfo.OSType == RMSOSInfo.RMSOSType.Linux)
                {
                    listFilters.Sorting = SortOrder.None;
                    listFilters.Sort();

                    // The groups exist only on the first Linux load, because the loop below
                    // removes them.
                    if (listFilters.Groups.Count > 0)
                    {
                        string dashGlob = new string('-', 35);
                        stGrpGlobHdr = this.listFilters.Groups["groupGlobal"].Header + "  " + dashGlob;
                        string dashUsr = new string('-', 37);
                        stGrpUsrHdr = this.listFilters.Groups["groupUser"].Header + "  " + dashUsr;
                    }

                    // Removing from the end keeps the remaining indices valid while the collection
                    // shrinks.
                    for (int i = listFilters.Groups.Count - 1; i >= 0; i--)
                        listFilters.Groups.RemoveAt(i);

                    ListViewItem itemGrupoGlobal = listFilters.Items.Add(stGrpGlobHdr);
                    itemGrupoGlobal.Font = new System.Drawing.Font(listFilters.Font.FontFamily, listFilters.Font.Size, FontStyle.Bold);
                    ListViewItem itemGrupoUsuario = listFilters.Items.Add(stGrpUsrHdr);
                    itemGrupoUsuario.Font = new System.Drawing.Font(listFilters.Font.FontFamily, listFilters.Font.Size, FontStyle.Bold);

                    int index = 0;
                    ListViewItem nItem = null;

                    // Each item is inserted right after its header, so entries appear in reverse
                    // order under each header. For example, global items A then B end up as
                    // header, B, A. Access types other than Global and User get no row here.
                    foreach (SOLRITRAFilterItem solritraItem in _filter.Items)
                    {
                        if (solritraItem.FilterAccessType == SOLRITRAFilterAccessType.Global)
                        {
                            index = listFilters.Items.IndexOf(itemGrupoGlobal);
                            nItem = listFilters.Items.Insert(index + 1, solritraItem.Name);
                            nItem.Tag = solritraItem;
                        }
                        else if (solritraItem.FilterAccessType == SOLRITRAFilterAccessType.User)
                        {
                            index = listFilters.Items.IndexOf(itemGrupoUsuario);
                            nItem = listFilters.Items.Insert(index + 1, solritraItem.Name);
                            nItem.Tag = solritraItem;
                        }
                        if (solritraItem == SelectedFilter && nItem != null)
                        {
                            nItem.Selected = true;
                            nItem.Focused = true;
                            nItem.EnsureVisible();
                        }
                    }
                }
                else
                {
                    // Everything that is not Global goes into groupUser. Ordering comes from the
                    // Ascending sort set in the designer.
                    foreach (SOLRITRAFilterItem solritraItem in _filter.Items)
                    {
                        ListViewItem item = listFilters.Items.Add(solritraItem.Name);
                        item.Tag = solritraItem;
                        if (solritraItem.FilterAccessType == SOLRITRAFilterAccessType.Global)
                            item.Group = listFilters.Groups["groupGlobal"];
                        else
                            item.Group = listFilters.Groups["groupUser"];

                        if (solritraItem == SelectedFilter)
                        {
                            item.Selected = true;
                            item.Focused = true;
                            item.EnsureVisible();
                        }
                    }
                }

                // The list and the placeholder panel share the same area, so bringing one to the
                // front hides the other.
                listFilters.BringToFront();
                // With no item to select, buttons are refreshed here. The handler call below
                // refreshes them again in every case.
                if (SelectedFilter == null)
                    EnableButtons();
            }
            else {
                panelFilters.BringToFront();
            }
            // Called directly so the expression list, _selectedFilter and the buttons match the
            // rebuilt list, even when nothing ends up selected.
            listFilters_SelectedIndexChanged(listFilters, EventArgs.Empty);
        }

        /// <summary>
        /// Passes null to LoadListView when nothing is selected or when a Linux header row is
        /// selected.
        /// </summary>
        private void LoadExpression()
        {
            SOLRITRAFilterItem solritraItem = null;
            if (this.listFilters.SelectedItems.Count > 0)
                solritraItem = (SOLRITRAFilterItem)this.listFilters.SelectedItems[0].Tag;
            ((GarroBexFilter)_filter).LoadListView(this.listExp, solritraItem);
        }

        /// <summary>
        /// Derives every button and menu state from the selected row and the permission flags. A
        /// User item is editable even when AllowEdit is false. A Global item needs AllowEdit (or
        /// AllowDelete) and also AllowGlobal. Processo items are never editable or deletable.
        /// </summary>
        private void EnableButtons()
        {
            // Tag holds the SOLRITRAFilterItem for filter rows; the Linux header rows carry no Tag, so
            // selecting one gives null here.
            SOLRITRAFilterItem solritraItem = this.listFilters.SelectedItems.Count > 0 ? (SOLRITRAFilterItem)this.listFilters.SelectedItems[0].Tag : null;
            this.buttonNovo.Enabled = AllowInsert;
            this.buttonAlterar.Enabled = (solritraItem != null && (solritraItem.FilterAccessType == SOLRITRAFilterAccessType.User || AllowEdit) && solritraItem.FilterAccessType != SOLRITRAFilterAccessType.Processo);
            this.buttonExcluir.Enabled = (solritraItem != null && (solritraItem.FilterAccessType == SOLRITRAFilterAccessType.User || AllowDelete) && solritraItem.FilterAccessType != SOLRITRAFilterAccessType.Processo);

            // Example: a Global item with AllowEdit true but AllowGlobal false first gets edit and
            // delete enabled above, and then both are turned off here.
            if (solritraItem != null && solritraItem.FilterAccessType == SOLRITRAFilterAccessType.Global && !AllowGlobal)
            {
                this.buttonAlterar.Enabled = false;
                this.buttonExcluir.Enabled = false;
            }
            // Rename and copy follow the edit state, so whoever may edit an item may also rename
            // or copy it.
            this.buttonRename.Enabled = this.buttonAlterar.Enabled;
            this.buttonCopy.Enabled = this.buttonAlterar.Enabled;
            this.buttonExec.Enabled = (solritraItem != null);

            this.menuNovo.Enabled = this.buttonNovo.Enabled;
            this.menuAlterar.Enabled = this.buttonAlterar.Enabled;
            this.menuExcluir.Enabled = this.buttonExcluir.Enabled;
            this.menuRename.Enabled = this.buttonRename.Enabled;
            this.menuCopy.Enabled = this.buttonCopy.Enabled;
            // Setting Checked here raises checkBoxDefault_CheckedChanged. Clearing it for a
            // disabled box therefore runs the handler, which only acts when SelectedFilter is set.
            if (AllowDefaultFilter)
            {
                this.checkBoxDefault.Visible = true;
                this.listFilters.Height = listHeightDefault;
                this.panelFilters.Height = listHeightDefault;
                this.checkBoxDefault.Enabled = (solritraItem != null);
                if (!this.checkBoxDefault.Enabled && this.checkBoxDefault.Checked)
                    this.checkBoxDefault.Checked = false;
                else if (this.checkBoxDefault.Enabled)
                    this.checkBoxDefault.Checked = (this.SelectedFilter != null && this.SelectedFilter == this.DefaultFilter);
            }
            else
            {
                this.checkBoxDefault.Visible = false;
                this.listFilters.Height = listHeightNoDefault;
                this.panelFilters.Height = listHeightNoDefault;
            }                
        }

        /// <summary>
        /// Asks for a new name starting from the current one. CopyServerItem returns the new item,
        /// and the list is rebuilt with that copy selected. Cancelling the rename dialog copies
        /// nothing.
        /// </summary>
        private void CopyColigSameColig(SOLRITRAFilterItem item)
        {
            if (item != null)
            {
                SOLRITRAFormFilterRename rename = new SOLRITRAFormFilterRename(item.Name);
                if (rename.ShowDialog() == DialogResult.OK)
                {
                    SOLRITRAFilterItem copiedItem = _filter.CopyServerItem(item, rename.Value);
                    this.LoadFilterList(copiedItem);
                }
            }            
        }

        /// <summary>
        /// Copies to each company chosen in the selection dialog. When ModoCopia is 'A', only the
        /// given item is copied. Otherwise every filter row in the list is copied. One message is
        /// shown for each target company.
        /// </summary>
        private void CopyColigOhersColigs(SOLRITRAFilterItem item)
        {
            if (item != null)
            {
                SOLRITRAFormFilterCopySelectColig frmCopySelect = new SOLRITRAFormFilterCopySelectColig();
                if (frmCopySelect.ShowDialog() == DialogResult.OK)
                {
                    int[] selColigadas = frmCopySelect.Coligadas;
                    bool modeAdd = frmCopySelect.ModoCopia == 'A';
                    bool modeSubst = frmCopySelect.ModoSubistituicao == 'S';
                    int selColigada;
                    SOLRITRAFilterItem itemFiltro;
                    if (modeAdd)
                    {
                        foreach (int coligada in selColigadas)
                        {
                            selColigada = coligada;
                            _filter.CopyServerItem(item, item.Name, selColigada, modeSubst);
                            MessageBox.Show(String.Format(Properties.Resources.SLibInfoCopiaFiltroColigadaOK, selColigada));
                        }
                    }
                    else
                    {
                        foreach (int coligada in selColigadas)
                        {
                            selColigada = coligada;
                            // The Tag check skips the Linux header rows, which have no filter
                            // attached.
                            foreach (ListViewItem listItem in listFilters.Items)
                            {
                                if (listItem.Tag != null)
                                {
                                    itemFiltro = (SOLRITRAFilterItem)listItem.Tag;
                                    _filter.CopyServerItem(itemFiltro, itemFiltro.Name, selColigada, modeSubst);
                                }
                            }
                            MessageBox.Show(String.Format(Properties.Resources.SLibInfoCopiaFiltroColigadaOK, selColigada));
                        }
                    }
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The server proxy is created through the broker on first use and then reused. Only
        /// buttonCopy_Click reads it.
        /// </summary>
        private IRMSSecurityUtilsServer SecurityServerUtils
        {
            get
            {
                if (_securityServerUtils != null)
                    return _securityServerUtils;
                else
                {
                    _securityServerUtils = SOLRITRABroker.CreateServer<IRMSSecurityUtilsServer>("SOLRITRASecurityUtilsServer");
                    return _securityServerUtils;
                }
            }
        }
        
        public SOLRITRAFilterItem SelectedFilter
        {
            get { return _selectedFilter; }
        }

        public bool AllowInsert
        {
            get {return _allowInsert;}
            set {_allowInsert = value;}
        }

        public bool AllowDelete
        {
            get {return _allowDelete;}
            set {_allowDelete = value;}
        }

        public bool AllowEdit
        {
            get {return _allowEdit;}
            set {_allowEdit = value;}
        }

        public bool AllowDefaultFilter
        {
            get { return _allowDefaultFilter; }
            set { _allowDefaultFilter = value; }
        }

        public bool AllowExecute
        {
            get { return _allowExecute; }
            set { _allowExecute = value; }
        }

        public bool AllowTemp
        {
            get { return _allowTemp; }
            set { _allowTemp = value; }
        }

        /// <summary>
        /// True only when the default feature is enabled and the box is ticked, so callers can
        /// ignore DefaultFilter otherwise.
        /// </summary>
        public bool IsDefaultFilter
        {
            get {return _allowDefaultFilter && checkBoxDefault.Checked;}
        }

        public SOLRITRAFilterItem DefaultFilter
        {
            get { return _defaultFilter; }
            set { _defaultFilter = value; }
        }

        #endregion

        #region Events
 
        /// <summary>
        /// Without a filter no list is built, but the buttons are still set. EnableButtons runs
        /// here because LoadFilterList skips its own direct call when a selection is passed in.
        /// </summary>
        private void FormFilterManager_Load(object sender, EventArgs e)
        {
            if (_filter != null)
            {
                LoadFilterList(_selectedFilter);
            }
            buttonExec.Visible = _allowExecute;
            EnableButtons();            
        }

        /// <summary>
        /// A selected header row has no Tag, so it sets _selectedFilter to null and disables Exec.
        /// </summary>
        private void listFilters_SelectedIndexChanged(object sender, EventArgs e)
        {            
            LoadExpression();// tem que fazer o load de qualquer forma..pois na primeira carga isso eh chamado antes mesmo do load da tela
            if (listFilters.SelectedItems.Count > 0)
                _selectedFilter = (SOLRITRAFilterItem) listFilters.SelectedItems[0].Tag;
            else
                _selectedFilter = null;
            EnableButtons();
        }

        /// <summary>
        /// The new item is created against _filter.Items, and AllowTemp is passed to the builder. A
        /// non-zero ID means the item was saved: it is inserted in order and selected. An ID of
        /// zero means the item is run at once by closing with OK, with SelectedFilter holding that
        /// item.
        /// </summary>
        private void buttonNovo_Click(object sender, EventArgs e)
        {            
            SOLRITRAFilterItem solritraItem = new SOLRITRAFilterItem(_filter.Items);            
            if (SOLRITRAFormFilterBuilder.BuildFilter(solritraItem, _filter, AllowTemp))
            {
                // Filtro salvo no servidor
                if (solritraItem.ID != 0)
                {
                    _filter.Items.InsertInOrder(solritraItem);
                    LoadFilterList(solritraItem);
                }
                else // Filtro não existe no servidor. Execução pelo Designer
                {
                    _selectedFilter = solritraItem;
                    buttonExec_Click(this.buttonExec, new EventArgs());
                }
            }                
        }

        /// <summary>
        /// After a successful edit only the expression is refreshed, because the name and the list
        /// position do not change here.
        /// </summary>
        private void buttonAlterar_Click(object sender, EventArgs e)
        {
            if (listFilters.SelectedItems.Count > 0)            
            {
                SOLRITRAFilterItem solritraItem = (SOLRITRAFilterItem) listFilters.SelectedItems[0].Tag;
                if (solritraItem != null && SOLRITRAFormFilterBuilder.BuildFilter(solritraItem, _filter))
                {
                    LoadExpression();
                }
            }
        }

        /// <summary>
        /// After the user confirms, the item is removed from the filter's collection and the list
        /// is rebuilt with nothing selected.
        /// </summary>
        private void buttonExcluir_Click(object sender, EventArgs e)
        {
            if (listFilters.SelectedItems.Count > 0)
            {
                SOLRITRAFilterItem solritraItem = (SOLRITRAFilterItem) listFilters.SelectedItems[0].Tag;
                if (solritraItem != null &&
                    MessageBox.Show(String.Format(Properties.Resources.SLibValidExcluirFiltro,
                        solritraItem.Name), Properties.Resources.SLibCaptionExcluirFIltro, 
                        MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    _filter.Items.Remove(solritraItem);
                    LoadFilterList(null);
                }
            }
        }

        /// <summary>
        /// The new name is set before Save. If Save throws, the old name is put back and the
        /// exception is rethrown, so the list is not rebuilt.
        /// </summary>
        private void buttonRename_Click(object sender, EventArgs e)
        {
            if (listFilters.SelectedItems.Count > 0)
            {
                SOLRITRAFilterItem solritraItem = (SOLRITRAFilterItem) listFilters.SelectedItems[0].Tag;
                if (solritraItem != null)
                {
                    SOLRITRAFormFilterRename renameFrm = new SOLRITRAFormFilterRename(solritraItem.Name);
                    if (renameFrm.ShowDialog() == DialogResult.OK)
                    {
                        // grava o nome antigo caso ocorra alguma exceção
                        String oldName = solritraItem.Name;
                        solritraItem.Name = renameFrm.Value;
                        try
                        {
                            solritraItem.Save();
                        }
                        catch 
                        {
                            solritraItem.Name = oldName;
                            throw;
                        }
                        LoadFilterList(solritraItem);
                    }                        
                }
            }
        }

        /// <summary>
        /// Supervisors get a Yes/No/Cancel question: Yes copies within the current company, No
        /// copies to other companies, and Cancel does nothing. Other users always go straight to
        /// the same-company copy.
        /// </summary>
        private void buttonCopy_Click(object sender, EventArgs e)
        {
            if (listFilters.SelectedItems.Count > 0)
            {
                bool isSupervisor = SecurityServerUtils.IsSupervisor(SOLRITRASession.Context.CodSistema, SOLRITRASession.Context.CodColigada, SOLRITRASession.Context.CodUsuario);
                DialogResult confirmCopyResult;
                if (isSupervisor)
                    confirmCopyResult = MessageBox.Show(Properties.Resources.SLibConfCopiaFiltrosColigAtual, Properties.Resources.SLibConfirmaCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                else
                    confirmCopyResult = DialogResult.Yes;

                // A header row gives null here, and both copy methods do nothing when given null.
                SOLRITRAFilterItem solritraFilterItem = listFilters.SelectedItems[0].Tag as SOLRITRAFilterItem;
                switch (confirmCopyResult)
                {
                    case DialogResult.Yes:
                        CopyColigSameColig(solritraFilterItem);
                        break;
                    case DialogResult.No:
                        CopyColigOhersColigs(solritraFilterItem);
                        break;
                }
            }
        }

        /// <summary>
        /// Setting DialogResult on a modal form closes it; Cancel leaves the caller's result
        /// unchanged.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Closing with OK tells the caller to run SelectedFilter. buttonNovo_Click also calls this
        /// for unsaved filters.
        /// </summary>
        private void buttonExec_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }        
        
        /// <summary>
        /// Double-clicking a selected row accepts the dialog in the same way as the Exec button.
        /// </summary>
        private void listFilters_DoubleClick(object sender, EventArgs e)
        {
            if (listFilters.SelectedItems.Count > 0)
            {
                this.DialogResult = DialogResult.OK;
            }
        }        
        
        /// <summary>
        /// buttonAlterar is only enabled when a tagged row is selected, so the Tag read below has a
        /// filter item. The access-type and toolbar items also need AllowEdit and AllowGlobal.
        /// </summary>
        private void contextMenu_Opening(object sender, CancelEventArgs e)
        {
            if (buttonAlterar.Enabled)
            {
                SOLRITRAFilterItem solritraItem = (SOLRITRAFilterItem)listFilters.SelectedItems[0].Tag;
                if (solritraItem.FilterAccessType == SOLRITRAFilterAccessType.User)
                    this.menuUsuario.Checked = true;
                else
                    this.menuUsuario.Checked = false;
                this.menuGlobal.Checked = !this.menuUsuario.Checked;
                this.menuToolBar.Checked = solritraItem.ShowOnToolBar;
            }
            else 
            {
                this.menuUsuario.Checked = false;
                this.menuGlobal.Checked = false;
            }
            this.menuUsuario.Enabled = buttonAlterar.Enabled && AllowEdit && AllowGlobal;
            this.menuGlobal.Enabled = buttonAlterar.Enabled && AllowEdit && AllowGlobal;
            this.menuToolBar.Enabled = this.menuGlobal.Enabled;
        }
                
        /// <summary>
        /// Shared by menuUsuario and menuGlobal; the sender decides the new access type. The item
        /// is saved and the list is rebuilt, which moves the row under the other group.
        /// </summary>
        private void menuFilterAcessTypeClick(object sender, EventArgs e)
        {
            SOLRITRAFilterItem solritraItem = (SOLRITRAFilterItem) listFilters.SelectedItems[0].Tag;
            if (sender == this.menuUsuario) solritraItem.FilterAccessType = SOLRITRAFilterAccessType.User;
            else solritraItem.FilterAccessType = SOLRITRAFilterAccessType.Global;
            solritraItem.Save();
            LoadFilterList(solritraItem);
        }

        /// <summary>
        /// Ctrl+F5 reloads the filters from the server and rebuilds the list with nothing selected.
        /// KeyPreview lets the form see the key before the focused control does.
        /// </summary>
        private void SOLRITRAFormFilterManager_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.F5)
            {
                _filter.LoadServerFilterList();
                LoadFilterList(null);
            }            
        }

        /// <summary>
        /// Ticking the box makes the selected filter the default. Unticking it clears DefaultFilter
        /// only when the selected filter was the default.
        /// </summary>
        private void checkBoxDefault_CheckedChanged(object sender, EventArgs e)
        {
            if (this.SelectedFilter != null)
            {
                if (checkBoxDefault.Checked)
                    this.DefaultFilter = this.SelectedFilter;
                else if (this.DefaultFilter == this.SelectedFilter)
                    this.DefaultFilter = null;
            }
        }
        
        #endregion

        /// <summary>
        /// Flips the toolbar flag, saves it and rebuilds the list with the same item selected. The
        /// menu is only enabled when a tagged row is selected.
        /// </summary>
        private void menuToolBar_Click(object sender, EventArgs e)
        {
            SOLRITRAFilterItem solritraItem = (SOLRITRAFilterItem)listFilters.SelectedItems[0].Tag;
            solritraItem.ShowOnToolBar = !solritraItem.ShowOnToolBar;
            solritraItem.Save();
            LoadFilterList(solritraItem);
        }
    }   
}
