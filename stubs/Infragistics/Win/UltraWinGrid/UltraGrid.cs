// Stand-in for the Infragistics WinForms suite: only the members this project calls, built on standard Windows Forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// A grid over a list (DataTable, DataView, BindingSource, any IList): the rows of
    /// DataSource/DataMember, shown by a DataGridView in virtual mode so that the grid's own
    /// column order, hidden columns, sort, filters and cell colours decide what is shown.
    /// </summary>
    public class UltraGrid : Control, ISupportInitialize
    {
        private readonly DataGridView view = new DataGridView();
        private readonly Label groupByBox = new Label();
        private readonly UltraGridLayout layout;
        private readonly RowsCollection rows;
        private object dataSource;
        private string dataMember = string.Empty;
        private IList list;
        private IBindingList bindingList;
        private List<UltraGridRow> sortedRows = new List<UltraGridRow>();
        private List<UltraGridRow> visibleRows = new List<UltraGridRow>();
        private bool rowsDirty = true;
        private bool initializing;
        private bool syncing;
        private UltraGridRow activeRow;

        public event BeforeRowFilterDropDownEventHandler BeforeRowFilterDropDown;
        public event DoubleClickRowEventHandler DoubleClickRow;

        public UltraGrid()
        {
            layout = new UltraGridLayout(this);
            rows = new RowsCollection(this);

            view.Dock = DockStyle.Fill;
            view.VirtualMode = true;
            view.AllowUserToAddRows = false;
            view.AllowUserToResizeRows = false;
            view.AutoGenerateColumns = false;
            view.BackgroundColor = SystemColors.Window;
            view.CellValueNeeded += View_CellValueNeeded;
            view.CellValuePushed += View_CellValuePushed;
            view.CellFormatting += View_CellFormatting;
            view.CellPainting += View_CellPainting;
            view.CellDoubleClick += View_CellDoubleClick;
            view.ColumnHeaderMouseClick += View_ColumnHeaderMouseClick;
            view.CurrentCellChanged += View_CurrentCellChanged;
            view.UserDeletingRow += View_UserDeletingRow;
            // Every error the inner view reports is swallowed with no message, while Infragistics
            // UltraGrid reports data errors through its Error event and by default shows a message
            // box.
            view.DataError += delegate(object sender, DataGridViewDataErrorEventArgs e) { e.ThrowException = false; };
            // Mouse events of the inner view are raised by the grid too, so handlers of the grid
            // (context menus, double clicks) see them.
            view.MouseDown += delegate(object sender, MouseEventArgs e) { OnMouseDown(e); };
            view.MouseUp += delegate(object sender, MouseEventArgs e) { OnMouseUp(e); };
            view.DoubleClick += delegate(object sender, EventArgs e) { OnDoubleClick(e); };
            view.KeyDown += delegate(object sender, KeyEventArgs e) { OnKeyDown(e); };
            view.KeyUp += delegate(object sender, KeyEventArgs e) { OnKeyUp(e); };

            groupByBox.Dock = DockStyle.Top;
            groupByBox.Height = 24;
            groupByBox.TextAlign = ContentAlignment.MiddleLeft;
            groupByBox.BackColor = SystemColors.ControlDark;
            groupByBox.ForeColor = SystemColors.ControlLightLight;
            groupByBox.Visible = false;

            Controls.Add(view);
            Controls.Add(groupByBox);
            Size = new Size(300, 200);
        }

        #region Data binding

        public object DataSource
        {
            get { return dataSource; }
            set { SetDataBinding(value, dataMember); }
        }

        public string DataMember
        {
            get { return dataMember; }
            set { SetDataBinding(dataSource, value); }
        }

        public void SetDataBinding(object dataSource, string dataMember)
        {
            this.dataSource = dataSource;
            this.dataMember = dataMember ?? string.Empty;
            DataBind();
        }

        /// <summary>
        /// Reads the list and its item properties again. The columns are built anew only when the
        /// list's properties differ from the band's columns, so settings made on them are kept.
        /// </summary>
        public void DataBind()
        {
            if (bindingList != null)
                bindingList.ListChanged -= List_ListChanged;
            list = null;
            bindingList = null;

            PropertyDescriptorCollection properties = null;
            if (dataSource != null)
            {
                list = ListBindingHelper.GetList(dataSource, dataMember) as IList;
                properties = ListBindingHelper.GetListItemProperties(ListBindingHelper.GetList(dataSource, dataMember));
            }
            bindingList = list as IBindingList;
            if (bindingList != null)
                bindingList.ListChanged += List_ListChanged;

            BuildColumns(properties);
            RowsChanged();
        }

        private void BuildColumns(PropertyDescriptorCollection properties)
        {
            UltraGridBand band = layout.Bands[0];
            List<PropertyDescriptor> shown = new List<PropertyDescriptor>();
            if (properties != null)
                foreach (PropertyDescriptor property in properties)
                    // Child lists (relations) are bands of their own, which this grid does not show.
                    if (!typeof(IList).IsAssignableFrom(property.PropertyType) || property.PropertyType == typeof(byte[]))
                        shown.Add(property);

            bool same = shown.Count == band.Columns.Count;
            for (int i = 0; same && i < shown.Count; i++)
            {
                UltraGridColumn column = band.Columns.Find(shown[i].Name);
                same = column != null && column.Index == i && column.DataType == (Nullable.GetUnderlyingType(shown[i].PropertyType) ?? shown[i].PropertyType);
            }
            if (same)
                return;

            band.Columns.Clear();
            band.SortedColumns.Clear();
            for (int i = 0; i < shown.Count; i++)
                band.Columns.Add(new UltraGridColumn(band, shown[i], i));
        }

        private void List_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded ||
                e.ListChangedType == ListChangedType.PropertyDescriptorDeleted ||
                e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
                BuildColumns(ListBindingHelper.GetListItemProperties(ListBindingHelper.GetList(dataSource, dataMember)));
            RowsChanged();
        }

        #endregion

        #region Layout and rows

        public UltraGridLayout DisplayLayout
        {
            get { return layout; }
        }

        public RowsCollection Rows
        {
            get { return rows; }
        }

        /// <summary>The row of the current cell, or the row last activated; null when none.</summary>
        public UltraGridRow ActiveRow
        {
            get
            {
                UltraGridRow row = activeRow;
                return (row != null && SortedRows.Contains(row)) ? row : null;
            }
        }

        internal List<UltraGridRow> SortedRows
        {
            get
            {
                if (rowsDirty)
                    BuildRows();
                return sortedRows;
            }
        }

        /// <summary>The rows that pass the column filters, in display order.</summary>
        internal List<UltraGridRow> VisibleRows
        {
            get
            {
                if (rowsDirty)
                    BuildRows();
                return visibleRows;
            }
        }

        /// <summary>
        /// Rows are rebuilt from the list; a row keeps its object (and its cell colours) while its
        /// item stays in the list. A DataRowView is matched by its DataRow, as views recreate them.
        /// </summary>
        private void BuildRows()
        {
            rowsDirty = false;
            Dictionary<object, UltraGridRow> old = new Dictionary<object, UltraGridRow>();
            foreach (UltraGridRow row in sortedRows)
                old[Identity(row.ListObject)] = row;

            List<UltraGridRow> built = new List<UltraGridRow>();
            if (list != null)
                foreach (object item in list)
                {
                    UltraGridRow row;
                    if (old.TryGetValue(Identity(item), out row))
                        row.ListObject = item;
                    else
                        row = new UltraGridRow(this, item);
                    built.Add(row);
                }

            List<UltraGridColumn> sortColumns = layout.Bands[0].SortedColumns.Columns;
            if (sortColumns.Count > 0)
            {
                // Stable sort by the sorted columns: ties keep the list order.
                List<KeyValuePair<int, UltraGridRow>> indexed = new List<KeyValuePair<int, UltraGridRow>>();
                for (int i = 0; i < built.Count; i++)
                    indexed.Add(new KeyValuePair<int, UltraGridRow>(i, built[i]));
                indexed.Sort(delegate(KeyValuePair<int, UltraGridRow> a, KeyValuePair<int, UltraGridRow> b)
                {
                    foreach (UltraGridColumn column in sortColumns)
                    {
                        int c = CompareValues(column.GetValue(a.Value.ListObject), column.GetValue(b.Value.ListObject));
                        if (c != 0)
                            return column.SortDescending ? -c : c;
                    }
                    return a.Key.CompareTo(b.Key);
                });
                built.Clear();
                foreach (KeyValuePair<int, UltraGridRow> pair in indexed)
                    built.Add(pair.Value);
            }
            sortedRows = built;

            visibleRows = new List<UltraGridRow>();
            foreach (UltraGridRow row in built)
            {
                bool passes = true;
                foreach (UltraGridColumn column in layout.Bands[0].Columns)
                    passes = passes && column.PassesFilter(row);
                if (passes)
                    visibleRows.Add(row);
            }
        }

        private static object Identity(object item)
        {
            DataRowView rowView = item as DataRowView;
            return rowView != null ? (object)rowView.Row : item ?? DBNull.Value;
        }

        internal static int CompareValues(object a, object b)
        {
            bool aNull = a == null || a == DBNull.Value;
            bool bNull = b == null || b == DBNull.Value;
            if (aNull || bNull)
                return aNull == bNull ? 0 : (aNull ? -1 : 1);
            IComparable comparable = a as IComparable;
            if (comparable != null && a.GetType() == b.GetType())
                return comparable.CompareTo(b);
            return string.Compare(UltraGridCell.FormatValue(a), UltraGridCell.FormatValue(b), StringComparison.CurrentCulture);
        }

        /// <summary>The list or the sort or filter changed: rows are rebuilt and shown again.</summary>
        internal void RowsChanged()
        {
            rowsDirty = true;
            SyncView();
        }

        /// <summary>A column, header or behaviour setting changed.</summary>
        internal void LayoutChanged()
        {
            SyncView();
        }

        internal void InvalidateRows()
        {
            view.Invalidate();
        }

        /// <summary>The grid's context menu is the inner view's too, so a right click on rows opens it.</summary>
        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            view.ContextMenuStrip = ContextMenuStrip;
            base.OnContextMenuStripChanged(e);
        }

        void ISupportInitialize.BeginInit()
        {
            initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            initializing = false;
            SyncView();
        }

        /// <summary>
        /// Brings the DataGridView in line with the grid: its columns are the visible columns in
        /// order (rebuilt only when that order changed), its row count the visible rows.
        /// </summary>
        private void SyncView()
        {
            if (initializing || syncing)
                return;
            syncing = true;
            try
            {
                UltraGridOverride over = layout.Override;
                view.ReadOnly = over.AllowUpdate == DefaultableBoolean.False;
                view.AllowUserToDeleteRows = over.AllowDelete != DefaultableBoolean.False;
                view.RowHeadersVisible = over.RowSelectors != DefaultableBoolean.False;
                view.SelectionMode = over.CellClickAction == CellClickAction.CellSelect
                    ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.RowHeaderSelect;

                UltraGridBand band = layout.Bands[0];
                List<UltraGridColumn> columns = band.VisibleColumns();
                bool same = columns.Count == view.Columns.Count;
                for (int i = 0; same && i < columns.Count; i++)
                    same = view.Columns[i].Tag == columns[i];
                if (!same)
                {
                    view.RowCount = 0;
                    view.Columns.Clear();
                    foreach (UltraGridColumn column in columns)
                    {
                        DataGridViewColumn viewColumn = column.DataType == typeof(bool)
                            ? (DataGridViewColumn)new DataGridViewCheckBoxColumn()
                            : new DataGridViewTextBoxColumn();
                        viewColumn.Name = column.Key;
                        viewColumn.Tag = column;
                        viewColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
                        view.Columns.Add(viewColumn);
                    }
                }
                List<UltraGridColumn> sorted = band.SortedColumns.Columns;
                foreach (DataGridViewColumn viewColumn in view.Columns)
                {
                    UltraGridColumn column = (UltraGridColumn)viewColumn.Tag;
                    viewColumn.HeaderText = column.Caption;
                    viewColumn.ReadOnly = column.ReadOnly;
                    viewColumn.MinimumWidth = Math.Max(2, column.MinWidth);
                    if (viewColumn.Width < column.MinWidth)
                        viewColumn.Width = column.MinWidth;
                    viewColumn.HeaderCell.Style.Alignment = column.Header.Appearance.TextHAlign == HAlign.Left
                        ? DataGridViewContentAlignment.MiddleLeft : DataGridViewContentAlignment.NotSet;
                    viewColumn.HeaderCell.SortGlyphDirection = !sorted.Contains(column) ? SortOrder.None
                        : (column.SortDescending ? SortOrder.Descending : SortOrder.Ascending);
                }

                List<string> groups = new List<string>();
                foreach (UltraGridColumn column in sorted)
                    if (column.IsGroupBy)
                        groups.Add(column.Caption);
                // Here the group-by box is only a label naming the group-by columns, and grouped
                // rows stay one flat sorted list. In Infragistics UltraGrid the user drags headers
                // into the box to group, and rows appear under collapsible group-by rows.
                groupByBox.Text = string.Join(" > ", groups.ToArray());
                groupByBox.Visible = layout.ViewStyleBand == ViewStyleBand.OutlookGroupBy && groups.Count > 0;

                int count = view.Columns.Count > 0 ? VisibleRows.Count : 0;
                if (view.RowCount != count)
                {
                    view.RowCount = 0;
                    view.RowCount = count;
                }
                if (activeRow != null && !SortedRows.Contains(activeRow))
                    activeRow = null;
                view.Invalidate();
            }
            finally
            {
                syncing = false;
            }
        }

        #endregion

        #region View events

        private UltraGridRow RowAt(int index)
        {
            List<UltraGridRow> rowsShown = VisibleRows;
            return (index >= 0 && index < rowsShown.Count) ? rowsShown[index] : null;
        }

        private void View_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            UltraGridRow row = RowAt(e.RowIndex);
            if (row == null || e.ColumnIndex < 0)
                return;
            UltraGridColumn column = (UltraGridColumn)view.Columns[e.ColumnIndex].Tag;
            object value = column.GetValue(row.ListObject);
            if (value == DBNull.Value)
                value = null;
            else if (value is DateTime || value is byte[])
                value = UltraGridCell.FormatValue(value);
            e.Value = value;
        }

        private void View_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            UltraGridRow row = RowAt(e.RowIndex);
            if (row == null || e.ColumnIndex < 0)
                return;
            UltraGridColumn column = (UltraGridColumn)view.Columns[e.ColumnIndex].Tag;
            object value = e.Value;
            if (value == null || (value is string && ((string)value).Length == 0 && column.DataType != typeof(string)))
                value = (row.ListObject is DataRowView) ? (object)DBNull.Value : null;
            else if (column.DataType != typeof(object) && !column.DataType.IsInstanceOfType(value))
                value = Convert.ChangeType(value, column.DataType, System.Globalization.CultureInfo.CurrentCulture);
            column.SetValue(row.ListObject, value);
            IEditableObject editable = row.ListObject as IEditableObject;
            if (editable != null)
                editable.EndEdit();
        }

        private void View_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            UltraGridRow row = RowAt(e.RowIndex);
            if (row == null || e.ColumnIndex < 0)
                return;
            UltraGridCell cell = row.Cells.Peek((UltraGridColumn)view.Columns[e.ColumnIndex].Tag);
            if (cell == null || !cell.HasAppearance)
                return;
            if (!cell.Appearance.BackColor.IsEmpty)
                e.CellStyle.BackColor = cell.Appearance.BackColor;
            if (!cell.Appearance.ForeColor.IsEmpty)
                e.CellStyle.ForeColor = cell.Appearance.ForeColor;
        }

        private const int FilterButtonWidth = 14;

        private bool FilteringAllowed
        {
            get { return layout.Override.AllowRowFiltering == DefaultableBoolean.True; }
        }

        /// <summary>With row filtering on, each header gets a drop-down arrow at its right end.</summary>
        private void View_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex != -1 || e.ColumnIndex < 0 || !FilteringAllowed)
                return;
            e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
            UltraGridColumn column = (UltraGridColumn)view.Columns[e.ColumnIndex].Tag;
            Rectangle r = new Rectangle(e.CellBounds.Right - FilterButtonWidth, e.CellBounds.Top + (e.CellBounds.Height - 6) / 2, 9, 6);
            Point[] arrow = { new Point(r.Left, r.Top), new Point(r.Right, r.Top), new Point(r.Left + r.Width / 2, r.Bottom) };
            e.Graphics.FillPolygon(column.FilterText != null ? Brushes.RoyalBlue : SystemBrushes.ControlDarkDark, arrow);
            e.Handled = true;
        }

        private void View_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || e.ColumnIndex < 0)
                return;
            UltraGridColumn column = (UltraGridColumn)view.Columns[e.ColumnIndex].Tag;
            int width = view.Columns[e.ColumnIndex].Width;
            if (FilteringAllowed && e.X >= width - FilterButtonWidth - 2)
            {
                ShowFilterDropDown(column, view.GetCellDisplayRectangle(e.ColumnIndex, -1, false));
                return;
            }

            // A click sorts by that column; a second click reverses it. Group-by columns stay.
            SortedColumnsCollection sorts = column.Band.SortedColumns;
            bool descending = sorts.Columns.Contains(column) && !column.SortDescending;
            if (!column.IsGroupBy)
                sorts.Columns.RemoveAll(delegate(UltraGridColumn c) { return !c.IsGroupBy; });
            sorts.Add(column, descending, column.IsGroupBy);
            sorts.RefreshSort(false);
        }

        /// <summary>
        /// The filter list: (All), (Custom) (rows whose text contains a typed text) and each
        /// distinct text of the column. Handlers of BeforeRowFilterDropDown may change it.
        /// </summary>
        private void ShowFilterDropDown(UltraGridColumn column, Rectangle headerBounds)
        {
            const string All = "(All)";
            const string Custom = "(Custom)";
            ValueList valueList = new ValueList();
            valueList.ValueListItems.Add(All, All);
            valueList.ValueListItems.Add(Custom, Custom);
            SortedDictionary<string, string> texts = new SortedDictionary<string, string>(StringComparer.CurrentCulture);
            foreach (UltraGridRow row in SortedRows)
                texts[UltraGridCell.FormatValue(column.GetValue(row.ListObject))] = null;
            foreach (string text in texts.Keys)
                valueList.ValueListItems.Add(text, text);

            if (BeforeRowFilterDropDown != null)
                BeforeRowFilterDropDown(this, new BeforeRowFilterDropDownEventArgs(valueList));

            ContextMenuStrip menu = new ContextMenuStrip();
            for (int i = 0; i < valueList.ValueListItems.Count; i++)
            {
                object value = valueList.ValueListItems.GetValue(i);
                ToolStripMenuItem item = new ToolStripMenuItem(valueList.ValueListItems.GetText(i));
                item.Click += delegate
                {
                    if ((value as string) == All)
                        column.FilterText = null;
                    else if ((value as string) == Custom)
                    {
                        // (Custom) asks only for one text that cell texts must contain, whereas
                        // Infragistics UltraGrid opens a custom filter dialog where operators and
                        // several conditions can be chosen.
                        string typed = AskText(column.Caption, column.FilterContains ? column.FilterText : string.Empty);
                        if (typed == null)
                            return;
                        column.FilterText = typed;
                        column.FilterContains = true;
                    }
                    else
                    {
                        column.FilterText = Convert.ToString(value);
                        column.FilterContains = false;
                    }
                    RowsChanged();
                };
                menu.Items.Add(item);
            }
            menu.Closed += delegate { BeginInvoke(new MethodInvoker(menu.Dispose)); };
            menu.Show(view, new Point(headerBounds.Left, headerBounds.Bottom));
        }

        /// <summary>Asks for the text a custom filter looks for; null when cancelled.</summary>
        private string AskText(string caption, string text)
        {
            using (Form form = new Form())
            using (TextBox box = new TextBox())
            using (Button ok = new Button())
            using (Button cancel = new Button())
            {
                form.Text = caption;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
                form.ClientSize = new Size(260, 64);
                box.SetBounds(8, 8, 244, 20);
                box.Text = text;
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.SetBounds(96, 36, 75, 23);
                cancel.Text = "Cancelar";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.SetBounds(177, 36, 75, 23);
                form.Controls.AddRange(new Control[] { box, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog(FindForm()) == DialogResult.OK ? box.Text : null;
            }
        }

        private void View_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // These event args carry no row, unlike Infragistics DoubleClickRowEventArgs, which
            // gives the row that was double-clicked.
            if (e.RowIndex >= 0 && DoubleClickRow != null)
                DoubleClickRow(this, new DoubleClickRowEventArgs());
        }

        private void View_CurrentCellChanged(object sender, EventArgs e)
        {
            if (syncing)
                return;
            UltraGridRow row = view.CurrentCell != null ? RowAt(view.CurrentCell.RowIndex) : null;
            if (row != null)
                activeRow = row;
        }

        /// <summary>Deleting removes the item from the list, unless AllowDelete is False.</summary>
        private void View_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // Rows are deleted with no confirmation, while Infragistics UltraGrid asks the user
            // first unless a BeforeRowsDeleted handler turns that prompt off.
            e.Cancel = true;
            UltraGridRow row = RowAt(e.Row.Index);
            if (row == null || layout.Override.AllowDelete == DefaultableBoolean.False || list == null)
                return;
            DataRowView rowView = row.ListObject as DataRowView;
            if (rowView != null)
                rowView.Delete();
            else if (!list.IsFixedSize && !list.IsReadOnly)
                list.Remove(row.ListObject);
            if (bindingList == null)
                RowsChanged();
        }

        internal void ActivateRow(UltraGridRow row, UltraGridColumn column)
        {
            activeRow = row;
            int rowIndex = VisibleRows.IndexOf(row);
            if (rowIndex < 0 || view.Columns.Count == 0)
                return;
            int columnIndex = 0;
            if (column != null)
                for (int i = 0; i < view.Columns.Count; i++)
                    if (view.Columns[i].Tag == column)
                        columnIndex = i;
            try
            {
                view.CurrentCell = view[columnIndex, rowIndex];
            }
            catch (InvalidOperationException)
            {
                // The view refuses to move while it is committing an edit; the row stays active.
            }
        }

        /// <summary>The element under point (grid client coordinates): a cell, a row selector, or none.</summary>
        internal UIElement HitTestElement(Point point)
        {
            if (!ClientRectangle.Contains(point))
                return null;
            Point inView = view.PointToClient(PointToScreen(point));
            DataGridView.HitTestInfo hit = view.HitTest(inView.X, inView.Y);
            UltraGridRow row = RowAt(hit.RowIndex);
            if (row != null && hit.Type == DataGridViewHitTestType.Cell)
                return new UIElement(row.Cells.Get((UltraGridColumn)view.Columns[hit.ColumnIndex].Tag), null);
            if (row != null && hit.Type == DataGridViewHitTestType.RowHeader)
                return new UIElement(row, null);
            return new UIElement(null, null);
        }

        #endregion
    }
}
