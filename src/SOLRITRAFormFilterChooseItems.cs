/*
 * Lets the user build a list of values for one data column in a modal dialog. ChooseItems clones
 * the column's table, binds one new row of the clone to a single editor picked from the column's
 * control type, and fills the list box from the incoming text. The Add button and the Enter key
 * copy the editor's value into the list and clear the field. OK returns the list joined with ", "
 * (quoted for string columns); any other dialog result returns the original text unchanged.
 * _selectedControl is set by the Bind methods, and AddItem and DoBindings depend on it.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Text;
using System.Collections.Generic;

using CyroTro.WinForms;

using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
  public class SOLRITRAFormFilterChooseItems : SOLRITRAForm
  {
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.ToolTip toolTip;
    private SOLRITRAListBox lstItems;
    private System.Windows.Forms.Button btnAdd;
    private System.Windows.Forms.Button btnRemove;
    private System.Windows.Forms.Button btnCancel;
    private SOLRITRABindingSource bindingSource;
    private DataColumn _column;
    private SOLRITRADateTimePicker cValorData;
    private SOLRITRAComboBox cValorLista;
    private SOLRITRAMaskedTextBox cValorText;
    private SOLRITRALookup cValorLookup;
    private SOLRITRACheckBox cValorCheck;
    private System.Windows.Forms.GroupBox grpBox;
    private System.Windows.Forms.Label lbDiv;
    private Control _selectedControl;
    private SOLRITRACodeTextBox cValorCode;
    private System.ComponentModel.IContainer components = null;

    public SOLRITRAFormFilterChooseItems()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Clone copies only the schema, so edits never reach the caller's table. _column must point
    /// into the clone before DoBindings, which binds to _column.Table.
    /// </summary>
    public String ChooseItems(DataColumn column, string items)
    {
      DataTable newTable = column.Table.Clone();
      _column = newTable.Columns[column.ColumnName];

      SetItems(items);
      DoBindings(column);

      return DialogResult.OK == ShowDialog() ? GetItens() : items;
    }

    private void btnAdd_Click(object sender, EventArgs e)
    {
      AddItem();
    }

    private void btnRemove_Click(object sender, EventArgs e)
    {
      RemoveItems();
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void text_KeyUp(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Enter)
      {
        lstItems.Focus();
        AddItem();
      }
    }

    private void SetItems(string items)
    {
      lstItems.Items.Clear();

      // Bracketed text adds nothing. For other text, "'a', 'b'" splits into "'a'" and "'b'", and
      // trimming spaces and apostrophes gives a and b.
      if (!(items.StartsWith("[") && items.EndsWith("]")))
        foreach (string item in items.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries))
          lstItems.Items.Add(item.Trim(new char[] { ' ', '\'' }));
    }

    private string GetItens()
    {
      StringBuilder str = new StringBuilder();
      // Only string columns are quoted, so a and b become "'a', 'b'" and 1 and 2 become "1, 2".
      // Substring(2) drops the leading ", ".
      string apos = _column.DataType == typeof(string) ? "'" : "";

      foreach (object item in lstItems.Items)
      {
        string itemName = Convert.ToString(item);
        str.Append(string.Format(", {1}{0}{1}", itemName, apos));
      }

      // An empty list yields the resource text, not an empty string.
      return (str.Length) > 0 ? str.ToString().Substring(2) : Resources.SLibFilterInValuesTextParams;
    }

    private void AddItem()
    {
      // Reads the scratch row that AddNew created. DBNull becomes an empty string through
      // ToString, so an unset field is skipped, as is any value already in the list.
      object newItem = bindingSource.Row[_column.ColumnName];

      if ((newItem != null) && !lstItems.Items.Contains(newItem) && !string.IsNullOrEmpty(newItem.ToString()))
      {
        lstItems.Items.Add(newItem);
        // Resetting the field clears the editor for the next entry.
        bindingSource.SetFieldValue(_column.ColumnName, DBNull.Value);
      }

      _selectedControl.Focus();
    }

    private void RemoveItems()
    {
      // The indices are copied first because removing an item changes SelectedIndices. Removing
      // from the end keeps the lower indices valid.
      List<int> removeList = new List<int>();

      foreach (int index in lstItems.SelectedIndices)
        removeList.Add(index);

      for (int i = removeList.Count - 1; i >= 0; i--)
        lstItems.Items.RemoveAt(removeList[i]);

      lstItems.ClearSelected();

      // The selection moves to the item before the first one removed, otherwise to item 0.
      // Example: removing 2 and 4 from six items selects index 1.
      if ((removeList.Count > 0) && (removeList[0] > 0))
        lstItems.SelectedIndex = removeList[0] - 1;
      else if (lstItems.Items.Count > 0)
        lstItems.SelectedIndex = 0;
    }

    private void DoBindings(DataColumn column)
    {
      SuspendLayout();

      bindingSource.DataSource = _column.Table;
      // This single added row is what every editor binds to and what AddItem reads.
      bindingSource.AddNew();

      // The control type comes from the caller's column metadata. BindLookup is never chosen here,
      // and only the date, text and code editors respond to Enter.
      switch ((ControlType)(DataProps.GetProps(column.Table, column.ColumnName, ColProps.ControlType)))
      {
        case ControlType.CheckBox:
          BindCheck(column);
          break;
        case ControlType.ComboBox:
          BindLista(column);
          break;
        case ControlType.Code:
          BindCode(column);
          break;
        default:
          BindDefault(column);
          break;
      }

      // All four Bind methods called here set _selectedControl, so the line after them can rely on
      // it.
      _selectedControl.Visible = true;
      _selectedControl.Focus();

      ResumeLayout();
    }

    private void BindDefault(DataColumn column)
    {
      if (column.DataType == typeof(DateTime))
      {
        cValorData.DataBindings.Add(new Binding("Value", bindingSource, column.ColumnName));
        cValorData.UpdateFromMetaData();
        cValorData.KeyUp += new KeyEventHandler(text_KeyUp);
        _selectedControl = cValorData;
      }
      else
      {
        // Mask, format and length limits are cleared so any typed value can be entered before the
        // metadata is applied.
        cValorText.Mask = "";
        cValorText.Format = "";
        cValorText.MaxLength = 0;
        cValorText.ValidatingType = typeof(string);
        cValorText.DataBindings.Add(new Binding("Text", bindingSource, column.ColumnName));
        cValorText.UpdateFromMetaData();
        cValorText.KeyUp += new KeyEventHandler(text_KeyUp);
        _selectedControl = cValorText;
      }
    }

    private void BindLookup(DataColumn column)
    {
      cValorLookup.BindingSource = bindingSource;
      cValorLookup.KeyFields = column.ColumnName;
      cValorLookup.UpdateFromMetaData();
      _selectedControl = cValorLookup;
    }

    private void BindLista(DataColumn column)
    {
      cValorLista.DataBindings.Add(new Binding("SelectedValue", bindingSource, column.ColumnName));
      cValorLista.UpdateFromMetaData();
      _selectedControl = cValorLista;
    }

    private void BindCheck(DataColumn column)
    {
      cValorCheck.DataBindings.Add(new Binding("Value", bindingSource, column.ColumnName));
      cValorCheck.UpdateFromMetaData();
      _selectedControl = cValorCheck;
    }

    private void BindCode(DataColumn column)
    {
      this.cValorCode.InputMask = "";
      this.cValorCode.MaxLength = 0;
      cValorCode.DataBindings.Add(new Binding("Text", bindingSource, column.ColumnName));
      cValorCode.UpdateFromMetaData();
      cValorCode.KeyUp += new KeyEventHandler(text_KeyUp);
      _selectedControl = cValorCode;
    }

    #region Código gerado pela ferramenta Windows Forms Designer

    /// <summary>
    /// The components container owns bindingSource and toolTip, so disposing it releases both.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormFilterChooseItems));
      this.lstItems = new CyroTro.WinForms.SOLRITRAListBox();
      this.btnAdd = new System.Windows.Forms.Button();
      this.btnRemove = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.bindingSource = new CyroTro.WinForms.SOLRITRABindingSource(this.components);
      this.cValorData = new CyroTro.WinForms.SOLRITRADateTimePicker();
      this.cValorLista = new CyroTro.WinForms.SOLRITRAComboBox();
      this.cValorText = new CyroTro.WinForms.SOLRITRAMaskedTextBox();
      this.cValorLookup = new CyroTro.WinForms.SOLRITRALookup();
      this.cValorCheck = new CyroTro.WinForms.SOLRITRACheckBox();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.grpBox = new System.Windows.Forms.GroupBox();
      this.lbDiv = new System.Windows.Forms.Label();
      this.cValorCode = new CyroTro.WinForms.SOLRITRACodeTextBox(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
      this.grpBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // lstItems
      // 
      this.lstItems.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lstItems.Label.Caption = resources.GetString("lstItems.Label.Caption");
      this.lstItems.Label.Width = 11;
      resources.ApplyResources(this.lstItems, "lstItems");
      this.lstItems.Name = "lstItems";
      this.lstItems.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
      // 
      // btnAdd
      // 
      resources.ApplyResources(this.btnAdd, "btnAdd");
      this.btnAdd.Name = "btnAdd";
      this.toolTip.SetToolTip(this.btnAdd, resources.GetString("btnAdd.ToolTip"));
      this.btnAdd.UseVisualStyleBackColor = true;
      this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
      // 
      // btnRemove
      // 
      resources.ApplyResources(this.btnRemove, "btnRemove");
      this.btnRemove.Name = "btnRemove";
      this.toolTip.SetToolTip(this.btnRemove, resources.GetString("btnRemove.ToolTip"));
      this.btnRemove.UseVisualStyleBackColor = true;
      this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
      // 
      // btnOK
      // 
      resources.ApplyResources(this.btnOK, "btnOK");
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Name = "btnOK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // bindingSource
      // 
      this.bindingSource.MasterBindingSource = null;
      // 
      // cValorData
      // 
      this.cValorData.Label.Caption = resources.GetString("cValorData.Label.Caption");
      this.cValorData.Label.Width = 11;
      resources.ApplyResources(this.cValorData, "cValorData");
      this.cValorData.Name = "cValorData";
      this.cValorData.TabStop = false;
      // 
      // cValorLista
      // 
      this.cValorLista.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cValorLista.Label.Caption = resources.GetString("cValorLista.Label.Caption");
      this.cValorLista.Label.Width = 11;
      resources.ApplyResources(this.cValorLista, "cValorLista");
      this.cValorLista.Name = "cValorLista";
      // 
      // cValorText
      // 
      resources.ApplyResources(this.cValorText, "cValorText");
      this.cValorText.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cValorText.Label.Caption = resources.GetString("cValorText.Label.Caption");
      this.cValorText.Label.Width = 11;
      this.cValorText.Name = "cValorText";
      // 
      // cValorLookup
      // 
      this.cValorLookup.Action = null;
      this.cValorLookup.Active = true;
      this.cValorLookup.BindingSource = null;
      this.cValorLookup.DataServer = null;
      this.cValorLookup.DataTable = null;
      this.cValorLookup.FilterEx = null;
      this.cValorLookup.KeyFields = null;
      this.cValorLookup.Label.Caption = resources.GetString("cValorLookup.Label.Caption");
      this.cValorLookup.Label.Width = 11;
      resources.ApplyResources(this.cValorLookup, "cValorLookup");
      this.cValorLookup.LookupField = null;
      this.cValorLookup.LookupKeyFields = null;
      this.cValorLookup.LookupSearchField = null;
      this.cValorLookup.MaxLength = 32767;
      this.cValorLookup.Name = "cValorLookup";
      // 
      // cValorCheck
      // 
      resources.ApplyResources(this.cValorCheck, "cValorCheck");
      this.cValorCheck.Name = "cValorCheck";
      this.cValorCheck.Value = "0";
      this.cValorCheck.ValueChecked = "1";
      this.cValorCheck.ValueUnchecked = "0";
      // 
      // grpBox
      // 
      this.grpBox.Controls.Add(this.cValorCode);
      this.grpBox.Controls.Add(this.lbDiv);
      this.grpBox.Controls.Add(this.cValorText);
      this.grpBox.Controls.Add(this.cValorLookup);
      this.grpBox.Controls.Add(this.cValorLista);
      this.grpBox.Controls.Add(this.cValorData);
      this.grpBox.Controls.Add(this.lstItems);
      this.grpBox.Controls.Add(this.btnAdd);
      this.grpBox.Controls.Add(this.btnRemove);
      this.grpBox.Controls.Add(this.cValorCheck);
      resources.ApplyResources(this.grpBox, "grpBox");
      this.grpBox.Name = "grpBox";
      this.grpBox.TabStop = false;
      // 
      // lbDiv
      // 
      this.lbDiv.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      resources.ApplyResources(this.lbDiv, "lbDiv");
      this.lbDiv.Name = "lbDiv";
      // 
      // cValorCode
      // 
      resources.ApplyResources(this.cValorCode, "cValorCode");
      this.cValorCode.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cValorCode.InputMask = "";
      this.cValorCode.Label.Caption = resources.GetString("solritraCodeTextBox1.Label.Caption");
      this.cValorCode.Label.Width = 32;
      this.cValorCode.Name = "cValorCode";
      // 
      // SOLRITRAFormFilterChooseItems
      // 
      this.CancelButton = this.btnCancel;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.grpBox);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "SOLRITRAFormFilterChooseItems";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
      this.grpBox.ResumeLayout(false);
      this.grpBox.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion
  }
}
