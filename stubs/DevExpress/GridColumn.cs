// Stand-in for the DevExpress WinForms suite: only the members this project calls, built on standard Windows Forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>
    /// A column of a <see cref="GridView"/>, shown as one column of the view's DataGridView and bound
    /// to the data field <see cref="FieldName"/>. Visibility, order and width are those of that column.
    /// </summary>
    public class GridColumn
    {
        private readonly GridView _view;
        private readonly OptionsColumn _optionsColumn;
        private readonly FormatInfo _displayFormat = new FormatInfo();
        private DataGridViewColumn _column;
        private RepositoryItem _columnEdit;
        private RepositoryItem _defaultEdit;
        private string _caption = "";

        /// <summary>
        /// Columns here can only be created by the view, for one field. DevExpress GridColumn also
        /// has a public parameterless constructor, so code can create a column and add it to a
        /// view's Columns itself.
        /// </summary>
        internal GridColumn(GridView view, string fieldName)
        {
            _view = view;
            _optionsColumn = new OptionsColumn(this);
            _column = CreateGridViewColumn(RealColumnEditFor(fieldName));
            _column.DataPropertyName = fieldName;
            _column.Name = fieldName;
            _column.HeaderText = fieldName;
        }

        internal DataGridViewColumn GridViewColumn
        {
            get { return _column; }
        }

        public string FieldName
        {
            get { return _column.DataPropertyName; }
        }

        /// <summary>Header text; when empty the header shows the field name.</summary>
        public string Caption
        {
            get { return _caption; }
            set
            {
                _caption = value ?? "";
                UpdateHeader();
                _view.RaiseColumnChanged(this);
            }
        }

        public bool Visible
        {
            get { return _column.Visible; }
            set
            {
                if (_column.Visible == value)
                    return;
                _column.Visible = value;
                _view.RaiseColumnChanged(this);
            }
        }

        /// <summary>
        /// Position among the visible columns, -1 when hidden. Setting -1 hides the column; any other
        /// value shows it at that position (or last, when past the end).
        /// </summary>
        public int VisibleIndex
        {
            get
            {
                if (!_column.Visible)
                    return -1;
                int index = 0;
                foreach (GridColumn column in _view.ColumnList)
                    if (column != this && column._column.Visible && column._column.DisplayIndex < _column.DisplayIndex)
                        index++;
                return index;
            }
            set
            {
                if (value < 0)
                {
                    Visible = false;
                    return;
                }
                // Display order of the other columns, with this one put before the value-th visible one.
                List<DataGridViewColumn> order = new List<DataGridViewColumn>();
                foreach (GridColumn column in _view.ColumnList)
                    if (column != this)
                        order.Add(column._column);
                order.Sort(delegate(DataGridViewColumn a, DataGridViewColumn b) { return a.DisplayIndex.CompareTo(b.DisplayIndex); });
                int position = order.Count;
                int visibleCount = 0;
                for (int i = 0; i < order.Count; i++)
                {
                    if (!order[i].Visible)
                        continue;
                    if (visibleCount == value)
                    {
                        position = i;
                        break;
                    }
                    visibleCount++;
                    position = i + 1;
                }
                order.Insert(position, _column);
                _column.Visible = true;
                _view.ApplyDisplayOrder(order);
                _view.RaiseColumnChanged(this);
            }
        }

        public int Width
        {
            get { return _column.Width; }
            set
            {
                if (_column.Width == value)
                    return;
                _column.Width = value;
                _view.RaiseColumnChanged(this);
            }
        }

        /// <summary>Width that fits the header and every cell of the column.</summary>
        public int GetBestWidth()
        {
            if (_column.DataGridView == null)
                return _column.Width;
            // Mono's GetPreferredWidth does not measure the cells, so the header and the cells'
            // texts are measured here as well.
            DataGridView grid = _column.DataGridView;
            int width = TextRenderer.MeasureText(_column.HeaderText ?? "", grid.ColumnHeadersDefaultCellStyle.Font ?? grid.Font).Width + 24;
            foreach (DataGridViewRow row in grid.Rows)
                width = Math.Max(width, TextRenderer.MeasureText(Convert.ToString(row.Cells[_column.Index].FormattedValue), grid.Font).Width + 8);
            return Math.Max(width, _column.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true));
        }

        public ColumnSortOrder SortOrder
        {
            get { return _view.GetSortOrder(this); }
            set { _view.SetSortOrder(this, value); }
        }

        /// <summary>Place of the column among the grouped columns, -1 when not grouped.</summary>
        public int GroupIndex
        {
            get { return _view.GetGroupIndex(this); }
        }

        public void UnGroup()
        {
            _view.UnGroup(this);
        }

        /// <summary>Type of the bound field, or object when the data has no such field.</summary>
        public Type ColumnType
        {
            get { return _view.GetFieldType(FieldName); }
        }

        /// <summary>Editor of the column's cells; null means the default editor for <see cref="ColumnType"/>.</summary>
        public RepositoryItem ColumnEdit
        {
            get { return _columnEdit; }
            set
            {
                _columnEdit = value;
                UpdateGridViewColumn();
                _view.RaiseColumnChanged(this);
            }
        }

        /// <summary>The editor in use: <see cref="ColumnEdit"/>, or a check box for bool fields and a text box otherwise.</summary>
        public RepositoryItem RealColumnEdit
        {
            get { return _columnEdit ?? RealColumnEditFor(FieldName); }
        }

        public OptionsColumn OptionsColumn
        {
            get { return _optionsColumn; }
        }

        /// <summary>Display format of the cells; when not set, the editor's display format applies.</summary>
        public FormatInfo DisplayFormat
        {
            get { return _displayFormat; }
        }

        internal void UpdateReadOnly()
        {
            // ReadOnly and AllowEdit both end in the same read-only DataGridView column here. In
            // DevExpress they differ: AllowEdit false keeps the cell editor from opening at all.
            // ReadOnly still opens the editor, but its value can't be changed.
            _column.ReadOnly = _optionsColumn.ReadOnly || !_optionsColumn.AllowEdit;
        }

        private RepositoryItem RealColumnEditFor(string fieldName)
        {
            bool isBool = _view.GetFieldType(fieldName) == typeof(bool);
            if (_defaultEdit == null || (_defaultEdit is RepositoryItemCheckEdit) != isBool)
                _defaultEdit = isBool ? (RepositoryItem)new RepositoryItemCheckEdit() : new RepositoryItemTextEdit();
            return _defaultEdit;
        }

        private void UpdateHeader()
        {
            _column.HeaderText = string.IsNullOrEmpty(_caption) ? FieldName : _caption;
        }

        /// <summary>Replaces the DataGridView column when the editor needs another kind of cell, then applies the editor's settings.</summary>
        private void UpdateGridViewColumn()
        {
            RepositoryItem edit = RealColumnEdit;
            DataGridViewColumn column = CreateGridViewColumn(edit);
            DataGridViewColumn old = _column;
            if (column.GetType() != old.GetType())
            {
                column.DataPropertyName = old.DataPropertyName;
                column.Name = old.Name;
                column.HeaderText = old.HeaderText;
                column.Width = old.Width;
                column.Visible = old.Visible;
                column.ReadOnly = old.ReadOnly;
                column.SortMode = old.SortMode;
                column.Tag = this;
                DataGridView grid = old.DataGridView;
                if (grid != null)
                {
                    int index = old.Index;
                    int displayIndex = old.DisplayIndex;
                    SortOrder glyph = old.HeaderCell.SortGlyphDirection;
                    if (grid.IsCurrentCellInEditMode)
                        grid.EndEdit();
                    grid.Columns.RemoveAt(index);
                    grid.Columns.Insert(index, column);
                    column.DisplayIndex = displayIndex;
                    column.HeaderCell.SortGlyphDirection = glyph;
                }
                old.Dispose();
                _column = column;
            }
            else
                column.Dispose();
            ConfigureGridViewColumn(edit);
        }

        /// <summary>
        /// Only check, lookup and image combo editors get their own kind of cell. Date, calc, spin,
        /// colour and popup container editors all fall through to a plain text box cell, unlike
        /// DevExpress, which shows each with its own in-place editor.
        /// </summary>
        private static DataGridViewColumn CreateGridViewColumn(RepositoryItem edit)
        {
            if (edit is RepositoryItemCheckEdit)
                return new DataGridViewCheckBoxColumn { CellTemplate = new CheckEditCell() };
            if (edit is RepositoryItemGridLookUpEdit)
                return new DataGridViewComboBoxColumn();
            if (edit is RepositoryItemImageComboBox)
                return new DataGridViewImageColumn();
            return new DataGridViewTextBoxColumn();
        }

        private void ConfigureGridViewColumn(RepositoryItem edit)
        {
            DataGridViewComboBoxColumn combo = _column as DataGridViewComboBoxColumn;
            if (combo != null)
            {
                RepositoryItemGridLookUpEdit lookUp = (RepositoryItemGridLookUpEdit)edit;
                combo.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                combo.DisplayMember = lookUp.DisplayMember;
                combo.ValueMember = lookUp.ValueMember;
                combo.DataSource = lookUp.DataSource;
                combo.DefaultCellStyle.NullValue = lookUp.NullText;
            }
            DataGridViewImageColumn image = _column as DataGridViewImageColumn;
            if (image != null)
            {
                image.DefaultCellStyle.NullValue = null;
                // Any GlyphAlignment other than Center lays the image out on the left here.
                // DevExpress can also place the glyph on the right.
                image.DefaultCellStyle.Alignment = ((RepositoryItemImageComboBox)edit).GlyphAlignment == HorzAlignment.Center
                    ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft;
            }
        }

        internal void Attach()
        {
            _column.Tag = this;
            _column.SortMode = DataGridViewColumnSortMode.Programmatic;
            ConfigureGridViewColumn(RealColumnEdit);
        }
    }

    /// <summary>A check box cell that shows and stores the ValueChecked / ValueUnchecked of its column's editor.</summary>
    internal class CheckEditCell : DataGridViewCheckBoxCell
    {
        private RepositoryItemCheckEdit Edit
        {
            get
            {
                GridColumn column = OwningColumn != null ? OwningColumn.Tag as GridColumn : null;
                return column != null ? column.RealColumnEdit as RepositoryItemCheckEdit : null;
            }
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            RepositoryItemCheckEdit edit = Edit;
            if (edit != null)
                value = StyleFormatCondition.ValuesEqual(value, edit.ValueChecked);
            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            RepositoryItemCheckEdit edit = Edit;
            if (edit == null)
                return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
            bool isChecked = formattedValue is CheckState ? (CheckState)formattedValue == CheckState.Checked : (formattedValue is bool && (bool)formattedValue);
            return isChecked ? edit.ValueChecked : edit.ValueUnchecked;
        }
    }

    public class OptionsColumn
    {
        private readonly GridColumn _column;
        private bool _readOnly;
        private bool _allowEdit = true;

        internal OptionsColumn(GridColumn column)
        {
            _column = column;
        }

        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; _column.UpdateReadOnly(); }
        }

        public bool AllowEdit
        {
            get { return _allowEdit; }
            set { _allowEdit = value; _column.UpdateReadOnly(); }
        }
    }

    /// <summary>The columns of a view, found by position or by field name.</summary>
    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        private readonly GridView _view;

        internal GridColumnCollection(GridView view)
        {
            _view = view;
        }

        public int Count
        {
            get { return _view.ColumnList.Count; }
        }

        public GridColumn this[int index]
        {
            get { return _view.ColumnList[index]; }
        }

        /// <summary>The column bound to <paramref name="fieldName"/>, or null.</summary>
        public GridColumn this[string fieldName]
        {
            get { return ColumnByFieldName(fieldName); }
        }

        public GridColumn ColumnByFieldName(string fieldName)
        {
            foreach (GridColumn column in _view.ColumnList)
                if (string.Equals(column.FieldName, fieldName, StringComparison.OrdinalIgnoreCase))
                    return column;
            return null;
        }

        public IEnumerator<GridColumn> GetEnumerator()
        {
            return _view.ColumnList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder)
        {
            if (column == null)
                throw new ArgumentNullException("column");
            Column = column;
            SortOrder = sortOrder;
        }

        public GridColumn Column { get; private set; }

        public ColumnSortOrder SortOrder { get; private set; }
    }

    /// <summary>Sorting of a view, in order; the first <see cref="GroupCount"/> entries are its grouped columns.</summary>
    public class GridColumnSortInfoCollection : IEnumerable<GridColumnSortInfo>
    {
        private readonly GridView _view;
        private readonly List<GridColumnSortInfo> _items = new List<GridColumnSortInfo>();

        internal GridColumnSortInfoCollection(GridView view)
        {
            _view = view;
        }

        internal List<GridColumnSortInfo> Items
        {
            get { return _items; }
        }

        internal int GroupCount { get; set; }

        /// <summary>
        /// Appends <paramref name="sortInfos"/> to the sorting (a column already sorted or grouped is
        /// skipped), then groups by the first <paramref name="groupCount"/> entries of the whole list.
        /// </summary>
        public void AddRange(GridColumnSortInfo[] sortInfos, int groupCount)
        {
            foreach (GridColumnSortInfo info in sortInfos)
                if (!_items.Exists(delegate(GridColumnSortInfo item) { return item.Column == info.Column; }))
                    _items.Add(info);
            GroupCount = Math.Min(Math.Max(groupCount, 0), _items.Count);
            _view.SortChanged(true, true);
        }

        public IEnumerator<GridColumnSortInfo> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
