/*
 * Maps controls and grid columns to an uppercase "TABLE.FIELD" name by following their bindings
 * back to a DataView's table, and reads a control's bound value through reflection.
 * GetBindingProperty decides which property (Text, SelectedValue, Checked or Value) counts as the
 * bound one, and both GetDataBinding and GetBindingValue depend on it. GetDataTable unwraps nested
 * BindingSources to a DataTable, a DataSet table or a relation's child table. IsDataAware only
 * reports whether that walk finds a table.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Reflection;

namespace CyroTro.WinForms
{
  public class SOLRITRABindingUtils
  {
    #region Public Static
    /// <summary>
    /// The grid's DataSource and DataMember give the table and the column's DataPropertyName gives
    /// the field; for example, table "Pedido" with property "valor" yields "PEDIDO.VALOR". The
    /// result is null when no table name is found.
    /// </summary>
    public static string GetFieldOrigin(DataGridViewColumn gridColumn)
    {
      DataGridView grid = gridColumn.DataGridView;
      string tableName = GetTableName(grid.DataSource, grid.DataMember);
      return FormatFieldName(tableName, gridColumn.DataPropertyName);
    }


    public static string GetFieldOrigin(Control control)
    {
      IRMSControl solritraControl;
      string fieldName;

      // For IRMSControl the field comes from the Field metadata of MainColumn. A field that
      // already holds a dot is returned as is, otherwise it is prefixed with the table name. This
      // branch returns "" without a binding source or table, while the other branch returns null
      // when there is no binding.
      if (control is IRMSControl)
      {
        solritraControl = control as IRMSControl;
        if (solritraControl.MainBindingSource != null && solritraControl.MainBindingSource.Table != null)
        {
          fieldName = Convert.ToString(DataProps.GetProps(solritraControl.MainColumn, ColProps.Field));
          if (!fieldName.Contains(".")) return FormatFieldName(solritraControl.MainBindingSource.Table.TableName, fieldName);
          else return fieldName;
        }
        return "";
      }
      else
      {
        Binding dataBinding = GetDataBinding(control);
        if (dataBinding == null) return null;
        string tableName = GetTableName(dataBinding.DataSource, null);
        // For a SOLRITRABindingSource the bound column's Field metadata replaces the binding
        // member name, so the reported field can differ from the bound property.
        if (dataBinding.DataSource is SOLRITRABindingSource && tableName != null)
        {
          fieldName = Convert.ToString(DataProps.GetProps(((SOLRITRABindingSource)dataBinding.DataSource).Table.Columns[dataBinding.BindingMemberInfo.BindingField], ColProps.Field));
          if (!fieldName.Contains(".")) return FormatFieldName(tableName, fieldName);
          else return fieldName;
        }
        else
        {
          return FormatFieldName(tableName, dataBinding.BindingMemberInfo.BindingMember);
        }
      }
    }

    /// <summary>
    /// Returns null when the control's type has no public property with the chosen name.
    /// </summary>
    public static object GetBindingValue(Control control)
    {
      string bindingProperty = GetBindingProperty(control);
      PropertyInfo prop = control.GetType().GetProperty(bindingProperty);
      return (prop != null ? prop.GetValue(control, null) : null);
    }
    #endregion

    #region Privates Static
    /// <summary>
    /// Only a DataView, given directly or as a BindingSource's List, yields a name; any other list
    /// gives null, which makes FormatFieldName return null too.
    /// </summary>
    private static string GetTableName(object dataSource, string dataMember)
    {
      object list = ListBindingHelper.GetList(dataSource, dataMember);
      if (list is BindingSource)
      {
        BindingSource bindingSource = (BindingSource)list;
        list = bindingSource.List;
      }
      if (list is DataView)
      {
        DataView dataView = (DataView)list;
        return dataView.Table.TableName;
      }
      else
        return null;
    }


    public static DataTable GetDataTable(object dataSource, string dataMember)
    {
      DataTable table = null;

      // Unwraps chained BindingSources. The caller's dataMember wins; otherwise the first
      // non-empty DataMember met on the way in is kept.
      while (dataSource is BindingSource)
      {
        if (string.IsNullOrEmpty(dataMember))
          dataMember = ((BindingSource)dataSource).DataMember;
        dataSource = ((BindingSource)dataSource).DataSource;
      }

      if (dataSource is DataTable)
        table = (DataTable)dataSource;
      else if ((dataSource is DataSet) && (!string.IsNullOrEmpty(dataMember)))
      {
        DataSet dataSet = (DataSet)dataSource;
        // For a dotted member such as "Pedidos.Itens", the text after the first dot is used as a
        // relation name and that relation's child table is returned.
        if (dataMember.Contains("."))
        {
          dataMember = dataMember.Substring(dataMember.IndexOf(".") + 1);
          table = dataSet.Relations[dataMember].ChildTable;
        }
        else if (dataSet.Tables.Contains(dataMember))
          table = dataSet.Tables[dataMember];
        else if (dataSet.Relations.Contains(dataMember))
          table = dataSet.Relations[dataMember].ChildTable;
      }
      return table;
    }

    public static bool IsDataAware(object dataSource, string dataMember)
    {
      return (GetDataTable(dataSource, dataMember) != null);
    }

    /// <summary>
    /// Both parts are uppercased; if either is null the result is null.
    /// </summary>
    private static string FormatFieldName(string tableName, string fieldName)
    {
      if (tableName != null && fieldName != null)
        return string.Format("{0}.{1}", tableName.ToUpper(), fieldName.ToUpper());
      else
        return null;
    }
    private static Binding GetDataBinding(Control control)
    {
      return control.DataBindings[GetBindingProperty(control)];
    }
    /// <summary>
    /// The checks run in order, and a later match overwrites an earlier one. SOLRITRARadioGroup is
    /// matched by exact type name, so a subclass with another name falls back to Text.
    /// </summary>
    private static string GetBindingProperty(Control control)
    {
      // Default for any control not matched below, such as a plain TextBox.
      string bindingProperty = "Text";
      if (control is ListBox || control is ComboBox)
        bindingProperty = "SelectedValue";
      if (control is CheckBox)
        bindingProperty = "Checked";
      if (control is DateTimePicker || control is SOLRITRACheckBox || control is SOLRITRACheckedListBox)
        bindingProperty = "Value";
      if (control.GetType().Name == "SOLRITRARadioGroup")
        bindingProperty = "Value";
      return bindingProperty;
    }
    #endregion

  }
}
