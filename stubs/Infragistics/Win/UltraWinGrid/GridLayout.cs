// Stand-in for the Infragistics WinForms suite: only the members this project calls, built on standard Windows Forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Infragistics.Win.UltraWinGrid
{
    public enum ViewStyleBand
    {
        MultiBand,
        OutlookGroupBy
    }

    public enum AllowAddNew
    {
        Default,
        No
    }

    public enum AllowRowSummaries
    {
        Default,
        RootRowsOnly
    }

    public enum CellClickAction
    {
        Default,
        CellSelect
    }

    public enum ColumnAutoSizeMode
    {
        Default,
        SmartFixed
    }

    public enum FilterClearButtonLocation
    {
        Default,
        AnchoredToFilterRow
    }

    public enum FilterOperandStyle
    {
        Default,
        Lists
    }

    public enum FilterOperatorLocation
    {
        Default,
        WithOperand
    }

    public enum FixedRowIndicator
    {
        Default,
        Image
    }

    /// <summary>The grid's layout: its bands, the behaviour settings and the view style.</summary>
    public class UltraGridLayout
    {
        private readonly UltraGrid grid;
        private readonly BandsCollection bands;
        private readonly UltraGridOverride over;
        private ViewStyleBand viewStyleBand = ViewStyleBand.MultiBand;

        internal UltraGridLayout(UltraGrid grid)
        {
            this.grid = grid;
            bands = new BandsCollection(grid);
            over = new UltraGridOverride(grid);
        }

        public BandsCollection Bands
        {
            get { return bands; }
        }

        public UltraGridOverride Override
        {
            get { return over; }
        }

        /// <summary>OutlookGroupBy shows the box that names the group-by columns above the rows.</summary>
        public ViewStyleBand ViewStyleBand
        {
            get { return viewStyleBand; }
            set { viewStyleBand = value; grid.LayoutChanged(); }
        }

        /// <summary>Kept for the designer: the column headers always stay on top while scrolling.</summary>
        public bool UseFixedHeaders { get; set; }

        /// <summary>The element of the whole grid; ElementFromPoint finds the row or cell under a point.</summary>
        public UIElement UIElement
        {
            get { return new UIElement(null, grid.HitTestElement); }
        }
    }

    /// <summary>
    /// Behaviour of the grid. Values the grid applies: AllowDelete, AllowRowFiltering,
    /// AllowUpdate, CellClickAction and RowSelectors; the others are kept as set.
    /// </summary>
    public class UltraGridOverride
    {
        private readonly UltraGrid grid;
        private DefaultableBoolean allowDelete, allowRowFiltering, allowUpdate, rowSelectors;
        private CellClickAction cellClickAction;

        internal UltraGridOverride(UltraGrid grid)
        {
            this.grid = grid;
        }

        /// <summary>The grid never shows a row for new records.</summary>
        public AllowAddNew AllowAddNew { get; set; }

        public DefaultableBoolean AllowDelete
        {
            get { return allowDelete; }
            set { allowDelete = value; grid.LayoutChanged(); }
        }

        /// <summary>True puts a filter drop-down in every column header.</summary>
        public DefaultableBoolean AllowRowFiltering
        {
            get { return allowRowFiltering; }
            set { allowRowFiltering = value; grid.LayoutChanged(); }
        }

        public AllowRowSummaries AllowRowSummaries { get; set; }

        public DefaultableBoolean AllowUpdate
        {
            get { return allowUpdate; }
            set { allowUpdate = value; grid.LayoutChanged(); }
        }

        public CellClickAction CellClickAction
        {
            get { return cellClickAction; }
            set { cellClickAction = value; grid.LayoutChanged(); }
        }

        public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }

        public FilterClearButtonLocation FilterClearButtonLocation { get; set; }

        public FilterOperandStyle FilterOperandStyle { get; set; }

        public FilterOperatorLocation FilterOperatorLocation { get; set; }

        public FixedRowIndicator FixedRowIndicator { get; set; }

        public DefaultableBoolean RowSelectors
        {
            get { return rowSelectors; }
            set { rowSelectors = value; grid.LayoutChanged(); }
        }
    }

    public class BandsCollection
    {
        private readonly List<UltraGridBand> bands = new List<UltraGridBand>();

        internal BandsCollection(UltraGrid grid)
        {
            bands.Add(new UltraGridBand(grid));
        }

        public UltraGridBand this[int index]
        {
            get { return bands[index]; }
        }
    }

    /// <summary>The rows of one list: its columns and the sort and grouping on them.</summary>
    public class UltraGridBand
    {
        private readonly UltraGrid grid;
        private readonly ColumnsCollection columns;
        private readonly SortedColumnsCollection sortedColumns;
        private bool groupHeadersVisible;

        internal UltraGridBand(UltraGrid grid)
        {
            this.grid = grid;
            columns = new ColumnsCollection();
            sortedColumns = new SortedColumnsCollection(grid);
        }

        internal UltraGrid Grid
        {
            get { return grid; }
        }

        public ColumnsCollection Columns
        {
            get { return columns; }
        }

        public SortedColumnsCollection SortedColumns
        {
            get { return sortedColumns; }
        }

        /// <summary>Shows the group headers (a line naming column and value) of grouped rows.</summary>
        public bool GroupHeadersVisible
        {
            get { return groupHeadersVisible; }
            set { groupHeadersVisible = value; grid.LayoutChanged(); }
        }

        /// <summary>Visible columns, ordered by Header.VisiblePosition (ties keep list order).</summary>
        internal List<UltraGridColumn> VisibleColumns()
        {
            List<UltraGridColumn> list = new List<UltraGridColumn>();
            foreach (UltraGridColumn column in columns)
                if (!column.Hidden)
                    list.Add(column);
            // A stable sort: List.Sort is not stable, so ties are broken by index.
            list.Sort(delegate(UltraGridColumn a, UltraGridColumn b)
            {
                int c = a.Header.VisiblePosition.CompareTo(b.Header.VisiblePosition);
                return c != 0 ? c : a.Index.CompareTo(b.Index);
            });
            return list;
        }
    }

    public class ColumnsCollection : IEnumerable
    {
        private readonly List<UltraGridColumn> columns = new List<UltraGridColumn>();

        /// <summary>The column of that key (case-insensitive); an unknown key throws.</summary>
        public UltraGridColumn this[string key]
        {
            get
            {
                UltraGridColumn column = Find(key);
                if (column == null)
                    throw new ArgumentException("Key not found: " + key, "key");
                return column;
            }
        }

        internal int Count
        {
            get { return columns.Count; }
        }

        internal UltraGridColumn Find(string key)
        {
            foreach (UltraGridColumn column in columns)
                if (string.Compare(column.Key, key, StringComparison.OrdinalIgnoreCase) == 0)
                    return column;
            return null;
        }

        internal void Clear()
        {
            columns.Clear();
        }

        internal void Add(UltraGridColumn column)
        {
            columns.Add(column);
        }

        public IEnumerator GetEnumerator()
        {
            return columns.GetEnumerator();
        }
    }

    /// <summary>A column: one property of the list's items.</summary>
    public class UltraGridColumn
    {
        private readonly UltraGridBand band;
        private readonly PropertyDescriptor descriptor;
        private readonly int index;
        private readonly ColumnHeader header;
        private bool hidden;
        private int minWidth;

        internal UltraGridColumn(UltraGridBand band, PropertyDescriptor descriptor, int index)
        {
            this.band = band;
            this.descriptor = descriptor;
            this.index = index;
            header = new ColumnHeader(this, index);
        }

        public string Key
        {
            get { return descriptor.Name; }
        }

        public bool Hidden
        {
            get { return hidden; }
            set { hidden = value; band.Grid.LayoutChanged(); }
        }

        public int MinWidth
        {
            get { return minWidth; }
            set { minWidth = value; band.Grid.LayoutChanged(); }
        }

        public ColumnHeader Header
        {
            get { return header; }
        }

        internal UltraGridBand Band
        {
            get { return band; }
        }

        internal int Index
        {
            get { return index; }
        }

        internal string Caption
        {
            get { return descriptor.DisplayName; }
        }

        internal Type DataType
        {
            get { return Nullable.GetUnderlyingType(descriptor.PropertyType) ?? descriptor.PropertyType; }
        }

        internal bool ReadOnly
        {
            get { return descriptor.IsReadOnly; }
        }

        internal object GetValue(object item)
        {
            return item == null ? null : descriptor.GetValue(item);
        }

        internal void SetValue(object item, object value)
        {
            descriptor.SetValue(item, value);
        }

        internal bool SortDescending;
        internal bool IsGroupBy;

        /// <summary>Row filter: null for none; else rows whose text equals (or contains) it.</summary>
        internal string FilterText;
        internal bool FilterContains;

        internal bool PassesFilter(UltraGridRow row)
        {
            if (FilterText == null)
                return true;
            string text = UltraGridCell.FormatValue(GetValue(row.ListObject));
            return FilterContains
                ? text.IndexOf(FilterText, StringComparison.CurrentCultureIgnoreCase) >= 0
                : string.Compare(text, FilterText, StringComparison.CurrentCulture) == 0;
        }
    }

    public class ColumnHeader
    {
        private readonly UltraGridColumn column;
        private readonly Appearance appearance = new Appearance();
        private int visiblePosition;

        internal ColumnHeader(UltraGridColumn column, int visiblePosition)
        {
            this.column = column;
            this.visiblePosition = visiblePosition;
            appearance.Changed += delegate { column.Band.Grid.LayoutChanged(); };
        }

        public Appearance Appearance
        {
            get { return appearance; }
        }

        /// <summary>Order of the column among the visible columns, lowest first.</summary>
        public int VisiblePosition
        {
            get { return visiblePosition; }
            set { visiblePosition = value; column.Band.Grid.LayoutChanged(); }
        }
    }

    /// <summary>
    /// The columns the rows are sorted by, in order. Group-by columns come first and also group
    /// the rows (in the group-by box, the group lines of the exports).
    /// </summary>
    public class SortedColumnsCollection
    {
        private readonly UltraGrid grid;
        private readonly List<UltraGridColumn> columns = new List<UltraGridColumn>();

        internal SortedColumnsCollection(UltraGrid grid)
        {
            this.grid = grid;
        }

        public int Add(UltraGridColumn column, bool descending, bool groupBy)
        {
            columns.Remove(column);
            column.SortDescending = descending;
            column.IsGroupBy = groupBy;
            if (groupBy)
            {
                int i = 0;
                while (i < columns.Count && columns[i].IsGroupBy)
                    i++;
                columns.Insert(i, column);
            }
            else
                columns.Add(column);
            return columns.IndexOf(column);
        }

        /// <summary>Sorts the rows again by the sorted columns.</summary>
        public void RefreshSort(bool regroup)
        {
            grid.RowsChanged();
        }

        internal List<UltraGridColumn> Columns
        {
            get { return columns; }
        }

        internal void Clear()
        {
            columns.Clear();
        }
    }
}
