// Stand-in for the Infragistics WinForms suite: only the members this project calls, built on standard Windows Forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>The grid's rows in display order (sorted), filtered-out rows included.</summary>
    public class RowsCollection : IEnumerable
    {
        private readonly UltraGrid grid;

        internal RowsCollection(UltraGrid grid)
        {
            this.grid = grid;
        }

        public int Count
        {
            get { return grid.SortedRows.Count; }
        }

        internal UltraGridRow this[int index]
        {
            get { return grid.SortedRows[index]; }
        }

        public IEnumerator GetEnumerator()
        {
            return grid.SortedRows.GetEnumerator();
        }
    }

    /// <summary>A row: one item of the grid's list.</summary>
    public class UltraGridRow
    {
        private readonly UltraGrid grid;
        private object listObject;
        private readonly CellsCollection cells;

        internal UltraGridRow(UltraGrid grid, object listObject)
        {
            this.grid = grid;
            this.listObject = listObject;
            cells = new CellsCollection(this);
        }

        public CellsCollection Cells
        {
            get { return cells; }
        }

        /// <summary>Makes this the grid's active row.</summary>
        public void Activate()
        {
            grid.ActivateRow(this, null);
        }

        internal UltraGrid Grid
        {
            get { return grid; }
        }

        /// <summary>The item; a view may hand out a new wrapper (DataRowView) for the same row.</summary>
        internal object ListObject
        {
            get { return listObject; }
            set { listObject = value; }
        }
    }

    public class CellsCollection
    {
        private readonly UltraGridRow row;
        private readonly Dictionary<UltraGridColumn, UltraGridCell> cells = new Dictionary<UltraGridColumn, UltraGridCell>();

        internal CellsCollection(UltraGridRow row)
        {
            this.row = row;
        }

        /// <summary>The cell of the column with that key, or null when the band has no such column.</summary>
        public UltraGridCell this[string key]
        {
            get
            {
                UltraGridColumn column = row.Grid.DisplayLayout.Bands[0].Columns.Find(key);
                return column == null ? null : Get(column);
            }
        }

        internal UltraGridCell Get(UltraGridColumn column)
        {
            UltraGridCell cell;
            if (!cells.TryGetValue(column, out cell))
            {
                cell = new UltraGridCell(row, column);
                cells.Add(column, cell);
            }
            return cell;
        }

        internal UltraGridCell Peek(UltraGridColumn column)
        {
            UltraGridCell cell;
            cells.TryGetValue(column, out cell);
            return cell;
        }
    }

    public class UltraGridCell
    {
        private readonly UltraGridRow row;
        private readonly UltraGridColumn column;
        private Appearance appearance;

        internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
        {
            this.row = row;
            this.column = column;
        }

        /// <summary>The value of the row's item for this column.</summary>
        public object Value
        {
            get { return column.GetValue(row.ListObject); }
        }

        /// <summary>Colours of this cell; they override the grid's colours.</summary>
        public Appearance Appearance
        {
            get
            {
                if (appearance == null)
                {
                    appearance = new Appearance();
                    appearance.Changed += delegate { row.Grid.InvalidateRows(); };
                }
                return appearance;
            }
        }

        /// <summary>Makes this the active cell, and its row the active row.</summary>
        public void Activate()
        {
            row.Grid.ActivateRow(row, column);
        }

        internal bool HasAppearance
        {
            get { return appearance != null; }
        }

        internal UltraGridRow Row
        {
            get { return row; }
        }

        internal UltraGridColumn Column
        {
            get { return column; }
        }

        internal string Text
        {
            get { return FormatValue(Value); }
        }

        /// <summary>The text of a value as the grid and the exports show it.</summary>
        internal static string FormatValue(object value)
        {
            if (value == null || value == DBNull.Value)
                return string.Empty;
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                return date.TimeOfDay == TimeSpan.Zero ? date.ToShortDateString() : date.ToString(CultureInfo.CurrentCulture);
            }
            if (value is byte[])
                return string.Empty;
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }

    public delegate void BeforeRowFilterDropDownEventHandler(object sender, BeforeRowFilterDropDownEventArgs e);

    /// <summary>Raised before a header's filter list opens; handlers may change its values.</summary>
    public class BeforeRowFilterDropDownEventArgs : EventArgs
    {
        private readonly ValueList valueList;

        internal BeforeRowFilterDropDownEventArgs(ValueList valueList)
        {
            this.valueList = valueList;
        }

        public ValueList ValueList
        {
            get { return valueList; }
        }
    }

    public delegate void DoubleClickRowEventHandler(object sender, DoubleClickRowEventArgs e);

    /// <summary>Raised when a row is double-clicked.</summary>
    public class DoubleClickRowEventArgs : EventArgs
    {
        internal DoubleClickRowEventArgs()
        {
        }
    }
}
