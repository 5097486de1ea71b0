/*
 * Turns a data-bound grid list into a check list. It adds a frozen checkbox column at index 0 and
 * keeps the checked state in its own list of DataRow objects rather than in the cells. Virtual
 * mode makes the grid ask OnCellValueNeeded for each check cell and report edits through
 * OnCellValuePushed, so a check stays with its row when rows are re-sorted or re-bound. Callers
 * read or change the checked set through CheckedRows and the Add/Remove/Clear methods. These
 * methods invalidate column 0 so the grid requests the values again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using CyroTro.Utils;

namespace CyroTro.WinForms
{
  public class SOLRITRADataGridCheckList : SOLRITRADataGridList
  {
    const String _checkColHeader = "   [x]   ";
    const string _checkColName = "solritraDataGridViewCheckColumn";
    /// <summary>
    /// Rows are compared by reference; each row appears at most once.
    /// </summary>
    private List<DataRow> _checkedList = new List<DataRow>();
    private DataGridViewCheckBoxColumn _checkBoxColumn = null;
    private bool _showCheckColumn = true;

    public SOLRITRADataGridCheckList()
      : base()
    {
      VirtualMode = true;
    }

    private bool IsAllChecked()
    {
      // Column 0 is the check column because ArrangeColumns inserts it there. An empty grid counts
      // as all checked.
      foreach (DataGridViewRow row in Rows)
        if (!Convert.ToBoolean(row.Cells[0].Value))
          return false;
      return true;
    }

    protected override void OnCellClick(DataGridViewCellEventArgs e)
    {
      // A click on the check column header sets every row to true, unless all are already checked;
      // in that case it sets every row to false.
      if (e.RowIndex == -1 && e.ColumnIndex == 0)
      {
        bool check = !IsAllChecked();
        foreach (DataGridViewRow row in Rows)
          row.Cells[0].Value = check;
      }
      base.OnCellClick(e);
    }

    protected override void OnCellMouseUp(DataGridViewCellMouseEventArgs e)
    {
      base.OnCellMouseUp(e);
      // Ends the edit at once so the new checkbox value is pushed into the checked list without
      // waiting for the cell to lose focus.
      if (e.ColumnIndex == 0)
        EndEdit();
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      if (e.KeyChar == ' ')
        if (CurrentRow != null)
        {
          DataGridViewCell cell = CurrentRow.Cells[0];
          cell.Value = !Convert.ToBoolean(cell.Value);
          e.Handled = true;
        }
      base.OnKeyPress(e);
    }

    protected override void ListChanged()
    {
      base.ListChanged();
      // With no list bound, the check column is removed from both the grid and the designer, and
      // the cached reference is cleared.
      if (_currentList == null)
      {
        if (RetriveCheckColumn())
        {
          Columns.Remove(_checkBoxColumn);
          _gridUtils.DesignerRemoveColumn(_checkBoxColumn);
          _checkBoxColumn = null;
        }
      }
    }

    protected override void ArrangeColumns()
    {
      base.ArrangeColumns();
      if (DataSource == null)
        return;

      // The column is created only once; later arrangements find it through RetriveCheckColumn.
      if (!RetriveCheckColumn())
      {
        _checkBoxColumn = new DataGridViewCheckBoxColumn();
        _checkBoxColumn.HeaderText = _checkColHeader;
        _checkBoxColumn.Frozen = true;
        _checkBoxColumn.Resizable = DataGridViewTriState.False;
        _checkBoxColumn.TrueValue = true;
        _checkBoxColumn.FalseValue = false;
        _checkBoxColumn.Width = 45;
        _checkBoxColumn.Name = _checkColName;
        _checkBoxColumn.Visible = ShowCheckColumn;
        Columns.Insert(0, _checkBoxColumn);
        _gridUtils.DesignerAddColumn(_checkBoxColumn, _checkColName);
      }
      EditMode = DataGridViewEditMode.EditOnKeystroke;
      // Keystroke editing and a writable column let space and clicks toggle the check.
      _checkBoxColumn.ReadOnly = false;
    }

    /// <summary>
    /// Finds the column by its header text when no reference is cached. It returns true only if
    /// that column is still in Columns.
    /// </summary>
    private bool RetriveCheckColumn()
    {
      if (_checkBoxColumn == null)
      {
        foreach (DataGridViewColumn column in Columns)
        {
          if (column.HeaderText != null && String.Compare(column.HeaderText, _checkColHeader) == 0)
          {
            _checkBoxColumn = (DataGridViewCheckBoxColumn)column;
            break;
          }
        }
      }
      if (_checkBoxColumn != null)
        return Columns.Contains(_checkBoxColumn);
      else
        return false;
    }

    private DataRow GetDataRow(int rowIndex)
    {
      DataRow row = null;
      // Returns null for an out-of-range index, a source that is not data-aware, or a bound item
      // that is not a DataRowView. DataBoundItem errors are swallowed and also give null.
      if (rowIndex >= 0 && rowIndex < Rows.Count)
      {
        if (SOLRITRABindingUtils.IsDataAware(DataSource, DataMember))
        {
          Object item = null;
          try
          {
            item = Rows[rowIndex].DataBoundItem;
          }
          catch
          {
          }
          if (item != null && item is DataRowView)
          {
            DataRowView view = (DataRowView)item;
            row = view.Row;
          }
        }
      }
      return row;
    }

    protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
    {
      if (e.ColumnIndex == 0)
      {
        DataRow row = GetDataRow(e.RowIndex);
        if (row != null)
          e.Value = _checkedList.Contains(row);
      }
      base.OnCellValueNeeded(e);
    }

    protected override void OnCellValuePushed(DataGridViewCellValueEventArgs e)
    {
      if (e.ColumnIndex == 0)
      {
        DataRow row = GetDataRow(e.RowIndex);
        if (row != null)
        {
          if ((bool)e.Value)
          {
            if (!_checkedList.Contains(row))
              _checkedList.Add(row);
          }
          else
            _checkedList.Remove(row);
        }
      }
      base.OnCellValuePushed(e);
    }

    protected override void OnRowsRemoved(DataGridViewRowsRemovedEventArgs e)
    {
      // Iterates backwards so RemoveAt does not shift the entries still to be checked. Rows that
      // were deleted or detached are dropped from the checked set.
      for (int i = _checkedList.Count - 1; i >= 0; i--)
      {
        DataRow row = _checkedList[i];
        if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
          _checkedList.RemoveAt(i);
      }
      base.OnRowsRemoved(e);
    }

    protected override void SetColumnVisibleState(DataGridViewColumn dgvc, bool visible)
    {
      // Visibility requests passed to the base cannot hide the check column.
      if (dgvc == _checkBoxColumn)
        visible = true;
      base.SetColumnVisibleState(dgvc, visible);
    }

    protected override void SetColumnDisplayIndex(DataGridViewColumn dgvc, int index)
    {
      // While the check column exists, it stays at position 0 and every other column moves one
      // place right. For example, a request for index 2 becomes 3.
      if (RetriveCheckColumn())
      {
        if (dgvc == _checkBoxColumn)
          index = 0;
        else
          index++;
      }
      base.SetColumnDisplayIndex(dgvc, index);
    }

    [DefaultValue(true)]
    [Description("Exibir coluna de CheckBox")]
    public bool ShowCheckColumn
    {
      get { return _showCheckColumn; }
      set
      {
        _showCheckColumn = value;
        if (RetriveCheckColumn())
          _checkBoxColumn.Visible = _showCheckColumn;
      }
    }
    
    public DataRow[] CheckedRows
    {
      get { return _checkedList.ToArray(); }
    }

    public bool HasCheckedRows
    {
      get { return _checkedList.Count > 0; }
    }

    public void AddCheckedRow(DataRow row)
    {
      if (!_checkedList.Contains(row))
      {
        _checkedList.Add(row);
        InvalidateColumn(0);
      }
    }

    public void RemoveCheckedRow(DataRow row)
    {
      if (_checkedList.Contains(row))
      {
        _checkedList.Remove(row);
        InvalidateColumn(0);
      }
    }

    public void ClearCheckedRows()
    {
      if (_checkedList.Count > 0)
      {
        _checkedList.Clear();
        InvalidateColumn(0);
      }
    }

    protected override void OnReadOnlyChanged(EventArgs e)
    {
      base.OnReadOnlyChanged(e);
      // Forces the grid back to editable after any ReadOnly change, so the checkboxes can always
      // be toggled.
      ReadOnly = false;
    }
  }
}
