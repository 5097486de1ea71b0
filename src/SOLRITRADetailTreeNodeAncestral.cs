/*
 * Forms the base for tree nodes that each wrap an action and its edit form in a master/detail
 * hierarchy. Each node creates its action from a name, links that action to its master's action,
 * and lazily initializes itself only after its masters. Refreshing runs along the master chain
 * from the root downward. Subclasses supply the initialization, refresh, insert, edit and cancel
 * steps. ConfigureFormEdit connects the edit form's load, insert and edit events to them.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using CyroTro;
using CyroTro.Utils;

namespace CyroTro.WinForms
{
  public abstract class SOLRITRADetailTreeNodeAncestral : TreeNode
  {
    protected string _actionName;
    private SOLRITRADetailTreeNodeAncestral _master;
    protected Control _container;
    private SOLRITRAActionView _action;
    private SOLRITRAFormEdit _formEdit;
    protected bool _updated = false;
    private bool _initialized = false;

    public SOLRITRADetailTreeNodeAncestral(string actionName, Control container,
                                 SOLRITRADetailTreeNodeAncestral master)
    {
      _actionName = actionName;
      _master = master;
      _container = container;
      // The action can be null when the name does not resolve to an action view; the node then
      // keeps no caption and links no master action.
      _action = CreateAction();
      if (_action != null)
      {
        this.Text = _action.Caption;
        if (master != null)
          _action.MasterAction = master.Action;
        Expand();
      }
    }

    public SOLRITRAActionView Action
    {
      get
      {
        if (_action != null)
          return _action;
        else
          return _action = CreateAction();
      }
    }

    /// <summary>
    /// Permission is checked as soon as the action is created, so creating a node runs that check.
    /// </summary>
    protected virtual SOLRITRAActionView CreateAction()
    {
      // Returns null when the named object is not an SOLRITRAActionView.
      SOLRITRAActionView action = SOLRITRABroker.CreateLocalObject(_actionName) as SOLRITRAActionView;
      if (action != null)
      {
        action.CheckPermission();
      }
      return action;
    }

    public SOLRITRAFormEdit FormEdit
    {
      get { return _formEdit; }
      set { _formEdit = value; }
    }

    public SOLRITRADetailTreeNodeAncestral Master
    {
      get { return _master; }
      set { _master = value; }
    }

    public bool IsUpdated
    {
      get { return _updated; }
    }

    public bool Initialized
    {
      get { return _initialized; }
      set { _initialized = value; }
    }

    /// <summary>
    /// Each master is initialized before this node's own step, root first through the recursion.
    /// The _initialized flag stops repeats across shared ancestors.
    /// </summary>
    public void InitializeAction()
    {
      if (_initialized)
        return;
      SOLRITRADetailTreeNodeAncestral node = this;
      while ((node = node._master) != null)
        node.InitializeAction();
      DoInitializeAction();
      _initialized = true;
    }

    public abstract void DisplayContents();

    public void ResetUpdated()
    {
      ResetUpdated(this);
    }

    /// <summary>
    /// For a node with children, clears the flag on each descendant. For a leaf, clears its own
    /// flag.
    /// </summary>
    private void ResetUpdated(SOLRITRADetailTreeNodeAncestral node)
    {
      if (node != null)
      {
        if (node.Nodes != null && node.Nodes.Count > 0)
        {
          foreach (SOLRITRADetailTreeNodeAncestral node2 in node.Nodes)
          {
            node2._updated = false;
            ResetUpdated(node2);
          }
        }
        else
          node._updated = false;
      }
    }

    public void SetUpdated()
    {
      SetUpdated(this);
    }

    private void SetUpdated(SOLRITRADetailTreeNodeAncestral node)
    {
      // Collects this node and all its masters, then calls DoSetUpdated from the root down for
      // each one not already marked updated.
      List<SOLRITRADetailTreeNodeAncestral> nodes = new List<SOLRITRADetailTreeNodeAncestral>();
      nodes.Add(node);
      while ((node = node.Master) != null)
        nodes.Add(node);
      for (int i = nodes.Count - 1; i >= 0; i--)
      {
        if (!nodes[i].IsUpdated)
        {
          DoSetUpdated(nodes[i]);
        }
      }
    }

    public void LockControls()
    {
    }

    public void UnLockControls()
    {
    }

    /// <summary>
    /// Builds a parameterized filter from the master's current row. Item 0 is the condition and the
    /// rest are parameter values. With no master rows, "1 = 2" matches nothing. For example,
    /// MasterFields "A;B" and DetailFields "X;Y,Z" give "X = :MASTER1 AND (Y = :MASTER2 OR Z =
    /// :MASTER3)" with values A, B, B. Master and detail lists pair by position.
    /// </summary>
    public object[] GetMasterFilter()
    {
      if (Action.MasterForm.bindingSource.Count == 0)
        return new object[] { "1 = 2" };
      string[] masterFields = Action.MasterFields.Split(';');
      string[] detailFields = Action.DetailFields.Split(';');
      StringBuilder sb = new StringBuilder();
      List<Object> parameters = new List<Object>();
      for (int i = 0; i < detailFields.Length; i++)
      {
        object field = Action.MasterForm.bindingSource.Row[masterFields[i]];
        if (i > 0)
          sb.Append(" AND ");
        if (!detailFields[i].Contains(","))
        {
          parameters.Add(field);
          sb.Append(String.Format("{0} = :MASTER{1}", detailFields[i], parameters.Count));
        }
        else
        {
          string[] fields = detailFields[i].Split(',');
          sb.Append("(");
          for (int j = 0; j < fields.Length; j++)
          {
            parameters.Add(field);
            sb.Append(String.Format("{0}{1} = :MASTER{2}", j != 0 ? " OR " : "",
              fields[j], parameters.Count));
          }
          sb.Append(")");
        }
      }
      object[] filter = new object[parameters.Count + 1];
      filter[0] = sb.ToString();
      parameters.CopyTo(filter, 1);

      // A handler's extra filter is joined with AND, and its parameter values are appended after
      // this node's values.
      if (Action.FilteringAction != null)
      {
        FilteringActionEventArgs e = new FilteringActionEventArgs(Action.GetType().Name);
        Action.FilteringAction(Action, e);
        if (e.Filter != null)
        {
          object[] filterFinal = new object[filter.Length + e.Filter.Length - 1];
          int counter = 0;
          filterFinal[counter++] = filter[0] + " AND " + e.Filter[0];
          for (int i = 1; i < filter.Length; i++)
            filterFinal[counter++] = filter[i];
          for (int i = 1; i < e.Filter.Length; i++)
            filterFinal[counter++] = e.Filter[i];
          filter = filterFinal;
        }       
      }
      return filter;
    }

    protected virtual void ConfigureFormEdit()
    {
      // Creates the form by the action's form name and binds the events that route to the subclass
      // hooks.
      _formEdit = (SOLRITRAFormEdit)SOLRITRABroker.CreateLocalObject(this.Action.FormName);
      _formEdit.Action = Action;
      _formEdit.Load += new EventHandler(this.FormEdit_Load);
      _formEdit.bindingSource.CustomInsert += new EventHandler(this.FormEdit_CustomInsert);
      _formEdit.bindingSource.CustomEdit += new EventHandler(this.FormEdit_CustomEdit);
    }

    protected abstract void DoInitializeAction();
    protected abstract void DoResetUpdated(SOLRITRADetailTreeNodeAncestral node);
    protected abstract void DoSetUpdated(SOLRITRADetailTreeNodeAncestral node);

    private void FormEdit_Load(object sender, EventArgs e)
    {
      DoFormEdit_Load();
    }

    protected virtual void DoFormEdit_Load()
    {
      _formEdit.toolBar.ShowSaveButton = true;
      this._formEdit.Idle += new EventHandler(this.FormEdit_Idle);
    }

    private void FormEdit_Idle(object sender, EventArgs e)
    {
      // The save button is enabled only while the binding source has pending changes.
      if( !ControlUtils.DesignMode(_formEdit) )
        _formEdit.toolBar.enableSaveButton = _formEdit.bindingSource.HasChanges();
    }

    private void FormEdit_CustomInsert(object sender, EventArgs e)
    {
      // The master key is cleared before the subclass inserts the new item.
      FormEdit.ClearPkMaster();
      InsertItem();
    }

    private void FormEdit_CustomEdit(object sender, EventArgs e)
    {
      EditItem();
    }

    protected abstract void InsertItem();

    protected abstract void EditItem();

    public abstract void CancelInsert();

    public abstract void CancelEdit();

    /// <summary>
    /// Child tables are cleared before their parent, recursively, so that no child rows are left
    /// pointing at cleared parent rows.
    /// </summary>
    protected void ClearTable(DataTable table)
    {
      if (table != null)
      {
        foreach (DataRelation relation in table.ChildRelations)
          ClearTable(relation.ChildTable);
        table.Clear();
      }
    }
  }
}
