// Stand-in for the DevExpress WinForms suite: only the members this project calls, built on standard Windows Forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>A way of showing the data of a <see cref="XtraGrid.GridControl"/>.</summary>
    public class BaseView : Component, ISupportInitialize
    {
        private GridControl _gridControl;

        public string Name { get; set; }

        public GridControl GridControl
        {
            get { return _gridControl; }
            set
            {
                if (_gridControl == value)
                    return;
                _gridControl = value;
                if (value != null && value.MainView != this)
                    value.MainView = this;
                OnDataSourceChanged();
            }
        }

        /// <summary>The control that shows this view inside the grid control.</summary>
        internal virtual Control Surface
        {
            get { return null; }
        }

        internal virtual void OnDataSourceChanged()
        {
        }

        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, while DevExpress defers the view's
        /// initialization from BeginInit until EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class ValidateRowEventArgs : EventArgs
    {
        public ValidateRowEventArgs(object row)
        {
            Row = row;
            Valid = true;
        }

        /// <summary>The row's data item (a DataRowView for ADO.NET data).</summary>
        public object Row { get; private set; }

        /// <summary>Set to false to keep the focus on the row.</summary>
        public bool Valid { get; set; }

        /// <summary>Shown as the row's error when <see cref="Valid"/> is false.</summary>
        public string ErrorText { get; set; }
    }

    public delegate void ValidateRowEventHandler(object sender, ValidateRowEventArgs e);

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value)
        {
            RowHandle = rowHandle;
            Column = column;
            Value = value;
        }

        public int RowHandle { get; private set; }

        public GridColumn Column { get; private set; }

        public object Value { get; private set; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle;
            FocusedRowHandle = focusedRowHandle;
        }

        public int PrevFocusedRowHandle { get; private set; }

        public int FocusedRowHandle { get; private set; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    /// <summary>Names the grid cell a tooltip belongs to.</summary>
    public class CellToolTipInfo
    {
        public CellToolTipInfo(int rowHandle, GridColumn column, object obj)
        {
            RowHandle = rowHandle;
            Column = column;
            Object = obj;
        }

        internal int RowHandle { get; private set; }

        internal GridColumn Column { get; private set; }

        internal object Object { get; private set; }

        public override bool Equals(object obj)
        {
            CellToolTipInfo other = obj as CellToolTipInfo;
            return other != null && other.RowHandle == RowHandle && other.Column == Column && Equals(other.Object, Object);
        }

        public override int GetHashCode()
        {
            return RowHandle;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>What lies under a point of a grid view.</summary>
    public class GridHitInfo
    {
        internal GridHitInfo(bool inRowCell, GridColumn column, int rowHandle)
        {
            InRowCell = inRowCell;
            Column = column;
            RowHandle = rowHandle;
        }

        public bool InRowCell { get; private set; }

        public GridColumn Column { get; private set; }

        public int RowHandle { get; private set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMenuType
    {
        Column
    }

    public class GridMenuEventArgs : EventArgs
    {
        public GridMenuEventArgs(GridMenuType menuType, GridViewMenu menu)
        {
            MenuType = menuType;
            Menu = menu;
        }

        public GridMenuType MenuType { get; private set; }

        /// <summary>The menu about to be shown; handlers may hide its items.</summary>
        public GridViewMenu Menu { get; private set; }
    }

    public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);

    public class GridOptionsCustomization
    {
        public GridOptionsCustomization()
        {
            AllowGroup = true;
        }

        /// <summary>Whether the column menu offers grouping.</summary>
        public bool AllowGroup { get; set; }
    }

    public class GridOptionsFilter
    {
        public GridOptionsFilter()
        {
            AllowFilterEditor = true;
        }

        /// <summary>Kept for the callers; the stand-in has no filter editor.</summary>
        public bool AllowFilterEditor { get; set; }
    }

    public class GridOptionsSelection
    {
        private readonly GridView _view;

        internal GridOptionsSelection(GridView view)
        {
            _view = view;
        }

        public bool MultiSelect
        {
            get { return _view.Grid.MultiSelect; }
            set { _view.Grid.MultiSelect = value; }
        }
    }

    public class GridOptionsView
    {
        private readonly GridView _view;
        private bool _showPreview;
        private bool _autoCalcPreviewLineCount;

        internal GridOptionsView(GridView view)
        {
            _view = view;
        }

        /// <summary>When set, the columns share the grid's width; otherwise each keeps its own width.</summary>
        public bool ColumnAutoWidth
        {
            get { return _view.Grid.AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill; }
            set
            {
                bool wasFill = ColumnAutoWidth;
                _view.Grid.AutoSizeColumnsMode = value ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
                // Widths squeezed to fit the grid are given back their default.
                if (wasFill && !value)
                    foreach (DataGridViewColumn column in _view.Grid.Columns)
                        column.Width = 100;
            }
        }

        /// <summary>Shows the text of the view's PreviewFieldName under each row.</summary>
        public bool ShowPreview
        {
            get { return _showPreview; }
            set { _showPreview = value; _view.UpdatePreview(); }
        }

        /// <summary>When set, each preview takes as many lines as its text needs; otherwise one.</summary>
        public bool AutoCalcPreviewLineCount
        {
            get { return _autoCalcPreviewLineCount; }
            set { _autoCalcPreviewLineCount = value; _view.UpdatePreview(); }
        }
    }

    /// <summary>
    /// Tabular view of a grid control, shown by a DataGridView bound to the control's DataSource.
    /// Row handles are the rows' positions in the bound list. Sorting and grouping both sort the
    /// bound list (grouped columns first); group rows are not drawn, so every handle is a data row.
    /// </summary>
    public class GridView : BaseView
    {
        /// <summary>Handle of no row.</summary>
        private const int InvalidRowHandle = int.MinValue;
        private const int PreviewIndent = 8;

        private readonly DataGridView _grid = new ViewGrid();
        private readonly List<GridColumn> _columnList = new List<GridColumn>();
        private readonly GridColumnCollection _columns;
        private readonly GridColumnSortInfoCollection _sortInfo;
        private readonly GridOptionsCustomization _optionsCustomization = new GridOptionsCustomization();
        private readonly GridOptionsFilter _optionsFilter = new GridOptionsFilter();
        private readonly GridOptionsSelection _optionsSelection;
        private readonly GridOptionsView _optionsView;
        private readonly List<StyleFormatCondition> _formatConditions = new List<StyleFormatCondition>();
        private string _previewFieldName;
        private int _focusedRowHandle = InvalidRowHandle;
        private bool _populating;
        /// <summary>Data item of the row whose cells were changed and that is not validated yet.</summary>
        private object _editedItem;

        public GridView()
        {
            _columns = new GridColumnCollection(this);
            _sortInfo = new GridColumnSortInfoCollection(this);
            _optionsSelection = new GridOptionsSelection(this);
            _optionsView = new GridOptionsView(this);
            _grid.AutoGenerateColumns = false;
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.AllowUserToOrderColumns = true;
            _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _grid.MultiSelect = false;
            _grid.ShowCellToolTips = false;
            _grid.BackgroundColor = SystemColors.Window;
            _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _grid.DataBindingComplete += Grid_DataBindingComplete;
            _grid.ColumnHeaderMouseClick += Grid_ColumnHeaderMouseClick;
            _grid.CellFormatting += Grid_CellFormatting;
            _grid.CellValueChanged += Grid_CellValueChanged;
            _grid.CurrentCellDirtyStateChanged += Grid_CurrentCellDirtyStateChanged;
            _grid.RowValidating += Grid_RowValidating;
            _grid.CurrentCellChanged += Grid_CurrentCellChanged;
            _grid.SelectionChanged += Grid_SelectionChanged;
            _grid.CellBeginEdit += Grid_CellBeginEdit;
            _grid.DataError += Grid_DataError;
            _grid.RowsAdded += Grid_RowsAdded;
            _grid.RowPostPaint += Grid_RowPostPaint;
        }

        internal DataGridView Grid
        {
            get { return _grid; }
        }

        internal override Control Surface
        {
            get { return _grid; }
        }

        internal List<GridColumn> ColumnList
        {
            get
            {
                EnsureColumns();
                return _columnList;
            }
        }

        #region events

        public event GridMenuEventHandler ShowGridMenu;

        public event EventHandler EndSorting;

        public event EventHandler EndGrouping;

        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>Raised when the focus leaves a changed row; an invalid answer keeps the focus on it.</summary>
        public event ValidateRowEventHandler ValidateRow;

        public event CellValueChangedEventHandler CellValueChanged;

        public event FocusedRowChangedEventHandler FocusedRowChanged;

        /// <summary>Raised, with the column as sender, when a property of a column changes.</summary>
        public event EventHandler ColumnChanged;

        #endregion

        #region columns and options

        public GridColumnCollection Columns
        {
            get { return _columns; }
        }

        public ReadOnlyCollection<GridColumn> VisibleColumns
        {
            get
            {
                List<GridColumn> list = new List<GridColumn>();
                foreach (GridColumn column in ColumnList)
                    if (column.Visible)
                        list.Add(column);
                list.Sort(delegate(GridColumn a, GridColumn b) { return a.GridViewColumn.DisplayIndex.CompareTo(b.GridViewColumn.DisplayIndex); });
                return list.AsReadOnly();
            }
        }

        public ReadOnlyCollection<GridColumn> GroupedColumns
        {
            get
            {
                List<GridColumn> list = new List<GridColumn>();
                for (int i = 0; i < _sortInfo.GroupCount; i++)
                    list.Add(_sortInfo.Items[i].Column);
                return list.AsReadOnly();
            }
        }

        public ReadOnlyCollection<GridColumn> SortedColumns
        {
            get
            {
                List<GridColumn> list = new List<GridColumn>();
                foreach (GridColumnSortInfo info in _sortInfo.Items)
                    list.Add(info.Column);
                return list.AsReadOnly();
            }
        }

        public GridColumnSortInfoCollection SortInfo
        {
            get { return _sortInfo; }
        }

        public GridOptionsCustomization OptionsCustomization
        {
            get { return _optionsCustomization; }
        }

        public GridOptionsFilter OptionsFilter
        {
            get { return _optionsFilter; }
        }

        public GridOptionsSelection OptionsSelection
        {
            get { return _optionsSelection; }
        }

        public GridOptionsView OptionsView
        {
            get { return _optionsView; }
        }

        /// <summary>Field whose text is shown under each row when OptionsView.ShowPreview is set.</summary>
        public string PreviewFieldName
        {
            get { return _previewFieldName; }
            set { _previewFieldName = value; UpdatePreview(); }
        }

        /// <summary>Conditions that colour the cells (or rows) whose value matches.</summary>
        public List<StyleFormatCondition> FormatConditions
        {
            get { return _formatConditions; }
        }

        internal void RaiseColumnChanged(GridColumn column)
        {
            if (!_populating && ColumnChanged != null)
                ColumnChanged(column, EventArgs.Empty);
        }

        /// <summary>Type of a field of the bound list, or object when there is none.</summary>
        internal Type GetFieldType(string fieldName)
        {
            PropertyDescriptor property = FindProperty(fieldName);
            return property != null ? property.PropertyType : typeof(object);
        }

        private PropertyDescriptor FindProperty(string fieldName)
        {
            if (GridControl == null || GridControl.DataSource == null || string.IsNullOrEmpty(fieldName))
                return null;
            return FieldProperties().Find(fieldName, true);
        }

        /// <summary>Fields of the bound list's items.</summary>
        private PropertyDescriptorCollection FieldProperties()
        {
            IList list = BoundList;
            return list != null ? ListBindingHelper.GetListItemProperties(list) : PropertyDescriptorCollection.Empty;
        }

        internal override void OnDataSourceChanged()
        {
            _grid.DataMember = "";
            _grid.DataSource = GridControl != null ? GridControl.DataSource : null;
            if (GridControl != null && !string.IsNullOrEmpty(GridControl.DataMember))
                _grid.DataMember = GridControl.DataMember;
            EnsureColumns();
        }

        /// <summary>Creates one column per field of the bound list when the view has none yet.</summary>
        private void EnsureColumns()
        {
            if (_populating || _columnList.Count > 0 || GridControl == null || GridControl.DataSource == null)
                return;
            _populating = true;
            try
            {
                foreach (PropertyDescriptor property in FieldProperties())
                {
                    // Child relations appear as list-valued fields; they are not columns.
                    if (typeof(IList).IsAssignableFrom(property.PropertyType))
                        continue;
                    GridColumn column = new GridColumn(this, property.Name);
                    _columnList.Add(column);
                    _grid.Columns.Add(column.GridViewColumn);
                    column.Attach();
                }
            }
            finally
            {
                _populating = false;
            }
            // Mono's DataGridView makes no rows for columns added after it was bound to the data;
            // a reset of the list makes them.
            CurrencyManager manager = _grid.BindingContext != null && _grid.DataSource != null
                ? _grid.BindingContext[_grid.DataSource, _grid.DataMember] as CurrencyManager : null;
            if (manager != null && _grid.Rows.Count != manager.Count)
                manager.Refresh();
        }

        /// <summary>Puts the grid's columns in <paramref name="order"/> (every column, first to last).</summary>
        internal void ApplyDisplayOrder(List<DataGridViewColumn> order)
        {
            if (_grid.IsCurrentCellInEditMode)
                _grid.EndEdit();
            for (int i = 0; i < order.Count; i++)
                order[i].DisplayIndex = i;
            bool ordered = true;
            for (int i = 0; i < order.Count; i++)
                ordered &= order[i].DisplayIndex == i;
            if (ordered)
                return;
            // Mono's DataGridView orders columns of equal display index by their index, so the
            // indexes are lined up with the wanted order before the display indexes are set again.
            for (int i = 0; i < order.Count; i++)
                if (order[i].Index != i)
                {
                    _grid.Columns.Remove(order[i]);
                    _grid.Columns.Insert(i, order[i]);
                }
            for (int i = 0; i < order.Count; i++)
                order[i].DisplayIndex = i;
        }

        private GridColumn ColumnOf(int columnIndex)
        {
            return columnIndex >= 0 && columnIndex < _grid.Columns.Count ? _grid.Columns[columnIndex].Tag as GridColumn : null;
        }

        #endregion

        #region rows and selection

        private IList BoundList
        {
            get
            {
                if (GridControl == null || GridControl.DataSource == null)
                    return null;
                // The list the DataGridView shows: its currency manager's, once the grid is on a form.
                CurrencyManager manager = _grid.BindingContext != null && _grid.DataSource != null
                    ? _grid.BindingContext[_grid.DataSource, _grid.DataMember] as CurrencyManager : null;
                if (manager != null)
                    return manager.List;
                return ListBindingHelper.GetList(GridControl.DataSource, GridControl.DataMember ?? "") as IList;
            }
        }

        public DataRow GetDataRow(int rowHandle)
        {
            IList list = BoundList;
            if (list == null || rowHandle < 0 || rowHandle >= list.Count)
                return null;
            DataRowView rowView = list[rowHandle] as DataRowView;
            return rowView != null ? rowView.Row : null;
        }

        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            if (column == null || rowHandle < 0 || rowHandle >= _grid.Rows.Count)
                return "";
            DataGridViewCell cell = _grid.Rows[rowHandle].Cells[column.GridViewColumn.Index];
            object formatted = cell.FormattedValue;
            return formatted is string ? (string)formatted : Convert.ToString(cell.Value);
        }

        /// <summary>Handles of the selected rows, in display order.</summary>
        public int[] GetSelectedRows()
        {
            List<int> rows = new List<int>();
            foreach (DataGridViewRow row in _grid.SelectedRows)
                rows.Add(row.Index);
            rows.Sort();
            return rows.ToArray();
        }

        public int SelectedRowsCount
        {
            get { return _grid.SelectedRows.Count; }
        }

        /// <summary>Always false: group rows are not drawn, every handle is a data row.</summary>
        public bool IsGroupRow(int rowHandle)
        {
            return false;
        }

        /// <summary>0: group rows are not drawn, so no handle has child rows.</summary>
        public int GetChildRowCount(int rowHandle)
        {
            return 0;
        }

        /// <summary>No handle has child rows (see <see cref="IsGroupRow"/>), so this is always the invalid handle.</summary>
        public int GetChildRowHandle(int rowHandle, int childIndex)
        {
            return InvalidRowHandle;
        }

        /// <summary>What lies under <paramref name="point"/>, given in the grid control's client coordinates.</summary>
        public GridHitInfo CalcHitInfo(Point point)
        {
            Point gridPoint = GridControl != null ? _grid.PointToClient(GridControl.PointToScreen(point)) : point;
            DataGridView.HitTestInfo hit = _grid.HitTest(gridPoint.X, gridPoint.Y);
            bool inCell = hit.Type == DataGridViewHitTestType.Cell && hit.RowIndex >= 0 && hit.ColumnIndex >= 0;
            return new GridHitInfo(inCell, ColumnOf(hit.ColumnIndex), hit.RowIndex >= 0 ? hit.RowIndex : InvalidRowHandle);
        }

        /// <summary>Closes the cell editor, discarding what was typed in it.</summary>
        public void HideEditor()
        {
            if (_grid.IsCurrentCellInEditMode)
                _grid.CancelEdit();
        }

        #endregion

        #region sorting and grouping

        private int IndexOfSort(GridColumn column)
        {
            return _sortInfo.Items.FindIndex(delegate(GridColumnSortInfo info) { return info.Column == column; });
        }

        internal ColumnSortOrder GetSortOrder(GridColumn column)
        {
            int index = IndexOfSort(column);
            return index < 0 ? ColumnSortOrder.None : _sortInfo.Items[index].SortOrder;
        }

        internal int GetGroupIndex(GridColumn column)
        {
            int index = IndexOfSort(column);
            return index < _sortInfo.GroupCount ? index : -1;
        }

        /// <summary>None removes the column from the sorting (and grouping); otherwise it keeps its place or is sorted last.</summary>
        internal void SetSortOrder(GridColumn column, ColumnSortOrder order)
        {
            int index = IndexOfSort(column);
            if (index < 0 && order == ColumnSortOrder.None)
                return;
            bool grouped = index >= 0 && index < _sortInfo.GroupCount;
            if (order == ColumnSortOrder.None)
            {
                _sortInfo.Items.RemoveAt(index);
                if (grouped)
                    _sortInfo.GroupCount--;
            }
            else if (index >= 0)
                _sortInfo.Items[index] = new GridColumnSortInfo(column, order);
            else
                _sortInfo.Items.Add(new GridColumnSortInfo(column, order));
            SortChanged(true, grouped);
        }

        /// <summary>Groups by <paramref name="column"/> after the columns already grouped.</summary>
        internal void Group(GridColumn column)
        {
            if (GetGroupIndex(column) >= 0)
                return;
            ColumnSortOrder order = GetSortOrder(column);
            int index = IndexOfSort(column);
            if (index >= 0)
                _sortInfo.Items.RemoveAt(index);
            _sortInfo.Items.Insert(_sortInfo.GroupCount, new GridColumnSortInfo(column, order == ColumnSortOrder.None ? ColumnSortOrder.Ascending : order));
            _sortInfo.GroupCount++;
            SortChanged(false, true);
        }

        internal void UnGroup(GridColumn column)
        {
            int index = GetGroupIndex(column);
            if (index < 0)
                return;
            _sortInfo.Items.RemoveAt(index);
            _sortInfo.GroupCount--;
            SortChanged(false, true);
        }

        public void ClearGrouping()
        {
            if (_sortInfo.GroupCount == 0)
                return;
            _sortInfo.Items.RemoveRange(0, _sortInfo.GroupCount);
            _sortInfo.GroupCount = 0;
            SortChanged(false, true);
        }

        /// <summary>Sorts the bound list by the sort info (grouped columns first) and raises the end events.</summary>
        internal void SortChanged(bool sorting, bool grouping)
        {
            StringBuilder sort = new StringBuilder();
            foreach (GridColumnSortInfo info in _sortInfo.Items)
            {
                if (sort.Length > 0)
                    sort.Append(", ");
                sort.AppendFormat("{0} {1}", info.Column.FieldName, info.SortOrder == ColumnSortOrder.Descending ? "DESC" : "ASC");
            }
            object list = BoundList;
            // Only a BindingSource or DataView list gets sorted here, by setting its Sort string,
            // so other lists keep their order. DevExpress sorts any data source in its own data
            // controller and leaves the source's Sort alone.
            if (list is BindingSource)
                ((BindingSource)list).Sort = sort.ToString();
            else if (list is DataView)
                ((DataView)list).Sort = sort.ToString();
            foreach (GridColumn column in _columnList)
            {
                ColumnSortOrder order = GetSortOrder(column);
                column.GridViewColumn.HeaderCell.SortGlyphDirection = order == ColumnSortOrder.Ascending ? SortOrder.Ascending
                    : order == ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.None;
            }
            if (sorting && EndSorting != null)
                EndSorting(this, EventArgs.Empty);
            if (grouping && EndGrouping != null)
                EndGrouping(this, EventArgs.Empty);
        }

        #endregion

        #region layout

        /// <summary>Writes the columns' width, visibility, order and the sorting and grouping to an XML file.</summary>
        public void SaveLayoutToXml(string xmlFile)
        {
            // Writes a small format of this stub's own, holding only column width, visible index
            // and the sorting and grouping. DevExpress layout files also store view options,
            // appearances and filters in a different structure, so a layout saved by one cannot be
            // restored by the other.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(xmlFile, settings))
            {
                writer.WriteStartElement("GridLayout");
                foreach (GridColumn column in ColumnList)
                {
                    writer.WriteStartElement("Column");
                    writer.WriteAttributeString("FieldName", column.FieldName);
                    writer.WriteAttributeString("Width", column.Width.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("VisibleIndex", column.VisibleIndex.ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                }
                for (int i = 0; i < _sortInfo.Items.Count; i++)
                {
                    writer.WriteStartElement("Sort");
                    writer.WriteAttributeString("FieldName", _sortInfo.Items[i].Column.FieldName);
                    writer.WriteAttributeString("Order", _sortInfo.Items[i].SortOrder.ToString());
                    writer.WriteAttributeString("Group", (i < _sortInfo.GroupCount) ? "true" : "false");
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>Applies a layout written by <see cref="SaveLayoutToXml"/>; fields the view does not have are skipped.</summary>
        public void RestoreLayoutFromXml(string xmlFile)
        {
            XmlDocument document = new XmlDocument();
            document.Load(xmlFile);
            SortedList<int, GridColumn> visible = new SortedList<int, GridColumn>();
            foreach (XmlElement element in document.DocumentElement.SelectNodes("Column"))
            {
                GridColumn column = _columns.ColumnByFieldName(element.GetAttribute("FieldName"));
                if (column == null)
                    continue;
                column.Width = int.Parse(element.GetAttribute("Width"), CultureInfo.InvariantCulture);
                int visibleIndex = int.Parse(element.GetAttribute("VisibleIndex"), CultureInfo.InvariantCulture);
                if (visibleIndex < 0 || visible.ContainsKey(visibleIndex))
                    column.Visible = false;
                else
                    visible.Add(visibleIndex, column);
            }
            int position = 0;
            foreach (GridColumn column in visible.Values)
                column.VisibleIndex = position++;
            List<GridColumnSortInfo> sort = new List<GridColumnSortInfo>();
            int groupCount = 0;
            foreach (XmlElement element in document.DocumentElement.SelectNodes("Sort"))
            {
                GridColumn column = _columns.ColumnByFieldName(element.GetAttribute("FieldName"));
                if (column == null)
                    continue;
                sort.Add(new GridColumnSortInfo(column, (ColumnSortOrder)Enum.Parse(typeof(ColumnSortOrder), element.GetAttribute("Order"))));
                if (element.GetAttribute("Group") == "true" && groupCount == sort.Count - 1)
                    groupCount++;
            }
            // The saved sorting replaces the current one.
            _sortInfo.Items.Clear();
            _sortInfo.AddRange(sort.ToArray(), groupCount);
        }

        #endregion

        #region DataGridView events

        private void Grid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            EnsureColumns();
            UpdatePreview();
        }

        private void Grid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            GridColumn column = ColumnOf(e.ColumnIndex);
            if (column == null)
                return;
            if (e.Button == MouseButtons.Right)
            {
                Rectangle header = _grid.GetCellDisplayRectangle(e.ColumnIndex, -1, false);
                GridViewMenu menu = new GridViewMenu(this, column);
                if (ShowGridMenu != null)
                    ShowGridMenu(this, new GridMenuEventArgs(GridMenuType.Column, menu));
                menu.Show(_grid, new Point(header.Left + e.X, header.Top + e.Y));
            }
            else if (e.Button == MouseButtons.Left)
            {
                // Modifier keys are ignored here, whereas in DevExpress Shift+click adds the
                // column to the existing sorting and Ctrl+click clears its sorting.
                ColumnSortOrder order = column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
                // A click sorts by this column alone, after the grouped columns.
                if (column.GroupIndex < 0)
                    _sortInfo.Items.RemoveRange(_sortInfo.GroupCount, _sortInfo.Items.Count - _sortInfo.GroupCount);
                SetSortOrder(column, order);
            }
        }

        private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            GridColumn column = ColumnOf(e.ColumnIndex);
            if (column == null || e.RowIndex < 0)
                return;
            RepositoryItem edit = column.RealColumnEdit;
            if (edit is RepositoryItemImageComboBox)
            {
                e.Value = ((RepositoryItemImageComboBox)edit).GetImage(e.Value);
                e.FormattingApplied = true;
            }
            else if (edit is RepositoryItemCheckEdit)
            {
                // The check box cell maps the field's values itself (see CheckEditCell).
            }
            else if (edit is RepositoryItemGridLookUpEdit && e.Value != null && e.Value != DBNull.Value)
            {
                string display = ((RepositoryItemGridLookUpEdit)edit).GetDisplayText(e.Value);
                if (display != null)
                {
                    e.Value = display;
                    e.FormattingApplied = true;
                }
            }
            else
            {
                if (e.Value == null || e.Value == DBNull.Value)
                {
                    if (!string.IsNullOrEmpty(edit.NullText))
                    {
                        e.Value = edit.NullText;
                        e.FormattingApplied = true;
                    }
                }
                else if (column.DisplayFormat.IsSet || edit.DisplayFormat.IsSet)
                {
                    e.Value = (column.DisplayFormat.IsSet ? column.DisplayFormat : edit.DisplayFormat).Format(e.Value);
                    e.FormattingApplied = true;
                }
            }
            DataGridViewRow row = _grid.Rows[e.RowIndex];
            // Only the condition's BackColor is applied here, while DevExpress also applies the
            // appearance's other settings, such as fore colour and font.
            foreach (StyleFormatCondition condition in _formatConditions)
                if (condition.Column != null && (condition.ApplyToRow || condition.Column == column)
                    && condition.Matches(row.Cells[condition.Column.GridViewColumn.Index].Value))
                    e.CellStyle.BackColor = condition.Appearance.BackColor;
            int preview = PreviewHeight(row);
            if (preview > 0)
                e.CellStyle.Padding = new Padding(0, 0, 0, preview);
        }

        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            GridColumn column = ColumnOf(e.ColumnIndex);
            if (column == null || e.RowIndex < 0)
                return;
            object value = _grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            _editedItem = _grid.Rows[e.RowIndex].DataBoundItem;
            if (CellValueChanged != null)
                CellValueChanged(this, new CellValueChangedEventArgs(e.RowIndex, column, value));
            RepositoryItemCheckEdit checkEdit = column.RealColumnEdit as RepositoryItemCheckEdit;
            if (checkEdit != null)
            {
                CheckEdit editor = new CheckEdit(checkEdit);
                editor.SetChecked(StyleFormatCondition.ValuesEqual(value, checkEdit.ValueChecked));
                checkEdit.RaiseCheckedChanged(editor, EventArgs.Empty);
            }
        }

        private void Grid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A check box's new state is stored at once, not when the cell is left.
            if (_grid.IsCurrentCellDirty && _grid.CurrentCell is DataGridViewCheckBoxCell)
                _grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void Grid_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (_editedItem != null && e.RowIndex >= 0 && e.RowIndex < _grid.Rows.Count
                && _grid.Rows[e.RowIndex].DataBoundItem == _editedItem && !ValidateEditedRow(e.RowIndex))
                e.Cancel = true;
        }

        /// <summary>Raises ValidateRow for the changed row; false when the answer is invalid.</summary>
        private bool ValidateEditedRow(int rowIndex)
        {
            ValidateRowEventArgs args = new ValidateRowEventArgs(_editedItem);
            if (ValidateRow != null)
                ValidateRow(this, args);
            if (rowIndex >= 0 && rowIndex < _grid.Rows.Count)
                _grid.Rows[rowIndex].ErrorText = args.Valid ? "" : (args.ErrorText ?? "");
            if (args.Valid)
                _editedItem = null;
            return args.Valid;
        }

        private void Grid_CurrentCellChanged(object sender, EventArgs e)
        {
            int handle = _grid.CurrentCell != null ? _grid.CurrentCell.RowIndex : InvalidRowHandle;
            // Runtimes that do not validate rows on their own (Mono) are covered here: the focus is
            // put back on a changed row that its handlers reject.
            if (_editedItem != null && handle != InvalidRowHandle && _grid.Rows[handle].DataBoundItem != _editedItem)
            {
                IList list = BoundList;
                int edited = list != null ? list.IndexOf(_editedItem) : -1;
                // A row that is no longer in the list (the data was read again) is not validated.
                if (edited < 0)
                    _editedItem = null;
                else if (!ValidateEditedRow(edited))
                {
                    int column = _grid.CurrentCell.ColumnIndex;
                    _grid.BeginInvoke(new MethodInvoker(delegate
                    {
                        if (edited < _grid.Rows.Count && column < _grid.Columns.Count)
                            _grid.CurrentCell = _grid.Rows[edited].Cells[column];
                    }));
                    return;
                }
            }
            if (handle == _focusedRowHandle)
                return;
            int previous = _focusedRowHandle;
            _focusedRowHandle = handle;
            if (FocusedRowChanged != null)
                FocusedRowChanged(this, new FocusedRowChangedEventArgs(previous, handle));
        }

        private void Grid_SelectionChanged(object sender, EventArgs e)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, new SelectionChangedEventArgs());
        }

        private void Grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            GridColumn column = ColumnOf(e.ColumnIndex);
            RepositoryItemPopupContainerEdit popup = column != null ? column.RealColumnEdit as RepositoryItemPopupContainerEdit : null;
            if (popup == null || popup.PopupControl == null)
                return;
            // The popup edits the row instead of a text box.
            e.Cancel = true;
            int rowIndex = e.RowIndex;
            Rectangle cell = _grid.GetCellDisplayRectangle(e.ColumnIndex, rowIndex, false);
            _grid.BeginInvoke(new MethodInvoker(delegate
            {
                popup.ShowPopup(_grid, cell, delegate
                {
                    if (rowIndex < _grid.Rows.Count)
                        _grid.InvalidateRow(rowIndex);
                });
            }));
        }

        private void Grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // A value that cannot be stored is reported on its row; display errors are ignored.
            e.ThrowException = false;
            if ((e.Context & DataGridViewDataErrorContexts.Commit) != 0 && e.RowIndex >= 0 && e.Exception != null)
                _grid.Rows[e.RowIndex].ErrorText = e.Exception.Message;
        }

        #endregion

        #region preview

        private string PreviewText(int rowIndex)
        {
            if (!_optionsView.ShowPreview || string.IsNullOrEmpty(_previewFieldName))
                return null;
            IList list = BoundList;
            if (list == null || rowIndex < 0 || rowIndex >= list.Count)
                return null;
            PropertyDescriptor property = FindProperty(_previewFieldName);
            return property != null ? Convert.ToString(property.GetValue(list[rowIndex])) : null;
        }

        private int PreviewHeight(DataGridViewRow row)
        {
            string text = PreviewText(row.Index);
            if (text == null)
                return 0;
            int lines = 1;
            if (_optionsView.AutoCalcPreviewLineCount && text.Length > 0)
            {
                int width = Math.Max(_grid.Columns.GetColumnsWidth(DataGridViewElementStates.Visible) - PreviewIndent, 20);
                Size size = TextRenderer.MeasureText(text, _grid.Font, new Size(width, int.MaxValue), TextFormatFlags.WordBreak);
                lines = Math.Max(1, (size.Height + _grid.Font.Height - 1) / _grid.Font.Height);
            }
            return lines * _grid.Font.Height + 2;
        }

        internal void UpdatePreview()
        {
            foreach (DataGridViewRow row in _grid.Rows)
                row.Height = _grid.RowTemplate.Height + PreviewHeight(row);
            _grid.Invalidate();
        }

        private void Grid_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (!_optionsView.ShowPreview)
                return;
            for (int i = e.RowIndex; i < e.RowIndex + e.RowCount && i < _grid.Rows.Count; i++)
                _grid.Rows[i].Height = _grid.RowTemplate.Height + PreviewHeight(_grid.Rows[i]);
        }

        private void Grid_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            string text = PreviewText(e.RowIndex);
            if (string.IsNullOrEmpty(text))
                return;
            int height = PreviewHeight(_grid.Rows[e.RowIndex]);
            int left = e.RowBounds.Left + (_grid.RowHeadersVisible ? _grid.RowHeadersWidth : 0) + PreviewIndent - _grid.HorizontalScrollingOffset;
            Rectangle bounds = new Rectangle(left, e.RowBounds.Bottom - height, _grid.Columns.GetColumnsWidth(DataGridViewElementStates.Visible) - PreviewIndent, height - 1);
            TextRenderer.DrawText(e.Graphics, text, _grid.Font, bounds, SystemColors.GrayText, TextFormatFlags.WordBreak | TextFormatFlags.Left);
        }

        #endregion

        /// <summary>The grid of the view: a right click on a column header shows the column menu alone.</summary>
        private class ViewGrid : DataGridView
        {
            private const int WM_CONTEXTMENU = 0x007B;

            protected override void WndProc(ref Message m)
            {
                // The context menu of the form (passed up from the grid) is not shown over the column menu.
                if (m.Msg == WM_CONTEXTMENU)
                {
                    Point point = PointToClient(Cursor.Position);
                    if (HitTest(point.X, point.Y).Type == DataGridViewHitTestType.ColumnHeader)
                        return;
                }
                base.WndProc(ref m);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _grid.Parent == null)
                _grid.Dispose();
            base.Dispose(disposing);
        }
    }
}
