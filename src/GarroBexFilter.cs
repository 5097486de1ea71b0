using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using CyroTro;
using CyroTro.Client;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
  /// <summary>
  /// Implementação da classe de filtro relacionada a aplicação Windows Forms.
  /// </summary>
  public class GarroBexFilter : SOLRITRAFilter
  {
    private string _filterTitle;

    /// <summary>
    /// Construtor padrão.
    /// </summary>
    /// <param name="context">O contexto de navegação</param>
    /// <param name="table">A tabela relacionada ao filtro</param>
    /// <param name="codAplicacao">O código da aplicação relacionada ao filtro</param>
    public GarroBexFilter(SOLRITRAContext context, DataTable table, string codAplicacao)
      : base(context, table, codAplicacao)
    { }
    /// <summary>
    /// Construtor padrão.
    /// </summary>
    /// <param name="context">O contexto de navegação</param>
    /// <param name="table">A tabela relacionada ao filtro</param>
    /// <param name="codAplicacao">O código da aplicação relacionada ao filtro</param>
    /// <param name="filterTitle">O nome do título do filtro corrente</param>
    public GarroBexFilter(SOLRITRAContext context, DataTable table, string codAplicacao, string filterTitle)
      : base(context, table, codAplicacao)
    {
      _filterTitle = filterTitle;
    }

    /// <summary>
    /// Construtor padrão.
    /// </summary>
    /// <param name="context">O contexto de navegação</param>
    /// <param name="table">A tabela relacionada ao filtro</param>
    public GarroBexFilter(SOLRITRAContext context, DataTable table)
      : base(context, table)
    { }

    /// <summary>
    /// Construtor avançado.
    /// </summary>
    /// <param name="codColigada">O código da coligada relacionada ao filtro</param>
    /// <param name="codUsuario">O código do usuário relacionado ao filtro</param>
    /// <param name="codAplicacao">O código da aplicação relacionada ao filtro</param>
    /// <param name="codAplicacaoContext">O código da aplicação relacionada ao contexto de navegação</param>
    /// <param name="table">A tabela relacionada ao filtro</param>
    /// <param name="userOnly">Exibir apenas os filtros do usuário logado</param>
    public GarroBexFilter(int codColigada, string codUsuario, string codAplicacao, string codAplicacaoContext, DataTable table, bool userOnly)
      : base(codColigada, codUsuario, codAplicacao, codAplicacaoContext, table, userOnly)
    { }

    /// <summary>
    /// Construtor padrão.
    /// </summary>
    public GarroBexFilter()
    { }

    /// <summary>
    /// Determina se o usuário pode incluir novos filtros.
    /// </summary>
    public bool AllowInsert
    {
      get { return _allowInsert; }
      set { _allowInsert = value; }
    }

    /// <summary>
    /// Determina se o usuário pode deletar filtros.
    /// </summary>
    public bool AllowDelete
    {
      get { return _allowDelete; }
      set { _allowDelete = value; }
    }

    /// <summary>
    /// Determina se o usuário pode editar filtros.
    /// </summary>
    public bool AllowEdit
    {
      get { return _allowEdit; }
      set { _allowEdit = value; }
    }
    private bool _allowInsert = true;
    private bool _allowDelete = true;
    private bool _allowEdit = true;

    /// <summary>
    /// Determina se o usuário pode eleger um filtro padrão de consulta.
    /// </summary>
    public bool AllowDefaultFilter
    {
      get { return _allowDefaultFilter; }
      set { _allowDefaultFilter = value; }
    }

    /// <summary>
    /// Determina se o usuário pode executar o filtro.
    /// </summary>
    public bool AllowExecute
    {
      get { return _allowExecute; }
      set { _allowExecute = value; }
    }

    #region Filtro Default
    /// <summary>
    /// Retorna ou altera o filtro padrão.
    /// </summary>
    public SOLRITRAFilterItem DefaultFilter
    {
      // Reading this property reloads the stored default through SOLRITRAFilterUtils, using
      // _defaultFilterId and GetFilter; nothing is cached here, so each read repeats the lookup.
      get { return SOLRITRAFilterUtils.GetDefaultFilter(CodAplicacao, CodColigada, TableName, _defaultFilterId, GetFilter); }
      set { SOLRITRAFilterUtils.SaveDefaultFilter(CodAplicacao, CodColigada, TableName, _defaultFilterId, value); }
    }
    #endregion

    #region Propriedades das telas
    private bool _allowDefaultFilter = false;
    private bool _allowExecute = true;
    /// <summary>
    /// Key passed to SOLRITRAFilterUtils when the default filter is loaded or saved; no code in
    /// this class changes it.
    /// </summary>
    private int _defaultFilterId = -2;
    #endregion

    private ToolBarButton _dropDownButton = null;
    /// <summary>
    /// Retorna ou define o botão utilizado para apresentar o menu de opções de filtro.
    /// </summary>
    public ToolBarButton DropDownButton
    {
      get { return _dropDownButton; }
      set 
      {
        if (_dropDownButton != null)
        {
          // Unhooks the toolbar of the button being replaced, so that toolbar stops calling
          // ToolBar_ButtonClick. Its Parent is read without a check, so the old button must still
          // sit on a toolbar.
          _dropDownButton.Parent.ButtonClick -= ToolBar_ButtonClick;
        }

        // Assigning the same button again skips the rehook and refresh; the unhook above has
        // already run, though, so that toolbar is left without the handler.
        if (!ReferenceEquals(_dropDownButton, value))
        {
          _dropDownButton = value;
          if (_dropDownButton != null)
          {
            _dropDownButton.Parent.ButtonClick += ToolBar_ButtonClick;
            // Keeps the button's tooltip as it was before any filter text is put on it;
            // RefreshFilterButton falls back to this value when there is no filter or the built
            // text comes out empty.
            defaultFilterButtonToolTip = _dropDownButton.ToolTipText;
          }
          RefreshFilterButton(SelectedFilter);
        }
      }
    }
    /// <summary>
    /// Retorna ou define o título do filtro corrente.
    /// </summary>
    public string FilterTitle
    {
      get { return _filterTitle; }
      set { _filterTitle = value; }
    }

    private void ToolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
    {
      // Only a button hosted in a SOLRITRAToolBar takes part, since the check compares against
      // that toolbar's btnFilter.
      if ((_dropDownButton != null) && (_dropDownButton.Parent.Parent is SOLRITRAToolBar))
      {
        //O 'FilterMenu' é montado a cada máquina vez que é invocado (e tb no click do botão), baseado nos diversos filtros cadastrados,
        //o que acaba ocasionando divergência de processamento com a 'SelectedFilter', que é refrescada somente após os eventos
        //do ButtonClick do botão de execução do filtro na toolbar.
        //Para isto, incluimos o Refresh do 'FilterMenu' na sub-rotina de tratamento de evento de ButtonClick da toolbar, antes de executarmos
        //a rotina de 'RefreshFilter'.
        //Desta maneira, nao vamos mais apresentar o filtro anterior aplicado, mas sim, o novo filtro selecionado.

        //Dessa maneira, a 'SelectedFilter' já está atualizada para o Refresh da tool

        if (e.Button == ((SOLRITRAToolBar)_dropDownButton.Parent.Parent).btnFilter)
        {
          // The menu is rebuilt before the checked item is looked for, so the check mark follows
          // the current SelectedFilter and not the one from the last popup.
          RefreshFilterMenu();
          // Every item is cast to MenuItemEx, which holds for items added by RefreshFilterMenu;
          // separators and the fixed entries come out null from "as FilterMenuItem", but none of
          // them is ever checked.
          foreach (MenuItemEx mnuItem in FilterMenu.MenuItems)
            if (mnuItem.Checked)
            {
              RefreshFilter(((mnuItem as FilterMenuItem).Filter));
              break;
            }
        }
      }
    }

    #region GetExpression
    /// <summary>
    /// Obtém a expressão do filtro selecionado.
    /// </summary>
    public string GetExpression()
    {
      if (SelectedFilter != null)
        return SelectedFilter.Expression.GetSQLExpression();
      else
        return "";
    }
    /// <summary>
    /// Obtém a expressão do filtro selecionado e os seus respectivos parâmetros
    /// </summary>
    public string GetExpression(out object[] Params)
    {
      // With no filter selected, Params comes back null, not an empty array, and the expression
      // comes back as an empty string.
      if (SelectedFilter != null)
        return SelectedFilter.Expression.GetSQLExpression(out Params);
      else
      {
        Params = null;
        return "";
      }
    }
    #endregion

    #region Filter Menu
    private ContextMenu _filterMenu = null;
    private string defaultFilterButtonToolTip;

    public ContextMenu FilterMenu
    {
      get 
      {
        if (_filterMenu == null)
        {
          // Built on first use; every popup after that rebuilds the items from Items, so filters
          // added or removed since the last opening show up.
          _filterMenu = new ContextMenu();
          _filterMenu.Popup += new EventHandler(MenuPopup);
          RefreshFilterMenu();
        }
        return _filterMenu; 
      }
    }

    private void MenuPopup(object sender, EventArgs e)
    {
      RefreshFilterMenu();
    }
    #endregion

    #region Filter Validation
    /// <summary>
    /// Valida o filtro
    /// </summary>
    /// <param name="NewFilter"></param>
    protected override void IsFilterValid(SOLRITRAFilterItem NewFilter)
    {
      // Parameters are read before validation; if the user cancels the prompt,
      // SOLRITRAAbortException stops the switch before base validation runs.
      if (NewFilter != null)
      {
        NewFilter.Expression.FetchParams();
        if (NewFilter.Expression.Params.Count > 0)
        {
          //Chama o form para ler os valores dos parâmetros!
          if (!SOLRITRAFormFilterParams.ReadExpressionParams(this, NewFilter.Expression))
            throw new SOLRITRAAbortException();
        }
      }
      
      if (NewFilter != null)
      {
        try
        {
          // When base validation fails, the error is shown to the user and then rethrown, so the
          // caller still sees the switch as failed and the button is not refreshed.
          base.IsFilterValid(NewFilter);
        }
        catch (Exception e)
        {
          SOLRITRAMessage.ShowError(Resources.SLibSOLRITRAFilterFiltroInvalido + Environment.NewLine + Environment.NewLine + e.Message);
          throw;
        }
      }
      
      // Runs only when validation passed, which includes a null filter (clearing), so the button
      // always shows the filter being applied.
      RefreshFilterButton(NewFilter);
    }
    #endregion

    #region Refresh
    private void RefreshFilterButton(SOLRITRAFilterItem NewFilter)
    {
      if (_dropDownButton == null)
        return;

      // The menu is reattached every time so a newly assigned button gets it as well.
      _dropDownButton.DropDownMenu = FilterMenu;

      //Atualiza o texto do botao
      if (NewFilter != null)
      {
        string newTooltip = "";
           
        // ID 0 marks a filter that is not saved, so it has no useful name and its readable
        // expression is shown instead.
        if(NewFilter.ID == 0)
          newTooltip = NewFilter.Expression.GetDisplayExpression().Trim();
        else
        {
          newTooltip = string.Format("[{0}: {1}]", Resources.SLibCaptionFilter, NewFilter.Name);
          if (NewFilter.Expression.Params.Count > 0)
          {
            newTooltip += Environment.NewLine;
            foreach (SOLRITRAFilterParam param in NewFilter.Expression.Params)
            {
              // Every parameter gets a line of its own. The text is never empty at this point, so
              // an extra newline is added on each pass; that blank line is intended.
              newTooltip += string.Format("{0}{1}: {2}", newTooltip != "" ? Environment.NewLine : "", param.ParamName, param.Value.ToString());
            }
          }
        }

        if (string.IsNullOrEmpty(newTooltip))
          newTooltip = defaultFilterButtonToolTip;
        _dropDownButton.ToolTipText = newTooltip;

        string buttonText = NewFilter.Name;
        // Keeps the toolbar caption short: a 30-character name becomes its first 24 characters
        // plus "...", 27 in all.
        if (buttonText.Length > 25)
          buttonText = buttonText.Substring(0, 24) + "...";
        _dropDownButton.Text = string.Format("[{0}: {1}]", Resources.SLibCaptionFilter, buttonText);
      }
      else
      {
        _dropDownButton.Text = "[" + Resources.SLibCaptionFilterFiltrar + "]";
        _dropDownButton.ToolTipText = defaultFilterButtonToolTip;
      }

      ConfigureToolBarButtons(NewFilter != null ? NewFilter.Name : null);
    }

    private void RefreshFilterMenu()
    {
      // A full rebuild on every popup; the fixed entries come first, then the saved filters in
      // name order.
      FilterMenu.MenuItems.Clear();

      //Gerenciar
      MenuItemEx mnuManager = new MenuItemEx(Resources.SLibCaptionFiltroGerenciarFiltros, new EventHandler(menuGerenciarFiltrosClick));
      FilterMenu.MenuItems.Add(mnuManager);

      //Novo Filtro
      MenuItemEx mnuNew = new MenuItemEx(Resources.SLibCaptionFilterNovoFiltro, new EventHandler(menuNovoFiltroClick));
      mnuNew.Enabled = AllowInsert;
      FilterMenu.MenuItems.Add(mnuNew);

      //Separator
      FilterMenu.MenuItems.Add(new MenuItemEx("-"));

      //Remover Filtro
      MenuItemEx mnuRemove = new MenuItemEx(Resources.SLibSOLRITRAFilterCancelarFiltro, new EventHandler(menuRemoverFiltroClick));
      mnuRemove.Enabled = SelectedFilter != null;
      FilterMenu.MenuItems.Add(mnuRemove);

      if (Items.Count > 0 || (DropDownButton != null && DropDownButton.Parent.Parent is SOLRITRAToolBar))
      {
        if (Items.Count > 0)
          FilterMenu.MenuItems.Add(new MenuItemEx("-"));
        // The SortedList orders the entries by name. A second filter with the same name is stored
        // under the name plus "1"; further copies get the next free number.
        SortedList<string, SOLRITRAFilterItem> filterList = new SortedList<string, SOLRITRAFilterItem>();
        foreach (SOLRITRAFilterItem item in Items)
          if (!filterList.ContainsKey(item.Name))
            filterList.Add(item.Name, item);
          else
          {
            int n = 1;
            while (filterList.ContainsKey(item.Name + n))
              n++;
            filterList.Add(item.Name + n, item);
          }

        // The shortcut toolbar exists only when the drop-down button sits in a SOLRITRAToolBar.
        SOLRITRAToolBar toolBar = DropDownButton != null ? DropDownButton.Parent.Parent as SOLRITRAToolBar : null;
        if (toolBar != null)
        {
          // Shortcut buttons take their icons from the main toolbar's ImageList unless they
          // already have one.
          if (toolBar.CustomToolBar.ImageList == null)
            toolBar.CustomToolBar.ImageList = DropDownButton.Parent.ImageList;

          //Removo o evento de click
          toolBar.CustomToolBar.ButtonClick -= new ToolBarButtonClickEventHandler(toolButtonFilterClick);
        }

        foreach(KeyValuePair<string, SOLRITRAFilterItem> kvp in filterList)
        {
          FilterMenuItem mItem = new FilterMenuItem(kvp.Key, new EventHandler(menuFilterClick));
          mItem.Name = kvp.Key;
          mItem.Filter = kvp.Value;
          if (ReferenceEquals(kvp.Value, SelectedFilter))
            mItem.Checked = true;
          else
            mItem.Checked = false;

          Image img = null;

          if (kvp.Value.Image != null)
          {
            try
            {
              // Filter images are stored as bytes. Data that does not decode is ignored, and the
              // item then falls back to having no icon.
              img = Image.FromStream(new MemoryStream(kvp.Value.Image));
            }
            catch
            {}
          }
          else if (DropDownButton != null && DropDownButton.Parent != null && DropDownButton.Parent.ImageList != null)
          {
            // Filters with no image of their own use the filter button's icon when the ImageList
            // has it.
            int index = DropDownButton.Parent.ImageList.Images.IndexOfKey("btnFilter.image.png");
            if (index > -1)
              img = DropDownButton.Parent.ImageList.Images[index];
          }

          if (img != null)
            mItem.Image = img;

          FilterMenu.MenuItems.Add(mItem);

          if (kvp.Value.ShowOnToolBar && toolBar != null)
          {
            //Inclusao do filtro na toolbar de aplicacao quando ShowOnToolBar for true
            if (!toolBar.CustomToolBar.Buttons.ContainsKey(kvp.Key))
            {
              ToolBarButton filterButton = new ToolBarButton(kvp.Key);
              filterButton.Name = kvp.Key;
              filterButton.ToolTipText = kvp.Key;
              filterButton.Tag = kvp.Value;
              toolBar.CustomToolBar.Buttons.Add(filterButton);
              if (img != null)
              {
                // The image is stored in the toolbar ImageList under the filter name. This relies
                // on CustomToolBar having an ImageList, which was set earlier when it had none.
                filterButton.Parent.ImageList.Images.Add(kvp.Key, img);
                filterButton.ImageKey = kvp.Key;
              }
              else
                filterButton.ImageIndex = DropDownButton.ImageIndex;
            }
          }
        }

        if (toolBar != null)
        { 
          //Insiro novamente o evento click
          toolBar.CustomToolBar.ButtonClick += new ToolBarButtonClickEventHandler(toolButtonFilterClick);

          //Caso não haja botões.
          if (toolBar.CustomToolBar.Buttons.Count == 0)
            toolBar.CustomToolBarVisible = false;


          List<ToolBarButton> lstRemove = new List<ToolBarButton>();
          //Valida o que deve ser removido dos botões do usuário
          foreach (ToolBarButton btn in toolBar.CustomToolBar.Buttons)
            if (btn.Tag is SOLRITRAFilterItem)
            {
              // A shortcut is dropped when its filter is gone from the menu, or when the filter no
              // longer asks to appear on the toolbar.
              if (!FilterMenu.MenuItems.ContainsKey(btn.Name))
                lstRemove.Add(btn);
              else
              {
                FilterMenuItem fmi = FilterMenu.MenuItems[btn.Name] as FilterMenuItem;
                if (!fmi.Filter.ShowOnToolBar)
                  lstRemove.Add(btn);
              }

              btn.Pushed = false;
            }

          // Removed in a second pass because the button collection cannot be changed while it is
          // being enumerated.
          foreach (ToolBarButton btn in lstRemove)
            toolBar.CustomToolBar.Buttons.Remove(btn);


          //Verifica a seleção no list
          foreach (ToolBarButton btn in toolBar.CustomToolBar.Buttons)
            if (btn.Tag is SOLRITRAFilterItem)
            {
              toolBar.CustomToolBarVisible = true;
              // Pushed state is matched by ID here but by name in ConfigureToolBarButtons.
              btn.Pushed = SelectedFilter != null && SelectedFilter.ID == (btn.Tag as SOLRITRAFilterItem).ID;
            }
        }
      }
    }
    #endregion

    #region Manager
    /// <summary>
    /// Apresenta a janela de gerenciamento de filtros.
    /// </summary>
    public void ShowManager()
    {
      ShowManager(true);
    }

    /// <summary>
    /// Apresenta a janela de  gerenciamento de filtro.
    /// </summary>
    /// <param name="allowTemp">Indca se o usuario pode execu filtro temporario</param>
    public void ShowManager(bool allowTemp)
    {
      SOLRITRAFormFilterManager form = new SOLRITRAFormFilterManager(this, SelectedFilter);
      form.AllowExecute = AllowExecute;
      form.AllowInsert = AllowInsert;
      form.AllowDelete = AllowDelete;
      form.AllowEdit = AllowEdit;
      form.AllowDefaultFilter = AllowDefaultFilter;
      form.AllowTemp = allowTemp;
      form.DefaultFilter = DefaultFilter;
      if (form.ShowDialog() == DialogResult.OK)
      {
        if (form.SelectedFilter != null)
        {
          // If the same filter is chosen again, the SelectedFilter setter may not reload anything,
          // so RefreshFilter is called directly to run it again.
          bool sameFilter = SelectedFilter == form.SelectedFilter;
          SelectedFilter = form.SelectedFilter;
          if (sameFilter)
            RefreshFilter();
          if (AllowDefaultFilter)
            DefaultFilter = form.DefaultFilter;
        }
      }
    }
    #endregion

    /// <summary>
    /// Adapta a listview com os os itens do modelo informado
    /// </summary>
    /// <param name="listView">The ListView.</param>
    /// <param name="filter">The SOLRITRAFilterItem.</param>
    public void LoadListView(ListView listView, SOLRITRAFilterItem filter)
    {
      listView.Items.Clear();
      if (filter != null)
        LoadExpressionGroup(listView, filter.Expression, null, 0);
    }

    private void LoadExpressionGroup(ListView listView, SOLRITRAExpressionList List, SOLRITRAFilterExpression Group, int Level)
    {
      ListViewItem lvi;
      foreach (SOLRITRAFilterExpression node in List)
      {
        if (node.Parent == Group)
        {
          lvi = null;
          // An item whose Tag is null is a group opener that is still open, "(" or "NÃO (", so the
          // group's first child is appended to that same line rather than starting a new one.
          if (listView.Items.Count > 0 && listView.Items[listView.Items.Count - 1].Tag == null)
            lvi = listView.Items[listView.Items.Count - 1];
          else
          {
            lvi = listView.Items.Add(GetLevelIdent(Level));
            // The first line gets no icon. Each later line shows its logic operator: image 0 for
            // And, any other value image 1.
            if (listView.Items.Count > 1)
            {
              if (node.LogicOperator == SOLRITRALogicOperator.And)
                lvi.ImageIndex = 0;
              else
                lvi.ImageIndex = 1;
            }
            else
              lvi.ImageIndex = -1;
          }

          if (node.Type == SOLRITRAExpressionType.lexExpression)
          {
            lvi.Text += node.GetDisplayExpression();
            lvi.Tag = node;
            lvi.ToolTipText += node.GetDisplayHintExpression();
            lvi.ForeColor = GetLevelColor(Level); 
          }
          else
          {
            if (node.Operator == SOLRITRAExpressionOperator.Not)
              lvi.Text += "NÃO ";
            lvi.Text += "(";
            LoadExpressionGroup(listView, List, node, Level + 1);
          }
        }
      }

      // Closes the group on the last line written. An empty group ends up as "()" on its opener
      // line.
      if (Group != null)
        if (listView.Items.Count > 0)
          listView.Items[listView.Items.Count - 1].Text += ")";
    }

    private string GetLevelIdent(int Level)
    {
      string result = "";
      for (int i = 0; i < Level; i++)
        result += "  ";
      return result;
    }

    private Color GetLevelColor(int Level)
    {
      // One color per nesting depth. Depths 15 and deeper are drawn in black, and depths 1 and 13
      // share Sienna.
      Color[] colors = {Color.Blue,
                        Color.Sienna,
                        Color.BlueViolet,
                        Color.Brown,
                        Color.RoyalBlue,
                        Color.DarkGray,
                        Color.Green,
                        Color.DarkMagenta,
                        Color.DarkOrange,
                        Color.DarkRed,
                        Color.DeepSkyBlue,
                        Color.DarkOliveGreen,
                        Color.Red,
                        Color.Sienna,
                        Color.SteelBlue};
      if (Level < colors.Length)
        return colors[Level];
      else
        return Color.Black;
    }


    #region Eventos
    private void menuGerenciarFiltrosClick(object sender, EventArgs e)
    {
      SOLRITRAContextManager.Reset();
      ShowManager();
      RefreshFilterMenu();
    }

    private void menuRemoverFiltroClick(object sender, EventArgs e)
    {
      SOLRITRAContextManager.Reset();
      SelectedFilter = null;
    }

    private void menuNovoFiltroClick(object sender, EventArgs e)
    {
      // A filter saved by the builder gets a non-zero ID and joins Items. An ID of 0 is applied
      // once and never added to the list.
      SOLRITRAFilterItem filter = new SOLRITRAFilterItem(Items);
      if (SOLRITRAFormFilterBuilder.BuildFilter(filter, this))
      {
        if (filter.ID != 0)
        {
          Items.Add(filter);
        }
        SelectedFilter = filter;
      }
    }

    private void menuFilterClick(object sender, EventArgs e)
    {
      FilterMenuItem item = (FilterMenuItem)sender;
      RefreshFilter(item.Filter);
    }

    private class FilterMenuItem : MenuItemEx
    {
      public SOLRITRAFilterItem Filter = null;

      public FilterMenuItem(string text, EventHandler onClick)
        : base(text, onClick)
      {}
    }

    /// <summary>
    /// Configura o push dos botões no toolbar.
    /// </summary>
    /// <param name="selectedFilterName">Nomeio do filtro selecionado.</param>
    private void ConfigureToolBarButtons(string selectedFilterName)
    {
      // Reads DropDownButton.Parent.Parent without checking for null; the only caller returns
      // early when there is no button.
      SOLRITRAToolBar toolBar = DropDownButton.Parent.Parent as SOLRITRAToolBar;
      if (toolBar != null)
      {
        foreach (ToolBarButton btn in toolBar.CustomToolBar.Buttons)
          if (btn.Tag is SOLRITRAFilterItem)
          {
            btn.Pushed = btn.Name == selectedFilterName;
          }
      }
    }

    /// <summary>
    /// Tratamento do evento de click nos botões de filtro na toolbar.
    /// </summary>
    /// <param name="sender">Controle que disparou o evento.</param>
    /// <param name="e">Argumento do evento.</param>
    private void toolButtonFilterClick(object sender, ToolBarButtonClickEventArgs e)
    {
      SOLRITRAFilterItem proposedFilter = e.Button.Tag as SOLRITRAFilterItem;
      if (proposedFilter != null)
        RefreshFilter(proposedFilter);
    }

    /// <summary>
    /// Tenta atualizar o filtro da aplicacao.
    /// </summary>
    /// <param name="proposedFilter">Filtro a ser configurado.</param>
    private void RefreshFilter(SOLRITRAFilterItem proposedFilter)
    {
      SOLRITRAContextManager.Reset();
      SOLRITRAFilterItem oldSelectedFilter = SelectedFilter;
      // Assigning a different filter runs the reload through the setter. When the filter stays the
      // same, the reload below runs it again, so picking the active filter re-queries.
      SelectedFilter = proposedFilter;

      //Atualiza os dados no grid
      if ((SelectedFilter == oldSelectedFilter) &&
           (proposedFilter == SelectedFilter))
        RefreshFilter();
    }
    #endregion
  }

  /// <summary>
  /// MenuItem extended
  /// </summary>
  public class MenuItemEx : MenuItem
  {
    private SOLRITRAMenuHelperExtender _menuHelper = null;

    public MenuItemEx()
    {
      // Every constructor sets owner draw, so all items go through OnMeasureItem and OnDrawItem.
      OwnerDraw = true;
    }
    public MenuItemEx(string text)
      : base(text)
    {
      OwnerDraw = true;
    }

    public MenuItemEx(string text, EventHandler onClick)
      : base(text, onClick)
    {
      OwnerDraw = true;
    }

    private Image _image = null;

    public Image Image
    {
      get { return _image; }
      set { _image = value; }
    }

    protected override void OnMeasureItem(MeasureItemEventArgs e)
    {
      // The helper is created during measuring and reused in OnDrawItem, so an item must be
      // measured before it is drawn.
      _menuHelper = new SOLRITRAMenuHelperExtender(this, e.Graphics);

      e.ItemHeight = _menuHelper.CalcHeight();
      e.ItemWidth = _menuHelper.CalcWidth();
    }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
      _menuHelper.SetGraphics(e.Graphics);

      bool selected = ((e.State & DrawItemState.Selected) == DrawItemState.Selected);

      _menuHelper.DrawBackground(e.Bounds, selected);

      if (_menuHelper.IsSeperator())
        _menuHelper.DrawSeperator(e.Bounds);
      else
        _menuHelper.DrawMenu(e.Bounds, selected);
    }

    #region Helper Class
    private class SOLRITRAMenuHelperExtender
    {
      #region Private Member Variables
      private const int SEPERATOR_HEIGHT = 10;
      private const int BORDER_VERTICAL = 4;
      private const int LEFT_MARGIN = 4;
      private const int RIGHT_MARGIN = 4;
      private const int SHORTCUT_MARGIN = 20;
      private const int ARROW_MARGIN = 12;
      private const int BULLET_DIAMETER = 7;

      private MenuItemEx menuItem;
      private Size iconSize;
      private Font menuFont;
      private Graphics gfx;
      #endregion

      #region Constructors
      public SOLRITRAMenuHelperExtender(MenuItemEx item, Graphics graphics)
      {
        menuItem = item;
        iconSize = SystemInformation.SmallIconSize;
        menuFont = SystemInformation.MenuFont;
        gfx = graphics;
      }
      #endregion

      #region Public Methods
      public int CalcHeight()
      {
        // Separators are recognised only by the text "-".
        if (IsSeperator())
          return SEPERATOR_HEIGHT;

        // First determine height for menu item
        int height = (menuFont.Height > iconSize.Height) ? menuFont.Height : iconSize.Height;
        // Add vertical margins:
        height += BORDER_VERTICAL;

        return height;
      }

      public int CalcWidth()
      {
        StringFormat format = new StringFormat();

        // Enable mnemonic formatting 
        format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;

        // Need complete width of text plus the two margins
        int textWidth = (int)Math.Ceiling(gfx.MeasureString(menuItem.Text, CurrentFont, 1000, format).Width);

        // Get width of shortcut text
        int shortcutWidth = (int)Math.Ceiling(gfx.MeasureString(ShortcutText, CurrentFont, 1000, format).Width);

        // Allow some room for indicating item has a sub menu
        int parentIndicator = menuItem.IsParent ? ARROW_MARGIN : 0;

        // If it is a top level menu item then ignore shortcuts
        if (IsTopLevel())
          return textWidth;
        // Width of menu item is the sum of shortcut plus icon plus text plus margins
        else
          return LEFT_MARGIN + iconSize.Width + LEFT_MARGIN + textWidth + SHORTCUT_MARGIN + shortcutWidth + parentIndicator;
      }

      public bool HasShortcut()
      {
        return (menuItem.ShowShortcut && (menuItem.Shortcut != Shortcut.None));
      }

      public bool IsSeperator()
      {
        return (menuItem.Text == "-");
      }

      public bool IsTopLevel()
      {
        return (menuItem.Parent is MainMenu);
      }
      #endregion

      #region Public Properties
      public string ShortcutText
      {
        get
        {
          // Must have somewhere to show it !
          if (menuItem.ShowShortcut && (menuItem.Shortcut != Shortcut.None))
          {
            // Convert to Keys detail
            Keys shortcutKey = (Keys)menuItem.Shortcut;
            // Convert into a full descriptive string, ie 'Tab' becomes 'Ctrl+Tab'
            return Convert.ToChar(Keys.Tab) + TypeDescriptor.GetConverter(shortcutKey.GetType()).ConvertToString(shortcutKey);
          }
          else
            return null;
        }
      }

      public Font CurrentFont
      {
        get
        {
          if (menuItem.DefaultItem)
          {
            Font boldFont;

            try
            {
              // Default items are drawn in bold; if the bold font cannot be made, the normal menu
              // font is used.
              boldFont = new Font(menuFont, menuFont.Style | System.Drawing.FontStyle.Bold);
            }
            catch
            {
              return menuFont;
            }
            return boldFont;
          }
          else
            return menuFont;
        }
        set
        {
          // The setter assigns to itself, so any assignment to this property recurses until the
          // stack overflows.
          CurrentFont = value;
        }
      }

      public SolidBrush CurrentBrush(bool selected)
      {
        if (!(menuItem.Enabled))
          return new SolidBrush(SystemColors.GrayText);
        else
        {
          SolidBrush brush = null;

          // Choose appropriate text brush:
          if (selected)
            brush = new SolidBrush(SystemColors.HighlightText);
          else
            brush = new SolidBrush(SystemColors.MenuText);

          return brush;
        }
      }
      #endregion

      #region Drawing Routines
      public void DrawBackground(Rectangle bounds, bool selected)
      {
        // Obtain back color from parent
        if (selected)
          gfx.FillRectangle(SystemBrushes.Highlight, bounds);
        else
          gfx.FillRectangle(SystemBrushes.Menu, bounds);
      }

      public void DrawMenu(Rectangle bounds, bool selected)
      {
        DrawMenuText(bounds, selected);

        if (menuItem.Checked)
          DrawCheckBox(bounds, selected);
        else if (menuItem.Image != null)
          DrawImage(menuItem.Image, bounds);
      }

      public void DrawSeperator(Rectangle bounds)
      {
        Pen darkPen = new Pen(SystemColors.ControlDark);
        Pen lightPen = new Pen(SystemColors.ControlLightLight);

        int middle = bounds.Top + (bounds.Height / 2) - 1;
        int left = bounds.Left + LEFT_MARGIN;
        int right = bounds.Left + bounds.Width - RIGHT_MARGIN;

        gfx.DrawLine(darkPen, left, middle, right, middle);
        gfx.DrawLine(lightPen, left, middle + 1, right, middle + 1);
      }

      public void SetGraphics(Graphics graphics)
      {
        gfx = graphics;
      }

      private void DrawMenuText(Rectangle bounds, bool selected)
      {
        SolidBrush brush = CurrentBrush(selected);
        StringFormat format = new StringFormat();

        // Enable mnemonic formatting 
        format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;

        int y = bounds.Top + (bounds.Height - CurrentFont.Height) / 2;

        // Disabled items need disabled text rendering
        if (!menuItem.Enabled && !selected)
        {
          SolidBrush lightBrush = new SolidBrush(SystemColors.HighlightText);
          // Disabled text that is not highlighted gets a light copy one pixel down and right,
          // under the grey text, for an engraved look.
          gfx.DrawString(menuItem.Text, CurrentFont, lightBrush, bounds.Left + LEFT_MARGIN + iconSize.Width + LEFT_MARGIN + 1, y + 1, format);
        }

        gfx.DrawString(menuItem.Text, CurrentFont, brush, bounds.Left + LEFT_MARGIN + iconSize.Width + LEFT_MARGIN, y, format);

        if (!IsTopLevel() && HasShortcut())
        {
          // Update the format object to look after shortcut
          format.FormatFlags |= System.Drawing.StringFormatFlags.DirectionRightToLeft;
          gfx.DrawString(ShortcutText, CurrentFont, brush, bounds.Width - ARROW_MARGIN, y, format);
        }
      }

      private void DrawCheckBox(Rectangle bounds, bool selected)
      {
        Rectangle rect = new Rectangle(bounds.Left, bounds.Top, SystemInformation.MenuCheckSize.Width, SystemInformation.MenuCheckSize.Height);

        // Draw the menu item checkbox in the centre of the icon area
        rect.X += (LEFT_MARGIN + iconSize.Width + LEFT_MARGIN - rect.Width) / 2;
        rect.Y += (bounds.Height - rect.Height) / 2;

        // Indicate with check or bullet
        if (menuItem.RadioCheck)
          DrawBullet(rect, selected);
        else
          DrawCheckMark(rect, selected);
      }

      private void DrawBullet(Rectangle rect, bool selected)
      {
        SolidBrush brush = CurrentBrush(selected);
        // Draw a centered circle
        int x = rect.Left + (rect.Width - BULLET_DIAMETER) / 2;
        int y = rect.Top + (rect.Height - BULLET_DIAMETER) / 2;

        gfx.FillEllipse(brush, x, y, BULLET_DIAMETER, BULLET_DIAMETER);
      }

      private void DrawCheckMark(Rectangle rect, bool selected)
      {
        SolidBrush brush = CurrentBrush(selected);
        Pen pen = new Pen(brush, 1);

        // Points for the checkmark shape
        int middlex = rect.Left + rect.Width / 2;
        int middley = rect.Top + rect.Height / 2;
        // The seven points trace a closed check shape of about 6x6 pixels around the middle of
        // rect.
        Point[] points ={new Point(middlex - 4, middley - 1),
						 new Point(middlex - 4, middley + 1),
						 new Point(middlex - 2, middley + 3),
						 new Point(middlex + 2, middley - 1),
						 new Point(middlex + 2, middley - 3),
						 new Point(middlex - 2, middley + 1),
						 new Point(middlex - 4, middley - 1)};

        // Fill and draw the path
        gfx.FillPolygon(brush, points);
        gfx.DrawLines(pen, points);
      }

      private void DrawImage(Image menuImage, Rectangle bounds)
      {
        if (menuItem.Enabled)
          gfx.DrawImage(menuImage, bounds.Left + LEFT_MARGIN, bounds.Top + (bounds.Height - iconSize.Height) / 2, iconSize.Width, iconSize.Height);
        else
          ControlPaint.DrawImageDisabled(gfx, menuImage, bounds.Left + LEFT_MARGIN, bounds.Top + (bounds.Height - iconSize.Height) / 2, SystemColors.Menu);
      }
      #endregion
    }
    #endregion
  }
}
