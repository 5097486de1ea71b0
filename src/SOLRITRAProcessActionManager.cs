/*
 * Builds a drop-down menu of process actions for a data form's toolbar and runs the chosen action
 * against the form's selected or current rows. The constructor reads the form's action list,
 * creates each action by name and keeps it in its menu item's Tag, where filtering and execution
 * read it back. Each binding-source scroll lets FilteringProcessAction subscribers set every
 * item's visibility and enabled state. After a run, primary keys captured beforehand restore the
 * selection once the data is reloaded. SOLRITRAProcessList collects the SOLRITRAProcessInfo
 * entries, and an empty name marks a separator.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Reflection;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
	public class SOLRITRAProcessActionManager 
	{
		private SOLRITRAFormData form;
		/// <summary>
		/// Action of the form and source of the process list; when it is null, the menu stays empty
		/// and is not attached.
		/// </summary>
		private SOLRITRAActionData masterAction;
		private ContextMenu menu;
    internal delegate void FilteringProcessActionEventHandler(object sender, EFilteringActionEventArgs e);

		[Description("Filtra os MenuItems das Actions de Processo para que seja definido seu estado de visible/enabled")]
		[Category("Contoso Software")]
    internal event FilteringProcessActionEventHandler FilteringProcessAction;
		
		public SOLRITRAProcessActionManager(SOLRITRAFormData form) 
		{
			this.form = form;
			masterAction = form.Action;
			CreateMenu(form.toolBar);
			this.form.bindingSource.AfterScroll += new System.EventHandler(BindingSource_AfterScroll);
		}

    /// <summary>
    /// Forwards a key to the menu's non-public ProcessCmdKey through reflection so that item
    /// shortcuts can fire from the owning form; it returns that method's bool result.
    /// </summary>
    public bool ProcessCmdKey(ref Message msg, Keys keyData, Control control)
    {
      Type[] types = new Type[3] {typeof(System.Windows.Forms.Message).MakeByRefType(), typeof(Keys), typeof(Control)};
      ParameterModifier[] modifier = new ParameterModifier[1] {new ParameterModifier(3)}; // por referência
      modifier[0][0] = true;

      // The lookup needs the exact three parameter types, so the overload taking ref Message, Keys
      // and Control is the one found.
      MethodInfo methodInfo = menu.GetType().GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance, null, types, modifier);
      return (bool)methodInfo.Invoke(menu, new object[] {msg, keyData, control});
    }

    internal void ApplyFilteringProcessAciton()
		{
			// ChangeMeniItemProperties raises the event without a null check, so it runs only when
			// a handler is attached; otherwise the items keep their state.
			if (FilteringProcessAction != null) 
				ChangeMeniItemProperties();
		}

		private void CreateMenu(SOLRITRAToolBar toolBar)
		{
			menu = new ContextMenu();
			if (masterAction != null) 
			{
        masterAction.RegisterCustomActions();
				SOLRITRAActionServ action;
				MenuItemEx mnuAction;

				foreach (SOLRITRAProcessInfo p in masterAction.ProcessActions)
				{
					try
					{
						if (p.ActionName == string.Empty)
							menu.MenuItems.Add(new MenuItemEx("-"));
						else
						{
							// Creating the action or checking its permission may throw; the catch
							// below then drops that entry, so the menu holds only actions that
							// passed both steps.
							action = (SOLRITRAActionServ)SOLRITRABroker.CreateLocalObject(p.ActionName);
							action.CheckPermission();
							action.OwnerData = p.OwnerData;
							mnuAction = new MenuItemEx();
							mnuAction.Text = action.Caption;
							mnuAction.Image = p.Image;
							mnuAction.Shortcut = p.Shortcut;
							mnuAction.Click += new EventHandler(ExecuteProcess);
							mnuAction.Tag = action;
							menu.MenuItems.Add(mnuAction);
						}
					}
					catch
					{
					}
				}

				// The menu is attached only if at least one entry was added, separators included.
				if (menu.MenuItems.Count > 0) 
					toolBar.btnProcess.DropDownMenu = menu;
			}
		}

		private void BindingSource_AfterScroll(object sender, System.EventArgs e)
		{
			ApplyFilteringProcessAciton();
		}

		private void ChangeMeniItemProperties()
		{
			string actionName;
			DataRow[] rows;
			EFilteringActionEventArgs e;

			foreach (MenuItem mnuAction in menu.MenuItems)
			{
				actionName = "";

				// Items without an action in Tag, such as separators, are skipped; for the rest,
				// the name passed on is the action's short class name.
				if (mnuAction.Tag is SOLRITRAActionServ)
					actionName = ((SOLRITRAActionServ) mnuAction.Tag).GetType().Name;
				else
					continue;

				rows = new DataRow[0];
				// A view form passes its selected rows; any other form passes a one-element array
				// holding its current row.
				if (form is SOLRITRAFormView)
					rows = ((SOLRITRAFormView) form).SelectedRows;
				else
					rows = new DataRow[] {form.bindingSource.Row};

				e = new EFilteringActionEventArgs(actionName, form.bindingSource.Row, rows);
        FilteringProcessAction(this, e);
        mnuAction.Visible = e.Visible;
				mnuAction.Enabled = e.Enable;
			}
		}

		/// <summary>
		/// Returns one object[] of key values per row, in the order of the first row's table
		/// PrimaryKey columns, or null for no rows; for example, key (Id, Seq) over two rows gives
		/// [[1,"A"],[2,"B"]].
		/// </summary>
		private object[] GetPrimaryKeyListValues(DataRow[] rows)
		{
			if (rows.Length > 0) 
			{
				object[] returnValue = new object[rows.Length];
				DataColumn[] keys = rows[0].Table.PrimaryKey;

				// Obtém chaves dos registros selecionados
				for (int i = 0; i < rows.Length; i++) 
				{
					object[] findObj = new object[keys.Length];
					for (int j = 0; j < keys.Length; j++)
						findObj[j] = rows[i][keys[j]];

					returnValue[i] = findObj;
				}

				return returnValue;
			} 
			else
				return null;
		}

		private void ExecuteProcess(object sender, System.EventArgs e)
		{
			MenuItem mnuAction = (MenuItem) sender;
			SOLRITRAActionServ action = (SOLRITRAActionServ) mnuAction.Tag;
			
			if (form is SOLRITRAFormView) 
			{
				// On a view, an action that needs keys stops with a message when nothing is
				// selected.
				if (action.NeedPrimaryKey && !((SOLRITRAFormView) form).HasSelectedRows) 
				{
					SOLRITRAMessage.ShowMessage(Resources.SLibCaptionProcessActionManagerSemRegistrosSelecionados);
					return;
				}
			} 
			else if (form != null)
			{
				// On any other form, unsaved changes need a Yes before the run goes on; a No
				// cancels it.
				if (form.bindingSource.HasChanges())
					if (!SOLRITRAMessage.ConfirmYES(Resources.SLibCaptionToolBarConfirmaRefresh))
						return;
			}

			// An abort exception from any step below ends the run quietly; other exceptions
			// propagate to the caller.
			try 
			{
				// Obtem valor da primaryKey
				object[] primaryKeyListValues = new object[0];
				// Keys are captured before the action runs so that the same records can be
				// reselected after the reload; an edit form uses its linked view's selection.
				if (form is SOLRITRAFormView) 
					primaryKeyListValues = GetPrimaryKeyListValues(((SOLRITRAFormView) form).SelectedRows);
				else if (form is SOLRITRAFormEdit) 
				{
					SOLRITRAFormEdit editForm = (SOLRITRAFormEdit) form;
					if (editForm.Action != null && editForm.Action.FormView != null)
						primaryKeyListValues = GetPrimaryKeyListValues(editForm.Action.FormView.SelectedRows);
				}

				// Executa action
				DataRow[] rows = new DataRow[0];
				if (form is SOLRITRAFormView) 
					rows = ((SOLRITRAFormView) form).SelectedRows;
				else
					rows = new DataRow[] {form.bindingSource.Row};

				action.Execute(rows);
				
				// refresh
				bool dispararRefresh = !(action is SOLRITRAActionProc && ((SOLRITRAActionProc) action).IsAsyncExecute);

				// A refresh follows unless the action is a procedure flagged IsAsyncExecute; only
				// view and edit forms are reloaded, and other form types get no reload.
				if (dispararRefresh) 
				{
					if (form is SOLRITRAFormView) 
					{
						form.bindingSource.Read();
						SelectRows((SOLRITRAFormView) form, primaryKeyListValues);
					} 
					else if (form is SOLRITRAFormEdit) 
					{
						SOLRITRAFormEdit editForm = (SOLRITRAFormEdit) form;
						if (editForm.Action != null && editForm.Action.FormView != null) 
						{
							try 
							{
								// IsSyncronizing is set only while the linked view toggles its
								// bookmark and reloads, and the finally block clears it even if
								// the reload throws.
								editForm.IsSyncronizing = true;
								editForm.Action.FormView.ToggleBookmark();
								editForm.Action.FormView.bindingSource.Read();
							}
							finally 
							{
								editForm.IsSyncronizing = false;
							}

							editForm.Action.FormView.GoToBookmark();
							SelectRows(editForm.Action.FormView, primaryKeyListValues);

							// If the linked view has no rows after reloading, the edit form
							// reloads its own data.
							if (editForm.Action.FormView.bindingSource.Count == 0) 
								editForm.bindingSource.Read();
						} 
						else 
						{
							form.bindingSource.Read();
						}
					}
				}
			} 
			catch (SOLRITRAAbortException) 
			{
			}
		}

		/// <summary>
		/// Reselects each saved key set that still matches a row after the reload; missing rows and
		/// a null list are skipped.
		/// </summary>
		private void SelectRows(SOLRITRAFormView form, object[] pkListValues)
		{
			if (pkListValues != null) 
			{
				foreach (object[] vals in pkListValues)
				{
					DataRow row = form.GetDataRow(vals);
					if (row != null)
						form.SelectRow(row);
				}
			}
		}
	}

	/// <summary>
	/// Describes one process menu entry: action name (empty for a separator), optional owner data
	/// handed to the action, shortcut, image and custom-toolbar flag.
	/// </summary>
	public class SOLRITRAProcessInfo 
	{
		public String ActionName = "";
		public object OwnerData = null;
		public Shortcut Shortcut = Shortcut.None;
		public System.Drawing.Image Image = null;
    public bool ShowOnCustomToolBar = false;

    public SOLRITRAProcessInfo(string actionName)
		{
			ActionName = actionName;
		}

		public SOLRITRAProcessInfo(string actionName, object ownerData)
		{
			ActionName = actionName;
			OwnerData = ownerData;
		}

		public SOLRITRAProcessInfo(string actionName, Shortcut shortcut)
		{
			ActionName = actionName;
			Shortcut = shortcut;
		}

		public SOLRITRAProcessInfo(string actionName, Shortcut shortcut, object ownerData)
		{
			ActionName = actionName;
			Shortcut = shortcut;
			OwnerData = ownerData;
		}

		public SOLRITRAProcessInfo(string actionName, System.Drawing.Image image)
		{
			ActionName = actionName;
			Image = image;
		}

		public SOLRITRAProcessInfo(string actionName, System.Drawing.Image image, object ownerData)
		{
			ActionName = actionName;
			Image = image;
			OwnerData = ownerData;
		}

		public SOLRITRAProcessInfo(string actionName, System.Drawing.Image image, Shortcut shortcut)
		{
			ActionName = actionName;
			Image = image;
			Shortcut = shortcut;
		}

		public SOLRITRAProcessInfo(string actionName, System.Drawing.Image image, Shortcut shortcut, object ownerData)
		{
			ActionName = actionName;
			Image = image;
			Shortcut = shortcut;
			OwnerData = ownerData;
		}
	}

	public class SOLRITRAProcessList : System.Collections.CollectionBase
	{
		new public SOLRITRAProcessInfo this[int index]
		{
			get { return (SOLRITRAProcessInfo) List[index]; }
			set { List[index] = value; }
		}

    /// <summary>
    /// Adiciona a Action à Lista de Processos.
    /// </summary>
    /// <param name="actionName">Nome completo da Action</param>
    public void Add(String actionName)
    {
      // Null or empty names are ignored here, so separators can only come from AddSeparator.
      if (!String.IsNullOrEmpty(actionName))
        List.Add(new SOLRITRAProcessInfo(actionName));
    }

    public void Add(String actionName, bool refreshAfterExecute)
    {
      if (!String.IsNullOrEmpty(actionName))
        List.Add(new SOLRITRAProcessInfo(actionName));
    }

    public void Add(String actionName, bool refreshAfterExecute, object ownerData)
    {
      if (!String.IsNullOrEmpty(actionName))
        List.Add(new SOLRITRAProcessInfo(actionName, ownerData));
    }

    public void Add(string actionName, System.Drawing.Image image,
      Shortcut shortcut, object ownerData)
    {
      if (!String.IsNullOrEmpty(actionName))
        List.Add(new SOLRITRAProcessInfo(actionName, image, shortcut, ownerData));
    }

    public void AddSeparator()
    {
      List.Add(new SOLRITRAProcessInfo(String.Empty));
    }

    /// <summary>
    /// Flags every entry whose name matches one of the given names, ignoring case; names with no
    /// matching entry are ignored.
    /// </summary>
    public void ShowOnCustomToolbar(params string[] ActionNames)
    {
      foreach (string name in ActionNames)
      {
        foreach (SOLRITRAProcessInfo item in List)
        {
          if (String.Compare(item.ActionName, name, true) == 0)
            item.ShowOnCustomToolBar = true;
        }
      }
    }

    public System.Collections.Generic.List<SOLRITRAProcessInfo> getShowOnCustomToolbarItems()
    {
      System.Collections.Generic.List<SOLRITRAProcessInfo> Lista = new System.Collections.Generic.List<SOLRITRAProcessInfo>();

      foreach (SOLRITRAProcessInfo item in List)
        if (item.ShowOnCustomToolBar) Lista.Add(item);

      return Lista;
    }
	}
}
