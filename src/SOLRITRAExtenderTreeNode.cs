/*
 * Provides a tree node that shows an edit form attached to its master's form inside a panel
 * filling the container. It edits the record linked to the master, so inserting and deleting
 * through the toolbar are turned off. Displaying the node refreshes the master chain first, then
 * brings its panel to the front.
 */
using System;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
  public class SOLRITRAExtenderTreeNode : SOLRITRADetailTreeNodeAncestral
  {
    private Panel _formEditPanel;

    public SOLRITRAExtenderTreeNode(string actionName, Control container,
                               SOLRITRADetailTreeNodeAncestral master)
      : base(actionName, container, master)
    {
      // Runs after the base constructor has created the action, because ConfigureFormEdit reads
      // the action's form name.
      ConfigureFormEdit();
      _formEditPanel = new Panel();
      _formEditPanel.Dock = DockStyle.Fill;
      _container.Controls.Add(_formEditPanel);
    }    

    protected override void DoInitializeAction()
    {
      if( Master != null )
        Action.MasterForm = Master.FormEdit;
      // Attaches the form to the master's form and loads it with the master's current primary key
      // values.
      if(Action.MasterForm != null )
        FormEdit.ShowEditAttached(Action.MasterForm,
          Action.FormView, _formEditPanel, Action.MasterForm.bindingSource.GetPKValues());
    }

    protected override void DoResetUpdated(SOLRITRADetailTreeNodeAncestral node)
    {
      
    }

    protected override void DoSetUpdated(SOLRITRADetailTreeNodeAncestral node)
    {
      // Detail nodes rebuild their master filter and re-read their view. Extender nodes reload
      // from their master binding source's keys.
      if (node is SOLRITRADetailTreeNode)
      {
        node.Action.MasterFilter = node.GetMasterFilter();
        ((SOLRITRADetailTreeNode)node).FormView.bindingSource.Read();
      }
      if (node is SOLRITRAExtenderTreeNode)
      {
        object[] values = node.FormEdit.bindingSource.MasterBindingSource.GetPKValues();
        node.FormEdit.RefreshData(values);
      }
    }
    
    protected override void ConfigureFormEdit()
    {
      base.ConfigureFormEdit();
      FormEdit.toolBar.AllowInsert = false;
      FormEdit.toolBar.AllowDelete = false;
    }

    public override void DisplayContents()
    {
      SetUpdated();
      _formEditPanel.BringToFront();
      _formEditPanel.Focus();
    }

    protected override void InsertItem()
    {
      FormEdit.toolBar.enableInsertButton = false;
      // A new row is added only when no record is loaded yet.
      if( FormEdit.bindingSource.Row == null )
        FormEdit.bindingSource.AddNew();
    }

    protected override void EditItem()
    {
      // Reloads using the master's current keys, then clears the updated flags so the next display
      // refreshes again.
      object[] values = Master.FormEdit.bindingSource.GetPKValues();
      FormEdit.RefreshData(values);
      ResetUpdated();
    }

    public override void CancelInsert()
    {
      FormEdit.toolBar.enableInsertButton = true;
      FormEdit.bindingSource.Read();
    }

    public override void CancelEdit()
    {
      FormEdit.bindingSource.CancelEdit();
      FormEdit.bindingSource.SetUnModified();
    }
  }
}
