/*
 * Shows the fields of a bound source's current row as label-and-editor pairs in a two-column grid.
 * It also creates and posts that row when the source is a detail of a master source. Items
 * supplies the editors. Setting BindingSource hooks master and detail events, whose handlers
 * rebind each item, apply column read-only and visibility rules, and create or post the detail
 * row. EnableUserFieldInserting chooses the mode: normal mode creates and posts the detail row
 * when the master saves, while user-field mode creates it after a master insert, or a read of a
 * detached master row, and posts it on the master's BeforePost.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using CyroTro.Utils;

namespace CyroTro.WinForms
{
    public class SOLRITRARecordView : Panel
    {

        /// <summary>
        /// Inner grid that holds the pairs: column 0 holds labels sized to their text, and column 1
        /// holds editors stretched over the remaining width.
        /// </summary>
        private TableLayoutPanel ControlsPanel;

        public SOLRITRARecordView()
        {
            this.AutoScroll = true;
            this.SetStyle(ControlStyles.ContainerControl, false);
            ControlsPanel = new TableLayoutPanel();
            ControlsPanel.Parent = this;
            ControlsPanel.RowStyles.Clear();
            ControlsPanel.ColumnStyles.Clear();
            ControlsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            ControlsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            // Docked to the top and auto-sized, the grid grows with its rows, and the outer
            // panel's AutoScroll adds scrollbars once the grid outgrows the visible area.
            ControlsPanel.Dock = DockStyle.Top;
            ControlsPanel.AutoSize = true;
        }

        /// <summary>
        /// Read by WireBindingSource and UnWireBindingSource when BindingSource is assigned, so it
        /// must be set before BindingSource to decide which master events get handled.
        /// </summary>
        private bool _enableUserFieldInserting = false;

        internal bool EnableUserFieldInserting
        {
            get { return _enableUserFieldInserting; }
            set { _enableUserFieldInserting = value; }
        }

        #region Update control

        /// <summary>
        /// Nesting depth of BeginUpdate calls; layout runs only when it returns to zero. Example:
        /// Begin, Begin, End leaves 1 and lays out nothing; the second End brings it to 0 and calls
        /// AlignControls.
        /// </summary>
        private int _updateCount = 0;

        public void BeginUpdate()
        {
            _updateCount++;
        }

        private void EndUpdate(bool doRefresh)
        {
            // Floors the count at zero, so an unmatched EndUpdate cannot drive it negative and
            // block later layouts.
            if (_updateCount > 0)
                _updateCount--;
            if ((_updateCount == 0) && doRefresh)
                AlignControls();
        }

        public void EndUpdate()
        {
            EndUpdate(true);
        }

        public bool InUpdate()
        {
            return (_updateCount != 0);
        }

        #endregion

        #region Events


        /// <summary>
        /// Event: ValueChanged
        /// </summary>
        public event RecordViewItemEventHandler ValueChanged;

        /// <summary>
        /// Called by items when the user changes a value; the event args wrap the changed item.
        /// </summary>
        internal void OnValueChanged(SOLRITRARecordViewItemBase Item)
        {
            if (ValueChanged != null)
                ValueChanged(this, new RecordViewItemEventArgs(Item));
        }


        #endregion

        #region Properties

        private SOLRITRARecordViewItems _items = null;

        /// <summary>
        /// Created on first access and tied to this view, so every item added through it gets View
        /// set to this panel.
        /// </summary>
        public SOLRITRARecordViewItems Items
        {
            get
            {
                if (_items == null)
                    _items = new SOLRITRARecordViewItems(this);
                return _items; 
            }
        }

        
        #region BindingSource

        private SOLRITRABindingSource _bindingSource;

        public SOLRITRABindingSource BindingSource
        {
            get { return _bindingSource; }
            set 
            {
                // Handlers move only when a different source is assigned. The old source is
                // unhooked before the field changes, because UnWireBindingSource reads the field,
                // and the new source is hooked afterwards.
                if (_bindingSource != value)
                {
                    UnWireBindingSource();
                    _bindingSource = value;
                    WireBindingSource();
                }
            }
        }

        public int VisibleCount
        {
            get
            {
                int result = 0;
                foreach (SOLRITRARecordViewItemBase item in Items)
                    if (item.Visible)
                        result++;
                return result;
            }
        }

        #endregion


        #endregion

        #region BindingSource Control

        /// <summary>
        /// Detaches the handlers WireBindingSource attaches, choosing the mode branch from the
        /// flag's current value.
        /// </summary>
        protected virtual void UnWireBindingSource()
        {
            if (_bindingSource != null)
            {
                _bindingSource.AfterRead -= BindingSourceChanged;
                _bindingSource.AfterInsert -= BindingSourceChanged;
                if (_bindingSource.MasterBindingSource != null)
                {
                    _bindingSource.MasterBindingSource.AfterRead -= BindingSourceChanged;
                    _bindingSource.MasterBindingSource.AfterSave -= BindingSourceChanged;
                    _bindingSource.MasterBindingSource.AfterInsert -= BindingSourceChanged;
                    if (!_enableUserFieldInserting)
                        _bindingSource.MasterBindingSource.BeforeInsert -= BindingSourceBeforeInsert;
                    else
                    {
                        _bindingSource.MasterBindingSource.AfterInsert -= BindingSourceAfterInsert;
                        _bindingSource.MasterBindingSource.BeforePost -= MasterBindingSource_BeforePost;
                        _bindingSource.MasterBindingSource.AfterRead -= MasterBindingSource_AfterRead;
                    }
                    _bindingSource.MasterBindingSource.BeforeSave -= BindingSourceBeforeSave;
                }
            }
        }

        /// <summary>
        /// On the detail, AfterRead and AfterInsert rebind the items; on the master, AfterRead,
        /// AfterSave and AfterInsert do the same. Normal mode also hooks master BeforeInsert to
        /// forget the previously created row. User-field mode creates the detail row after master
        /// inserts and reads, and posts it on master BeforePost. Both modes hook master BeforeSave,
        /// which acts only in normal mode.
        /// </summary>
        protected virtual void WireBindingSource()
        {
            if (_bindingSource != null)
            {
                _bindingSource.AfterRead += BindingSourceChanged;
                _bindingSource.AfterInsert += BindingSourceChanged;
                if (_bindingSource.MasterBindingSource != null)
                {
                    _bindingSource.MasterBindingSource.AfterRead += BindingSourceChanged;
                    _bindingSource.MasterBindingSource.AfterSave += BindingSourceChanged;
                    _bindingSource.MasterBindingSource.AfterInsert += BindingSourceChanged;
                    if (!_enableUserFieldInserting)
                        _bindingSource.MasterBindingSource.BeforeInsert += BindingSourceBeforeInsert;
                    else
                    {
                        _bindingSource.MasterBindingSource.AfterInsert += BindingSourceAfterInsert;
                        _bindingSource.MasterBindingSource.BeforePost += MasterBindingSource_BeforePost;
                        _bindingSource.MasterBindingSource.AfterRead += MasterBindingSource_AfterRead;
                    }
                    _bindingSource.MasterBindingSource.BeforeSave += BindingSourceBeforeSave;
                }
            }
        }

        void MasterBindingSource_AfterRead(object sender, EventArgs e)
        {
            // A detached master row is new and not yet in its table, so the detail row is created
            // for it now. This handler is hooked only when a master exists, so MasterBindingSource
            // is not null here.
            if ((BindingSource != null) && (BindingSource.MasterBindingSource.Row != null) && (BindingSource.MasterBindingSource.Row.RowState == DataRowState.Detached))
                InsertUserField();
        }

        void MasterBindingSource_BeforePost(object sender, EventArgs e)
        {
            DoPost();
        }

        /// <summary>
        /// Combines the presence of a source with the source's own AllowEdit: with no source
        /// nothing is editable, and no detail row is created.
        /// </summary>
        internal bool AllowEdit
        {
            get { return (BindingSource != null) && (BindingSource.AllowEdit); }
        }




        /// <summary>
        /// Every item rebinds to the current row before security runs, so read-only and visibility
        /// rules apply to the refreshed controls.
        /// </summary>
        private void BindingSourceChanged(object sender, EventArgs e)
        {
            foreach (SOLRITRARecordViewItemBase item in Items)
                item.DoUpdateBinding();
            ApplyFieldsSecurity();
        }

        /// <summary>
        /// Detail row created through InsertRow. In normal mode a master BeforeInsert clears it, so
        /// the next master record gets a fresh row instead of having its keys copied into the old
        /// one.
        /// </summary>
        private DataRow insertedRow = null;

        private void BindingSourceBeforeInsert(object sender, System.EventArgs e)
        {
            insertedRow = null;
        }

        private void BindingSourceBeforeSave(object sender, System.EventArgs e)
        {
            // Normal mode may create the missing detail row on save and posts it here; user-field
            // mode already made it after the master insert and posts it on the master's BeforePost,
            // once the form has written its active editor.
            if (!_enableUserFieldInserting)
            {
                PrepareBindingSource();
                DoPost();
            }
        }

        private void BindingSourceAfterInsert(object sender, System.EventArgs e)
        {
            InsertUserField();
        }

        /// <summary>
        /// Gives an empty detail source a row before the master saves. It acts only when the detail
        /// is empty, editing is allowed, and the master (if any) has a current row that is Added or
        /// Detached; otherwise the save goes on without a detail row.
        /// </summary>
        private void PrepareBindingSource()
        {
            if (BindingSource != null && BindingSource.Table != null && (BindingSource.Count == 0))
            {
                if (BindingSource.MasterBindingSource != null)
                {
                    if (BindingSource.MasterBindingSource.Count == 0)
                        return;
                    if ((BindingSource.MasterBindingSource.Row.RowState != DataRowState.Added) && (BindingSource.MasterBindingSource.Row.RowState != DataRowState.Detached))
                        return;
                }

                if (!AllowEdit)
                    return;

                // The first call creates the row and fills item defaults. A later call copies the
                // master's key values into the existing row by matching column names, so detail
                // key columns must share names with master columns.
                if (insertedRow == null)
                {
                    InsertRow(null);
                    foreach (SOLRITRARecordViewItemBase item in Items)
                    {
                        if (item.DefaultValue != null)
                        {
                            if (BindingSource.Table.Columns.Contains(item.Name))
                                if (String.Compare(Convert.ToString(item.DefaultValue), "$HOJE", true) == 0)
                                    BindingSource.DataRowView[item.Name] = DateTime.Today;
                                else
                                    BindingSource.DataRowView[item.Name] = item.DefaultValue;
                        }
                    }
                }
                else
                {
                    foreach (DataColumn col in insertedRow.Table.PrimaryKey)
                        insertedRow[col] = BindingSource.MasterBindingSource.DataRowView[col.ColumnName];
                    insertedRow.EndEdit();
                }
                // Passing false refreshes the bound controls' values without signalling a schema
                // change.
                BindingSource.ResetBindings(false);
            }
        }

        /// <summary>
        /// Creates and fills the detail row for user-field mode and for the user-fields view. It
        /// does nothing if the detail already has a row, so repeated calls for the same master add
        /// no second row.
        /// </summary>
        public void InsertUserField()
        {
            if (BindingSource != null && BindingSource.Table != null && (BindingSource.Count == 0))
            {
                if (!AllowEdit)
                    return;
                BindingSource.Insert();
                foreach (SOLRITRARecordViewItemBase item in Items)
                    if (item.DefaultValue != null)
                    {
                        if (BindingSource.Table.Columns.Contains(item.Name))
                        {
                            if (String.Compare(Convert.ToString(item.DefaultValue), "$HOJE", true) == 0)
                                BindingSource.SetFieldValue(item.Name, DateTime.Today);
                            else
                                if ((item.DefaultValue != DBNull.Value) && ((item.Type == SOLRITRARecordViewItemType.Date) || (item.Type == SOLRITRARecordViewItemType.DateTime)))
                                    BindingSource.SetFieldValue(item.Name, Convert.ToDateTime(item.DefaultValue));
                                else
                                    BindingSource.SetFieldValue(item.Name, item.DefaultValue);
                        }
                    }
                // Security is evaluated again with the new row in place, since IsControlReadOnly
                // receives the binding source.
                ApplyFieldsSecurity();
                BindingSource.ResetBindings(false);
            }
        }
        #endregion

        #region Post

        /// <summary>
        /// True only when both arrays have the same length and hold the same column objects in the
        /// same order; columns are compared by reference, not by name.
        /// </summary>
        private bool CompareColumns(DataColumn[] a, DataColumn[] b)
        {
            if (a.Length == b.Length)
            {
                for (int index = 0; index < a.Length; index++)
                    if (a[index] != b[index])
                        return false;
                return true;
            }
            return false;
        }


        /// <summary>
        /// Checks a column against a key array by reference. An empty key array yields false, so
        /// every column then counts as non-key.
        /// </summary>
        private bool IsPrimaryKey(DataColumn col, DataColumn[] pk)
        {
            foreach (DataColumn dc in pk)
                if (dc == col)
                    return true;
            return false;
        }
        
        /// <summary>
        /// Adds a row to the detail source. When a template row is given, every non-key value is
        /// copied into the new row by column name, leaving its key to come from the master. The new
        /// row becomes insertedRow, so PrepareBindingSource later fills its key instead of
        /// inserting again.
        /// </summary>
        private void InsertRow(DataRow row)
        {
            BindingSource.Insert();
            if (row != null)
                foreach (DataColumn dc in row.Table.Columns)
                    if (!IsPrimaryKey(dc,BindingSource.Table.PrimaryKey))
                        BindingSource.DataRowView[dc.ColumnName] = row[dc];
            insertedRow = BindingSource.Row;
            ApplyFieldsSecurity();
        }

        /// <summary>
        /// Posts the current detail row after linking it to the master row. In normal mode the
        /// master is posted first. If that leaves the detail source without a current row, a copy
        /// of the saved row is inserted so the detail values are still posted.
        /// </summary>
        private void DoPost()
        {
            if (BindingSource != null)
            {
                if (BindingSource.Count > 0)
                {
                    // In user-field mode a master not yet added is checked first: refused by its
                    // required fields, it left this row posted, and under Mono the child view no
                    // longer showed it (the next save added a second row with the same key).
                    SOLRITRABindingSource master = BindingSource.MasterBindingSource;
                    if (_enableUserFieldInserting && (master != null) && (master.Row != null) && (master.Row.RowState == DataRowState.Detached) && (master.CustomCheckRequired != null))
                        master.CustomCheckRequired(master, EventArgs.Empty);
                    DataRow saveRow = BindingSource.Row;
                    // The parent link is set only when every master key value is non-null.
                    if ((BindingSource.Row != null) && (BindingSource.MasterBindingSource != null) && (BindingSource.MasterBindingSource.Row != null))
                    {
                        if (VerifyMasterPrimaryKeyNotNull())
                        {
                            BindingSource.Row.SetParentRow(BindingSource.MasterBindingSource.Row);
                        }
                    }
                    if (!_enableUserFieldInserting)
                    {
                        if (BindingSource.MasterBindingSource != null)
                            BindingSource.MasterBindingSource.Post();
                        // saveRow was captured before the master post, so its values are still
                        // available for InsertRow to copy into the replacement row.
                        if (BindingSource.Row == null)
                            InsertRow(saveRow);
                    }
                    BindingSource.Post();
                }
            }
        }

        /// <summary>
        /// Returns false as soon as any master key column holds DBNull; a master table with no
        /// primary key yields true.
        /// </summary>
        private bool VerifyMasterPrimaryKeyNotNull()
        {
            foreach (DataColumn column in BindingSource.MasterBindingSource.Table.PrimaryKey)
                if (BindingSource.MasterBindingSource.Row[column] == DBNull.Value)
                    return false;
            return true;
        }

        #endregion


        public virtual void RefreshView()
        {
            AlignControls();
        }

        #region Controls Alignment

        /// <summary>
        /// Cache of the label made for each editor, so rebuilding the grid reuses labels instead of
        /// creating and hooking new ones each time.
        /// </summary>
        internal Dictionary<Control, Label> ControlLabels
        {
            get
            {
                if (_controlLabels == null)
                    _controlLabels = new Dictionary<Control, Label>();
                return _controlLabels;
            }
        }

        /// <summary>
        /// Rebuilds the grid from Items, giving each item a row with its label in column 0 and its
        /// editor in column 1. Security runs even while updates are suspended, so item flags stay
        /// current while layout waits for EndUpdate.
        /// </summary>
        internal void AlignControls()
        {
            ApplyFieldsSecurity();

            if (InUpdate())
                return;

            ControlsPanel.SuspendLayout();
            try
            {
                // Clearing removes the controls from the grid only; they and their labels stay
                // cached and are added back below.
                ControlsPanel.Controls.Clear();
                ControlsPanel.RowStyles.Clear();

                int rowIndex = 0;

                foreach (SOLRITRARecordViewItemBase item in Items)
                {
                    Control control = item.GetControl();
                    Label label = ControlLabels.ContainsKey(control) ? ControlLabels[control] : null;

                    if (label == null)
                    {
                        label = new Label();
                        label.Text = item.GetLabelCaption();
                        label.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                        label.TextAlign = ContentAlignment.TopRight;
                        label.AutoSize = true;
                        label.Visible = item.Visible;
                        ControlLabels.Add(control, label);
                        // Hooked once per control, when its label is created, so from then on the
                        // label follows the editor's visibility.
                        control.VisibleChanged += OnControlVisibleChanged;
                    }

                    // Editors that carry their own label hide it, because the grid's label column
                    // takes its place.
                    if (control is IRMSControl)
                        ((IRMSControl)control).Label.Visible = false;


                    ControlsPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                    ControlsPanel.Controls.Add(label);
                    ControlsPanel.Controls.Add(control);

                    // A ViewPosition stored on the column fixes the row index; rowIndex advances
                    // only for items placed in sequence.
                    bool CtlPosFound = false;
                    DataColumn col = (BindingSource != null && BindingSource.Table != null) ? BindingSource.Table.Columns[item.Name] : null;
                    if (col != null)
                    {
                        object p = DataProps.GetProps(col, ColProps.ViewPosition);
                        if (p != null)
                        {
                            int pos = Convert.ToInt32(p);
                            ControlsPanel.SetCellPosition(label, new TableLayoutPanelCellPosition(0, pos));
                            ControlsPanel.SetCellPosition(control, new TableLayoutPanelCellPosition(1, pos));
                            CtlPosFound = true;
                        }
                    }

                    if (!CtlPosFound)
                    {
                        ControlsPanel.SetCellPosition(label, new TableLayoutPanelCellPosition(0, rowIndex));
                        ControlsPanel.SetCellPosition(control, new TableLayoutPanelCellPosition(1, rowIndex++));
                    }

                    

                    // A nonzero MaxWidth fixes the editor's width; zero lets the editor stretch
                    // across the column by anchoring both sides.
                    if (item.MaxWidth != 0)
                        control.Width = item.MaxWidth;
                    else
                        control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    control.Visible = item.Visible;
                }
            }
            finally
            {
                ControlsPanel.ResumeLayout();
            }
        }

        /// <summary>
        /// Keeps a label's visibility equal to its editor's whenever the editor is shown or hidden
        /// outside AlignControls.
        /// </summary>
        private void OnControlVisibleChanged(object sender, EventArgs e)
        {
            if (ControlLabels.ContainsKey((Control)sender))
            {
                Label label = ControlLabels[(Control)sender];
                label.Visible = ((Control)sender).Visible;
            }   
        }


        #endregion

        private Dictionary<Control, Label> _controlLabels = null;




        /// <summary>
        /// For each item bound to a column of the source table, takes read-only and visibility from
        /// the column through SOLRITRAControls and assigns them only when they differ. Items whose
        /// name matches no column keep their settings.
        /// </summary>
        protected void ApplyFieldsSecurity()
        {
            if (BindingSource != null && BindingSource.Table != null)
            {
                foreach (SOLRITRARecordViewItemBase item in Items)
                {
                    DataColumn col = (BindingSource.Table != null) ? BindingSource.Table.Columns[item.Name] : null;
                    if (col != null)
                    {
                        bool rOnly = SOLRITRAControls.IsControlReadOnly(this.BindingSource,col);
                        bool visible = SOLRITRAControls.IsControlVisible(col);
                        if (item.ReadOnly != rOnly)
                            item.ReadOnly = rOnly;
                        if (item.Visible != visible)
                            item.Visible = visible;
                        // Enabled editors are made tab stops again; disabled ones are left as they
                        // are.
                        if ((item.GetControl() != null) && (item.GetControl().Enabled))
                            item.GetControl().TabStop = true;
                    }
                }
            }

        }

    }
}
