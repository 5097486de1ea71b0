/*
 * Hosts a data-entry toolbar that drives a SOLRITRABindingSource. It offers record commands
 * (insert, edit, delete, save, cancel, refresh), navigation, a search bar, column setup,
 * CSV/XLS/PDF/XPS export and a plain-text printout of a grid. Button visibility is recomputed by
 * UpdateToolBar whenever an Allow* property or the bound source changes, while enabled state is
 * recomputed on every application idle pass once the control has loaded. Toolbar clicks,
 * context-menu clicks and form shortcut keys all funnel into the same ToolBar* command methods,
 * after CustomToolBarClick subscribers get a chance to handle the command. The control finds its
 * parent form to preview its key presses, and its height tracks whichever of the main toolbar,
 * custom toolbar and search bar are visible.
 */
#region Using directives
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CyroTro;
using CyroTro.Client;
using CyroTro.Report;
using CyroTro.WinForms.Properties;
using System.Drawing.Printing;
using Infragistics.Win.UltraWinGrid.DocumentExport;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using System.IO;
using System.Diagnostics;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using DevExpress.XtraGrid.Columns;
#endregion 
 
namespace CyroTro.WinForms
{
	#region SOLRITRAToolBar
	/// <summary>
	/// ToolBar form an explorer view page.
	/// </summary>
	public class SOLRITRAToolBar : UserControl
	{
		/// <summary>
		/// Lines of the text printout, filled by PrintDocument and read back one at a time by
		/// solritraPrint_PrintingLine: index 0 is the title, 2 the column headers, and 3 onward one
		/// line per grid row.
		/// </summary>
		private string[] report = null;
		private string[] header = null;
		/// <summary>
		/// Source the record commands act on; setting it through the BindingSource property moves
		/// the AfterRead subscription to the new source.
		/// </summary>
		private SOLRITRABindingSource _bindingSource = null;
		/// <summary>
		/// Optional separate source for navigation and search; while null, the
		/// NavigatorBindingSource getter falls back to _bindingSource.
		/// </summary>
		private SOLRITRABindingSource _navigatorBindingSource = null;
		private SOLRITRADataGridView _dataGridView = null;
        private DevExpress.XtraGrid.Views.Grid.GridView _devGridView = null;
        /// <summary>
        /// When true, the four navigation buttons take their enabled state from the CustomEnable*
        /// flags instead of the navigator's BOF/EOF.
        /// </summary>
        private bool _customNavigation = false;
		private bool _customEnableFirst = false;
		private bool _customEnablePrior = false;
		private bool _customEnableNext = false;
		private bool _customEnableLast = false;

		/// <summary>
		/// Combo box entry for the search field list; ToString returns the display name, so the
		/// combo shows, and when sorted orders, entries by it, while FieldName holds the column
		/// that is actually searched.
		/// </summary>
		private class FieldInfo
		{
			public string FieldName = "";
			public string DisplayName = "";

			public FieldInfo(string fieldName, string displayName)
			{
				FieldName = fieldName;
				DisplayName = displayName;
			}
			public override string ToString()
			{
				return DisplayName;
			}
		}

		/// <summary>
		/// Punctuation that BruteSearch strips from a row's text before comparing, except for any
		/// character the typed search text itself contains.
		/// </summary>
		private string[] _separadores = new string[] { ":", ".", ",", ";", "/", "-", "(", ")", "[", "]" };
		/// <summary>
		/// Text of the previous start-from-beginning search, used to skip the not-found warning
		/// when the user shortens the text.
		/// </summary>
		private string lastSearchValue = "";

		/// <summary>
		/// Enabled-state switches read by Application_Idle on every idle pass; ToolBarCancel sets
		/// enableInsertButton back to true.
		/// </summary>
		internal bool enableSaveButton = true;
		internal bool enableDeleteButton = true;
		internal bool enableInsertButton = true;
		internal bool enableNavigation = true;
		internal bool enableRefresh = true;

		/// <summary>
		/// Visibility switches read by UpdateToolBar; each public Allow* setter changes one and
		/// recomputes visibility at once.
		/// </summary>
		private bool _showSaveButton = false;
		private bool _allowInsert = true;
		private bool _allowEdit = true;
		private bool _allowDelete = true;
		private bool _allowPrint = true;
		private bool _allowRefresh = true;
		private bool _allowSQLView = false;
		private bool _allowNavigation = true;
		private bool _allowSearch = true;
		private bool _allowProcess = true;
		private bool _allowFilter = true;
		private bool _autoEdit = true;
		private bool _enableFilter = true;
		private bool _enableDetail = true;
		/// <summary>
		/// Levels compared by GetV: Full shows every mode-gated button, Navigation keeps the search
		/// bar and column buttons, and Compact shows none of them except column setup for a
		/// DevExpress view.
		/// </summary>
		public enum VMode
		{
			[Description("Completa")]
			Full,
			[Description("Navegação")]
			Navigation,
			[Description("Mínimo")]
			Compact
		}
		/// <summary>
		/// Starts at Full, the enum's zero value, matching its DefaultValue.
		/// </summary>
		private VMode _visibilityMode;

		public enum SearchModeType
		{
			Client,
			Server
		};
		/// <summary>
		/// In Client mode every change to the search text searches; in Server mode searching waits
		/// for Enter or the search button.
		/// </summary>
		private SearchModeType _searchMode = SearchModeType.Client;
		private bool _searchBarVisible = false;
		private bool _customToolBarVisible = false;
		private int _customToolBarSecurityId = 0;
		/// <summary>
		/// Maps a custom toolbar button to the permission id checked for it by
		/// ApplyCustomButtonsSecurity; Hashtable.Add throws if the same button is registered twice.
		/// </summary>
		private Hashtable _customButtonSecurity = new Hashtable();
		private bool _confirmRefresh = true;

		private Image _searchButtonImage = null;
		private bool _validateTypeOnKeyPress = false;

		/// <summary>
		/// Identifies a command to CustomToolBarClick handlers; buttons and menu items without
		/// their own member arrive as Other.
		/// </summary>
		public enum Button { Other, Insert, Edit, Delete, Save, Cancel, Refresh, First, Prior, Next, Last }
		/// <summary>
		/// A handler sets handled to true to stop the toolbar's own command from running.
		/// </summary>
		public delegate void ButtonClick(object sender, Button button, ref bool handled);
		public event ButtonClick CustomToolBarClick
		{
			add { _customToolBarClick += value; }
			remove { _customToolBarClick -= value; }
		}
		private ButtonClick _customToolBarClick;
		/// <summary>
		/// Occurs just before the Insert method is executed.
		/// </summary>
		public CancelEventHandler BeforeInsert;

		#region Component Designer Variables
		private System.ComponentModel.IContainer components;
		internal System.Windows.Forms.FlowLayoutPanel searchBar;
		private System.Windows.Forms.Label lblSearch;
		private System.Windows.Forms.ComboBox cbxSearch;
		private System.Windows.Forms.TextBox tbxSearch;
		private System.Windows.Forms.Button btnSearch;
		public System.Windows.Forms.ContextMenuStrip contextMenu;
		private System.Windows.Forms.ToolStripMenuItem itmInsert;
		private System.Windows.Forms.ToolStripMenuItem itmEdit;
		private System.Windows.Forms.ToolStripMenuItem itmDelete;
		private System.Windows.Forms.ToolStripMenuItem itmRefresh;
		private System.Windows.Forms.ToolStripMenuItem itmFirst;
		private System.Windows.Forms.ToolStripMenuItem itmPrior;
		private System.Windows.Forms.ToolStripMenuItem itmNext;
		private System.Windows.Forms.ToolStripMenuItem itmLast;
		private System.Windows.Forms.ToolStripSeparator itmSeparator1;
		private System.Windows.Forms.ToolStripSeparator itmSeparator2;
		private System.Windows.Forms.ToolStripMenuItem itmCaption;
		private System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.ToolBarButton btnInsert;
		private System.Windows.Forms.ToolBarButton btnEdit;
		private System.Windows.Forms.ToolBarButton btnDelete;
		private System.Windows.Forms.ToolBarButton btnSeparator1;
		private System.Windows.Forms.ToolBarButton btnRefresh;
		private System.Windows.Forms.ToolBarButton btnSeparator2;
		private System.Windows.Forms.ToolBarButton btnFirst;
		private System.Windows.Forms.ToolBarButton btnPrior;
		private System.Windows.Forms.ToolBarButton btnNext;
		private System.Windows.Forms.ToolBarButton btnLast;
		private System.Windows.Forms.ToolBarButton btnSeparator3;
		private System.Windows.Forms.ToolBarButton btnSearchBar;
		private System.Windows.Forms.ToolBarButton btnConfigColumns;
        private System.Windows.Forms.ToolBarButton btnSeparator4;
		internal System.Windows.Forms.ToolBarButton btnDetail;
		internal System.Windows.Forms.ToolBarButton btnProcess;
		private System.Windows.Forms.ToolBarButton btnSeparator5;
		internal System.Windows.Forms.ToolBarButton btnFilter;
		private System.Windows.Forms.ToolStripSeparator itmSeparator0;
		private System.Windows.Forms.ToolBarButton btnExportCsv;
		private System.Windows.Forms.ToolBarButton btnPrintDocument;
		private System.Windows.Forms.SaveFileDialog saveDlg;
		private System.Windows.Forms.ToolBarButton btnSeparator6;
		private System.Windows.Forms.ToolBarButton btnSQLView;
		internal System.Windows.Forms.ToolBarButton btnSave;
		private System.Windows.Forms.ToolBarButton btnSeparator7;
		private System.Windows.Forms.ToolStripMenuItem itmSave;
		private System.Windows.Forms.ToolStripSeparator itmSeparator3;
		internal System.Windows.Forms.ToolBarButton btnCancel;
		private System.Windows.Forms.ToolStripMenuItem itmCancel;
		internal System.Windows.Forms.ToolBarButton btnMashups;
		private System.Windows.Forms.ToolBar customToolBar;
		private ImageList imageList;
		private SOLRITRAPrintDocument solritraPrintDocument;
		private SOLRITRAPrint solritraPrint;
        #endregion

		#region Constructor
		public SOLRITRAToolBar()
		{
			InitializeComponent();

			this.Dock = DockStyle.Top;
			searchBar.Visible = false;
			customToolBar.Visible = false;
			// The dropdown buttons get empty menus here so CountVisibleItems and FormKeyDown can
			// always read their MenuItems, and each button stays hidden until its menu holds a
			// visible item.
			btnDetail.DropDownMenu = new ContextMenu();
			btnProcess.DropDownMenu = new ContextMenu();
			btnFilter.DropDownMenu = new ContextMenu();
			btnMashups.DropDownMenu = new ContextMenu();
        }
		#endregion

		#region Dispose
		/// <summary>
		/// Unhooks both idle subscriptions made in SOLRITRAToolBar_Load and, by clearing WiredForm,
		/// the form's KeyDown handler, so the disposed control stops receiving those events.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				SOLRITRAApplication.Idle -= new EventHandler(Application_Idle);
				System.Windows.Forms.Application.Idle -= new EventHandler(Application_Idle);
				WiredForm = null;
			}
			base.Dispose(disposing);
		}
		#endregion Dispose

		#region Component Designer generated code
		/// <summary>
		/// Designer layout: the order of toolBar.Buttons is the order UpdateSeparators walks, and
		/// the imageList keys set here are the ones SetupExportButton looks up by name.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAToolBar));
			this.searchBar = new System.Windows.Forms.FlowLayoutPanel();
			this.lblSearch = new System.Windows.Forms.Label();
			this.cbxSearch = new System.Windows.Forms.ComboBox();
			this.tbxSearch = new System.Windows.Forms.TextBox();
			this.btnSearch = new System.Windows.Forms.Button();
			this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.itmCaption = new System.Windows.Forms.ToolStripMenuItem();
			this.itmSeparator0 = new System.Windows.Forms.ToolStripSeparator();
			this.itmInsert = new System.Windows.Forms.ToolStripMenuItem();
			this.itmEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.itmDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.itmSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.itmSave = new System.Windows.Forms.ToolStripMenuItem();
			this.itmCancel = new System.Windows.Forms.ToolStripMenuItem();
			this.itmSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.itmRefresh = new System.Windows.Forms.ToolStripMenuItem();
			this.itmSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.itmFirst = new System.Windows.Forms.ToolStripMenuItem();
			this.itmPrior = new System.Windows.Forms.ToolStripMenuItem();
			this.itmNext = new System.Windows.Forms.ToolStripMenuItem();
			this.itmLast = new System.Windows.Forms.ToolStripMenuItem();
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.btnInsert = new System.Windows.Forms.ToolBarButton();
			this.btnEdit = new System.Windows.Forms.ToolBarButton();
			this.btnDelete = new System.Windows.Forms.ToolBarButton();
			this.btnSeparator1 = new System.Windows.Forms.ToolBarButton();
			this.btnSave = new System.Windows.Forms.ToolBarButton();
			this.btnCancel = new System.Windows.Forms.ToolBarButton();
			this.btnSeparator2 = new System.Windows.Forms.ToolBarButton();
			this.btnRefresh = new System.Windows.Forms.ToolBarButton();
			this.btnSeparator3 = new System.Windows.Forms.ToolBarButton();
			this.btnFirst = new System.Windows.Forms.ToolBarButton();
			this.btnPrior = new System.Windows.Forms.ToolBarButton();
			this.btnNext = new System.Windows.Forms.ToolBarButton();
			this.btnLast = new System.Windows.Forms.ToolBarButton();
			this.btnSeparator4 = new System.Windows.Forms.ToolBarButton();
			this.btnSearchBar = new System.Windows.Forms.ToolBarButton();
			this.btnConfigColumns = new System.Windows.Forms.ToolBarButton();
			this.btnSeparator5 = new System.Windows.Forms.ToolBarButton();
			this.btnExportCsv = new System.Windows.Forms.ToolBarButton();
			this.btnPrintDocument = new System.Windows.Forms.ToolBarButton();
			this.btnSQLView = new System.Windows.Forms.ToolBarButton();
			this.btnSeparator6 = new System.Windows.Forms.ToolBarButton();
			this.btnDetail = new System.Windows.Forms.ToolBarButton();
			this.btnProcess = new System.Windows.Forms.ToolBarButton();
			this.btnMashups = new System.Windows.Forms.ToolBarButton();
			this.btnSeparator7 = new System.Windows.Forms.ToolBarButton();
			this.btnFilter = new System.Windows.Forms.ToolBarButton();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.saveDlg = new System.Windows.Forms.SaveFileDialog();
			this.customToolBar = new System.Windows.Forms.ToolBar();
			this.solritraPrintDocument = new CyroTro.Report.SOLRITRAPrintDocument(this.components);
			this.solritraPrint = new CyroTro.Report.SOLRITRAPrint(this.components);
			this.searchBar.SuspendLayout();
			this.contextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// searchBar
			// 
			this.searchBar.Controls.Add(this.lblSearch);
			this.searchBar.Controls.Add(this.cbxSearch);
			this.searchBar.Controls.Add(this.tbxSearch);
			this.searchBar.Controls.Add(this.btnSearch);
			resources.ApplyResources(this.searchBar, "searchBar");
			this.searchBar.Name = "searchBar";
			this.searchBar.SizeChanged += new System.EventHandler(this.searchBar_SizeChanged);
			// 
			// lblSearch
			// 
			resources.ApplyResources(this.lblSearch, "lblSearch");
			this.lblSearch.Name = "lblSearch";
			// 
			// cbxSearch
			// 
			this.cbxSearch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxSearch.FormattingEnabled = true;
			resources.ApplyResources(this.cbxSearch, "cbxSearch");
			this.cbxSearch.Name = "cbxSearch";
			this.cbxSearch.SelectedIndexChanged += new System.EventHandler(this.cbxSearch_SelectedIndexChanged);
			// 
			// tbxSearch
			// 
			resources.ApplyResources(this.tbxSearch, "tbxSearch");
			this.tbxSearch.Name = "tbxSearch";
			this.tbxSearch.TextChanged += new System.EventHandler(this.tbxSearch_TextChanged);
			this.tbxSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxSearch_KeyPress);
			// 
			// btnSearch
			// 
			resources.ApplyResources(this.btnSearch, "btnSearch");
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// contextMenu
			// 
			this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itmCaption,
            this.itmSeparator0,
            this.itmInsert,
            this.itmEdit,
            this.itmDelete,
            this.itmSeparator1,
            this.itmSave,
            this.itmCancel,
            this.itmSeparator2,
            this.itmRefresh,
            this.itmSeparator3,
            this.itmFirst,
            this.itmPrior,
            this.itmNext,
            this.itmLast});
			this.contextMenu.Name = "contextMenu";
			resources.ApplyResources(this.contextMenu, "contextMenu");
			this.contextMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenu_ItemClicked);
			// 
			// itmCaption
			// 
			resources.ApplyResources(this.itmCaption, "itmCaption");
			this.itmCaption.Name = "itmCaption";
			this.itmCaption.Paint += new System.Windows.Forms.PaintEventHandler(this.itmCaption_Paint);
			// 
			// itmSeparator0
			// 
			this.itmSeparator0.Name = "itmSeparator0";
			resources.ApplyResources(this.itmSeparator0, "itmSeparator0");
			// 
			// itmInsert
			// 
			resources.ApplyResources(this.itmInsert, "itmInsert");
			this.itmInsert.Name = "itmInsert";
			// 
			// itmEdit
			// 
			resources.ApplyResources(this.itmEdit, "itmEdit");
			this.itmEdit.Name = "itmEdit";
			// 
			// itmDelete
			// 
			resources.ApplyResources(this.itmDelete, "itmDelete");
			this.itmDelete.Name = "itmDelete";
			// 
			// itmSeparator1
			// 
			this.itmSeparator1.Name = "itmSeparator1";
			resources.ApplyResources(this.itmSeparator1, "itmSeparator1");
			// 
			// itmSave
			// 
			this.itmSave.Name = "itmSave";
			resources.ApplyResources(this.itmSave, "itmSave");
			// 
			// itmCancel
			// 
			this.itmCancel.Name = "itmCancel";
			resources.ApplyResources(this.itmCancel, "itmCancel");
			// 
			// itmSeparator2
			// 
			this.itmSeparator2.Name = "itmSeparator2";
			resources.ApplyResources(this.itmSeparator2, "itmSeparator2");
			// 
			// itmRefresh
			// 
			resources.ApplyResources(this.itmRefresh, "itmRefresh");
			this.itmRefresh.Name = "itmRefresh";
			// 
			// itmSeparator3
			// 
			this.itmSeparator3.Name = "itmSeparator3";
			resources.ApplyResources(this.itmSeparator3, "itmSeparator3");
			// 
			// itmFirst
			// 
			resources.ApplyResources(this.itmFirst, "itmFirst");
			this.itmFirst.Name = "itmFirst";
			// 
			// itmPrior
			// 
			resources.ApplyResources(this.itmPrior, "itmPrior");
			this.itmPrior.Name = "itmPrior";
			// 
			// itmNext
			// 
			resources.ApplyResources(this.itmNext, "itmNext");
			this.itmNext.Name = "itmNext";
			// 
			// itmLast
			// 
			resources.ApplyResources(this.itmLast, "itmLast");
			this.itmLast.Name = "itmLast";
			// 
			// toolBar
			// 
			resources.ApplyResources(this.toolBar, "toolBar");
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.btnInsert,
            this.btnEdit,
            this.btnDelete,
            this.btnSeparator1,
            this.btnSave,
            this.btnCancel,
            this.btnSeparator2,
            this.btnRefresh,
            this.btnSeparator3,
            this.btnFirst,
            this.btnPrior,
            this.btnNext,
            this.btnLast,
            this.btnSeparator4,
            this.btnSearchBar,
            this.btnConfigColumns,
            this.btnSeparator5,
            this.btnExportCsv,
            this.btnPrintDocument,
            this.btnSQLView,
            this.btnSeparator6,
            this.btnDetail,
            this.btnProcess,
            this.btnMashups,
            this.btnSeparator7,
            this.btnFilter});
			this.toolBar.ImageList = this.imageList;
			this.toolBar.Name = "toolBar";
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			this.toolBar.SizeChanged += new System.EventHandler(this.toolBarComponents_SizeChanged);
			// 
			// btnInsert
			// 
			resources.ApplyResources(this.btnInsert, "btnInsert");
			this.btnInsert.Name = "btnInsert";
			// 
			// btnEdit
			// 
			resources.ApplyResources(this.btnEdit, "btnEdit");
			this.btnEdit.Name = "btnEdit";
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.Name = "btnDelete";
			// 
			// btnSeparator1
			// 
			this.btnSeparator1.Name = "btnSeparator1";
			this.btnSeparator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// btnSave
			// 
			resources.ApplyResources(this.btnSave, "btnSave");
			this.btnSave.Name = "btnSave";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			// 
			// btnSeparator2
			// 
			this.btnSeparator2.Name = "btnSeparator2";
			this.btnSeparator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// btnRefresh
			// 
			resources.ApplyResources(this.btnRefresh, "btnRefresh");
			this.btnRefresh.Name = "btnRefresh";
			// 
			// btnSeparator3
			// 
			this.btnSeparator3.Name = "btnSeparator3";
			this.btnSeparator3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// btnFirst
			// 
			resources.ApplyResources(this.btnFirst, "btnFirst");
			this.btnFirst.Name = "btnFirst";
			// 
			// btnPrior
			// 
			resources.ApplyResources(this.btnPrior, "btnPrior");
			this.btnPrior.Name = "btnPrior";
			// 
			// btnNext
			// 
			resources.ApplyResources(this.btnNext, "btnNext");
			this.btnNext.Name = "btnNext";
			// 
			// btnLast
			// 
			resources.ApplyResources(this.btnLast, "btnLast");
			this.btnLast.Name = "btnLast";
			// 
			// btnSeparator4
			// 
			this.btnSeparator4.Name = "btnSeparator4";
			this.btnSeparator4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// btnSearchBar
			// 
			resources.ApplyResources(this.btnSearchBar, "btnSearchBar");
			this.btnSearchBar.Name = "btnSearchBar";
			// 
			// btnConfigColumns
			// 
			resources.ApplyResources(this.btnConfigColumns, "btnConfigColumns");
			this.btnConfigColumns.Name = "btnConfigColumns";
			// 
			// btnSeparator5
			// 
			this.btnSeparator5.Name = "btnSeparator5";
			this.btnSeparator5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// btnExportCsv
			// 
			resources.ApplyResources(this.btnExportCsv, "btnExportCsv");
			this.btnExportCsv.Name = "btnExportCsv";
			// 
			// btnPrintDocument
			// 
			resources.ApplyResources(this.btnPrintDocument, "btnPrintDocument");
			this.btnPrintDocument.Name = "btnPrintDocument";
			// 
			// btnSQLView
			// 
			resources.ApplyResources(this.btnSQLView, "btnSQLView");
			this.btnSQLView.Name = "btnSQLView";
			// 
			// btnSeparator6
			// 
			this.btnSeparator6.Name = "btnSeparator6";
			this.btnSeparator6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// btnDetail
			// 
			resources.ApplyResources(this.btnDetail, "btnDetail");
			this.btnDetail.Name = "btnDetail";
			this.btnDetail.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			// 
			// btnProcess
			// 
			resources.ApplyResources(this.btnProcess, "btnProcess");
			this.btnProcess.Name = "btnProcess";
			this.btnProcess.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			// 
			// btnMashups
			// 
			this.btnMashups.Name = "btnMashups";
			this.btnMashups.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			resources.ApplyResources(this.btnMashups, "btnMashups");
			// 
			// btnSeparator7
			// 
			this.btnSeparator7.Name = "btnSeparator7";
			this.btnSeparator7.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// btnFilter
			// 
			resources.ApplyResources(this.btnFilter, "btnFilter");
			this.btnFilter.Name = "btnFilter";
			this.btnFilter.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "btnInsert.Image.png");
			this.imageList.Images.SetKeyName(1, "btnEdit.Image.png");
			this.imageList.Images.SetKeyName(2, "btnDelete.Image.png");
			this.imageList.Images.SetKeyName(3, "btnRefresh.Image.png");
			this.imageList.Images.SetKeyName(4, "btnFirst.Image.png");
			this.imageList.Images.SetKeyName(5, "btnPrior.Image.png");
			this.imageList.Images.SetKeyName(6, "btnNext.Image.png");
			this.imageList.Images.SetKeyName(7, "btnLast.Image.png");
			this.imageList.Images.SetKeyName(8, "btnSearchBar.Image.png");
			this.imageList.Images.SetKeyName(9, "btnConfigColumns.Image.png");
			this.imageList.Images.SetKeyName(10, "btnDetail.Image.png");
			this.imageList.Images.SetKeyName(11, "btnProcess.Image.gif");
			this.imageList.Images.SetKeyName(12, "btnFilter.Image.png");
			this.imageList.Images.SetKeyName(13, "btnExportCsv.Image.png");
			this.imageList.Images.SetKeyName(14, "btnConsSQL.png");
			this.imageList.Images.SetKeyName(15, "btnSave.png");
			this.imageList.Images.SetKeyName(16, "btnCancelar.png");
			this.imageList.Images.SetKeyName(17, "btnPrintDocument.png");
			this.imageList.Images.SetKeyName(18, "btnExport.gif");
			this.imageList.Images.SetKeyName(19, "btnPDF.gif");
			this.imageList.Images.SetKeyName(20, "btnXPS.gif");
			this.imageList.Images.SetKeyName(21, "document_edit.png");
			// 
			// saveDlg
			// 
			this.saveDlg.DefaultExt = "csv";
			resources.ApplyResources(this.saveDlg, "saveDlg");
			// 
			// customToolBar
			// 
			resources.ApplyResources(this.customToolBar, "customToolBar");
			this.customToolBar.Name = "customToolBar";
			this.customToolBar.SizeChanged += new System.EventHandler(this.toolBarComponents_SizeChanged);
			// 
			// solritraPrintDocument
			// 
			this.solritraPrintDocument.DocumentName = "visao";
			// 
			// solritraPrint
			// 
			this.solritraPrint.AllowMargins = true;
			this.solritraPrint.AllowOrientation = true;
			this.solritraPrint.AllowPaper = true;
			this.solritraPrint.Compress = false;
			this.solritraPrint.Font = new System.Drawing.Font("Courier New", 10F);
			this.solritraPrint.PageFooterLineCount = 0;
			this.solritraPrint.PortTextMode = "LPT1";
			this.solritraPrint.PrintFileName = null;
			this.solritraPrint.ReportSetup = null;
			this.solritraPrint.TextFileAddBreakPage = false;
			this.solritraPrint.TextMode = false;
			this.solritraPrint.PrintingLine += new CyroTro.Report.PrintingLineEventHandler(this.solritraPrint_PrintingLine);
			// 
			// SOLRITRAToolBar
			// 
			this.Controls.Add(this.customToolBar);
			this.Controls.Add(this.searchBar);
			this.Controls.Add(this.toolBar);
			resources.ApplyResources(this, "$this");
			this.Name = "SOLRITRAToolBar";
			this.Load += new System.EventHandler(this.SOLRITRAToolBar_Load);
			this.Resize += new System.EventHandler(this.toolBarComponents_SizeChanged);
			this.ParentChanged += new System.EventHandler(this.SOLRITRAToolBar_ParentChanged);
			this.searchBar.ResumeLayout(false);
			this.searchBar.PerformLayout();
			this.contextMenu.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#region Methods
        #region WireBindingSource
		/// <summary>
		/// Subscribes to the source's AfterRead so visibility, the print button and the automatic
		/// closing of an empty search bar follow each read.
		/// </summary>
		private void WireBindingSource()
		{
			if (_bindingSource != null)
				_bindingSource.AfterRead += new EventHandler(BindingSource_AfterRead);
		}
        #endregion
        #region UnWireBindingSource
		/// <summary>
		/// Must run before _bindingSource is replaced, or the old source would keep calling this
		/// toolbar after each read.
		/// </summary>
		private void UnWireBindingSource()
		{
			if (_bindingSource != null)
				_bindingSource.AfterRead -= new EventHandler(BindingSource_AfterRead);
		}
        #endregion
        #region BindingSource_AfterRead
		private void BindingSource_AfterRead(object sender, EventArgs e)
		{
			UpdateToolBar();
		}
        #endregion
        /// <summary>
        /// Função para verificar a visibilidade baseada na Propriedade de Coluna do ABSTRACTSERVER.
        /// </summary>
        private bool IsColumnVisible(System.Data.DataColumn col)
        {
            // A column is offered for search only when its mapping is not Hidden, its FindVisible,
            // FormVisible, FormInsert and FormEdit metadata are all true, and it does not hold a
            // byte array; any one failing rules it out.
            return 
                col.ColumnMapping != MappingType.Hidden &&
                (bool)DataProps.GetProps(col, ColProps.FindVisible) &&
                (bool)DataProps.GetProps(col, ColProps.FormVisible) &&
                (bool)DataProps.GetProps(col, ColProps.FormInsert) &&
                (bool)DataProps.GetProps(col, ColProps.FormEdit) &&
                col.DataType != typeof(Byte[]);
        }
        #region InitializeSearchBar
		/// <summary>
		/// Rebuilds the search field list from the navigator's table. The selected field is
		/// captured first and restored in finally, because clearing and refilling the items resets
		/// the selection to the first entry. With no table nothing changes.
		/// </summary>
		public void InitializeSearchBar()
		{
			if (NavigatorBindingSource.Table != null)
			{
				string fieldName = SearchField;
				try
				{
					cbxSearch.Items.Clear();
					string DisplayName;
					foreach (DataColumn col in NavigatorBindingSource.Table.Columns)
                        if (IsColumnVisible(col))
						{
                            // The column's metadata caption, as the grid's header; else its own
                            // caption, else its name.
                            DisplayName = Convert.ToString(DataProps.GetProps(col, ColProps.Caption));
                            if (String.IsNullOrEmpty(DisplayName))
                                DisplayName = String.IsNullOrEmpty(col.Caption) ? col.ColumnName : col.Caption;
							cbxSearch.Items.Add(new FieldInfo(col.ColumnName, DisplayName));
						}
					// Sorting applies to the items already added, ordering them by
					// FieldInfo.ToString, the display name.
					cbxSearch.Sorted = true;
					// Selecting an item raises cbxSearch_SelectedIndexChanged, which clears the
					// search text.
					if (cbxSearch.Items.Count > 0)
						cbxSearch.SelectedIndex = 0;
				}
				finally
				{
					// If the saved field is no longer listed, the SearchField setter keeps the
					// first entry selected.
					if (!String.IsNullOrEmpty(fieldName))
						SearchField = fieldName;
				}
			}
		}
        #endregion
        #region Application_Idle
		/// <summary>
		/// Verifiy an application status to update toolBar
		/// </summary>
		private void Application_Idle(object sender, EventArgs e)
		{
			// Runs on every idle pass from both the WinForms and SOLRITRAApplication idle events;
			// with no source bound, every toolbar button is disabled and nothing else is
			// recomputed.
			if (_bindingSource == null)
			{
				foreach (ToolBarButton tBarButton in toolBar.Buttons)
					tBarButton.Enabled = false;
				return;
			}

			// A current row counts only when the source has rows and that row is attached to its
			// table (not Detached).
			bool hasRow = (BindingSource.Count > 0) && (BindingSource.Row != null) && (BindingSource.Row.RowState != DataRowState.Detached);

			bool bDelete = hasRow && enableDeleteButton;
			bool bInsert = enableInsertButton;

			bool bRefresh = (BindingSource.Count > 0);

			SOLRITRABindingSource bs;

			// Verifica se pode excluir
			if (BindingSource.DataSource is SOLRITRABindingSource)
			{
				// When this source is bound through another SOLRITRABindingSource, an existing
				// (neither Added nor Detached) row in that outer source whose AllowEdit is false
				// blocks both insert and delete here.
				bs = (SOLRITRABindingSource)BindingSource.DataSource;
				if ((bs.Row != null) && (bs.Row.RowState != DataRowState.Added) && (bs.Row.RowState != DataRowState.Detached))
				{
					if (!bs.AllowEdit)
					{
						bDelete = false;
						bInsert = false;
					}
				}
			}

			btnInsert.Enabled = bInsert;
			btnEdit.Enabled = bRefresh;
			btnDelete.Enabled = bDelete;
			// Refresh needs a CustomRead on the source to call, besides the enableRefresh switch.
			btnRefresh.Enabled = (enableRefresh && (BindingSource.CustomRead != null));
			// Example: without custom navigation, a navigator on its first record (BOF) disables
			// First and Prior, while Next and Last stay enabled unless EOF is also true.
			btnFirst.Enabled = (CustomNavigation) ? CustomEnableFirst : ((!NavigatorBindingSource.BOF) && enableNavigation);
			btnPrior.Enabled = (CustomNavigation) ? CustomEnablePrior : ((!NavigatorBindingSource.BOF) && enableNavigation);
			btnNext.Enabled = (CustomNavigation) ? CustomEnableNext : ((!NavigatorBindingSource.EOF) && enableNavigation);
			btnLast.Enabled = (CustomNavigation) ? CustomEnableLast : ((!NavigatorBindingSource.EOF) && enableNavigation);
			// The search bar button needs at least two records in a multi-record navigator.
			btnSearchBar.Enabled = (NavigatorBindingSource.Count > 1) && (NavigatorBindingSource.MultiRecords);
			btnSearch.Enabled = (tbxSearch.Text != "");
			btnExportCsv.Enabled = (_bindingSource.Count > 0);
			btnSave.Enabled = enableSaveButton;
			btnCancel.Enabled = enableSaveButton;
			// Detail is blocked for a row still being added; process is blocked for an added or
			// detached row but stays available when there is no current row at all.
			btnDetail.Enabled = _enableDetail && (hasRow != false) && (!(BindingSource.Row.RowState == DataRowState.Added));
			btnProcess.Enabled = ((BindingSource.Row == null) || ((BindingSource.Row.RowState != DataRowState.Added) && (BindingSource.Row.RowState != DataRowState.Detached)));
			btnFilter.Enabled = _enableFilter;
			btnPrintDocument.Enabled = (_bindingSource.Count > 0);

			// Dropdown button visibility, separators and the context menu are refreshed on each
			// idle pass, so menu items added later or EnableDetail/EnableFilter changes show up
			// without a call to UpdateToolBar.
			UpdateToolbarButtonsVisibility();
			UpdateSeparators();
			UpdateContextItems();

			// Position is zero-based, so position 0 of 10 records reads " 1/10".
			if (btnSearchBar.Visible)
				btnSearchBar.Text = String.Format(" {0}/{1}", NavigatorBindingSource.Position + 1, NavigatorBindingSource.Count);
		}
		#endregion Application_Idle

		#region Properties
		#region BindingSource
		[Category("GARMEREL Sistemas")]
		public SOLRITRABindingSource BindingSource
		{
			get { return _bindingSource; }
			// Unwires the old source before replacing it, then recomputes visibility for the new
			// one; null is accepted, and the idle pass then disables every button.
			set
			{
				UnWireBindingSource();
				_bindingSource = value;
				WireBindingSource();
				UpdateToolBar();
			}
		}
		#endregion
		#region NavigatorBindingSource
		public SOLRITRABindingSource NavigatorBindingSource
		{
			// Once read while no navigator is set, the field keeps _bindingSource, so a later
			// change of BindingSource does not move the navigator until NavigatorBindingSource is
			// set again.
			get
			{
				if (_navigatorBindingSource != null)
					return _navigatorBindingSource;
				else
					return _navigatorBindingSource = _bindingSource;
			}
			set
			{
				// Turning AllowNavigation on already runs UpdateToolBar; the search field list is
				// then rebuilt from the new navigator's table.
				_navigatorBindingSource = value;
				AllowNavigation = true;
				UpdateToolBar();
				InitializeSearchBar();
			}
		}
		#endregion
		#region DataGridView
		public SOLRITRADataGridView DataGridView
		{
			get { return _dataGridView; }
			set
			{
				// Assigning a grid turns the export button into a dropdown menu through
				// SetupExportButton; assigning null leaves the button as it is.
				_dataGridView = value;
				SetupExportButton();
			}
		}
		#endregion
		#region DevGridView
		[DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DevExpress.XtraGrid.Views.Grid.GridView DevGridView
		{
			get { return _devGridView; }
			set
			{
				_devGridView = value;
				SetupExportButton();
			}
		}
		#endregion
		#region CustomNavigation
		/// <summary>
		/// Define se a navegação será customizada ou não
		/// </summary>
        public bool CustomNavigation
		{
			get { return _customNavigation; }
			set { _customNavigation = value; }
		}
		#endregion
		#region CustomEnableFirst
		public bool CustomEnableFirst
		{
			get { return _customEnableFirst; }
			set { _customEnableFirst = value; }
		}
		#endregion
		#region CustomEnablePrior
		public bool CustomEnablePrior
		{
			get { return _customEnablePrior; }
			set { _customEnablePrior = value; }
		}
		#endregion
		#region CustomEnableNext
		public bool CustomEnableNext
		{
			get { return _customEnableNext; }
			set { _customEnableNext = value; }
		}
		#endregion
		#region CustomEnableLast
		public bool CustomEnableLast
		{
			get { return _customEnableLast; }
			set { _customEnableLast = value; }
		}
		#endregion
		
		#endregion Properties

		#region ToolBar Command Methods
        #region ToogleSearchBar()
		/// <summary>
		/// Show or hide the search bar
		/// </summary>
		private void ToogleSearchBar()
		{
			SearchBarVisible = !SearchBarVisible;
		}
        #endregion
        #region ConfigureColumns()
		/// <summary>
		/// Method to configure the columns of a DataGridView
		/// </summary>
		private void ConfigureColumns()
		{
			// The search list is rebuilt after column setup. A DataGridView whose ConfigureColumns
			// returns false leaves the list as it is and falls through to the DevExpress view, if
			// one is also set.
			if ((_dataGridView != null) && _dataGridView.ConfigureColumns())
			{
				InitializeSearchBar();
			}
			else if (_devGridView != null)
            {
                SOLRITRAMasterViewProps.ConfigureColumns(_devGridView);
				InitializeSearchBar();
            }
		}
        #endregion
		#region ExportToCsv()
		/// <summary>
		/// The grid's visible columns in display order. Mono's column collection ignores the state
		/// filters (GetColumnCount/GetFirstColumn/GetNextColumn find no visible column).
		/// </summary>
		private System.Collections.Generic.List<DataGridViewColumn> GetVisibleColumns()
		{
			// Empty when no DataGridView is set; otherwise the visible columns sorted by
			// DisplayIndex, so columns shown as C, A, B come back as C, A, B whatever their
			// collection order.
			System.Collections.Generic.List<DataGridViewColumn> visibleColumns = new System.Collections.Generic.List<DataGridViewColumn>();
			if (_dataGridView != null)
				foreach (DataGridViewColumn visibleColumn in _dataGridView.Columns)
					if (visibleColumn.Visible)
						visibleColumns.Add(visibleColumn);
			visibleColumns.Sort(delegate(DataGridViewColumn a, DataGridViewColumn b) { return a.DisplayIndex.CompareTo(b.DisplayIndex); });
			return visibleColumns;
		}
		/// <summary>
		/// Method to export to a CSV file
		/// </summary>
		private void ExportToCsv()
		{
			// With a DataGridView, at least two visible columns are needed; with a DevExpress
			// view, at least one. Otherwise a warning is shown and no dialog opens.
			bool allowExportRecords = false;
			System.Collections.Generic.List<DataGridViewColumn> visibleColumns = GetVisibleColumns();

			if (_dataGridView != null)
				allowExportRecords = visibleColumns.Count > 1;
			else if (_devGridView != null)
				allowExportRecords = DevGridView.VisibleColumns.Count > 0;

			if (!allowExportRecords)
			{
				MessageBox.Show(Resources.SLibNaoHaDadosASeremExportados, Resources.SLibExportacao, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			string ext = "CSV";
			saveDlg.Title = Resources.SLibExportarPara + ext.ToUpper();
			saveDlg.DefaultExt = ext;
			saveDlg.Filter = String.Format("{0} (Documento {0}) (*.{1})|*.{1}|Todos os arquivos (*.*)|*.*", ext.ToUpper(), ext);
			saveDlg.FileName = "";
			if (saveDlg.ShowDialog() == DialogResult.OK)
			{
				// Only bound columns are exported, named by DataPropertyName or FieldName in
				// display order; the rows come from the whole table of _bindingSource and are
				// written by SOLRITRAExportToCSV.
				System.Collections.Generic.List<string> columnNameList = new System.Collections.Generic.List<string>();
				if (_dataGridView != null)
				{
					foreach (DataGridViewColumn column in visibleColumns)
					{
							if (column.Visible && !String.IsNullOrEmpty(column.DataPropertyName))
								columnNameList.Add(column.DataPropertyName);
					}
				}
				else if (_devGridView != null)
				{
					foreach (GridColumn col in _devGridView.VisibleColumns)
					{
						if (col.Visible && !String.IsNullOrEmpty(col.FieldName))
							columnNameList.Add(col.FieldName);
					} 
				}

				SOLRITRAExportToCSV.Execute(_bindingSource.Table, columnNameList.ToArray(), saveDlg.FileName);
				// The offer to open the result appears only if the file exists after the export;
				// Process.Start opens it with the program associated with its extension.
				if (File.Exists(saveDlg.FileName))
				{
					if (MessageBox.Show(Resources.SLibOpenCsv, Resources.SLibInformacao, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
						System.Diagnostics.Process.Start(saveDlg.FileName);
				}
			}
		}
        #endregion
		#region PrintDocument()
		private void PrintDocument()
		{
			// The printout needs at least one visible column whose NullValue text is not a bitmap
			// or a boolean; a grid with only image and check-box columns gets a warning instead.
			bool allowPrintDocument = false;
			System.Collections.Generic.List<DataGridViewColumn> visibleColumns = GetVisibleColumns();
			
			DataGridViewColumn column = visibleColumns.Count > 0 ? visibleColumns[0] : null;
			for (int j = 0; j < visibleColumns.Count; j++)
			{
				if ((column.DefaultCellStyle.NullValue.ToString() != "System.Drawing.Bitmap")
				     && (column.DefaultCellStyle.NullValue.ToString() != "False")
				     && (column.DefaultCellStyle.NullValue.ToString() != "True"))
				{
					allowPrintDocument = true;
				}
				
				column = (j + 1 < visibleColumns.Count) ? visibleColumns[j + 1] : null;
			}
			
			if (!allowPrintDocument)
			{
				MessageBox.Show(Resources.SLibNaoHaDadosASeremImpressos, Resources.SLibRelatorioSimplificado, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			
			// Width in pixels of one space in the grid's font. Dividing a cell's pixel width by it
			// gives the column width in characters; for example, a 120-pixel cell with a 6-pixel
			// space gives 20 characters.
			int linLenght = TextRenderer.MeasureText(" ", DataGridView.Font).Width;

			// Room for the title and header lines plus one line per grid row, with rows starting
			// at index 3.
			report = new string[DataGridView.RowCount + 3];
			// The title uses the wired parent form's text and the current date and time, so a
			// wired form is needed here.
			report[0] = String.Format(Resources.SLibRelatorioSimplificado01, this._wiredForm.Text, System.DateTime.Now.ToString("dd/MM/yyyy HH:mm"));
			
			for (int i = 0; i < DataGridView.RowCount; i++)
			{
				column = null;
				for (int j = 0; j < visibleColumns.Count; j++)
				{
					if (column == null)
						column = visibleColumns[0];
					else
						column = visibleColumns[j];
					
					if (column != null)
					{
						DataGridViewCell cell = DataGridView.Rows[i].Cells[column.Index];
						if ( (cell.Visible)
						    && (cell.Value.GetType() != typeof(Boolean))
						    && (cell.EditedFormattedValue.GetType() != typeof(System.Drawing.Image))
						    && (cell.EditedFormattedValue.GetType() != typeof(System.Drawing.Bitmap)) )
						{
							string cellValue = "";
							string headerValue = "";
							// Header text is built only while reading the first row, using that
							// row's cell widths.
							if (i == 0)
							{
								string headerText = _dataGridView.Columns[cell.ColumnIndex].HeaderText;
								// A header shorter than the column is padded to the column width:
								// on the left when the cell's formatted value is a different
								// object from its raw value, so it lines up with right-aligned
								// values, otherwise on the right. A longer header is cut to the
								// width.
								if ((cell.Size.Width / linLenght) > headerText.Length)
								{
									headerValue = headerText;
									if (cell.FormattedValue != cell.Value)
										headerValue = headerValue.PadLeft(Convert.ToInt32(cell.Size.Width / linLenght), ' ');
									else
										headerValue = headerValue.PadRight(Convert.ToInt32(cell.Size.Width / linLenght), ' ');
								}
								else
								{
									headerValue = headerText.Substring(0, (cell.Size.Width / linLenght));
								}
								report[2] = report[2] + headerValue + " ";
							}
							
							// Values follow the same rule. For example, width 20 and a decimal
							// formatted as "1,234.00" become 12 spaces then the text, while a
							// value that is the same object as its raw value is padded on the
							// right. Text as long as the width or longer is cut to it, and each
							// cell is followed by one space.
							if ((cell.Size.Width / linLenght) > cell.FormattedValue.ToString().Length)
							{
								cellValue = cell.FormattedValue.ToString();
								if (cell.FormattedValue != cell.Value)
									cellValue = cellValue.PadLeft(Convert.ToInt32(cell.Size.Width / linLenght), ' ');
								cellValue = cellValue.PadRight(Convert.ToInt32(cell.Size.Width / linLenght), ' ');
							}
							else
							{
								cellValue = cell.FormattedValue.ToString().Substring(0, (cell.Size.Width / linLenght));
							}
							
							report[i+3] = report[i+3] + cellValue + " ";
						}
					}
				}
			}

			// A header line longer than 100 characters switches the printout to landscape,
			// otherwise portrait.
			if (report[2].Length > 100)
				solritraPrint.ReportSetup = "RETRATO=False;PAISAGEM=True";
			else
				solritraPrint.ReportSetup = "RETRATO=True;PAISAGEM=False";
			
			solritraPrint.Execute();
		}
		private void solritraPrint_PrintingLine(object sender, PrintingLineEventArgs e)
		{
			if (e.CurrentLineIndex <= 2)
			{
				e.Font = new System.Drawing.Font("Courier New", 8F, FontStyle.Bold);
			}
			else
			{
				e.Font = new System.Drawing.Font("Courier New", 8F, FontStyle.Regular);
			}

            e.EndPrint = (e.CurrentLineIndex - _dataGridView.RowCount) >= 2;

			solritraPrint.PrintLine(report[e.CurrentLineIndex], e);
		}
        #endregion
		#region SQLView()
		private void SQLView()
		{
			// Shows the SQL view for the binding source's current row.
			SOLRITRAFormConsSQLView.Execute(_bindingSource.Row);
		}
        #endregion
        #region toolBar_ButtonClick
		private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// Resets the context and validates the form before any command, so a value still being
			// typed in the focused control is validated before the command reads or saves the
			// record.
			SOLRITRAContextManager.Reset();

            // Validate current form
            FindForm().Validate();

            // A CustomToolBarClick handler that sets handled to true stops the built-in command;
            // buttons without an enum member reach it as Button.Other.
            if (_customToolBarClick != null)
            {
				bool handled = false;
				_customToolBarClick(sender, GetButtonEnum(e.Button), ref handled);
				if (handled) return;
			}
			if (e.Button == btnInsert)      ToolBarInsert();
			if (e.Button == btnEdit)        ToolBarEdit();
			if (e.Button == btnDelete)      ToolBarDelete();
			if (e.Button == btnSave)        ToolBarSave();
			if (e.Button == btnCancel)      ToolBarCancel();
			if (e.Button == btnRefresh)     ToolBarRefresh();
			if (e.Button == btnFirst)       ToolBarFist();
			if (e.Button == btnPrior)       ToolBarPrior();
			if (e.Button == btnNext)        ToolBarNext();
			if (e.Button == btnLast)        ToolBarLast();
			if (e.Button == btnSearchBar)   ToogleSearchBar();
			if (e.Button == btnConfigColumns) ConfigureColumns();
			// Once SetupExportButton has given the export button a dropdown, clicking the button
			// itself does nothing and the menu items export instead.
			if ((e.Button == btnExportCsv) && (btnExportCsv.DropDownMenu == null)) ExportToCsv();
			if (e.Button == btnSQLView) SQLView();
			if (e.Button == btnPrintDocument) PrintDocument();
		}

		/// <summary>
		/// Maps a toolbar button to its enum member; Other covers search bar, column setup, export,
		/// print, SQL view, detail, process, mashups, filter and any other button.
		/// </summary>
		private Button GetButtonEnum(ToolBarButton toolBarButton)
		{
			if (toolBarButton == btnInsert)   return Button.Insert;
			if (toolBarButton == btnEdit)     return Button.Edit;
			if (toolBarButton == btnDelete)   return Button.Delete;
			if (toolBarButton == btnRefresh)  return Button.Refresh;
			if (toolBarButton == btnFirst)    return Button.First;
			if (toolBarButton == btnPrior)    return Button.Prior;
			if (toolBarButton == btnNext)     return Button.Next;
			if (toolBarButton == btnLast)     return Button.Last;
			if (toolBarButton == btnSave)     return Button.Save;
			if (toolBarButton == btnCancel)   return Button.Cancel;
			return Button.Other;
		}
		/// <summary>
		/// Context menu counterpart, keyed on the itm* items.
		/// </summary>
		private Button GetButtonEnum(ToolStripItem menuItem)
		{
			if (menuItem == itmInsert)   return Button.Insert;
			if (menuItem == itmEdit)     return Button.Edit;
			if (menuItem == itmDelete)   return Button.Delete;
			if (menuItem == itmRefresh)  return Button.Refresh;
			if (menuItem == itmFirst)    return Button.First;
			if (menuItem == itmPrior)    return Button.Prior;
			if (menuItem == itmNext)     return Button.Next;
			if (menuItem == itmLast)     return Button.Last;
			if (menuItem == itmSave)     return Button.Save;
			if (menuItem == itmCancel)   return Button.Cancel;
            return Button.Other;
		}
        #endregion
        #region ToolBarInsert()
		/// <summary>
		/// Method to start the inserting mode pressing the toolBar button
		/// </summary>
		private void ToolBarInsert()
		{
			// BeforeInsert subscribers can cancel the insert by setting Cancel.
			if (BeforeInsert != null)
			{
				CancelEventArgs ea = new CancelEventArgs(false);
				BeforeInsert(this, ea);
				if (ea.Cancel) return;
			}

            // With ConfirmRefresh on, the current record is first saved or its edit cancelled.
            // ConfirmChanges returns true (save) when there is nothing to confirm or the user
            // answers yes, and false (cancel the edit) on no.
            if (_confirmRefresh)
            {
				if (ConfirmChanges())
					_bindingSource.Save();
				else
					_bindingSource.CancelEdit();
			}
			
			_bindingSource.Insert();
		}
		#endregion ToolBarInsert
        #region ToolBarEdit()
		/// <summary>
		/// MEthod to start the Editing mode pressing the toolBar button
		/// </summary>
		private void ToolBarEdit()
		{
			_bindingSource.Edit();
		}
		#endregion
        #region ToolBarDelete()
		/// <summary>
		/// Method to Delete a record of a table pressing the toolBar button
		/// </summary>
		private void ToolBarDelete()
		{
			// The wait cursor is restored in finally even when Delete throws.
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				_bindingSource.Delete();
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
		#endregion ToolBarDelete
        #region ToolBarSave()
		/// <summary>
		/// Method to save to a table pressing the toolBar button
		/// </summary>
		private void ToolBarSave()
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				_bindingSource.Save();
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
		#endregion ToolBarSave
        #region ToolBarCancel()
		/// <summary>
		/// Method to cancel the current edit mode pressing the toolBar button
		/// </summary>
		private void ToolBarCancel()
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// When the user agrees, or there are no changes, the insert switch is re-enabled
				// and the source is re-read, which drops unsaved changes.
				if (CancelPermited())
				{
					enableInsertButton = true;
					_bindingSource.Read();
				}
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
		#endregion ToolBarCancel	
        #region ToolBarRefresh()
		/// <summary>
		/// Method to refresh a record(s) of a table pressing the toolBar button
		/// </summary>
		private void ToolBarRefresh()
		{
			// Re-reads only when there are no pending changes, ConfirmRefresh is off, or the user
			// agrees to lose them.
			if (ConfirmLooseChanges())
				_bindingSource.Read();
		}
		#endregion ToolBarRefresh	
        #region ToolBarFist()
		/// <summary>
		/// Method, when pressing toolBar button, to starts navigating to firts record of a table.
		/// </summary>
		private void ToolBarFist()
		{
			// Every navigation command first saves or cancels the current edit; with
			// ConfirmRefresh off, ConfirmChanges returns true, so Save is called without asking
			// before moving.
			if (ConfirmChanges())
				_bindingSource.Save();
			else
				_bindingSource.CancelEdit();
			// Moves the navigator, which may be a different source from the one just saved.
			NavigatorBindingSource.First();
		}
		#endregion ToolBarFist
        #region ToolBarPrior()
		/// <summary>
		/// Method, when pressing toolBar button, to starts navigating to prior record of a table.
		/// </summary>
		private void ToolBarPrior()
		{
			if (ConfirmChanges())
				_bindingSource.Save();
			else
				_bindingSource.CancelEdit();
			NavigatorBindingSource.Prior();
		}
		#endregion ToolBarPrior
        #region ToolBarNext()
		private void ToolBarNext()
		{
			if (ConfirmChanges())
				_bindingSource.Save();
			else
				_bindingSource.CancelEdit();
			NavigatorBindingSource.Next();
		}
		#endregion ToolBarNext
        #region ToolBarLast()
		/// <summary>
		/// Method, when pressing toolBar button, to starts navigating to last record of a table.
		/// </summary>
		private void ToolBarLast()
		{
			if (ConfirmChanges())
				_bindingSource.Save();
			else
				_bindingSource.CancelEdit();
			NavigatorBindingSource.Last();
		}
		#endregion ToolBarLast
		
		#region ConfirmLooseChanges
		/// <summary>
		/// Method to confirm if changes are lost
		/// </summary>
		/// <returns>True if pressed YES</returns>
		public bool ConfirmLooseChanges()
		{
            // Unlike ConfirmChanges, this checks the whole source's HasChanges, even for a source
            // that is not a master.
            if (_confirmRefresh && BindingSource.HasChanges())
                return SOLRITRAMessage.ConfirmYES(Resources.SLibCaptionToolBarConfirmaRefresh);
			else
				return true;
		}
		#endregion
		#region ConfirmChanges
		/// <summary>
		/// Method to confirm record changes
		/// </summary>
		/// <returns>True if record has changes and yes is selected; False otherwise</returns>
		public bool ConfirmChanges()
		{
            // Also returns true when ConfirmRefresh is off or nothing changed, so callers save in
            // those cases too.
            if (_confirmRefresh && HasChanges())
                return SOLRITRAMessage.ConfirmYES(Resources.SLibCaptionToolBarConfirmaNavigate);
            else
				return true;
		}

		private bool HasChanges()
		{
			// A master source counts all its changes; any other source counts only a current row
			// that holds a Proposed version, that is a row in the middle of an edit.
			return (_bindingSource.IsMaster && _bindingSource.HasChanges()) || 
				(!_bindingSource.IsMaster && (_bindingSource.Row != null) && (_bindingSource.Row.HasVersion(DataRowVersion.Proposed)));
		}
        #endregion

        #region CancelPermited
		/// <summary>
		/// Method to confirm cancel editing mode
		/// </summary>
		/// <returns>True when pressing yes</returns>
		private bool CancelPermited()
		{
			bool cancelRule = true;

			if (_bindingSource.HasChanges())
			{
				string msgTitle = Resources.SLibCaptionFormEditConfirma;
				// The wording depends on whether the current row is a new, Detached row or an
				// existing row being edited.
				string msgCaption = ((_bindingSource.Row.RowState == DataRowState.Detached)
				                     ? Resources.SLibCaptionFormEditConfirmaCancelamentoInclusao 
				                     : Resources.SLibCaptionFormEditConfirmaCancelamentoAlteracao);
				cancelRule = (MessageBox.Show(msgCaption, msgTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
			}
			return cancelRule;
		}
		#endregion CancelPermited
        #endregion ToolBarCommand Methods

        #region SOLRITRAToolBar_Load
		/// <summary>
		/// Method, when loading a ToolBar control, to set up the form and to call InitializeSearchBar method
		/// </summary>
		private void SOLRITRAToolBar_Load(object sender, EventArgs e)
		{
            // Wrapping is turned on only at run time; at design time the method stops here,
            // without hooking idle events or the parent's context menu.
            toolBar.Wrappable = !this.DesignMode;
			customToolBar.Wrappable = !this.DesignMode;

			if (this.DesignMode) return;

			// Reapplying the stored value syncs the search bar's real visibility and the control
			// height.
			SearchBarVisible = _searchBarVisible;
			tbxSearch.Text = "";
			UpdateToolBar();

			// Gives the parent control this toolbar's context menu, whose items mirror the buttons
			// through UpdateContextItems.
			Parent.ContextMenuStrip = contextMenu;

			// Both idle events drive Application_Idle; Dispose removes both subscriptions.
			System.Windows.Forms.Application.Idle += new EventHandler(Application_Idle);
			SOLRITRAApplication.Idle += new EventHandler(Application_Idle);
		}
		#endregion

		#region Search

		/// <summary>
		/// Method to perform a client-side search
		/// </summary>
		/// <param name="fromStart">Flag when it starts from the initial point</param>
		private void Search(bool fromStart)
		{
			// Does nothing while the field list is empty.
			if (cbxSearch.Items.Count > 0)
			{
				string searchField = ((FieldInfo)cbxSearch.SelectedItem).FieldName;
				string searchValue = tbxSearch.Text;
				if (fromStart)
				{
					// Tries Locate first, then BruteSearch. The warning is skipped when the
					// previous text starts with the current one, for example after deleting from
					// "abcd" to "abc", and an empty text never warns, since every string starts
					// with it.
					if (!NavigatorBindingSource.Locate(searchField, searchValue, fromStart))
						if (!BruteSearch(searchField, searchValue, fromStart))
							if (!lastSearchValue.StartsWith(searchValue))
								SOLRITRAMessage.ShowWarning(Resources.SLibToolBarNaoAchouRegistro);

					lastSearchValue = searchValue;
				}
				else
				{
					// A search that continues from the current position only plays a sound when
					// nothing more is found.
					if (!NavigatorBindingSource.Locate(searchField, searchValue, fromStart))
						new System.Media.SoundPlayer().Play();
				}
			}
		}
		
		/// <summary>
		/// Scans the navigator's rows in list order and moves to the first whose displayed value
		/// starts with the search text, ignoring case and any separator characters the user did not
		/// type. Returns false and leaves the position unchanged when no row matches.
		/// </summary>
		private bool BruteSearch(string searchField, string searchValue, bool fromStart)
        {
            bool bRetorno = false;
            DataRow row;

            string origValue, stStripped;

            foreach(DataRowView rowView in NavigatorBindingSource.CurrencyManager.List){
                row = rowView.Row;
                origValue = row[searchField].ToString();

                // Formattable values are rendered with the column's Format, or failing that the
                // Format of its DisplayFormat type, in the current culture; with no format they
                // get their default text.
                if (row[searchField] is IFormattable)
                {

                    String format = (String)DataProps.GetProps(row.Table, searchField, ColProps.Format);

                    if (String.IsNullOrEmpty(format))
                    {
                        Type DisplayFormat;

                        DisplayFormat = DataProps.GetProps(row.Table, searchField, ColProps.DisplayFormat) as Type;

                        if (DisplayFormat != null)
                        {
                            SOLRITRADataFormat displayFormat = (SOLRITRADataFormat)Activator.CreateInstance(DisplayFormat);
                            if ((displayFormat != null) && !String.IsNullOrEmpty(displayFormat.Format))
                                format = displayFormat.Format;
                        }
                    }

                    origValue = (row[searchField] as IFormattable).ToString(format, null);
                }
                
                String newVal = searchValue;
                stStripped = "";

                // The first character is remembered so that a leading separator survives the
                // stripping below.
                if (origValue.Length > 0)
                    stStripped = origValue.Substring(0, 1);

                // Example: stored "123.456-78" and search "123456". Neither '.' nor '-' is in the
                // search text, so both are removed, giving "12345678", which is cut to six
                // characters and matches. Searching "123.4" keeps the dot, and "123.45678" cut to
                // five characters matches too.
                foreach (String ch in _separadores)
                {
                    if(!searchValue.Contains(ch))
                    {
                        origValue = origValue.Replace(ch, "");

                        if (stStripped == ch)
                            origValue = stStripped + origValue;
                    }
                }

                // Only a longer row text is cut to the search length; a shorter one cannot match.
                if(origValue.Length != newVal.Length )
                    if(origValue.Length > newVal.Length )
                        origValue = origValue.Substring(0, newVal.Length);

                if (String.Compare(newVal, origValue, true)  == 0)
                    {
                        NavigatorBindingSource.Position = NavigatorBindingSource.CurrencyManager.List.IndexOf(rowView);
                        bRetorno = true;
                        break;
                    }
            }


            return bRetorno;
		}
		/// <summary>
		/// Client mode searches from the start on every text change.
		/// </summary>
		private void tbxSearch_TextChanged(object sender, EventArgs e)
		{
			if (SearchMode == SearchModeType.Client)
				Search(true);
		}		
		private void btnSearch_Click(object sender, EventArgs e)
		{
			Search(false);
		}
		#endregion
		#region UpdateSeparators()
		/// <summary>
		/// Shows a separator only between two visible buttons and collapses runs of separators to
		/// the last one. Example: Insert visible, Sep1, Save and Cancel hidden, Sep2, Refresh
		/// visible: Sep1 is hidden when Sep2 is met, and Sep2 is shown at Refresh. A separator with
		/// no visible button after it is hidden at the end.
		/// </summary>
		private void UpdateSeparators()
		{
			bool visibleButtons = false;
			ToolBarButton lastSeparator = null;
			
			foreach (ToolBarButton tBarButton in toolBar.Buttons)
			{
				// Check if this button is a separator
				if (tBarButton.Style == ToolBarButtonStyle.Separator)
				{
					// Hide last separator
					if (lastSeparator != null)
						lastSeparator.Visible = false;
					// Select this new last separator
					lastSeparator = tBarButton;
				}
				else
				{
					if (tBarButton.Visible)
					{
						// Show last separator if there are any visible button before
						if (lastSeparator != null)
							lastSeparator.Visible = visibleButtons;
						// Indicate that there are visible buttons
						lastSeparator = null;
						visibleButtons = true;
					}
				}
			}
			
			// Hide last separator
			if (lastSeparator != null)
				lastSeparator.Visible = false;
		}
        #endregion
        #region UpdateToolBar()
		/// <summary>
		/// Method to update toolBar presentation 
		/// </summary>
		private void UpdateToolBar()
		{
			// Don't do anything on designmode
			if (ControlUtils.DesignMode(this))
				return;

			// Calculate if is visible buttons
			btnInsert.Visible      = _allowInsert && ((BindingSource == null) || !BindingSource.TableReadOnly);
			// Edit is shown only when AutoEdit is off; insert and delete are hidden for a
			// read-only table.
			btnEdit.Visible        = _allowEdit && (!_autoEdit);
			btnDelete.Visible      = _allowDelete && ((BindingSource == null) || !BindingSource.TableReadOnly);
			btnSave.Visible        = _showSaveButton;
			btnCancel.Visible      = _showSaveButton;
			btnRefresh.Visible     = _allowRefresh;
			btnFirst.Visible       = _allowNavigation;
			btnPrior.Visible       = _allowNavigation;
			btnNext.Visible        = _allowNavigation;
			btnLast.Visible        = _allowNavigation;
			// The search bar button shows in Full or Navigation mode, for a multi-record navigator
			// or when no source is set yet.
			btnSearchBar.Visible   = GetV(VMode.Full, VMode.Navigation) && _allowSearch && ((NavigatorBindingSource == null) || NavigatorBindingSource.MultiRecords);
            // With a DevExpress view the column button shows in every mode; with a DataGridView
            // only in Full or Navigation.
            btnConfigColumns.Visible = (GetV(VMode.Full, VMode.Navigation) && (_dataGridView != null)) || (_devGridView != null);
			btnExportCsv.Visible   = GetV(VMode.Full) && _allowPrint && ((_dataGridView != null) || (_devGridView != null));
			btnPrintDocument.Visible = GetV(VMode.Full) && _allowPrint && (_dataGridView != null);
			// Print starts disabled and is enabled when the navigator has rows; the next idle pass
			// reapplies its own rule based on the binding source's count.
			btnPrintDocument.Enabled = false;
			if (NavigatorBindingSource != null)
				if (NavigatorBindingSource.Count > 0)
					btnPrintDocument.Enabled = true;

            // The SQL view permission is checked with the session context's CodColigada,
            // CodUsuario and CodSistema and a fixed id; the button also needs AllowSQLView.
            SOLRITRASecurity security = new SOLRITRASecurity(SOLRITRASession.Context.CodColigada, SOLRITRASession.Context.CodUsuario, 800000014, SOLRITRASession.Context.CodSistema, 0);
			btnSQLView.Visible     = _allowSQLView && security.AllowView;

			// An empty navigator closes an open search bar.
			if ((NavigatorBindingSource != null) && (NavigatorBindingSource.Count == 0) && (SearchBarVisible) && (_allowSearch))
				SearchBarVisible = false;

			UpdateToolbarButtonsVisibility();
			UpdateSeparators();
		}

		private void UpdateToolbarButtonsVisibility()
		{
			// Dropdown buttons show only in Full mode and only when their menus hold a visible
			// item; mashups also need a single-record navigator, or none.
			btnProcess.Visible     = GetV(VMode.Full)&& (AllowProcess && (CountVisibleItems(btnProcess.DropDownMenu.MenuItems) > 0));
			btnDetail.Visible      = GetV(VMode.Full) && ((CountVisibleItems(btnDetail.DropDownMenu.MenuItems) > 0) && _enableDetail);
			btnFilter.Visible      = GetV(VMode.Full) && (AllowFilter && (CountVisibleItems(btnFilter.DropDownMenu.MenuItems) > 0) && _enableFilter);
			btnMashups.Visible     = GetV(VMode.Full) && (btnMashups.DropDownMenu.MenuItems.Count > 0) && ((NavigatorBindingSource == null) || !NavigatorBindingSource.MultiRecords);
		}
		#endregion UpdateToolBar()
		
		/// <summary>
		/// Counts only Visible items, so a menu holding nothing but hidden items keeps its dropdown
		/// button hidden.
		/// </summary>
		private int CountVisibleItems(Menu.MenuItemCollection menuItems)
		{
			int visibleItemsCount = 0;
			for (int i = 0; i < menuItems.Count; i++)
				if (menuItems[i].Visible)
					visibleItemsCount++;
			return visibleItemsCount;
		}

		#region Visualization properties

		/// <summary>
		/// AllowInsert property permits or nots the insertion mode
		/// </summary>
		[Category("GARMEREL Sistemas")]
		[DefaultValue(true)]
		public bool AllowInsert
		{
			get { return _allowInsert; }
			set { _allowInsert = value; UpdateToolBar(); }
		}
		
		/// <summary>
		/// AllowEdit property permits or nots the editing mode
		/// </summary>
		[Category("GARMEREL Sistemas")]
		[DefaultValue(true)]
		public bool AllowEdit
		{
			get { return _allowEdit; }
			set { _allowEdit = value; UpdateToolBar(); }
		}
		
		/// <summary>
		/// AllowDelete property permits or nots the deleting mode
		/// </summary>
		[Category("GARMEREL Sistemas")]
		[DefaultValue(true)]
		public bool AllowDelete
		{
			get { return _allowDelete; }
			set { _allowDelete = value; UpdateToolBar(); }
		}
		
		/// <summary>
		/// AllowPrint property permits or nots the printing and exporting
		/// </summary>
		[Category("GARMEREL Sistemas")]
		[DefaultValue(true)]
		public bool AllowPrint
		{
			get { return _allowPrint; }
			set { _allowPrint = value; UpdateToolBar(); }
		}

		[Category("GARMEREL Sistemas")]
		[DefaultValue(true)]
		public bool AllowRefresh
		{
			get { return _allowRefresh; }
			set { _allowRefresh = value; UpdateToolBar(); }
		}
		
		[Category("GARMEREL Sistemas")]
		[DefaultValue(false)]
		public bool AllowSQLView
		{
			get { return _allowSQLView; }
			set { _allowSQLView = value; UpdateToolBar(); }
		}

		
		/// <summary>
		/// AllowNavigation property permits or nots the navigating mode
		/// </summary>
		[Category("GARMEREL Sistemas")]
		[DefaultValue(true)]
		public bool AllowNavigation
		{
			get { return _allowNavigation; }
			set { _allowNavigation = value; UpdateToolBar(); }
		}
		
		/// <summary>
		/// AllowSearch property permits or nots the searching mode
		/// </summary>
		[Category("GARMEREL Sistemas")]
		[DefaultValue(true)]
		public bool AllowSearch
		{
			get { return _allowSearch; }
			set { _allowSearch = value; UpdateToolBar(); }
		}

		[Category("GARMEREL Sistemas")]
		[DefaultValue(true)]
		public bool AllowProcess
		{
			get { return _allowProcess; }
			set { _allowProcess = value; UpdateToolBar(); }
		}
		
		[DefaultValue(true)]
		public bool AllowFilter
		{
			get { return _allowFilter; }
			set { _allowFilter = value; UpdateToolBar(); }
		}

		/// <summary>
		/// AutoEdit property hides the edit button when set.
		/// </summary>
		[Category("GARMEREL Sistemas")]
		[DefaultValue(true)]
		public bool AutoEdit
		{
			get { return _autoEdit; }
			set { _autoEdit = value; UpdateToolBar(); }
		}
		
		/// <summary>
		/// EnableFilter enables or disables the filter button
		/// </summary>
		[Category("GARMEREL Sistemas")]
		[DefaultValue(true)]
		public bool EnableFilter
		{
			get { return _enableFilter; }
			// No immediate update; the next idle pass recomputes the filter button's visibility
			// and enabled state.
			set { _enableFilter = value; }
		}
		
		/// <summary>
		/// EnableDetail enables or disables the detail button
		/// </summary>
		[Category("GARMEREL Sistemas")]
		[DefaultValue(true)]
		public bool EnableDetail
		{
			get { return _enableDetail; }
			// Like EnableFilter, this takes effect on the next idle pass.
			set { _enableDetail = value; }
		}
		[Category("GARMEREL Sistemas")]
		[DefaultValue(VMode.Full)]
		public VMode VisibilityMode
		{
			get => _visibilityMode;
			// Changing the mode does not run UpdateToolBar. The dropdown buttons follow on the
			// next idle pass, but the other mode-dependent buttons wait for the next UpdateToolBar
			// call.
			set => _visibilityMode = value;
		}
		
		/// <summary>
		/// Gets or sets the search mode
		/// </summary>
		[Category("GARMEREL Sistemas")]
		[DefaultValue(SearchModeType.Client)]
		public SearchModeType SearchMode
		{
			get { return _searchMode; }
			set
			{
				_searchMode = value;
				
				// Choosing Server shows the search bar and Client hides it, overriding any earlier
				// SearchBarVisible setting.
				SearchBarVisible = (_searchMode == SearchModeType.Server);
				
				UpdateToolBar();
			}
		}
		
		/// <summary>
		/// Shows and hides the SearchBar control
		/// </summary>
		[Category("GARMEREL Sistemas")]
		[DefaultValue(false)]
		public bool SearchBarVisible
		{
			get { return _searchBarVisible; }
			set
			{
				_searchBarVisible = value;
				searchBar.Visible = value;
				// Height is recomputed after the visibility change, and a shown bar puts focus in
				// its text box.
				AdjustHeight();
				if (value) FocusSearch();
			}
		}

		/// <summary>
		/// Returns the CustomToolBar control
		/// </summary>
		[Category("GARMEREL Sistemas")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ToolBar CustomToolBar
		{
			get { return customToolBar; }
		}

		/// <summary>
		/// Shows and hides the Custom ToolBar control
		/// </summary>
		[Category("GARMEREL Sistemas")]
		[DefaultValue(false)]
		public bool CustomToolBarVisible
		{
			get { return _customToolBarVisible; }
			set 
			{
				_customToolBarVisible = value;
				customToolBar.Visible = value; 
				AdjustHeight();
			}
		}
		
		[Category("GARMEREL Sistemas")]
		[DefaultValue(0)]
		public int CustomToolBarSecurityId
		{
			get { return _customToolBarSecurityId; }
			set { _customToolBarSecurityId = value; }
		}

		public void ConfigCustomButtonSecurity(ToolBarButton button, int executeId)
		{
			_customButtonSecurity.Add(button, executeId);
		}

        internal void ApplyCustomButtonsSecurity()
        {
			SOLRITRAContext ctx = SOLRITRASession.Context;
            // Builds one security object for CustomToolBarSecurityId and shows each registered
            // button only if its execute id is permitted; custom buttons that were never
            // registered keep their visibility.
            SOLRITRASecurity sec = new SOLRITRASecurity(ctx.CodColigada, ctx.CodUsuario, _customToolBarSecurityId, ctx.CodSistema, 0);

			int executeId;
            foreach (ToolBarButton button in _customButtonSecurity.Keys)
			{
				executeId = (int) _customButtonSecurity[button];
                button.Visible = sec.CheckPermission(executeId);
			}
        }
		
		/// <summary>
		/// Gets or sets the current search field
		/// </summary>
		[Category("GARMEREL Sistemas")]
		public String SearchField
		{
			get 
			{
				// Matches the combo's text against display names, ignoring case, and returns that
				// item's column name; with no match, the combo text itself is returned.
				for (int i = 0; i < cbxSearch.Items.Count; i++)
				{
					FieldInfo fieldInfo = (FieldInfo)cbxSearch.Items[i];
					if (String.Compare(fieldInfo.DisplayName, cbxSearch.Text, true) == 0)
						return fieldInfo.FieldName;
				}
				return cbxSearch.Text;
			}
			set 
			{ 
				// Selects the item whose column name matches, ignoring case; an unknown name
				// selects the first item, and an empty list changes nothing.
				int itemIndex = -1;
				for (int i = 0; i < cbxSearch.Items.Count; i++)
				{
					FieldInfo fieldInfo = (FieldInfo)cbxSearch.Items[i];
					if (String.Compare(fieldInfo.FieldName, value, true) == 0)
					{
						itemIndex = i;
						break;
					}
				}
				if (itemIndex != -1)
					cbxSearch.SelectedIndex = itemIndex;
				else if (cbxSearch.Items.Count > 0)
					cbxSearch.SelectedIndex = 0;
			}
		}
		
		/// <summary>
		/// Gets or sets the current search text
		/// </summary>
		[Category("GARMEREL Sistemas")]
		public String SearchText
		{
			get { return tbxSearch.Text; }
			set { tbxSearch.Text = value; }
		}

		[Category("GARMEREL Sistemas")]
		[DefaultValue(true)]
		public bool ConfirmRefresh
		{
			get { return _confirmRefresh; }
			set { _confirmRefresh = value; }
		}
		
		[Category("GARMEREL Sistemas")]
		[DefaultValue("Procurar por:")]
		public String SearchLabel
		{
			get { return lblSearch.Text; }
			set { lblSearch.Text = value; }
		}
		
		[Category("GARMEREL Sistemas")]
		public Image SearchButtonImage
		{
			get { return _searchButtonImage; }
			set 
			{
				_searchButtonImage = value;
				// A null image leaves the button's current image in place.
				if (_searchButtonImage != null)
					btnSearch.Image = _searchButtonImage;
			}
		}

		[Category("GARMEREL Sistemas")]
		[DefaultValue(false)]
		public bool ValidateTypeOnKeyPress
		{
			get { return _validateTypeOnKeyPress; }
			set { _validateTypeOnKeyPress = value; }
		}

		private void tbxSearch_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter runs a continuing search and is swallowed; other keys are checked, at the
			// caret position, against the search column's data type when ValidateTypeOnKeyPress is
			// on.
			if ((e.KeyChar == '\r') && btnSearch.Enabled)
			{
				Search(false);
				e.Handled = true;
			}
			else
			{
				if (_validateTypeOnKeyPress && !String.IsNullOrEmpty(SearchField))
				{
					DataColumn column = (NavigatorBindingSource.Table != null) 
						? NavigatorBindingSource.Table.Columns[SearchField] 
						: null;
					if (column != null)
						SOLRITRAControls.ValidateKeyPress(SearchText, e, column.DataType, tbxSearch.SelectionStart);
				}
			}
		}
		#endregion
		#region Contextual menu
		private void cbxSearch_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Switching fields empties the search text, which in Client mode triggers a new search
			// when the text was not already empty.
			tbxSearch.Clear();
		}
		#region UpdateContextItems
		private void UpdateContextItems()
		{
			// Set Caption
			if ((_bindingSource != null) && (_bindingSource.Table != null))
				itmCaption.Text = (String)DataProps.GetProps(_bindingSource.Table, TabProps.Caption);

			// Customize context menu
			itmCaption.Enabled = false;
			
			// The two arrays are parallel: item i copies the Enabled and Visible state of button
			// i, so both must keep the same length and order.
			ToolBarButton[] buttons  = new ToolBarButton[]{ btnInsert, btnEdit, btnDelete, btnSeparator1, 
				btnRefresh, btnSeparator2, btnFirst, btnPrior, btnNext, btnLast, btnSeparator3, btnCancel, btnSave };
			ToolStripItem[] menuItems = new ToolStripItem[]{ itmInsert, itmEdit, itmDelete, itmSeparator1, 
				itmRefresh, itmSeparator2, itmFirst, itmPrior, itmNext, itmLast, itmSeparator3, itmCancel, itmSave };
			for (int i = 0; i < buttons.Length; i++)
			{
				menuItems[i].Enabled = buttons[i].Enabled;
				menuItems[i].Visible = buttons[i].Visible;
			}
		}
		#endregion UpdateContextItems
		
		private void contextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Only leaf items run commands. The menu closes first and item states are refreshed,
			// and the command runs only if its item is still enabled and available after that;
			// unlike toolbar clicks, no context reset or form validation comes first.
			if ((e.ClickedItem is ToolStripMenuItem) && (((ToolStripMenuItem)e.ClickedItem).DropDownItems.Count == 0))
			{
				contextMenu.Close(ToolStripDropDownCloseReason.ItemClicked);

				UpdateContextItems();

				// Check if the menu item is enabled and visible
				if ((e.ClickedItem.Enabled) && (e.ClickedItem.Available))
				{
					// Fire CustomToolBarClick event
					if (_customToolBarClick != null)
					{
						bool handled = false;
						_customToolBarClick(sender, GetButtonEnum(e.ClickedItem), ref handled);
						if (handled) return;
					}

					// Perform ToolBar operation
					if      (e.ClickedItem == itmInsert)   ToolBarInsert();
					else if (e.ClickedItem == itmEdit)     ToolBarEdit();
					else if (e.ClickedItem == itmDelete)   ToolBarDelete();
					else if (e.ClickedItem == itmSave)     ToolBarSave();
					else if (e.ClickedItem == itmCancel)   ToolBarCancel();
					else if (e.ClickedItem == itmRefresh)  ToolBarRefresh();
					else if (e.ClickedItem == itmFirst)    ToolBarFist();
					else if (e.ClickedItem == itmPrior)    ToolBarPrior();
					else if (e.ClickedItem == itmNext)     ToolBarNext();
					else if (e.ClickedItem == itmLast)     ToolBarLast();
				}
			}
		}
		
		private void itmCaption_Paint(object sender, PaintEventArgs e)
		{
			// Paints the caption item as a title bar. The fill starts 26 pixels in to leave the
			// image margin and is 27 pixels narrower, and the text starts 6 pixels further in; for
			// example, a clip at x 0 and width 200 fills 173 pixels from x 26 and draws text from
			// x 32.
			Rectangle rect = e.ClipRectangle;
			int imageGray = 25;
			rect.X += imageGray + 1;
			rect.Width -= imageGray + 2;
			e.Graphics.FillRectangle(SystemBrushes.ActiveCaption, rect);
			
			// Let's prepare to draw
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Near;
			format.LineAlignment = StringAlignment.Center;
			rect.X += 6;
			e.Graphics.DrawString(itmCaption.Text, itmCaption.Font, SystemBrushes.ActiveCaptionText, rect, format);
		}
		#endregion Contextual menu

		#region Form key down

		private Form _wiredForm = null;
		
		/// <summary>
		/// Moves the KeyDown handler from the old form to the new one. KeyPreview lets the form see
		/// keys before its focused control, which FormKeyDown needs to catch shortcuts anywhere on
		/// the form.
		/// </summary>
		private System.Windows.Forms.Form WiredForm
		{
			get { return _wiredForm; }
			set
			{
				if (_wiredForm != null)
					_wiredForm.KeyDown -= new KeyEventHandler(FormKeyDown);
				_wiredForm = value;
				if (_wiredForm != null)
				{
					_wiredForm.KeyDown += new KeyEventHandler(FormKeyDown);
					_wiredForm.KeyPreview = true;
				}
			}
		}
		
		// Evento responsável por pegar a referência do Form através da propriedade 'Parent' do UserControl.
		private void SOLRITRAToolBar_ParentChanged(object sender, EventArgs e)
		{
			// Walks up the parents to the first Form; if the chain ends without one, the wired
			// form is cleared.
			if (ControlUtils.DesignMode(this)) return;

			// Try to find the current Form
			Control current = this;
			while ((current.Parent != null) && !(current is Form)) current = current.Parent;
			WiredForm = (current is Form) ? (Form) current : null;
		}
	
		
		// Evento responsável por fazer a execução dos eventos dos botoes pelo KeyDown (teclas de atalho).
		// Captura o KeyDown do formulario e executa o item do context menu correspondente,
		// como se tivessem clicado diretamente no botao.
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1502:AvoidExcessiveComplexity")]
		private void FormKeyDown(object sender, KeyEventArgs e)
		{
			// The modifiers are merged into the key, so a menu shortcut with Shift (the record's
			// Copy and Paste, Ctrl+Shift+C and Ctrl+Shift+V) matches too.
			Keys keyData = e.KeyCode;
			if (e.Control) keyData |= Keys.Control;
			if (e.Alt) keyData |= Keys.Alt;
			if (e.Shift) keyData |= Keys.Shift;
			
			// A hidden toolbar ignores keys.
			if (Visible)
			{
				// Ctrl+F, Ctrl+A, Ctrl+P and Ctrl+M drop down the filter, detail, process and
				// mashups menus under their buttons, if the button is enabled and visible and its
				// menu has items; otherwise the key falls through to the shortcut search.
				if (e.Control)
				{
					ToolBarButton button = null;
					switch (e.KeyCode)
					{
						case Keys.F: button = btnFilter; break;
						case Keys.A: button = btnDetail; break;
						case Keys.P: button = btnProcess; break;
						case Keys.M: button = btnMashups; break;
					}
					if ((button != null) && (button.Enabled) && (button.Visible))
					{
						ContextMenu menu = button.DropDownMenu as ContextMenu;
						if (menu != null)
							if (menu.MenuItems.Count > 0)
							{
								menu.Show(toolBar, new Point(button.Rectangle.Left, button.Rectangle.Bottom));
								return;
							}
					}
				}

				// No key code and no modifiers matches nothing.
				if (keyData == Keys.None)
					return;
				// The first enabled, available menu item whose ShortcutKeys equal the combined
				// keys is clicked, which runs contextMenu_ItemClicked, and the key is marked
				// handled; a disabled match lets the search continue.
				foreach (ToolStripItem item in contextMenu.Items)
				{
					if (item is ToolStripMenuItem)
						if ( ((ToolStripMenuItem)item).ShortcutKeys == keyData )
						{
							UpdateContextItems();
							if (item.Enabled && item.Available)
							{
								((ToolStripMenuItem) item).PerformClick();
								e.Handled = true;
								break;
							}
						}
				}
			}
		}
		#endregion Form key down
		
		#region AdjustHeight
		private void toolBarComponents_SizeChanged(object sender, EventArgs e)
		{
			// Setting Height inside AdjustHeight raises Resize again; the flag stops that from
			// recursing.
			if (!_adjustingHeight)
				AdjustHeight();
		}

		private bool _adjustingHeight = false;
		private void AdjustHeight()
		{
			_adjustingHeight = true;
			
			// Example: a 28-pixel toolbar, a visible 28-pixel custom toolbar and a visible
			// 58-pixel search bar give a height of 114.
			this.Height = toolBar.Height + (CustomToolBarVisible ? customToolBar.Height : 0) + (SearchBarVisible ? searchBar.Height : 0);
			
			_adjustingHeight = false;
		}
		
		private void searchBar_SizeChanged(object sender, EventArgs e)
		{
			// Sets the search bar's height from its width so its wrapped controls fit, 29 pixels
			// per row: over 422 one row, 238 to 422 two, 190 to 237 three, 189 or less four; for
			// example, width 300 gives 58. Setting the size raises this handler again with the
			// same width, which yields the same height.
			if (((searchBar.Visible)) && searchBar.Size.Width != 0)
			{
				int itemtamanho = 29, TotalLinhas = 1, 
				tamanhobarra = searchBar.Size.Width;
				
				if (tamanhobarra > 422) TotalLinhas = 1;
				else if (tamanhobarra > 237 && tamanhobarra <= 422) TotalLinhas = 2;
				else if (tamanhobarra > 189 && tamanhobarra <= 237) TotalLinhas = 3;
				else if (tamanhobarra <= 189) TotalLinhas = 4;
				
				searchBar.Size = new System.Drawing.Size( searchBar.Size.Width, TotalLinhas * itemtamanho);
				
				if (!_adjustingHeight)
					AdjustHeight();
			}
		}
		#endregion AdjustHeight

		#region SetupExportButton
		private void SetupExportButton()
		{
			// Rebuilt on each grid assignment with fresh CSV, XLS, PDF, XPS and calendar items;
			// toolBar_ButtonClick then skips direct CSV export because the button has a dropdown.
			if ((_dataGridView == null) && (_devGridView == null)) return;
			
			btnExportCsv.Text = Resources.SLibExportar;
			btnExportCsv.Style = ToolBarButtonStyle.DropDownButton;
			btnExportCsv.ImageKey = "btnExport.gif";
			btnExportCsv.DropDownMenu = new ContextMenu();
			
			MenuItemEx menuCSV = new MenuItemEx(Resources.SLibExportarParaCSV, new EventHandler(mnuExportToCSV_Click));
			menuCSV.Image = imageList.Images["btnExportCsv.Image.png"];
			MenuItemEx menuXLS = new MenuItemEx(Resources.SLibExportarParaXLS, new EventHandler(mnuExportToXLS_Click));
			menuXLS.Image = imageList.Images["btnExportCsv.Image.png"];
			MenuItemEx menuPDF = new MenuItemEx(Resources.SLibExportarParaPDF, new EventHandler(mnuExportToPDF_Click));
			menuPDF.Image = imageList.Images["btnPDF.gif"];
			MenuItemEx menuXPS = new MenuItemEx(Resources.SLibExportarParaXPS, new EventHandler(mnuExportToXPS_Click));
			menuXPS.Image = imageList.Images["btnXPS.gif"];

			MenuItemEx mnuExpCalendar = new MenuItemEx(Resources.SLibCaptionEnviarParaAgenda, new EventHandler(mnuExpToAgenda_Click));
			mnuExpCalendar.Image = Resources.Calendar;
			
			btnExportCsv.DropDownMenu.MenuItems.Add(menuCSV);
			btnExportCsv.DropDownMenu.MenuItems.Add(menuXLS);
			btnExportCsv.DropDownMenu.MenuItems.Add(menuPDF);
			btnExportCsv.DropDownMenu.MenuItems.Add(menuXPS);
			btnExportCsv.DropDownMenu.MenuItems.Add(mnuExpCalendar);
		}

		private void mnuExpToAgenda_Click(object sender, EventArgs e)
		{
			// Creates the calendar action by name through SOLRITRABroker and hands it the
			// containing form.
			SOLRITRAActionServ actionCalendar = (SOLRITRAActionServ) SOLRITRABroker.CreateAction("SOLRITRAActionAppointmentProvider");
			actionCalendar.OwnerData = FindForm();
			
			actionCalendar.Execute();
		}

		private void mnuExportToCSV_Click(object sender, EventArgs e)
		{
			ExportToCsv();
		}

		private void mnuExportToPDF_Click(object sender, EventArgs e)
		{
			ExportToFile("pdf");
		}

		private void mnuExportToXPS_Click(object sender, EventArgs e)
		{
			ExportToFile("xps");
		}
		private void ExportToFile(string fileExt)
		{
			// Exports to PDF or XPS through Infragistics' document exporter, using a temporary
			// UltraGrid copied from whichever grid is set, the DataGridView taking precedence; the
			// temporary grid is disposed after the export.
			saveDlg.Title = Resources.SLibExportarPara + fileExt.ToUpper();
			saveDlg.DefaultExt = fileExt;
			saveDlg.Filter = String.Format("{0} (Documento {0}) (*.{1})|*.{1}|Todos os arquivos (*.*)|*.*", fileExt.ToUpper(), fileExt);
			saveDlg.FileName = "";
			if (saveDlg.ShowDialog() == DialogResult.OK)
			{
				Infragistics.Win.UltraWinGrid.DocumentExport.UltraGridDocumentExporter ue = new Infragistics.Win.UltraWinGrid.DocumentExport.UltraGridDocumentExporter();

				if (_dataGridView != null)
					using (UltraGrid tempGrid = CreateTempUltraGrid()) ue.Export(tempGrid, saveDlg.FileName, (fileExt.ToUpper() == "PDF") ? GridExportFileFormat.PDF : GridExportFileFormat.XPS);
				else if (_devGridView != null)
					using (UltraGrid tempGrid = CreateTempDevToUltraGrid()) ue.Export(tempGrid, saveDlg.FileName, (fileExt.ToUpper() == "PDF") ? GridExportFileFormat.PDF : GridExportFileFormat.XPS);

				if (File.Exists(saveDlg.FileName))
				{
					if (MessageBox.Show(Resources.SLibOpenCsv, Resources.SLibInformacao, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
						Process.Start(saveDlg.FileName);
				}
			}
		}
		private void mnuExportToXLS_Click(object sender, EventArgs e)
		{
			saveDlg.Title = Resources.SLibExportarParaXLS;
			saveDlg.DefaultExt = "xls";
			saveDlg.Filter = "XLS (Planilha do Excel) (*.xls)|*.xls|Todos os arquivos (*.*)|*.*";
			saveDlg.FileName = "";
			if (saveDlg.ShowDialog() == DialogResult.OK)
			{
				// Excel counterpart of ExportToFile, using the Infragistics Excel exporter on the
				// same temporary grid.
				Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter ue = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter();

				if (_dataGridView != null)
					using (UltraGrid tempGrid = CreateTempUltraGrid()) ue.Export(tempGrid, saveDlg.FileName);
				else if (_devGridView != null)
					using (UltraGrid tempGrid = CreateTempDevToUltraGrid()) ue.Export(tempGrid, saveDlg.FileName);
			}
			if (File.Exists(saveDlg.FileName))
			{
				if (MessageBox.Show(Resources.SLibOpenCsv, Resources.SLibInformacao, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
					Process.Start(saveDlg.FileName);
			}
		}

		private UltraGrid CreateTempUltraGrid()
		{
			// Builds an UltraGrid bound to the DataGridView's source and member, placed in the
			// same parent. Columns absent from or hidden in the DataGridView are hidden, and the
			// others get its width as their minimum and left-aligned headers.
			UltraGrid ultraGrid = new UltraGrid();

			ultraGrid.DataSource = DataGridView.DataSource;
			ultraGrid.DataMember = DataGridView.DataMember;
			ultraGrid.DataBind();
			ultraGrid.Parent = DataGridView.Parent;
			ultraGrid.Dock = DockStyle.Fill;
			ultraGrid.Refresh();

			// Fix visible columns
			foreach(UltraGridColumn ultraColumn in ultraGrid.DisplayLayout.Bands[0].Columns)
			{
				DataGridViewColumn gridColumn = null;
				if (DataGridView.Columns.Contains(ultraColumn.Key))
					gridColumn = DataGridView.Columns[ultraColumn.Key];
				
				if ((gridColumn == null) || (!gridColumn.Visible))
				{
					ultraColumn.Hidden = true;
				}
				else if (gridColumn != null)
				{
					ultraColumn.MinWidth = gridColumn.Width;
					ultraColumn.Header.Appearance.TextHAlign = HAlign.Left;
				}
			}

			// Set visible columns
			foreach (DataGridViewColumn gridColumn in DataGridView.Columns)
			{
				// Visible bound columns are ordered by DisplayIndex, each looked up in the band by
				// the DataGridView column's Name, so that name must also be an UltraGrid column
				// key.
				if (!gridColumn.Visible || !gridColumn.IsDataBound)
					continue;
				
				ultraGrid.DisplayLayout.Bands[0].Columns[gridColumn.Name].Header.VisiblePosition = gridColumn.DisplayIndex;
			}

			return ultraGrid;
		}
		private UltraGrid CreateTempDevToUltraGrid()
		{
			// DevExpress counterpart: columns are matched by field name, and positions come from
			// VisibleIndex.
			UltraGrid ultraGrid = new UltraGrid();

			ultraGrid.SetDataBinding(DevGridView.GridControl.DataSource, DevGridView.GridControl.DataMember);
			ultraGrid.DataBind();
			ultraGrid.Parent = DevGridView.GridControl.Parent;
			ultraGrid.Dock = DockStyle.Fill;
			ultraGrid.Refresh();

			UltraGridBand ultraBand = ultraGrid.DisplayLayout.Bands[0];

			// Fix visible columns
			foreach(UltraGridColumn ultraColumn in ultraBand.Columns)
			{
				DevExpress.XtraGrid.Columns.GridColumn gridColumn = null;
				if (DevGridView.Columns.ColumnByFieldName(ultraColumn.Key) != null)
					gridColumn = DevGridView.Columns[ultraColumn.Key];
				
				if ((gridColumn == null) || (!gridColumn.Visible))
				{
					ultraColumn.Hidden = true;
				}
				else if (gridColumn != null)
				{
					ultraColumn.MinWidth = gridColumn.Width;
					ultraColumn.Header.Appearance.TextHAlign = HAlign.Left;
                    ultraColumn.Header.VisiblePosition = gridColumn.VisibleIndex;
				}
			}

			// Configure grouping
			if (DevGridView.GroupedColumns.Count > 0)
			{
				// Grouped DevExpress columns become ascending group-by columns in OutlookGroupBy
				// style, in the same group order, and the sort is refreshed to apply them.
				ultraGrid.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
				ultraBand.GroupHeadersVisible = true;

				foreach (DevExpress.XtraGrid.Columns.GridColumn gridColumn in DevGridView.GroupedColumns)
				{
					UltraGridColumn ultraColumn = ultraBand.Columns[gridColumn.FieldName];
					ultraBand.SortedColumns.Add(ultraColumn, false, true);
				}
				ultraBand.SortedColumns.RefreshSort(true);
			}

			return ultraGrid;
		}
		#endregion SetupExportButton

		internal bool ShowSaveButton
		{
			get { return _showSaveButton; }
			// Shows or hides Save and Cancel together.
			set { _showSaveButton = value; UpdateToolBar(); }
		}

		public void FocusFields()
		{
			cbxSearch.Focus();
		}

		public void FocusSearch()
		{
			tbxSearch.Focus();
		}

		public void Search()
		{
			// Public entry for a continuing search, the same as pressing Enter.
			Search(false);
		}

		#region GetV(VMode[] visibilityModes)
		/// <summary>
		/// True when VisibilityMode is one of the given modes; for example, GetV(Full, Navigation)
		/// is false in Compact.
		/// </summary>
		private bool GetV(params VMode[] visibilityModes)
		{
			foreach (VMode vMode in visibilityModes)
			{
				if (VisibilityMode == vMode)
					return true;
			}
			return false;
		}
		#endregion
		#endregion Methods
	}
    #endregion SOLRITRAToolBar
}
