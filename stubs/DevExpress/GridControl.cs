// Stand-in for the DevExpress WinForms suite: only the members this project calls, built on standard Windows Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    /// <summary>Shows the data of <see cref="DataSource"/> through its <see cref="MainView"/>.</summary>
    public class GridControl : UserControl, ISupportInitialize
    {
        private readonly List<BaseView> _viewCollection = new List<BaseView>();
        private readonly GridControlNavigator _embeddedNavigator = new GridControlNavigator();
        private object _dataSource;
        private string _dataMember = "";
        private BaseView _mainView;
        private Control _surface;

        /// <summary>A DataTable, DataView, BindingSource or any other list source.</summary>
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                if (_mainView != null)
                    _mainView.OnDataSourceChanged();
            }
        }

        public string DataMember
        {
            get { return _dataMember; }
            set
            {
                _dataMember = value ?? "";
                if (_mainView != null)
                    _mainView.OnDataSourceChanged();
            }
        }

        public BaseView MainView
        {
            get { return _mainView; }
            set
            {
                if (_mainView == value)
                    return;
                if (_surface != null)
                {
                    _surface.DoubleClick -= Surface_DoubleClick;
                    _surface.MouseMove -= Surface_MouseMove;
                    _surface.MouseLeave -= Surface_MouseLeave;
                    Controls.Remove(_surface);
                }
                _mainView = value;
                _surface = null;
                if (value == null)
                    return;
                value.GridControl = this;
                _surface = value.Surface;
                if (_surface != null)
                {
                    _surface.Dock = DockStyle.Fill;
                    _surface.DoubleClick += Surface_DoubleClick;
                    _surface.MouseMove += Surface_MouseMove;
                    _surface.MouseLeave += Surface_MouseLeave;
                    Controls.Add(_surface);
                }
            }
        }

        public List<BaseView> ViewCollection
        {
            get { return _viewCollection; }
        }

        /// <summary>The view that has the keyboard focus: the main view.</summary>
        public BaseView KeyboardFocusView
        {
            // Always the main view in this stub, whereas in DevExpress it is the view that has the
            // keyboard focus, which can be a detail view of a master-detail grid.
            get { return _mainView; }
        }

        /// <summary>Asked for a tooltip as the mouse moves over the grid.</summary>
        public ToolTipController ToolTipController { get; set; }

        public GridControlNavigator EmbeddedNavigator
        {
            get { return _embeddedNavigator; }
        }

        private void Surface_DoubleClick(object sender, EventArgs e)
        {
            OnDoubleClick(e);
        }

        private void Surface_MouseMove(object sender, MouseEventArgs e)
        {
            if (ToolTipController != null)
                ToolTipController.ProcessMouseMove(this, _surface, e.Location);
        }

        private void Surface_MouseLeave(object sender, EventArgs e)
        {
            if (ToolTipController != null)
                ToolTipController.HideHint(_surface);
        }

        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, while DevExpress defers the control's
        /// initialization from BeginInit until EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>Record navigator of a grid control; the stand-in shows none.</summary>
    public class GridControlNavigator
    {
        public string Name { get; set; }
    }

    /// <summary>Names the grid cell a tooltip belongs to.</summary>
    public class GridToolTipInfo
    {
        private readonly GridView _view;
        private readonly CellToolTipInfo _cell;

        public GridToolTipInfo(GridView view, CellToolTipInfo cell)
        {
            _view = view;
            _cell = cell;
        }

        public override bool Equals(object obj)
        {
            GridToolTipInfo other = obj as GridToolTipInfo;
            return other != null && other._view == _view && Equals(other._cell, _cell);
        }

        public override int GetHashCode()
        {
            return _cell != null ? _cell.GetHashCode() : 0;
        }
    }

    public enum FormatConditionEnum
    {
        /// <summary>
        /// Equal is the only condition in this stub, so Matches tests equality alone, while
        /// DevExpress also has conditions such as NotEqual, Between, Greater, Less and Expression.
        /// </summary>
        Equal
    }

    /// <summary>Colours the cells of <see cref="Column"/> (or their whole rows) whose value matches.</summary>
    public class StyleFormatCondition
    {
        private readonly AppearanceObject _appearance = new AppearanceObject();

        public StyleFormatCondition(FormatConditionEnum condition, GridColumn column, object tag, object val1)
        {
            Condition = condition;
            Column = column;
            Tag = tag;
            Value1 = val1;
        }

        public AppearanceObject Appearance
        {
            get { return _appearance; }
        }

        public bool ApplyToRow { get; set; }

        internal FormatConditionEnum Condition { get; private set; }

        internal GridColumn Column { get; private set; }

        internal object Tag { get; private set; }

        internal object Value1 { get; private set; }

        internal bool Matches(object value)
        {
            return ValuesEqual(value, Value1);
        }

        /// <summary>Compares a field value with a given one, converting the given one to the field's type.</summary>
        internal static bool ValuesEqual(object value, object given)
        {
            if (value == null || value == DBNull.Value)
                return given == null || given == DBNull.Value;
            if (given == null)
                return false;
            if (Equals(value, given))
                return true;
            try
            {
                return Equals(value, Convert.ChangeType(given, value.GetType(), System.Globalization.CultureInfo.InvariantCulture));
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

namespace DevExpress.XtraGrid.Localization
{
    /// <summary>
    /// Texts of the grid's menus. The numbers are this stand-in's own; the three callers' ids
    /// (44, 47, 69) name the items that a master view hides from its column menu.
    /// </summary>
    public enum GridStringId
    {
        MenuColumnSortAscending = 40,
        MenuColumnSortDescending = 41,
        MenuColumnClearSorting = 42,
        MenuColumnGroup = 43,
        MenuColumnRemoveColumn = 44,
        MenuColumnUnGroup = 45,
        MenuColumnBestFit = 47,
        MenuColumnBestFitAllColumns = 69
    }

    /// <summary>Gives the grid its texts; a subclass set as <see cref="Active"/> may give others.</summary>
    public class GridLocalizer
    {
        private static GridLocalizer _active;

        public static GridLocalizer Active
        {
            get
            {
                if (_active == null)
                    _active = new GridLocalizer();
                return _active;
            }
            set { _active = value; }
        }

        /// <summary>
        /// The texts in this stub are Portuguese, whereas the default DevExpress localizer gives
        /// English texts.
        /// </summary>
        public virtual string GetLocalizedString(GridStringId id)
        {
            switch (id)
            {
                case GridStringId.MenuColumnSortAscending: return "Ordem crescente";
                case GridStringId.MenuColumnSortDescending: return "Ordem decrescente";
                case GridStringId.MenuColumnClearSorting: return "Remover ordenação";
                case GridStringId.MenuColumnGroup: return "Agrupar por esta coluna";
                case GridStringId.MenuColumnUnGroup: return "Desagrupar";
                case GridStringId.MenuColumnRemoveColumn: return "Ocultar esta coluna";
                case GridStringId.MenuColumnBestFit: return "Melhor ajuste";
                case GridStringId.MenuColumnBestFitAllColumns: return "Melhor ajuste (todas as colunas)";
                default: return id.ToString();
            }
        }
    }
}

namespace DevExpress.XtraGrid.Menu
{
    /// <summary>The column header menu of a grid view.</summary>
    public class GridViewMenu : DXPopupMenu
    {
        /// <summary>
        /// The menu offers only the sorting, grouping, hiding and best-fit items, while the
        /// DevExpress column menu also has items such as the column chooser and the filter editor.
        /// </summary>
        internal GridViewMenu(GridView view, GridColumn column)
        {
            Add(GridStringId.MenuColumnSortAscending, delegate { column.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending; });
            Add(GridStringId.MenuColumnSortDescending, delegate { column.SortOrder = DevExpress.Data.ColumnSortOrder.Descending; });
            if (column.SortOrder != DevExpress.Data.ColumnSortOrder.None)
                Add(GridStringId.MenuColumnClearSorting, delegate { column.SortOrder = DevExpress.Data.ColumnSortOrder.None; });
            if (view.OptionsCustomization.AllowGroup)
            {
                if (column.GroupIndex < 0)
                    Add(GridStringId.MenuColumnGroup, delegate { view.Group(column); });
                else
                    Add(GridStringId.MenuColumnUnGroup, delegate { column.UnGroup(); });
            }
            Add(GridStringId.MenuColumnRemoveColumn, delegate { column.Visible = false; });
            Add(GridStringId.MenuColumnBestFit, delegate { column.Width = column.GetBestWidth(); });
            Add(GridStringId.MenuColumnBestFitAllColumns, delegate
            {
                foreach (GridColumn visible in view.VisibleColumns)
                    visible.Width = visible.GetBestWidth();
            });
        }

        private void Add(GridStringId id, EventHandler click)
        {
            Items.Add(new DXMenuItem(GridLocalizer.Active.GetLocalizedString(id), click));
        }
    }
}
