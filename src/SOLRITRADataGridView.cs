using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace CyroTro.WinForms {
    /// <summary>
    /// A DataGridView extended class to handle SOLRITRA data grid configuration.
    /// </summary>
    public class SOLRITRADataGridView : DataGridView {
        /// <summary>
        /// The grid utils
        /// </summary>
        protected readonly SOLRITRADataGridViewUtils _gridUtils;

        /// <summary>
        /// The load user prefs
        /// </summary>
        private bool _loadUserPrefs = true;

        /// <summary>
        /// The auto generate arrange columns
        /// </summary>
        private bool _autoGenerateArrangeColumns = false;
        /// <summary>
        /// The first list loaded
        /// </summary>
        private bool _firstListLoaded = false;

        /// <summary>
        /// The current list
        /// </summary>
        protected object _currentList = null;

        /// <summary>
        /// The sorting
        /// </summary>
        private bool _sorting = false;

        /// <summary>
        /// The format from meta data
        /// </summary>
        private bool _formatFromMetaData = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="SOLRITRADataGridView"/> class.
        /// </summary>
        public SOLRITRADataGridView() {
            MultiSelect = false;
            RowHeadersWidth = 24;
            RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            RowTemplate.Height = 19;
            AllowUserToResizeRows = false;
            AllowUserToOrderColumns = true;

            _gridUtils = new SOLRITRADataGridViewUtils(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.DataGridView"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing) {
            DataSource = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.DataGridView.DataError"/> event.
        /// </summary>
        /// <param name="displayErrorDialogIfNoHandler">true to display an error dialog box if the <see cref="E:System.Windows.Forms.DataGridView.DataError"/> event is not handled; otherwise, false.</param>
        /// <param name="e">A <see cref="T:System.Windows.Forms.DataGridViewDataErrorEventArgs"/> that contains the event data.</param>
        protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e) {
            if (displayErrorDialogIfNoHandler)
                MessageBox.Show(e.Exception.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            else
                base.OnDataError(displayErrorDialogIfNoHandler, e);
        }

        /// <summary>
        /// Creates the columns.
        /// </summary>
        public void CreateColumns() {
            // Toggling AutoGenerateColumns off and on (or on and back off) raises
            // AutoGenerateColumnsChanged. The base grid then regenerates its columns, and
            // OnAutoGenerateColumnsChanged re-arranges them. The final value always equals the
            // value on entry.
            bool state = AutoGenerateColumns;
            if (!state) {
                AutoGenerateColumns = true;
                AutoGenerateColumns = state;
            }
            else {
                AutoGenerateColumns = false;
                AutoGenerateColumns = true;
            }
        }

        /// <summary>
        /// Creates the columns.
        /// </summary>
        /// <param name="userPrefs">if set to <c>true</c> [user prefs].</param>
        public void CreateColumns(bool userPrefs) {
            // The override applies only to this one regeneration. The finally block puts
            // _loadUserPrefs back to true even if arranging throws, so later binds still load user
            // preferences.
            try {
                _loadUserPrefs = userPrefs;
                CreateColumns();
            }
            finally {
                _loadUserPrefs = true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [design mode inicializing].
        /// </summary>
        /// <value>
        /// <c>true</c> if [design mode inicializing]; otherwise, <c>false</c>.
        /// </value>
        private bool DesignModeInicializing {
            get {
                if (DesignMode) {
                    // Reads a private DataGridView state bit through reflection, so a
                    // designer-time bind that is still initializing can be told apart from a
                    // normal one. The flag number is taken as it stands; while the bit is set,
                    // ArrangeColumns must not run.
                    FieldInfo boundField = typeof(DataGridView).GetField("dataGridViewState2", BindingFlags.NonPublic | BindingFlags.Instance);
                    return ((BitVector32)boundField.GetValue(this))[524288];
                }
                return false;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.DataGridView.AutoGenerateColumnsChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnAutoGenerateColumnsChanged(EventArgs e) {
            base.OnAutoGenerateColumnsChanged(e);
            // The flag is set only for the length of this call, so ArrangeColumns applies metadata
            // visibility, order and width and loads preferences. Other callers of ArrangeColumns
            // leave those untouched.
            if (AutoGenerateColumns && !DesignModeInicializing) {
                try {
                    _autoGenerateArrangeColumns = true;
                    GenerateColumnsOnMono();
                    ArrangeColumns();
                }
                finally {
                    _autoGenerateArrangeColumns = false;
                }
            }
        }

        private bool _rebinding = false;
        private bool _columnsPending = false;

        /// <summary>
        /// Mono's grid makes its columns only when it binds, not when AutoGenerateColumns turns on,
        /// so there the grid is bound again; and it drops them when its handle is created, so
        /// then they are made once more.
        /// </summary>
        private void GenerateColumnsOnMono() {
            if (!BoundOnMono || _rebinding)
                return;
            _columnsPending = !IsHandleCreated;
            object dataSource = DataSource;
            string dataMember = DataMember;
            try {
                _rebinding = true;
                DataSource = null;
                DataMember = dataMember;
                DataSource = dataSource;
                // Bound to a DataSet, Mono maps the table's columns only when DataMember is set
                // after DataSource.
                DataMember = dataMember;
            }
            finally {
                _rebinding = false;
            }
        }

        private DataRowView _newRow;
        private bool _newRowEdited;
        private bool _endingNewRow;

        private bool BoundOnMono {
            get { return Type.GetType("Mono.Runtime") != null && DataSource != null; }
        }

        /// <summary>
        /// The focus coming to the placeholder row (made current while the grid had not the focus)
        /// enters the new row.
        /// </summary>
        protected override void OnGotFocus(EventArgs e) {
            base.OnGotFocus(e);
            if (BoundOnMono && _newRow == null && CurrentCell != null && CurrentCell.RowIndex == NewRowIndex)
                OnUserAddedRow(new DataGridViewRowEventArgs(Rows[NewRowIndex]));
        }

        /// <summary>
        /// Entering the new row, Mono's grid takes its placeholder row away and adds the list's new
        /// row, and the moves that follow bring it back for another, ending the first still empty;
        /// it does so too when its list is reset or a row is dropped. There the list's new row is
        /// only added when the user enters the placeholder: it comes in above it, and the current
        /// cell goes to it.
        /// </summary>
        protected override void OnUserAddedRow(DataGridViewRowEventArgs e) {
            if (!BoundOnMono) {
                base.OnUserAddedRow(e);
                return;
            }
            if (_endingNewRow || !ContainsFocus)
                return;
            CurrencyManager manager = (CurrencyManager)BindingContext[DataSource, DataMember];
            manager.ListChanged -= NewRowCommitted;
            manager.ListChanged += NewRowCommitted;
            manager.AddNew();
            _newRow = manager.Current as DataRowView;
            _newRowEdited = false;
        }

        /// <summary>
        /// Committed, the list's new row is announced as added once more, and Mono's grid shows it
        /// twice.
        /// </summary>
        private void NewRowCommitted(object sender, ListChangedEventArgs e) {
            if (e.ListChangedType == ListChangedType.ItemAdded && NewRowIndex > ((CurrencyManager)sender).Count)
                Rows.RemoveAt(NewRowIndex - 1);
        }

        protected override void OnCellEndEdit(DataGridViewCellEventArgs e) {
            base.OnCellEndEdit(e);
            _newRowEdited = true;
        }

        private int _targetRow = -1;

        protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick) {
            _targetRow = rowIndex;
            return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
        }

        /// <summary>
        /// Moving off the new row added on Mono ends it, as .NET's grid does: left untouched it is
        /// dropped, edited it is committed.
        /// </summary>
        protected override void OnRowLeave(DataGridViewCellEventArgs e) {
            base.OnRowLeave(e);
            if (_targetRow != e.RowIndex)
                EndNewRow();
        }

        private void EndNewRow() {
            if (_newRow == null || _endingNewRow)
                return;
            try {
                _endingNewRow = true;
                if (_newRow.IsNew && _newRowEdited)
                    _newRow.EndEdit();
                else if (_newRow.IsNew)
                    _newRow.CancelEdit();
                _newRow = null;
            }
            finally {
                _endingNewRow = false;
            }
        }

        /// <summary>
        /// Leaving the grid commits its current row, as .NET's grid does (Mono's keeps it in edit).
        /// </summary>
        protected override void OnValidating(CancelEventArgs e) {
            if (BoundOnMono) {
                EndEdit();
                EndNewRow();
                ((CurrencyManager)BindingContext[DataSource, DataMember]).EndCurrentEdit();
            }
            base.OnValidating(e);
        }

        protected override void OnHandleCreated(EventArgs e) {
            base.OnHandleCreated(e);
            if (_columnsPending) {
                _columnsPending = false;
                CreateColumns();
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.DataGridView.DataSourceChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnDataSourceChanged(EventArgs e) {
            base.OnDataSourceChanged(e);
            if (DataSource == null && !_rebinding) {
                _currentList = null;
                ListChanged();
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.DataGridView.DataBindingComplete"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.DataGridViewBindingCompleteEventArgs"/> that contains the event data.</param>
        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e) {
            base.OnDataBindingComplete(e);
            // A Reset raised by this grid's own Sort is skipped, so sorting does not re-arrange
            // columns or reload preferences. Only a different underlying list (or the first bind
            // through a BindingSource with no DataMember) counts as a list change.
            if (this.IsHandleCreated && !Sorting && e.ListChangedType == ListChangedType.Reset) {
                object list2 = this.GetBindingList(DataSource, DataMember);
                // On the first load through a BindingSource, the resolved list can be the same
                // object that was already recorded. _firstListLoaded forces one arrangement in
                // that case.
                if (!object.ReferenceEquals(list2, _currentList) || ((!(_firstListLoaded) && (DataSource is BindingSource)) && String.IsNullOrEmpty(DataMember))) {
                    _currentList = list2;
                    ListChanged();
                    _firstListLoaded = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="SOLRITRADataGridView"/> is sorting.
        /// </summary>
        /// <value>
        ///   <c>true</c> if sorting; otherwise, <c>false</c>.
        /// </value>
        protected bool Sorting {
            get { return _sorting; }
            set { _sorting = value; }
        }


        /// <summary>
        /// Sorts the specified column.
        /// </summary>
        /// <param name="dataGridViewColumn">The data grid view column.</param>
        /// <param name="direction">The direction.</param>
        public override void Sort(DataGridViewColumn dataGridViewColumn, ListSortDirection direction) {
            try {
                // Sorting is read in OnDataBindingComplete. The finally block clears it even when
                // the base sort throws.
                Sorting = true;
                base.Sort(dataGridViewColumn, direction);
            }
            finally {
                Sorting = false;
            }
        }

        /// <summary>
        /// Gets the binding list.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        /// <param name="dataMember">The data member.</param>
        /// <returns></returns>
        private object GetBindingList(object dataSource, string dataMember) {
            // Nested BindingSources are followed recursively down to the innermost list, so two
            // bindings over the same data compare equal. Any error while resolving the list
            // returns null instead of throwing.
            object list = null;
            try {
                list = ListBindingHelper.GetList(dataSource, dataMember);
                if (list is BindingSource) {
                    BindingSource bSource = (BindingSource)list;
                    list = this.GetBindingList(bSource.DataSource, bSource.DataMember);
                }
            }
            catch {
            }
            return list;
        }

        /// <summary>
        /// Lists the changed.
        /// </summary>
        protected virtual void ListChanged() {
            // A null list counts as "unbound" only after a first list has been loaded. Before
            // that, the metadata provider is still created and the columns are arranged.
            if (_currentList == null && _firstListLoaded) {
                MetadataProvider = null;
            }
            else {
                if (FormatFromMetaData)
                    MetadataProvider = SOLRITRAMetaDataProviderFactory.CreateMetaDataProvider(DataSource, DataMember);
                try {
                    // Column layout from metadata is applied only when the grid generates its own
                    // columns. Designer-defined columns keep their settings.
                    _autoGenerateArrangeColumns = AutoGenerateColumns;
                    if (!this.DesignMode || (this.DesignMode && !DesignModeInicializing))
                        ArrangeColumns();
                }
                finally {
                    _autoGenerateArrangeColumns = false;
                }
            }
        }

        /// <summary>
        /// Arranges the columns.
        /// </summary>
        protected virtual void ArrangeColumns() {
            try {
                this.SuspendLayout();
                GetMetadataInformation();
                if (_autoGenerateArrangeColumns)
                    LoadColumns();
            }
            finally {
                // ResumeLayout runs in finally, so a metadata or preference failure cannot leave
                // the grid with its layout suspended.
                this.ResumeLayout(true);
            }

            if (!DesignMode)
                AlternatingRowsDefaultCellStyle.BackColor = Color.AliceBlue;

            // Sort markers are redrawn after every arrangement, because arranging resets
            // HeaderText to the metadata caption and drops the " (n)" suffix.
            ShowSortInformation();
        }

        /// <summary>
        /// Gets or sets the metadata provider.
        /// </summary>
        /// <value>
        /// The metadata provider.
        /// </value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SOLRITRAMetadataProvider MetadataProvider { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [format from meta data].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [format from meta data]; otherwise, <c>false</c>.
        /// </value>
        [DefaultValue(true)]
        public bool FormatFromMetaData {
            get { return _formatFromMetaData; }
            set { _formatFromMetaData = value; }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.DataGridView.CellFormatting"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.DataGridViewCellFormattingEventArgs"/> that contains the event data.</param>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e) {
            base.OnCellFormatting(e);

            if (MetadataProvider == null)
                return;

            if (e.RowIndex >= 0 && e.ColumnIndex >= 0) {
                string propName = Columns[e.ColumnIndex].DataPropertyName;
                if (String.IsNullOrEmpty(propName))
                    return;

                // A pick list's cell shows the description of its value (Mono's combo cell shows
                // the value itself).
                DataGridViewComboBoxColumn combo = Columns[e.ColumnIndex] as DataGridViewComboBoxColumn;
                if (combo != null && combo.DataSource is DataTable)
                    foreach (DataRow item in ((DataTable)combo.DataSource).Rows)
                        if (Object.Equals(item[combo.ValueMember], e.Value)) {
                            e.Value = item[combo.DisplayMember];
                            e.FormattingApplied = true;
                            return;
                        }

                object val = MetadataProvider.Format(propName, e.DesiredType, e.Value);
                // FormattingApplied is set only when the provider actually changed the value.
                // Otherwise the grid's own format, such as the column's DefaultCellStyle.Format,
                // still applies.
                if (!Object.Equals(e.Value, val)) {
                    e.Value = val;
                    e.FormattingApplied = true;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.DataGridView.CellToolTipTextNeeded"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.DataGridViewCellToolTipTextNeededEventArgs"/> that contains the event data.</param>
        protected override void OnCellToolTipTextNeeded(DataGridViewCellToolTipTextNeededEventArgs e) {
            base.OnCellToolTipTextNeeded(e);

            if (MetadataProvider == null)
                return;

            if (e.RowIndex >= 0 && e.ColumnIndex >= 0) {
                string propName = Columns[e.ColumnIndex].DataPropertyName;
                if (String.IsNullOrEmpty(propName))
                    return;

                Metatype tipo = MetadataProvider.GetMetatype(propName);
                // Only image cells get a tooltip from the metadata hint. A null hint leaves the
                // default tooltip in place.
                if (tipo == Metatype.Image) {
                    DataGridViewCell cell = Rows[e.RowIndex].Cells[e.ColumnIndex];
                    string tip = MetadataProvider.GetHint(propName, cell.Value);
                    if (tip != null)
                        e.ToolTipText = tip;
                }
            }
        }

        /// <summary>
        /// Changes the type of the column.
        /// </summary>
        /// <param name="oldColumn">The old column.</param>
        /// <param name="columnType">Type of the column.</param>
        /// <returns></returns>
        private DataGridViewColumn ChangeColumnType(DataGridViewColumn oldColumn, Type columnType) {
            if (oldColumn.GetType() == columnType)
                return oldColumn;

            // A column's type cannot be changed in place, so the column is replaced. Index and
            // DisplayIndex are captured before removal, because removing the column shifts the
            // other columns' indices.
            int displayIndex = oldColumn.DisplayIndex;
            int columnIndex = oldColumn.Index;
            DataGridViewColumn newColumn = (DataGridViewColumn)Activator.CreateInstance(columnType);
            newColumn.Name = oldColumn.Name;
            newColumn.DataPropertyName = oldColumn.DataPropertyName;
            newColumn.HeaderText = oldColumn.HeaderText;
            newColumn.ReadOnly = oldColumn.ReadOnly;
            newColumn.Visible = oldColumn.Visible;
            newColumn.Frozen = oldColumn.Frozen;
            newColumn.FillWeight = oldColumn.FillWeight;
            newColumn.Resizable = oldColumn.Resizable;
            newColumn.Width = oldColumn.Width;
            newColumn.SortMode = oldColumn.SortMode;

            //Remove a coluna antiga
            Columns.Remove(oldColumn);
            _gridUtils.DesignerRemoveColumn(oldColumn);

            //Adiciona a nova coluna
            Columns.Insert(columnIndex, newColumn);
            newColumn.Selected = oldColumn.Selected;
            // DisplayIndex is set after the insert. Insert assigns its own display position, and
            // the new column has to sit where the old one was shown.
            newColumn.DisplayIndex = displayIndex;
            _gridUtils.DesignerAddColumn(newColumn);
            return newColumn;
        }

        /// <summary>
        /// Changes the type of the columns.
        /// </summary>
        /// <param name="dgvc">The DGVC.</param>
        /// <param name="metaType">Type of the meta.</param>
        /// <returns></returns>
        private DataGridViewColumn ChangeColumnTypes(DataGridViewColumn dgvc, Metatype metaType) {
            switch (metaType) {
                case Metatype.CheckBox:
                    dgvc = ChangeColumnType(dgvc, typeof(DataGridViewCheckBoxColumn));
                    break;
                case Metatype.Image:
                    dgvc = ChangeColumnType(dgvc, typeof(DataGridViewImageColumn));
                    break;
                case Metatype.PickList:
                    dgvc = ChangeColumnType(dgvc, typeof(DataGridViewComboBoxColumn));
                    DataGridViewComboBoxColumn comboBoxColumn = (DataGridViewComboBoxColumn)dgvc;
                    comboBoxColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                    comboBoxColumn.DisplayStyleForCurrentCellOnly = true;
                    comboBoxColumn.ValueMember = "Key";
                    comboBoxColumn.DisplayMember = "Description";
                    // The pick-list table must provide Key and Description columns to match
                    // ValueMember and DisplayMember.
                    comboBoxColumn.DataSource = MetadataProvider.GetPickListTable(comboBoxColumn.DataPropertyName);
                    break;
                case Metatype.Mask:
                    dgvc = ChangeColumnType(dgvc, typeof(SOLRITRADataGridViewMaskedTextBoxColumn));
                    SOLRITRADataGridViewMaskedTextBoxColumn columnMasked = (SOLRITRADataGridViewMaskedTextBoxColumn)dgvc;
                    columnMasked.Mask = MetadataProvider.GetCellMask(dgvc.DataPropertyName);
                    break;
                case Metatype.Standard:
                default:
                    break;
            }
            return dgvc;
        }

        /// <summary>
        /// Gets the meta data information.
        /// </summary>
        private void GetMetadataInformation() {
            if (MetadataProvider == null)
                return;
            int displayIndex;

            //Se nao carregar as preferencias
            if (!_loadUserPrefs) {
                //Usa o display index e visible da MetaData
                displayIndex = 0;
                // When preferences are skipped, visible columns are numbered 0, 1, 2… in
                // collection order, so metadata visibility alone decides the display order.
                foreach (DataGridViewColumn dgvc in Columns)
                    if (!String.IsNullOrEmpty(dgvc.DataPropertyName))
                        if (MetadataProvider.GetVisible(dgvc.DataPropertyName))
                            SetColumnDisplayIndex(dgvc, displayIndex++);
            }

            for (int index = 0; index < Columns.Count; index++) {
                DataGridViewColumn dgvc = Columns[index];
                if (String.IsNullOrEmpty(dgvc.DataPropertyName))
                    continue;
                //Busca o Metatype da propriedade
                Metatype metaType = MetadataProvider.GetMetatype(dgvc.DataPropertyName);

                //Muda o tipo da coluna
                dgvc = ChangeColumnTypes(dgvc, metaType);

                //Le a Descricao do Campo do dicionario
                string caption = MetadataProvider.GetCaption(dgvc.DataPropertyName);
                if (caption != null)
                    dgvc.HeaderText = caption;

                if (_autoGenerateArrangeColumns) {
                    //Le informacao de visibilidade no Dicionario
                    SetColumnVisibleState(dgvc, MetadataProvider.GetVisible(dgvc.DataPropertyName));

                    //Le o indice de exibição no Dicionario
                    displayIndex = MetadataProvider.GetGridDisplayIndex(dgvc.DataPropertyName);
                    // -1 from the provider means "no value in metadata", so the grid's current
                    // index or width is kept.
                    if (displayIndex != -1)
                        SetColumnDisplayIndex(dgvc, displayIndex);

                    //Le o Display Width da coluna no Dicionario
                    int displayWidth = MetadataProvider.GetDisplayWidth(dgvc.DataPropertyName);
                    if (displayWidth != -1)
                        SetColumnDisplayWidth(dgvc, displayWidth);
                }

                // Right-alignment is applied only to numeric types in text-like columns. Check,
                // image and combo columns keep their own alignment.
                if (!(dgvc is DataGridViewCheckBoxColumn || dgvc is DataGridViewImageColumn || dgvc is DataGridViewComboBoxColumn)) {
                    if ((dgvc.ValueType == typeof(Int32)) || (dgvc.ValueType == typeof(UInt32)) || (dgvc.ValueType == typeof(Int16)) ||
                        (dgvc.ValueType == typeof(int)) || (dgvc.ValueType == typeof(Int64)) || (dgvc.ValueType == typeof(Double)) ||
                         (dgvc.ValueType == typeof(Decimal)))
                        dgvc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                }
                if (dgvc is DataGridViewTextBoxColumn) {
                    DataGridViewTextBoxColumn dgvcText = (DataGridViewTextBoxColumn)dgvc;
                    dgvcText.DefaultCellStyle.Format = MetadataProvider.GetCellFormat(dgvc.DataPropertyName);
                }
                if (dgvc is DataGridViewCheckBoxColumn) {
                    DataGridViewCheckBoxColumn dgvcCheck = (DataGridViewCheckBoxColumn)dgvc;
                    dgvcCheck.TrueValue = MetadataProvider.GetTrueValue(dgvc.DataPropertyName);
                    dgvcCheck.FalseValue = MetadataProvider.GetFalseValue(dgvc.DataPropertyName);
                }
            }
        }

        /// <summary>
        /// Sets the display width of the column.
        /// </summary>
        /// <param name="dgvc">The DGVC.</param>
        /// <param name="displayWidth">Width of the display.</param>
        protected virtual void SetColumnDisplayWidth(DataGridViewColumn dgvc, int displayWidth) {
            dgvc.Width = displayWidth;
        }

        /// <summary>
        /// Sets the state of the column visible.
        /// </summary>
        /// <param name="dgvc">The DGVC.</param>
        /// <param name="visible">if set to <c>true</c> [visible].</param>
        protected virtual void SetColumnVisibleState(DataGridViewColumn dgvc, bool visible) {
            dgvc.Visible = visible;
        }

        /// <summary>
        /// Sets the column display index.
        /// </summary>
        /// <param name="dgvc">The DGVC.</param>
        /// <param name="index">The index.</param>
        protected virtual void SetColumnDisplayIndex(DataGridViewColumn dgvc, int index) {
            dgvc.DisplayIndex = index;
        }

        /// <summary>
        /// Gets the sort columns.
        /// </summary>
        /// <param name="sortColumns">The sort columns.</param>
        /// <param name="descColumns">The desc columns.</param>
        private void GetSortColumns(out List<DataGridViewColumn> sortColumns, out List<DataGridViewColumn> descColumns) {
            sortColumns = new List<DataGridViewColumn>();
            descColumns = new List<DataGridViewColumn>();

            if (DataSource is BindingSource) {
                BindingSource bs = (BindingSource)DataSource;
                CurrencyManager curManager = bs.CurrencyManager;
                IBindingListView bindingList = curManager != null ? curManager.List as IBindingListView : null;
                if (bindingList != null && bindingList.SortDescriptions != null) {
                    DataGridViewColumn dgvc;
                    foreach (ListSortDescription listSort in bindingList.SortDescriptions) {
                        dgvc = GetColumnFromPropName(listSort.PropertyDescriptor.Name);
                        if (dgvc != null) {
                            sortColumns.Add(dgvc);
                            if (listSort.SortDirection == ListSortDirection.Descending)
                                descColumns.Add(dgvc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the column from name.
        /// </summary>
        /// <param name="propName">The property name.</param>
        /// <returns></returns>
        private DataGridViewColumn GetColumnFromPropName(string propName) {
            foreach (DataGridViewColumn dgvc in Columns)
                if (dgvc.DataPropertyName == propName)
                    return dgvc;
            return null;
        }

        /// <summary>
        /// Shows the sort information.
        /// </summary>
        private void ShowSortInformation() {
            if (DesignMode)
                return;
            List<DataGridViewColumn> sortGridColumns;
            List<DataGridViewColumn> descGridColumns;
            GetSortColumns(out sortGridColumns, out descGridColumns);
            int index;

            foreach (DataGridViewColumn dgvc in Columns) {
                // Any earlier " (n)" sort suffix is removed first, so repeated calls do not pile
                // up suffixes such as "Name (1) (2)".
                dgvc.HeaderText = GetNonSortedHeaderName(dgvc.HeaderText);
                if (sortGridColumns.Contains(dgvc)) {
                    dgvc.HeaderCell.SortGlyphDirection = descGridColumns.Contains(dgvc) ? SortOrder.Descending : SortOrder.Ascending;

                    index = sortGridColumns.IndexOf(dgvc);
                    // Positions in the sort list start at 1. For a sort of "B, A DESC", column B
                    // shows "(1)" with an ascending glyph and A shows "(2)" with a descending
                    // glyph.
                    index += 1;
                    dgvc.HeaderText = String.Format("{0} ({1})", dgvc.HeaderText, index.ToString());
                }
            }
        }

        /// <summary>
        /// Gets the name of the non sorted header.
        /// </summary>
        /// <param name="headerText">The header text.</param>
        /// <returns></returns>
        private string GetNonSortedHeaderName(string headerText) {
            // This matches headers that end in whitespace followed by a number in parentheses. The
            // text is cut at the last space, so "Valor (2)" becomes "Valor". A caption that itself
            // ends this way would also be cut.
            Regex regex = new Regex(@".*\s+\(\d+\)"); //Se acha algo como NomeDoCampo (indice) entao ja foi alterado o nome
            Match match = regex.Match(headerText);
            if (!match.Success)
                return headerText;
            return headerText.Substring(0, headerText.LastIndexOf(" "));
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.DataGridView.ColumnHeaderMouseClick"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.DataGridViewCellMouseEventArgs"/> that contains the event data.</param>
        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e) {
            // Multi-column sorting is handled only for a BindingSource. Any other source, and any
            // button other than the left one, gets the default single-column sort.
            if (!(DataSource is BindingSource)) {
                base.OnColumnHeaderMouseClick(e);
                return;
            }

            if (e.Button != MouseButtons.Left) {
                base.OnColumnHeaderMouseClick(e);
                return;
            }

            DataGridViewColumn dgvc = Columns[e.ColumnIndex];
            if (String.IsNullOrEmpty(dgvc.DataPropertyName) || dgvc.SortMode == DataGridViewColumnSortMode.NotSortable)
                return;

            // A plain click replaces the sort. Ctrl-click adds this column to the current sort or
            // changes its place in it.
            bool reseting = ((Control.ModifierKeys & Keys.Control) == 0);

            //O Sorting eh por coluna, se nao for por coluna, nao tem DataPropertyName
            string sortCol = SortBy(dgvc, reseting);
            BindingSource bs = (BindingSource)DataSource;
            bs.Sort = sortCol;
            ShowSortInformation();

            OnSorted(EventArgs.Empty);
        }

        /// <summary>
        /// Sorts the by.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <param name="reseting">if set to <c>true</c> [reseting].</param>
        /// <returns></returns>
        private string SortBy(DataGridViewColumn column, bool reseting) {
            List<DataGridViewColumn> sortGridColumns;
            List<DataGridViewColumn> descGridColumns;
            GetSortColumns(out sortGridColumns, out descGridColumns);

            // Plain click on a column that is already the only ascending sort switches it to
            // descending. Any other plain click sorts by this column alone, ascending. Ctrl-click
            // cycles the column: not sorted → ascending → descending → removed. The removal is
            // skipped when the column is the only sort column, which sets it back to ascending.
            bool contColSort = sortGridColumns.Count == 1;
            bool existColSort = sortGridColumns.Contains(column);
            bool existDescSort = descGridColumns.Contains(column);

            if (reseting) {
                if (contColSort && existColSort && !existDescSort)
                    descGridColumns.Add(column);
                else {
                    sortGridColumns.Clear();
                    descGridColumns.Clear();
                    sortGridColumns.Add(column);
                }
            }
            else {
                if (!existColSort)
                    sortGridColumns.Add(column);
                else if (!existDescSort)
                    descGridColumns.Add(column);
                else {
                    descGridColumns.Remove(column);
                    if (!contColSort)
                        sortGridColumns.Remove(column);
                }
            }

            // This builds the BindingSource.Sort text in priority order, for example "Code, Date
            // DESC". An empty list yields "", which clears the sort.
            StringBuilder sb = new StringBuilder();
            foreach (DataGridViewColumn colSort in sortGridColumns) {
                if (sb.Length > 0)
                    sb.Append(", ");
                sb.Append(colSort.DataPropertyName);

                if (descGridColumns.Contains(colSort))
                    sb.Append(" DESC");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Loads the columns.
        /// </summary>
        public void LoadColumns() {
            // Handlers supply stored preferences through eventArgs. Nothing happens when no
            // handler is attached.
            if (LoadPreferences != null) {
                DataGridViewPreferencesEventArgs eventArgs = new DataGridViewPreferencesEventArgs();
                LoadPreferences(this, eventArgs);

                //se quiser carregar as preferencias do usuario
                if (_loadUserPrefs && _autoGenerateArrangeColumns) {
                    //Se tiver preferencias
                    if (!String.IsNullOrEmpty(eventArgs.Preferences))
                        SetPreferences(eventArgs.Preferences);
                }
                else {
                    if (_autoGenerateArrangeColumns)
                        AutoResizeColumns();
                }

                //Se ta configurado o Sort especifica
                if (!String.IsNullOrEmpty(eventArgs.SortOrder))
                    SetPrefOrder(eventArgs.SortOrder);
            }
        }

        /// <summary>
        /// Saves the columns.
        /// </summary>
        public void SaveColumns() {
            if (SavePreferences != null) {
                DataGridViewPreferencesEventArgs eventArgs = new DataGridViewPreferencesEventArgs();
                eventArgs.Preferences = GetPreferences();
                eventArgs.SortOrder = GetPrefOrder();
                // The event is raised only when there is a layout or a sort to save, so an empty
                // state never overwrites stored preferences.
                if (!String.IsNullOrEmpty(eventArgs.Preferences) || !String.IsNullOrEmpty(eventArgs.SortOrder))
                    SavePreferences(this, eventArgs);
            }
        }

        /// <summary>
        /// Configures the columns.
        /// </summary>
        /// <returns></returns>
        public bool ConfigureColumns() {
            using (SOLRITRAFormDataGridConfig form = new SOLRITRAFormDataGridConfig(this))
                return form.Execute();
        }

        /// <summary>
        /// Sets the preferences.
        /// </summary>
        /// <param name="preferences">The preferences.</param>
        public void SetPreferences(string preferences) {
            // The format is "Name,width;Name,width", in display order. Columns not in the string
            // stay hidden. A token without a width keeps the current width. A width that is not a
            // number makes Convert.ToInt32 throw.
            if (!String.IsNullOrEmpty(preferences)) {
                //Primeiro, desliga todas as colunas
                foreach (DataGridViewColumn dgvc in Columns)
                    SetColumnVisibleState(dgvc, false);

                //depois liga somente nas colunas certas
                string[] tokens = preferences.Split(';');
                int existentCount = 0;
                for (int i = 0; i < tokens.Length; i++) {
                    string token = tokens[i];
                    string[] temp = token.Split(',');
                    string colName = temp[0].Trim();
                    // For example, "Code,80;Description" shows Code first at 80 pixels, then
                    // Description at its current width.
                    int width = temp.Length == 1 ? 0 : Convert.ToInt32(temp[1].Trim());
                    if (Columns.Contains(colName)) {
                        DataGridViewColumn dgvc = Columns[colName];
                        // Metadata can still hide a column that the stored preferences list. The
                        // column is placed in order all the same.
                        bool visible = MetadataProvider != null ? MetadataProvider.GetVisible(dgvc.DataPropertyName) : true;
                        SetColumnVisibleState(dgvc, visible);
                        // Display positions are counted only over columns that exist, so names no
                        // longer in the grid leave no gaps.
                        SetColumnDisplayIndex(dgvc, existentCount++);
                        if (width > 0)
                            dgvc.Width = width;
                    }
                }
            }
            else {
                if (_autoGenerateArrangeColumns)
                    AutoResizeColumns();
            }
        }

        /// <summary>
        /// Gets the prefered columns.
        /// </summary>
        /// <returns></returns>
        public string GetPreferences() {
            string pref = "";
            if (Columns.Count > 0) {
                //Busca no dictionary as colunas pelo display order
                SortedList<int, DataGridViewColumn> dictionary = new SortedList<int, DataGridViewColumn>();
                bool visible;
                foreach (DataGridViewColumn dgvc in Columns) {
                    visible = dgvc.Visible;
                    if (visible && MetadataProvider != null && !String.IsNullOrEmpty(dgvc.DataPropertyName))
                        visible = MetadataProvider.GetVisible(dgvc.DataPropertyName);

                    //Se for visivel e tiver o metadata
                    if (!String.IsNullOrEmpty(dgvc.DataPropertyName) && visible)
                        dictionary.Add(dgvc.DisplayIndex, dgvc);
                }

                StringBuilder sb = new StringBuilder();
                foreach (int key in dictionary.Keys) {
                    if (sb.Length > 0)
                        sb.Append(";");
                    sb.AppendFormat("{0},{1}", dictionary[key].DataPropertyName, dictionary[key].Width);
                }
                pref = sb.ToString();
            }
            return pref;
        }

        /// <summary>
        /// Sets the pref order.
        /// </summary>
        /// <param name="orderIndex">Index of the order.</param>
        public void SetPrefOrder(string orderIndex) {
            if (DataSource is BindingSource) {
                string[] cols = orderIndex.Split(new char[] { ',' });
                string ord = "";
                foreach (string s in cols) {
                    // Names are upper-cased before lookup, so Columns.Contains depends on its
                    // case-insensitive name matching. The rebuilt sort string uses the upper-cased
                    // names.
                    string col = s.ToUpper().Trim();
                    bool desc = GetColumnDescOrder(ref col);

                    if (Columns.Contains(col)) {
                        if (ord.Length > 0)
                            ord += ", ";
                        ord += col;
                        if (desc)
                            ord += " DESC";
                    }
                }
                BindingSource bs = (BindingSource)DataSource;
                bs.Sort = ord;
                ShowSortInformation();
            }
            else {
                // Without a BindingSource only a single column can be restored. The whole string
                // is treated as one column name with an optional " DESC".
                string col = orderIndex.ToUpper().Trim();
                bool desc = GetColumnDescOrder(ref col);

                if (Columns.Contains(col))
                    Sort(Columns[col], desc ? ListSortDirection.Descending : ListSortDirection.Ascending);
            }
        }

        /// <summary>
        /// Gets the prefered sort.
        /// </summary>
        /// <returns></returns>
        public string GetPrefOrder() {
            if (DataSource is BindingSource) {
                BindingSource bs = (BindingSource)DataSource;
                return bs.Sort != null ? bs.Sort : "";
            }
            else {
                if (SortedColumn == null)
                    return "";
                // Column Name is stored here, while SetPreferences expects names. SetPrefOrder
                // also looks the value up by Name.
                string sort = SortedColumn.Name;
                if (SortOrder == SortOrder.Descending)
                    sort += " DESC";
                return sort;
            }
        }

        /// <summary>
        /// Gets the column desc order.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <returns></returns>
        private bool GetColumnDescOrder(ref string col) {
            // Strips a trailing " DESC" (the comparison is case-sensitive, so callers upper-case
            // first) and reports it. For example, "DATE DESC" becomes "DATE" and returns true.
            if (col.Length >= 5)
                if (String.Compare(col.Substring(col.Length - 5, 5), " DESC") == 0) {
                    col = col.Substring(0, col.Length - 5);
                    return true;
                }
            return false;
        }

        /// <summary>
        /// Occurs when [load preferences].
        /// </summary>
        public event DataGridViewPreferencesEventHandler LoadPreferences;

        /// <summary>
        /// Occurs when [save preferences].
        /// </summary>
        public event DataGridViewPreferencesEventHandler SavePreferences;
    }
}
