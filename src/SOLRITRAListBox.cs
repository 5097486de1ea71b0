/*
 * A list box that keeps its own display list (Items) and a parallel value list (Values), and
 * rebuilds what the base ListBox shows whenever either list reports a change or IncludeDbNull is
 * toggled. At run time, RefreshListBinding turns the lists into a two-column DataTable (Display,
 * Id) and binds it as the DataSource. It then re-reads every data binding so the bound
 * SelectedValue matches the new rows. In design mode it only copies the item objects into the base
 * collection. Enabled and ReadOnly are combined, so the base control is enabled only when it is
 * enabled and not read-only.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CyroTro.Designers;
using System.ComponentModel;

namespace CyroTro.WinForms
{
    [Description("SOLRITRAListBox")]
    [Designer(typeof(CyroTro.Designers.SOLRITRAExtendedControlDesigner))]
	public class SOLRITRAListBox : ListBox, IRMSControl
    {
        #region Variaveis

        /// <summary>
        /// When true, the run-time table gets a leading row with empty text and a DBNull Id, so the
        /// bound value can be cleared.
        /// </summary>
        bool _includeDbNull;

        PropertyLabel _label = null;
        SOLRITRALinkedLabel _linkedLabel;
        /// <summary>
        /// Both flags hold the requested state; the effective base.Enabled is derived from them in
        /// SetEnabled.
        /// </summary>
        bool _readOnly = false;
        bool _enabled = true;

        /// <summary>
        /// Created lazily by the Items and Values getters, which also subscribe ListChanged, so use
        /// the properties rather than these fields. Values[n] is the Id paired with Items[n].
        /// </summary>
        SOLRITRAObjectList _items;
        SOLRITRAObjectList _values;
        #endregion

        #region Constructor

        public SOLRITRAListBox()
        {
            _linkedLabel = new SOLRITRALinkedLabel(this);
            this._label = new PropertyLabel(_linkedLabel);
            SOLRITRAControlHelper solritraControlHelper1 = new SOLRITRAControlHelper(this, string.Empty, null, null);
        }
        #endregion

        #region Properties

        [Browsable(true), Category("GARMEREL Sistemas")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PropertyLabel Label
        {
            get
            {
                return _label;
            }
        }
       
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataColumn MainColumn
        {
            get
            {
                // The bound column is resolved through the combo box's static helpers, so both
                // controls share one lookup rule.
                return SOLRITRAComboBox.GetDataColumn(this);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CyroTro.WinForms.SOLRITRABindingSource MainBindingSource
        {
            get
            {
                Binding binding = SOLRITRAComboBox.GetBinding(this);
                // Returns null when there is no binding or its data source is some other kind of
                // source.
                if (binding != null && binding.DataSource is SOLRITRABindingSource)
                    return (SOLRITRABindingSource)binding.DataSource;
                return null;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int DefaultWidth
        {
            get
            {
                int width = ControlUtils.GetListWidth(this, this.Items);
                // Floor of 100 pixels; for example, a measured width of 60 becomes 100.
                if (width < 100) width = 100;
                return width;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int DefaultHeight
        {
            get
            {
                // This uses this.Items, the custom list, with one extra row of slack. For example,
                // 5 items at ItemHeight 13 give 78, which is raised to 100; 10 items give 143.
                int height = (this.Items.Count + 1) * this.ItemHeight;
                if (height < 100) height = 100;
                return height;
            }
        }

        public void UpdateFromMetaData()
        {
            // Runs only when a bound column is found, and fills both Items and Values from that
            // column's schema.
            if (MainColumn != null)
                SOLRITRAObjectList.LoadListFromSchema(MainColumn, this.Items, this.Values);
        }

        [Category("GARMEREL Sistemas")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }

            set
            {
                // The field is set before SetEnabled reads it. ReadOnlyChanged fires on every
                // assignment, even when the value is unchanged.
                this._readOnly = value;
                SetEnabled();

                if (ReadOnlyChanged != null)
                    ReadOnlyChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler ReadOnlyChanged;
      

        [DefaultValue(true)]
        new public bool Enabled
        {
            // Returns the requested value, not base.Enabled, so this can read true while ReadOnly
            // keeps the control disabled.
            get { return _enabled; }
            set
            {
                _enabled = value;
                SetEnabled();
            }
        }

        private void SetEnabled()
        {
            // For example, Enabled true with ReadOnly true leaves the base disabled; it is enabled
            // only when Enabled is true and ReadOnly is false.
            base.Enabled = _enabled && !_readOnly;
        }

        [Editor("System.Windows.Forms.Design.ListControlStringCollectionEditor, System.Design, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        [Localizable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Data"),
        Description("Fornece uma lista de valores para o controle, deve ser usado como bind do SelectedValue.")]
        public new SOLRITRAObjectList Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new SOLRITRAObjectList();
                    _items.ListChanged += new EventHandler(ListChanged);
                }
                return _items;
            }
        }

        [Editor("System.Windows.Forms.Design.ListControlStringCollectionEditor, System.Design, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        [Category("Data"),
        Description("Fornece uma lista de valores para o controle, deve ser usado como bind do SelectedValue.")]
        [Localizable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SOLRITRAObjectList Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new SOLRITRAObjectList();
                    _values.ListChanged += new EventHandler(ListChanged);
                }
                return _values;
            }
        }

        [Browsable(true), Category("Data")]
        [Description("Inclui um item em branco na lista.")]
        [DefaultValue(false)]
        public bool IncludeDbNull
        {
            get { return _includeDbNull; }
            set
            {
                // A rebuild happens only on a real change, because each rebuild recreates the
                // whole table.
                if (_includeDbNull != value)
                {
                    _includeDbNull = value;
                    RefreshListBinding();
                }
            }
        }

        [Category("GARMEREL Sistemas")]
        [DefaultValue(true)]
        [Description("Atualizar propriedades de acordo com DataProps?")]
        public bool FormatFromMetaData
        {
            get { return _formatFromMetaData; }
            set { _formatFromMetaData = value; }
        }
        bool _formatFromMetaData = true;
        #endregion

        private void ListChanged(object sender, EventArgs e)
        {
            RefreshListBinding();
        }

        private void RefreshListBinding()
        {

            // In the designer, the item objects are copied as they are; Values and IncludeDbNull
            // are ignored.
            if (ControlUtils.DesignMode(this))
            {
                base.Items.Clear();
                for (int n = 0; n < this.Items.Count; n++)
                    base.Items.Add(this.Items[n]);
            }
            else
            {
                // DataSource is cleared first because WinForms does not allow base.Items to be
                // changed while a DataSource is set.
                this.DataSource = null;
                this.DisplayMember = "";
                this.ValueMember = "";
                if (Items.Count == 0)
                {
                    base.Items.Clear();
                }
                else
                {
                    DataTable table = new DataTable();
                    // Both columns are strings, so values are stored via ToString and the bound
                    // SelectedValue is matched as text.
                    table.Columns.Add(new DataColumn("Display", typeof(string)));
                    table.Columns.Add(new DataColumn("Id", typeof(string)));
                    if (_includeDbNull)
                    {
                        DataRow firstRow = table.NewRow();
                        firstRow[0] = "";
                        firstRow[1] = DBNull.Value;
                        table.Rows.Add(firstRow);
                    }

                    for (int n = 0; n < Items.Count; n++)
                    {
                        DataRow row = table.NewRow();
                        row[0] = Items[n] != null ? Items[n].ToString() : "";
                        // With no Values, the Id equals the display text. If Values is shorter
                        // than Items, the extra rows keep a DBNull Id; for example, Items {A,B,C}
                        // with Values {1,2} give Ids "1", "2" and DBNull.
                        if (Values.Count == 0)
                            row[1] = row[0];
                        else
                            if (Values.Count > n) row[1] = Values[n] != null ? Values[n].ToString() : "";
                        table.Rows.Add(row);
                    }

                    this.DisplayMember = "Display";
                    this.ValueMember = "Id";

                    // The members are set before DataSource so the new table binds to the right
                    // columns. The following ReadValue loop pushes each bound data value back into
                    // the control, restoring the selection the rebuild dropped.
                    this.DataSource = table;

                    // Atualiza Binding
                    for (int loop=0;loop<this.DataBindings.Count;loop++)
                        this.DataBindings[loop].ReadValue();
                }
            }
        }
    }
}
