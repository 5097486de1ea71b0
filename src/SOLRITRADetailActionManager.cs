/*
 * Builds the Detail drop-down of a form's toolbar from its action's detail and extender items,
 * opens the chosen detail view filtered by the master's current row, and keeps the menu items'
 * state in step with that row. The constructor takes the form's action, creates the menu and
 * subscribes to AfterScroll, so each change of current record reruns UpdateDetailState. That
 * method enables items only for a saved row, then lets FilteringDetailAction handlers override
 * visibility and enabling. Detail views are cached by name, either ahead of time by
 * AutoLoadDetailActions or on first click by ExecuteDetail.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Monta o menu de detalhes (botão Detalhe da barra) de um formulário a partir das actions de
	/// detalhe e extensoras da sua action, executa o detalhe escolhido filtrado pelo registro
	/// corrente e mantém o estado dos itens.
	/// </summary>
	public class SOLRITRADetailActionManager
	{
		private SOLRITRAFormData form;
		private SOLRITRAActionData masterAction;
		private ContextMenu menu;
		/// <summary>
		/// Names compare case-insensitively, and the first view registered under a name is the one
		/// kept.
		/// </summary>
		private Dictionary<string, SOLRITRAActionView> _detailList =
			new Dictionary<string, SOLRITRAActionView>(StringComparer.OrdinalIgnoreCase);

		public event SOLRITRAFormData.FilteringDetailActionEventHandler FilteringDetailAction;

		public SOLRITRADetailActionManager(SOLRITRAFormData form)
		{
			this.form = form;
			this.masterAction = form.Action;
			CreateMenu(form.toolBar);
			form.bindingSource.AfterScroll += new EventHandler(BindingSource_AfterScroll);
		}

		/// <summary>
		/// As actions de detalhe criadas, pelo nome.
		/// </summary>
		public Dictionary<string, SOLRITRAActionView> DetailList
		{
			get { return _detailList; }
		}

		public bool ProcessCmdKey(ref Message msg, Keys keyData, Control control)
		{
			if (menu == null)
				return false;
			// Calls the menu's non-public ProcessCmdKey by reflection so detail shortcuts fire
			// while the menu is closed; the modifier marks the Message parameter as by-reference
			// to match that signature, and a missing method just returns false.
			Type[] types = new Type[3] { typeof(Message).MakeByRefType(), typeof(Keys), typeof(Control) };
			ParameterModifier[] modifier = new ParameterModifier[1] { new ParameterModifier(3) };
			modifier[0][0] = true;
			MethodInfo methodInfo = menu.GetType().GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance, null, types, modifier);
			if (methodInfo == null)
				return false;
			return (bool)methodInfo.Invoke(menu, new object[] { msg, keyData, control });
		}

		internal void ApplyFilteringDetailAciton()
		{
			// Each handler answer replaces the Enabled value UpdateDetailState has just set;
			// separators have no action and are skipped.
			if (FilteringDetailAction != null && menu != null)
			{
				foreach (MenuItem item in menu.MenuItems)
				{
					SOLRITRAAction action = GetAction(item);
					if (action == null)
						continue;
					EFilteringActionEventArgs args = new EFilteringActionEventArgs(action.GetType().Name, form.bindingSource.Row);
					FilteringDetailAction(form, args);
					item.Visible = args.Visible;
					item.Enabled = args.Enable;
				}
			}
		}

		/// <summary>
		/// Cria as actions de detalhe (sem abri-las), para que DetailList as tenha.
		/// </summary>
		internal void AutoLoadDetailActions()
		{
			if (masterAction == null)
				return;
			// As ações de detalhe configuradas no banco juntam-se às da action.
			if (SOLRITRAActionInfLoader.Server != null)
				new SOLRITRAActionInfLoader(masterAction).Load();
			// Separators (empty name) and names already cached are skipped; each new view receives
			// the item's field lists and filtering handler.
			foreach (SOLRITRADetailActionItem item in masterAction.DetailActions)
			{
				if (string.IsNullOrEmpty(item.ActionName) || _detailList.ContainsKey(item.ActionName))
					continue;
				// Only actions that are views are cached; any other kind is created and dropped.
				SOLRITRAActionView view = SOLRITRABroker.CreateAction(item.ActionName) as SOLRITRAActionView;
				if (view == null)
					continue;
				view.MasterFields = item.MasterFields;
				view.DetailFields = item.DetailFields;
				view.FilteringAction = item.FilteringAction;
				_detailList.Add(item.ActionName, view);
			}
		}

		/// <summary>
		/// Abre a visão de detalhe filtrada pelo registro corrente do formulário mestre, na página
		/// dada ou numa janela própria.
		/// </summary>
		public void ExecuteDetailAction(SOLRITRAActionView view, TabPage page, bool attached)
		{
			// Without a current master row there is nothing to filter by, so nothing opens.
			if (form.bindingSource.Row == null)
				return;
			view.CheckPermission();
			view.MasterAction = masterAction;
			view.MasterForm = form;
			// A view already shown is hidden first so it reopens with the new filter.
			if (view.FormView != null)
				view.HideViewAttached();
			object[] filter = GetDetailFilter(view);
			view.ShowViewAttached(form, attached ? (Control)page : null, filter);
		}

		/// <summary>
		/// Os itens só ficam habilitados quando há um registro corrente gravado.
		/// </summary>
		public void UpdateDetailState(SOLRITRABindingSource bindingSource)
		{
			if (menu == null)
				return;
			// A detached row is an insert not yet in the table, so its detail would have no saved
			// master to point to.
			bool enabled = bindingSource != null && bindingSource.Row != null && bindingSource.Row.RowState != DataRowState.Detached;
			foreach (MenuItem item in menu.MenuItems)
				if (GetAction(item) != null)
					item.Enabled = enabled;
			ApplyFilteringDetailAciton();
		}

		private void CreateMenu(SOLRITRAToolBar toolBar)
		{
			menu = new ContextMenu();
			// The menu exists even without a master action, so later calls work on an empty menu
			// instead of returning early.
			if (masterAction == null)
				return;
			AddItems(masterAction.DetailActions, false);
			AddItems(masterAction.ExtenderActions, true);
			// The drop-down is attached only when at least one item or separator was added.
			if (menu.MenuItems.Count > 0)
				toolBar.btnDetail.DropDownMenu = menu;
		}

		private void AddItems(System.Collections.IEnumerable items, bool extender)
		{
			foreach (SOLRITRADetailActionItem item in items)
			{
				try
				{
					if (item.ActionName == string.Empty)
					{
						menu.MenuItems.Add(new MenuItemEx("-"));
						continue;
					}
					SOLRITRAAction action = SOLRITRABroker.CreateAction(item.ActionName);
					if (action == null)
						continue;
					// A permission refusal that throws is caught below, leaving the item out.
					action.CheckPermission();
					MenuItemEx menuItem;
					if (extender)
						menuItem = new SOLRITRAActionMenuItemExtender(action);
					else
						menuItem = new SOLRITRAActionMenuItem(action);
					menuItem.Text = action.Caption;
					menuItem.Image = item.Image;
					menuItem.Shortcut = item.Shortcut;
					// The item rides in Tag so ExecuteDetail can read its field lists on each
					// click.
					menuItem.Tag = item;
					menuItem.Click += new EventHandler(ExecuteDetail);
					menu.MenuItems.Add(menuItem);
				}
				catch
				{
					// An action that cannot be created or is not allowed stays out of the menu.
				}
			}
		}

		private static SOLRITRAAction GetAction(MenuItem item)
		{
			if (item is SOLRITRAActionMenuItem)
				return ((SOLRITRAActionMenuItem)item).Action;
			if (item is SOLRITRAActionMenuItemExtender)
				return ((SOLRITRAActionMenuItemExtender)item).Action;
			return null;
		}

		private void ExecuteDetail(object sender, EventArgs e)
		{
			MenuItemEx menuItem = (MenuItemEx)sender;
			SOLRITRADetailActionItem item = (SOLRITRADetailActionItem)menuItem.Tag;
			SOLRITRAActionView view = GetAction(menuItem) as SOLRITRAActionView;
			if (view == null)
				return;
			// Field lists are copied on every click, since the cached view may have been set up
			// with another item's lists.
			view.MasterFields = item.MasterFields;
			view.DetailFields = item.DetailFields;
			view.FilteringAction = item.FilteringAction;
			if (!_detailList.ContainsKey(item.ActionName))
				_detailList.Add(item.ActionName, view);
			if (form.bindingSource.Row == null)
				return;
			// Posting first commits the typed values used by the filter; a required-field check
			// that throws stops the detail from opening.
			form.bindingSource.Post();
			ExecuteDetailAction(view, null, false);
		}

		/// <summary>
		/// "DETAIL1 = :MASTER1 AND ..." com os valores dos campos mestre do registro corrente.
		/// </summary>
		private object[] GetDetailFilter(SOLRITRAActionView view)
		{
			// With MasterFields "COD;FILIAL" and DetailFields "CLIENTE;FILIAL" this yields {
			// "CLIENTE = :MASTER1 AND FILIAL = :MASTER2", row["COD"], row["FILIAL"] }. Pairs past
			// the shorter list are ignored, and an empty detail name skips its pair while
			// numbering keeps the position: "A;B" with ";X" gives "X = :MASTER2" with row["B"].
			string[] masterFields = (view.MasterFields ?? "").Split(';');
			string[] detailFields = (view.DetailFields ?? "").Split(';');
			List<object> filter = new List<object>();
			string where = "";
			for (int i = 0; i < detailFields.Length && i < masterFields.Length; i++)
			{
				if (string.IsNullOrEmpty(detailFields[i]))
					continue;
				if (where.Length > 0)
					where += " AND ";
				where += string.Format("{0} = :MASTER{1}", detailFields[i], i + 1);
				filter.Add(form.bindingSource.Row[masterFields[i]]);
			}
			// The expression goes first and the values follow in parameter order, the same shape
			// GetPKFilter returns.
			filter.Insert(0, where);
			return filter.ToArray();
		}

		private void BindingSource_AfterScroll(object sender, EventArgs e)
		{
			UpdateDetailState(form.bindingSource);
		}

		/// <summary>
		/// Uma action de detalhe (ou extensora) da lista de uma action; nome vazio é separador.
		/// </summary>
		public class SOLRITRADetailActionItem
		{
			public string ActionName;
			public string MasterFields;
			public string DetailFields;
			public FilteringActionHandler FilteringAction;
			public Image Image;
			public Shortcut Shortcut = Shortcut.None;
			public string EntryParametrers = "";
			public int GroupIndex;
			public string GroupName = "";
			public string DetailType = "";
			public bool ShowOnCustomToolBar;

			/// <summary>
			/// Each longer constructor chains to the shorter one; fields it does not take keep
			/// their initializers: empty strings, no shortcut, no image.
			/// </summary>
			public SOLRITRADetailActionItem(string actionName, string masterFields, string detailFields,
				FilteringActionHandler filteringAction)
			{
				ActionName = actionName;
				MasterFields = masterFields;
				DetailFields = detailFields;
				FilteringAction = filteringAction;
			}

			public SOLRITRADetailActionItem(string actionName, string masterFields, string detailFields,
				FilteringActionHandler filteringAction, Image image, Shortcut shortcut)
				: this(actionName, masterFields, detailFields, filteringAction)
			{
				Image = image;
				Shortcut = shortcut;
			}

			public SOLRITRADetailActionItem(string actionName, string masterFields, string detailFields,
				FilteringActionHandler filteringAction, Image image, Shortcut shortcut, string entryParametrers,
				int groupIndex, string groupName, string detailType)
				: this(actionName, masterFields, detailFields, filteringAction, image, shortcut)
			{
				EntryParametrers = entryParametrers;
				GroupIndex = groupIndex;
				GroupName = groupName;
				DetailType = detailType;
			}
		}

		/// <summary>
		/// Item de menu de uma action de detalhe.
		/// </summary>
		public class SOLRITRAActionMenuItem : MenuItemEx
		{
			/// <summary>
			/// Both menu item classes hold an action the same way; GetAction tells a detail from an
			/// extender only by the item's type.
			/// </summary>
			private SOLRITRAAction _action;

			public SOLRITRAActionMenuItem(SOLRITRAAction action)
			{
				_action = action;
			}

			public SOLRITRAAction Action
			{
				get { return _action; }
			}
		}

		/// <summary>
		/// Item de menu de uma action extensora.
		/// </summary>
		public class SOLRITRAActionMenuItemExtender : MenuItemEx
		{
			private SOLRITRAAction _action;

			public SOLRITRAActionMenuItemExtender(SOLRITRAAction action)
			{
				_action = action;
			}

			public SOLRITRAAction Action
			{
				get { return _action; }
			}
		}
	}
}
