/*
 * Runs a stored SQL statement, chosen by company, system and statement code, and shows its result
 * either in a top-level window or embedded in another control. A constructor fetches the statement
 * definition through a server proxy that is created on first use. On Load, LoadParams gets the
 * statement's parameters, fills them from an optional row, and InternalExecSQL runs at once when
 * every value is present; otherwise the form asks for them. InternalExecSQL turns the parameter
 * text into typed arguments, runs the query, and shows one of five result columns: a wait message,
 * a grid, an image or a single-record view. Grid cells are then colored by rules from the
 * definition, and actions listed there run on the active grid row, using values from its key
 * columns.
 */
namespace CyroTro.WinForms
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using CyroTro.Client;
    using CyroTro.Report;
    using CyroTro.WinForms.Properties;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win;
    using CyroTro.Jobs.Common;

    /// <summary>
    /// Form generico que executa uma sentença SQL a partir do ID.
    /// </summary>
    public partial class SOLRITRAFormConsSQLExec : SOLRITRAForm
    {
        #region Attributes

        /// <summary>
        /// Statement definition returned by the server. The code reads its tables GCONSSQL (the
        /// first row holds title, text, company, application and code), GConsSQLActions,
        /// GConsSQLActionsKey and GConsSQLCamposConfig.
        /// </summary>
        private DataSet _consultaSQL;
        /// <summary>
        /// Optional row whose columns, matched by parameter name, fill parameter values in
        /// LoadViewValues.
        /// </summary>
        private DataRow _rowParams;
        /// <summary>
        /// Created on Load; each execution clears it and adds only the latest result table.
        /// </summary>
        private DataSet _sqlDataSet;
        private SOLRITRABindingSource bindingSourceParams;
        /// <summary>
        /// Parameter table from the server, bound to the parameter grid. The code uses its columns
        /// Nome, Valor, Tipo (a Type or DBNull) and TipoDesc.
        /// </summary>
        public DataTable Parameters = null;
        /// <summary>
        /// Last query result. The grid, the record view, CSV export and print all read this table.
        /// </summary>
        private DataTable _result = null;
        /// <summary>
        /// Display options. This default instance applies unless the container overload of ExecSQL
        /// replaces it before Show.
        /// </summary>
        private SOLRITRAFormConsSQLExecOptions _sqlOptions = new SOLRITRAFormConsSQLExecOptions();
        private bool _hasParameters = true;
        /// <summary>
        /// Backing field for ExecSQLServer; it stays null until the first access.
        /// </summary>
        private IRMSConsSQLExecServer _execSQLServer = null;
        /// <summary>
        /// Action whose definition row has PADRAO equal to 1. A row double-click and the record
        /// view's button run it. It stays null when no action is marked.
        /// </summary>
        private SOLRITRAActionView DefaultAction = null;
        private TabPage SelectedTab = null;



        #endregion

        private System.Windows.Forms.Panel pnBot;
        private System.Windows.Forms.Button btnFechar;
        private System.Windows.Forms.CheckBox checkShowSentence;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.SaveFileDialog saveDlg;
        private System.Windows.Forms.Panel pnCarregando;
        private System.Windows.Forms.Label lbCarregando;
        private System.Windows.Forms.SplitContainer splitMain;
        private System.Windows.Forms.Panel pnBordaSenteca;
        private System.Windows.Forms.Label lbNomeSentenca;
        private System.Windows.Forms.Label lbSentenca;
        private System.Windows.Forms.Label lbParametros;
        private System.Windows.Forms.Panel pnToolBar;
        private System.Windows.Forms.ToolBar toolBar;
        private System.Windows.Forms.ToolBarButton btnExecutar;
        private System.Windows.Forms.ToolBarButton btnImprimir;
        private System.Windows.Forms.ToolBarButton btnExport;
        public System.Windows.Forms.RichTextBox tbSentenca;
        public System.Windows.Forms.Panel pnSentenca;
        public SOLRITRADataGridView gridParamsUsr;
        public System.Windows.Forms.Panel pnParametros;
        public SOLRITRABindingSource bindingSourceData;
        private System.Windows.Forms.SplitContainer splitParams;
        private System.Windows.Forms.DataGridViewTextBoxColumn Nome;
        private System.Windows.Forms.DataGridViewTextBoxColumn Valor;
        private System.Windows.Forms.DataGridViewTextBoxColumn Tipo;
        private System.Windows.Forms.DataGridViewTextBoxColumn TipoDesc;
        private CheckBox checkShowParameters;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private Panel panel1;
        private Label label1;
        private ContextMenuStrip contextMenuResult;
        private PictureBox pictureBoxImage;
        private ToolTip toolTip;
        private SOLRITRARecordView recordView;
        private FlowLayoutPanel flpVisualizarCheck;
        private CheckBox checkShowRecord;
        private Panel pnlRecord;
        private Button btnExecuteAction;
        private TableLayoutPanel layoutResults;
        private SOLRITRAUltraGrid gridResult;
        private Panel pnlButtonAction;

        /// <summary>
        /// This constructor leaves ConsultaSQL unset; the other two constructors load the
        /// definition from the server.
        /// </summary>
        public SOLRITRAFormConsSQLExec()
        {
            InitializeComponent();
            SetupToolBar();
            SetupLayout();
        }

        /// <summary>
        /// Latest result table, null before the first run.
        /// </summary>
        public DataTable Result
        {
            get { return _result; }
        }

        public SOLRITRAFormConsSQLExecOptions SqlOptions
        {
            get { return _sqlOptions; }
            set { _sqlOptions = value; }
        }

        /// <summary>
        /// Fetches the statement definition through the server proxy, which is created on first
        /// use.
        /// </summary>
        private DataSet GetConsSQL(int coligada, string sistema, string codSentenca)
        {
            return ExecSQLServer.GetConsSql(coligada, sistema, codSentenca);
        }

        /// <summary>
        /// Cria o formulário de execução de sentença SQL.
        /// </summary>
        /// <param name="coligada">Código da coligada.</param>
        /// <param name="sistema">Código do Sistema.</param>
        /// <param name="codSentenca">Código da Sentença SQL.</param>
        internal SOLRITRAFormConsSQLExec(int coligada, string sistema, string codSentenca)
        {
            InitializeComponent();
            SetupToolBar();
            SetupLayout();

            // Setting ConsultaSQL also fills the title label and the read-only statement text box.
            ConsultaSQL = GetConsSQL(coligada, sistema, codSentenca);
            RowParams = null;
        }

        /// <summary>
        /// Cria o formulário de execução de sentença SQL, preenchendo os parâmetros com os valores da linha especificada.
        /// </summary>
        /// <param name="coligada">Código da coligada.</param>
        /// <param name="sistema">Código do Sistema.</param>
        /// <param name="codSentenca">Código da Sentença SQL.</param>
        /// <param name="rowParams">Linha contendo os parâmetros a preencher.</param>
        internal SOLRITRAFormConsSQLExec(int coligada, string sistema, string codSentenca, DataRow rowParams)
        {
            InitializeComponent();
            SetupToolBar();
            SetupLayout();

            ConsultaSQL = GetConsSQL(coligada, sistema, codSentenca);
            RowParams = rowParams;
        }

        /// <summary>
        /// Starts with every result column at zero width, so nothing shows until Load picks a view.
        /// </summary>
        private void SetupLayout()
        {
            SetActiveResultColumn(LayoutOpt.None);
        }

        /// <summary>
        /// Executa uma sentença SQL.
        /// </summary>
        /// <param name="coligada">Código da coligada.</param>
        /// <param name="sistema">Código do Sistema.</param>
        /// <param name="codSentenca">Código da Sentença SQL.</param>
        /// <param name="modal">Indica se o formulário é modal.</param>
        public static DataSet ExecSQL(int coligada, string sistema, string codSentenca, bool modal)
        {
            // Delegates with no fill row, so every parameter starts with the value the server
            // returned.
            return ExecSQL(coligada, sistema, codSentenca, (DataRow)null, modal);
        }

        /// <summary>
        /// Executa uma sentença SQL, preenchendo os parâmetros com os valores da linha especificada.
        /// </summary>
        /// <param name="coligada">Código da coligada.</param>
        /// <param name="sistema">Código do Sistema.</param>
        /// <param name="codSentenca">Código da Sentença SQL.</param>
        /// <param name="rowParams">Linha contendo os parâmetros a preencher.</param>
        /// <param name="modal">Indica se o formulário é modal.</param>
        public static DataSet ExecSQL(int coligada, string sistema, string codSentenca,
                                                      DataRow rowParams, bool modal)
        {
            // A modal call returns after the form closes. A non-modal call returns once Show has run
            // Load, with the data set that each later execution fills.
            SOLRITRAFormConsSQLExec form = new SOLRITRAFormConsSQLExec(coligada, sistema, codSentenca, rowParams);
            if (modal)
                form.ShowDialog();
            else
                form.Show();

            return form.SqlDataSet;
        }

        /// <summary>
        /// Executa uma sentença SQL em um container, sem apresentar botões Fechar e Executar.
        /// </summary>
        /// <param name="coligada">Código da coligada.</param>
        /// <param name="sistema">Código do Sistema.</param>
        /// <param name="codSentenca">Código da Sentença SQL.</param>
        /// <param name="rowParams">Linha contendo os parâmetros a preencher.</param>
        /// <param name="container">Container onde será inserido o form com a execução.</param>
        public static SOLRITRAFormConsSQLExec ExecSQL(int coligada, string sistema, string codSentenca,
                                                      DataRow rowParams, Control container)
        {
            // Passes null options, so the form keeps its default SqlOptions.
            return ExecSQL(coligada, sistema, codSentenca, rowParams, container, null);
        }

        /// <summary>
        /// Executa uma sentença SQL em um container, sem apresentar botões Fechar e Executar.
        /// </summary>
        /// <param name="coligada">Código da coligada.</param>
        /// <param name="sistema">Código do Sistema.</param>
        /// <param name="codSentenca">Código da Sentença SQL.</param>
        /// <param name="rowParams">Linha contendo os parâmetros a preencher.</param>
        /// <param name="container">Container onde será inserido o form com a execução.</param>
        /// <param name="sqlOptions">Opções para o Form de execução.</param>
        public static SOLRITRAFormConsSQLExec ExecSQL(int coligada, string sistema, string codSentenca,
            DataRow rowParams, Control container, SOLRITRAFormConsSQLExecOptions sqlOptions)
        {
            //
            // 1) Cria a instância do Form conforme os parâmetros
            //
            SOLRITRAFormConsSQLExec form =
                new SOLRITRAFormConsSQLExec(coligada, sistema, codSentenca, rowParams);

            //
            // 2) Configura como um form não Top-level (somente para container)
            //
            form.FormBorderStyle = FormBorderStyle.None;
            // A form that is not top-level can be parented into another control. LoadParams and
            // ConfigContainer check TopLevel and apply the embedded options.
            form.TopLevel = false;
            // Hides the bottom bar that holds the Fechar button.
            form.pnBot.Visible = false;
            // Options must be set before Show, because Load applies them through LoadParams and
            // ConfigContainer.
            if (sqlOptions != null)
                form.SqlOptions = sqlOptions;
            form.Dock = DockStyle.Fill;
            form.WindowState = FormWindowState.Normal;

            //
            // 3) Insere o form sem top-level no container
            //
            form.Parent = container;
            // ConfigContainer runs here and again in Load. The null Button check inside it keeps
            // custom menu buttons from being added twice.
            form.ConfigContainer();
            form.Show();

            return form;
        }

        #region Properties

        private DataSet ConsultaSQL
        {
            get { return _consultaSQL; }
            set
            {
                // Clears both labels when the definition is null or GCONSSQL has no rows.
                _consultaSQL = value;
                if (ConsultaSQLRow != null)
                {
                    //Title
                    lbNomeSentenca.Text = Convert.ToString(ConsultaSQLRow["TITULO"]);
                    //SQL
                    tbSentenca.Text = Convert.ToString(ConsultaSQLRow["SENTENCA"]);
                }
                else
                {
                    lbNomeSentenca.Text = "";
                    tbSentenca.Text = "";
                }
            }
        }
        private DataRow ConsultaSQLRow
        {
            get
            {
                // Returns the first row of GCONSSQL, or null when the data set is null or the
                // table is empty.
                return (_consultaSQL != null && _consultaSQL.Tables["GCONSSQL"].Rows.Count > 0) ? _consultaSQL.Tables["GCONSSQL"].Rows[0] : null;
            }
        }
        public DataRow RowParams
        {
            get { return _rowParams; }
            set { _rowParams = value; }
        }

        private DataSet SqlDataSet
        {
            get { return _sqlDataSet; }
            set { _sqlDataSet = value; }
        }

        private IRMSConsSQLExecServer ExecSQLServer
        {
            get
            {
                // Created through the broker on first access and reused afterward. The setter lets
                // a caller supply its own server object.
                if (_execSQLServer == null)
                    _execSQLServer = SOLRITRABroker.CreateServer<IRMSConsSQLExecServer>("SOLRITRAConsSQLExecServer");
                return _execSQLServer;
            }
            set
            {
                _execSQLServer = value;
            }
        }

        #endregion

        /// <summary>
        /// Each value is a column index of layoutResults: Result 0 is gridResult, InfoWait 1 is the
        /// loading panel, InfoParammeters 2 is the prompt to fill parameters, Image 3 is the
        /// picture box and Record 4 is the record view. None (5) matches no column and leaves all
        /// of them at zero width.
        /// </summary>
        private enum LayoutOpt { Result, InfoWait, InfoParammeters, Image, Record, None };
        /// <summary>
        /// The view InternalExecSQL ends in. It decides which column is shown last and whether grid
        /// highlighting runs.
        /// </summary>
        private enum ViewMode { Grid, Image, Record }

        /// <summary>
        /// Shows only one result column. Every column gets absolute width 0, then the chosen one
        /// gets 100 percent. For example, Image makes index 3 take all the width while the other
        /// four columns shrink to nothing.
        /// </summary>
        private void SetActiveResultColumn(LayoutOpt activeRes)
        {
            // The panel is hidden and messages are pumped so the old column does not flash while
            // widths change. The finally block makes it visible again even if a style assignment
            // throws.
            layoutResults.Visible = false;
            Application.DoEvents();
            layoutResults.SuspendLayout();

            try
            {
                for (int t = 0; t < layoutResults.ColumnCount; t++)
                {
                    layoutResults.ColumnStyles[t].SizeType = SizeType.Absolute;
                    layoutResults.ColumnStyles[t].Width = 0;
                }
                if (activeRes != LayoutOpt.None)
                {
                    layoutResults.ColumnStyles[(int)activeRes].SizeType = SizeType.Percent;
                    layoutResults.ColumnStyles[(int)activeRes].Width = 100;
                }
            }
            finally
            {
                layoutResults.Visible = true;
                layoutResults.ResumeLayout();
                Application.DoEvents();
            }
        }

        #region Form Events

        private void SOLRITRAFormExecSQL_Load(object sender, EventArgs e)
        {

            //
            // Cria o cache de contexto para execução.
            //

            SOLRITRAContextManager.Reset();

            // A fresh data set for each load. ExecSQL returns this same instance, so it must exist
            // before the first run fills it.
            _sqlDataSet = new DataSet();

            //
            // Carrega os parâmetros e as telas iniciais
            //
            LoadParams();

            //
            // Redimensiona controles de layout conforme necessidades de visualização
            //

            if (Parameters.Rows.Count > 0 && !HasAllParamData())
            {
                //
                // Há parametros e os mesmos não foram informados: solicita preenchimento
                //
                btnExecutar.Enabled = true;
                // Shows column 2, the message asking for parameters, and waits for Executar.
                SetActiveResultColumn(LayoutOpt.InfoParammeters);
            }
            else
            {
                //
                // Os parametros foram informados: executa
                //
                btnExecutar.Enabled = false;
                // Runs when there are no parameters or all were filled from RowParams.
                // VerifyExecState inside this call sets btnExecutar's state again.
                InternalExecSQL();
            }

            //
            // Força atualização do form, permitindo visualizar informações enquanto outras procedures são executadas
            //

            Application.DoEvents();
            // Applies embedded options and custom toolbar buttons; calling it again adds no
            // duplicate buttons.
            ConfigContainer();

            //
            // Monta as opções de ações desta sentença e as insere no menu do result.
            //

            SortedList<string, SOLRITRAAction> sortedActions = new SortedList<string, SOLRITRAAction>();

            // Each definition row names an action that the broker creates. Rows whose action is
            // not a SOLRITRAActionView are skipped.
            DataTable table = ConsultaSQL.Tables["GConsSQLActions"];
            String nomeAction;
            SOLRITRAActionView actionView;

            foreach (DataRow row in table.Rows)
            {
                nomeAction = Convert.ToString(row["NOMEACTION"]);
                actionView = SOLRITRABroker.CreateAction(nomeAction) as SOLRITRAActionView;
                if (actionView != null)
                {
                    // SortedList orders the menu items by caption, and a second action with the
                    // same caption makes Add throw.
                    sortedActions.Add(actionView.Caption, actionView);
                    // When several rows have PADRAO 1, the last one read becomes the default
                    // action.
                    if (Convert.ToInt16(row["PADRAO"]) == 1)
                        DefaultAction = actionView;
                }
            }

            ToolStripMenuItem menuAction;
            foreach (KeyValuePair<string, SOLRITRAAction> k in sortedActions)
            {
                menuAction = new ToolStripMenuItem(k.Key);
                // Tag carries the action, so the shared click handler knows which one to run.
                menuAction.Tag = k.Value;
                menuAction.Click += new EventHandler(OnActionMenuClick);
                if (DefaultAction == k.Value)
                    menuAction.Font = new Font(menuAction.Font, FontStyle.Bold);
                contextMenuResult.Items.Add(menuAction);
            }

            //
            // Adiciona os itens da ultragrid na parte de baixo
            //

            if (gridResult.ContextMenuStrip.Items.Count > 0)
            {
                contextMenuResult.Items.Add(new ToolStripSeparator());

                // Always reads item 0. Adding an item to contextMenuResult takes it out of the
                // grid's own menu, so the count drops on each pass and the loop ends.
                while (gridResult.ContextMenuStrip.Items.Count > 0)
                    contextMenuResult.Items.Add(gridResult.ContextMenuStrip.Items[0]);
            }

            // The merged menu replaces the grid's own menu; its Opening handler activates the
            // clicked row first.
            gridResult.ContextMenuStrip = contextMenuResult;
        }

        private void OnActionMenuClick(object sender, EventArgs e)
        {
            // contextMenuResult_Opening has already activated the right-clicked row, so
            // ExecuteAction reads that row.
            ExecuteAction((SOLRITRAActionView)(((ToolStripMenuItem)sender).Tag));
        }

        private void ExecuteAction(SOLRITRAActionView action)
        {
            // Without an active row there are no key values, so nothing runs.
            if (gridResult.ActiveRow == null)
                return;

            //
            // Monta os parametros que serão informados para a execução da shortcut
            //

            string actionName = action.GetType().Name;
            // Keyed by ORDEM, so arguments come out in ascending order, and a duplicate ORDEM for
            // the same action makes Add throw. Example: rows (ORDEM 2, COLUNA B) and (ORDEM 1,
            // COLUNA A) give the arguments [value of A, value of B].
            SortedList<int, string> valuesOrder = new SortedList<int, string>();

            // Key rows are matched to the action by its class name, short or full (the broker
            // creates the action from either).
            foreach (DataRow row in ConsultaSQL.Tables["GConsSQLActionsKey"].Rows)
                if (String.Compare(Convert.ToString(row["NOMEACTION"]), actionName) == 0 || String.Compare(Convert.ToString(row["NOMEACTION"]), action.GetType().FullName) == 0)
                    valuesOrder.Add(Convert.ToInt32(row["ORDEM"]), Convert.ToString(row["COLUNA"]));

            //
            // Recupera os valores de cada key da linha selecionada
            //

            object[] paramActions = new object[valuesOrder.Count];

            int idx = 0;
            // Each value comes from the active row's cell named by COLUNA.
            foreach (KeyValuePair<int, string> k in valuesOrder)
                paramActions[idx++] = gridResult.ActiveRow.Cells[k.Value].Value;

            action.Execute(paramActions);
        }

        internal void ConfigContainer()
        {
            // An embedded form takes the statement check box state, and the visibility of both
            // check boxes, from SqlOptions. A top-level form keeps the states set in
            // InitializeComponent.
            if (!TopLevel)
            {
                checkShowSentence.Checked = SqlOptions.ShowConsSQL;
                checkShowSentence.Visible = SqlOptions.ShowCheckConsSQL;
                checkShowParameters.Visible = SqlOptions.ShowCheckParameters;
            }

            //
            // Insere as opções adicionais de menu no toolbar
            //

            ToolBarButton btn;

            // A custom menu with no button yet gets one, with its image appended to the shared
            // image list and the last index used. The stored Button lets toolBar_ButtonClick find
            // the menu later.
            foreach (SOLRITRAFormConsSQLExecOptions.SQLMenu menu in SqlOptions.Menus)
            {
                if (menu.Button == null)
                {
                    btn = new ToolBarButton(menu.Nome);
                    btn.ToolTipText = menu.Nome;
                    toolBar.ImageList.Images.Add(menu.Imagem);
                    btn.ImageIndex = toolBar.ImageList.Images.Count - 1;
                    toolBar.Buttons.Add(btn);
                    menu.Button = btn;
                }
            }

            //
            // Atualiza o toolbar conforme parâmetros
            //

            if (!SqlOptions.ShowToolbarDesc)
            {
                // Without descriptions, every button, built-in or custom, shows only its icon.
                foreach (ToolBarButton b in toolBar.Buttons)
                    b.Text = string.Empty;
            }
        }

        private void SOLRITRAFormConsSQLExec_Idle(object sender, System.EventArgs e)
        {
            // Runs on the form's Idle event. It keeps Executar tied to complete parameters, and
            // Imprimir and Exportar tied to a non-empty grid.
            VerifyExecState();
            VerifyPrintState();
        }

        private void mnuExportToCSV_Click(object sender, System.EventArgs e)
        {
            SOLRITRAContextManager.Reset();
            // CSV is written from the result table, while the XLS, PDF and XPS exports read the
            // grid.
            SOLRITRADocumentExporter.ExportToCSV(_result);
        }

        private void btnFechar_Click(object sender, System.EventArgs e)
        {
            SOLRITRAContextManager.Reset();
            this.Close();
        }

        private void checkViewSentence_CheckedChanged(object sender, System.EventArgs e)
        {
            // Unchecking collapses splitMain's first panel, which holds the statement title and
            // text.
            splitMain.Panel1Collapsed = !((CheckBox)sender).Checked;
        }

        private void checkShowParameters_CheckedChanged(object sender, System.EventArgs e)
        {
            // Unchecking collapses the pane that holds the parameter grid.
            splitParams.Panel1Collapsed = !((CheckBox)sender).Checked;
        }

        private void gridParamsUsr_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridViewRow row = gridParamsUsr.Rows[e.RowIndex];
            DataGridViewCell cell = row.Cells[e.ColumnIndex];
            // Before editing, the cell takes the Type stored in the hidden Tipo column, or string
            // when Tipo is DBNull, so the grid converts the input to that type.
            if (row.Cells["Tipo"].Value == DBNull.Value)
            {
                cell.ValueType = typeof(string);
            }
            else
            {
                Type type = (Type)row.Cells["Tipo"].Value;
                // ReSharper disable once AssignNullToNotNullAttribute
                cell.ValueType = type;
            }
        }
        #endregion

        #region Basic Functions

        private object[] GetParamsToExecute()
        {
            // Turns each parameter's text into a typed argument, in the order of the Parameters
            // rows. An empty value throws the must-be-informed message before the try, so that
            // message is not replaced. A parse failure inside the try becomes the
            // not-informed-correctly message, which names the parameter and its TipoDesc.
            ArrayList paramToExecute = new ArrayList();
            foreach (DataRow row in Parameters.Rows)
            {
                if (row["Valor"] == DBNull.Value || string.IsNullOrEmpty(row["Valor"].ToString()))
                    throw new Exception(string.Format(Resources.SLibValidConsSQLParamDeveSerInformado, row["Nome"]));

                string stringValue = row["Valor"].ToString();

                try
                {
                    Type type = typeof(string);
                    // A Tipo of null or DBNull means the value is passed as string.
                    if (row["Tipo"] != null && row["Tipo"] != DBNull.Value)
                        type = (Type)row["Tipo"];

                    // Only DateTime, Decimal and Int32 are parsed, using the current culture; any
                    // other Type passes the text unchanged. Example: Tipo Int32 with Valor "12"
                    // adds 12, while "12a" throws the type message.
                    if (type.UnderlyingSystemType.Equals(typeof(DateTime)))
                    {
                        paramToExecute.Add(DateTime.Parse(stringValue));
                    }
                    else if (type.UnderlyingSystemType.Equals(typeof(Decimal)))
                    {
                        paramToExecute.Add(Decimal.Parse(stringValue));
                    }
                    else if (type.UnderlyingSystemType.Equals(typeof(Int32)))
                    {
                        paramToExecute.Add(Int32.Parse(stringValue));
                    }
                    else
                    {
                        paramToExecute.Add(stringValue);
                    }
                }
                catch
                {
                    throw new Exception(string.Format(Resources.SLibValidConsSQLParamNaoInformCorretamente,
                                                      row["Nome"], row["TipoDesc"]));
                }
            }
            return paramToExecute.ToArray();
        }

        public void InternalExecSQL()
        {

            //
            // Cria o cache de contexto para execução.
            //

            SOLRITRAContextManager.Reset();

            // Returns without running when a parameter is empty; the call also refreshes the
            // Executar button.
            if (!VerifyExecState())
                return;

            // Starts as Grid and changes to Image or Record only when that view is built.
            ViewMode mode = ViewMode.Grid;
            // Hidden at the start; it is shown again below only for a single-row grid result.
            checkShowRecord.Visible = false;

            // Shows the loading message while the call runs. The finally block below always
            // replaces it, even if parsing or the server call throws.
            SetActiveResultColumn(LayoutOpt.InfoWait);

            try
            {
                // Lets the loading message paint before the blocking server call.
                Application.DoEvents();

                //
                // Recupera valores dos parametros do usuário
                //

                object[] paramToExecute = GetParamsToExecute();

                //
                // Executa a sentença e exibe os dados
                //

                _result = ExecSQLServer.ExecSQL(
                    Convert.ToInt16(ConsultaSQLRow["CODCOLIGADA"]),
                    Convert.ToString(ConsultaSQLRow["APLICACAO"]),
                    Convert.ToString(ConsultaSQLRow["CODSENTENCA"]),
                    SOLRITRASession.Context.CodUsuario,
                    paramToExecute);
                // ExecSQL(..., modal) returns this data set: it holds the last result.
                _sqlDataSet.Tables.Clear();
                _sqlDataSet.Tables.Add(_result);

                //
                // Verifica se é um resultado que pode ser exibido como imagem.
                //
                if (_result.Rows.Count == 1 && _result.Columns.Count <= 2)
                {
                    // An image view needs exactly one row, at most two columns and a byte[]
                    // column. A string column, if any, becomes the tooltip; with two string
                    // columns the last one read is used.
                    DataColumn columnTypeImage = null;
                    DataColumn columnTooltipImage = null;
                    foreach (DataColumn column in _result.Columns)
                    {
                        if (column.DataType == typeof(string))
                            columnTooltipImage = column;
                        else if (column.DataType == typeof(byte[]))
                            columnTypeImage = column;
                    }

                    if (columnTypeImage != null)
                    {
                        try
                        {
                            //
                            // Tenta exibir a imagem no picturebox
                            //
                            byte[] imageData = _result.Rows[0][columnTypeImage] as byte[];
                            ImageConverter converter = new ImageConverter();
                            // If the bytes do not convert to an image, the empty catch leaves mode
                            // at Grid and the result shows in the grid.
                            pictureBoxImage.Image = (Image)converter.ConvertFrom(imageData);

                            if (columnTooltipImage != null)
                                toolTip.SetToolTip(pictureBoxImage,
                                    Convert.ToString(_result.Rows[0][columnTooltipImage]));

                            mode = ViewMode.Image;

                            //
                            // Caso falhe a exibição da imagem, exibir normalmente no grid.
                            //
                        }
                        catch
                        { }
                    }
                }

                //
                // Exibe como um grid com os resultados.
                //
                if (mode != ViewMode.Image)
                {

                    // This binding source feeds both the grid and the record view.
                    bindingSourceData.DataSource = _result;
                    bindingSourceData.AllowEdit = false;
                    // The record toggle is offered only for a single-row result.
                    checkShowRecord.Visible = (_result.Rows.Count == 1);

                    // The record view needs exactly one row and the toggle checked; in every other
                    // case the grid is bound.
                    if (_result.Rows.Count != 1 || !checkShowRecord.Checked)
                        gridResult.DataSource = bindingSourceData;
                    else
                    {
                        // Record mode selects its column here, so the finally switch has no Record
                        // case.
                        SetActiveResultColumn(LayoutOpt.Record);
                        recordView.BeginUpdate();

                        try
                        {
                            // Items are rebuilt from the result's columns on every run, between
                            // BeginUpdate and EndUpdate.
                            recordView.Items.Clear();

                            SOLRITRARecordViewItem item;
                            foreach (DataColumn column in _result.Columns)
                            {
                                item = new SOLRITRARecordViewItem();
                                item.Name = column.ColumnName;
                                // The caption comes from the column's Label property, not from its
                                // name.
                                item.Caption = Convert.ToString(DataProps.GetProps(column, ColProps.Label));

                                // Int16 and Int32 map to Integer; Decimal, Double and Single map
                                // to Float; bool maps to CheckBox; other non-date types are
                                // treated as text.
                                if (column.DataType == typeof(Int32) || column.DataType == typeof(Int16))
                                {
                                    item.Type = SOLRITRARecordViewItemType.Integer;
                                } else
                                if (column.DataType == typeof(Decimal) ||
                                    column.DataType == typeof(Double) ||
                                    column.DataType == typeof(Single))
                                {
                                    item.Type = SOLRITRARecordViewItemType.Float;
                                } else
                                if (column.DataType == typeof(bool))
                                {
                                    item.Type = SOLRITRARecordViewItemType.CheckBox;
                                } else
                                if (column.DataType == typeof(DateTime))
                                {
                                    // DBNull gives null here and a Date field. A value at exactly
                                    // midnight also shows as Date; a value with a time part shows
                                    // as DateTime.
                                    object dateValue = _result.Rows[0][column] as DateTime?;
                                    if(dateValue == null || (((DateTime)dateValue).Hour == 0 &&
                                                             ((DateTime)dateValue).Minute == 0 &&
                                                             ((DateTime)dateValue).Second == 0))
                                        item.Type = SOLRITRARecordViewItemType.Date;
                                    else
                                        item.Type = SOLRITRARecordViewItemType.DateTime;
                                }
                                else
                                {
                                    string strValue = Convert.ToString(_result.Rows[0][column]);
                                    // Text longer than 255 characters becomes a memo field.
                                    if (strValue.Length > 255)
                                    {
                                        item.Type = SOLRITRARecordViewItemType.Memo;
                                    }
                                    else
                                    {
                                        item.Type = SOLRITRARecordViewItemType.String;
                                        // The width is the text length times the font size in
                                        // points, with a floor of 120. Example: 10 characters at
                                        // 8.25 pt give 82, which is raised to 120; 20 characters
                                        // give 165.
                                        item.MaxWidth = (int)(strValue.Length * recordView.Font.SizeInPoints);
                                        if (item.MaxWidth < 120) item.MaxWidth = 120;
                                    }
                                }
                                recordView.Items.Add(item);
                            }
                        }
                        finally
                        {
                            recordView.EndUpdate();
                        }

                        // The action button shows only when the definition marks a default action.
                        pnlButtonAction.Visible = (DefaultAction != null);
                        mode = ViewMode.Record;
                    }
                }
            }
            finally
            {
                //
                // Fecha a porção de informação sobre geração das informações
                //
                switch (mode)
                {
                    case ViewMode.Image:
                        SetActiveResultColumn(LayoutOpt.Image);
                        break;
                    // Mode is still Grid when an exception left the try early, so the result
                    // column is shown before the exception propagates.
                    case ViewMode.Grid:
                        SetActiveResultColumn(LayoutOpt.Result);
                        gridResult.Refresh();
                        break;
                }
            }

            //
            // Se for modo grid, configura os campos que estão destacados.
            //
            if (mode == ViewMode.Grid)
            {
                // Highlight rules are rows of GConsSQLCamposConfig, with COLUNA, OPERADOR, VALOR
                // and the optional CORFUNDO and CORFONTE.
                DataTable camposConfig = ConsultaSQL.Tables["GConsSQLCamposConfig"];

                if (camposConfig.Rows.Count > 0)
                {
                    foreach (DataColumn column in _result.Columns)
                    {
                        //
                        // Encontra a lista de colunas que contém os padrões.
                        //
                        List<DataRow> filtrado = new List<DataRow>();
                        foreach (DataRow rowConfigCol in camposConfig.Rows)
                        {
                            // Column names match case-insensitively.
                            if (String.Compare(Convert.ToString(rowConfigCol["COLUNA"]),
                                column.ColumnName, true) == 0)
                                filtrado.Add(rowConfigCol);
                        }

                        if (filtrado.Count <= 0)
                            continue;

                        // Rules are tested against the value of every grid row, converted to text.
                        foreach (UltraGridRow row in gridResult.Rows)
                        {
                            //
                            // Recupera a célula e verifica os filtros.
                            //

                            UltraGridCell cell = row.Cells[column.ColumnName];

                            if (cell == null)
                                continue;

                            for (int i = 0; i < filtrado.Count; i++)
                            {
                                string operador = Convert.ToString(filtrado[i]["OPERADOR"]);
                                string valor = Convert.ToString(filtrado[i]["VALOR"]);
                                string valorCell = Convert.ToString(cell.Value);

                                // Every matching rule applies in table order, so a later match
                                // overrides the colors set by an earlier one.
                                if (IsConfigValid(operador, valor, valorCell))
                                {
                                    //
                                    // Formata os campos deste tipo, caso o campo esteja sendo exibido.
                                    //
                                    if (filtrado[i]["CORFUNDO"] != DBNull.Value)
                                        cell.Appearance.BackColor =
                                            Color.FromArgb(Convert.ToInt32(filtrado[i]["CORFUNDO"]));

                                    // Like CORFUNDO, the stored integer is read by Color.FromArgb
                                    // as packed ARGB, so its top byte sets the alpha.
                                    if (filtrado[i]["CORFONTE"] != DBNull.Value)
                                        cell.Appearance.ForeColor =
                                            Color.FromArgb(Convert.ToInt32(filtrado[i]["CORFONTE"]));
                                }
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Avalia se o valor de uma célula atende os critérios da configuração selecionada.
        /// </summary>
        /// <param name="op">Operador a analisar.</param>
        /// <param name="opValue">Valor do operador para comparar.</param>
        /// <param name="cellValue">Valor da célula a analisar.</param>
        private bool IsConfigValid(string op, string opValue, string cellValue)
        {
            // Compares as decimals when both strings parse as decimal, as dates when both parse as
            // DateTime, and as strings otherwise. Example: op ">", opValue "10" and cellValue "9"
            // compare 9 > 10 and give false, although in string order "9" comes after "10".
            bool ret = false;

            decimal numValOp;
            decimal numCellVal;

            DateTime dateValOp;
            DateTime dateCellValue;

            if (decimal.TryParse(opValue, out numValOp) && decimal.TryParse(cellValue, out numCellVal))
            {
                //
                // Compara neste formato
                //

                switch (op)
                {
                    case ">":
                        ret = numCellVal > numValOp;
                        break;
                    case ">=":
                        ret = numCellVal >= numValOp;
                        break;
                    case "<":
                        ret = numCellVal < numValOp;
                        break;
                    case "<=":
                        ret = numCellVal <= numValOp;
                        break;
                    case "<>":
                        ret = numCellVal != numValOp;
                        break;
                    // Any operator not listed, "=" included, tests for equality.
                    default:
                        ret = numCellVal == numValOp;
                        break;
                }
            }
            else if (DateTime.TryParse(opValue, out dateValOp) && DateTime.TryParse(cellValue, out dateCellValue))
            {
                switch (op)
                {
                    case ">":
                        ret = dateCellValue > dateValOp;
                        break;
                    case ">=":
                        ret = dateCellValue >= dateValOp;
                        break;
                    case "<":
                        ret = dateCellValue < dateValOp;
                        break;
                    case "<=":
                        ret = dateCellValue <= dateValOp;
                        break;
                    case "<>":
                        ret = dateCellValue != dateValOp;
                        break;
                    default:
                        ret = dateCellValue == dateValOp;
                        break;
                }
            }
            else
            {
                switch (op)
                {
                    case ">":
                        // String.CompareTo orders by the current culture's rules.
                        ret = cellValue.CompareTo(opValue) > 0;
                        break;
                    case ">=":
                        ret = cellValue.CompareTo(opValue) >= 0;
                        break;
                    case "<":
                        ret = cellValue.CompareTo(opValue) < 0;
                        break;
                    case "<=":
                        ret = cellValue.CompareTo(opValue) <= 0;
                        break;
                    case "<>":
                        ret = cellValue.CompareTo(opValue) != 0;
                        break;
                    default:
                        ret = cellValue.CompareTo(opValue) == 0;
                        break;
                }
            }

            return ret;
        }

        private void LoadParams()
        {
            // The server derives the parameters from the statement text in GCONSSQL; they are
            // filled from RowParams before binding.
            SOLRITRAContextManager.Reset();

            String sentenca = Convert.ToString(ConsultaSQLRow["SENTENCA"]);
            Parameters = ExecSQLServer.GetSQLParameters(sentenca);
            LoadViewValues();

            // With no parameters, or when embedded, the parameter pane follows SqlOptions instead
            // of staying shown.
            if ((Parameters.Rows.Count == 0) || !TopLevel)
            {
                checkShowParameters.Checked = SqlOptions.ShowParameters;
                checkShowParameters.Visible = SqlOptions.ShowCheckParameters;
                _hasParameters = false;
            }

            bindingSourceParams.DataSource = Parameters;
            // Under Mono the grid maps its columns to the fields only when its DataSource is set.
            gridParamsUsr.DataSource = null;
            gridParamsUsr.DataSource = bindingSourceParams;
        }

        private void LoadViewValues()
        {
            // Without a fill row, all values stay as the server returned them. Parameters whose
            // names are not columns of RowParams are left untouched.
            if (RowParams == null)
                return;
            foreach (DataRow row in Parameters.Rows)
            {
                if (RowParams.Table.Columns.Contains(row["Nome"].ToString()))
                {
                    // Copies the row's value under the parameter's name, DBNull included.
                    row["Valor"] = RowParams[row["Nome"].ToString()];
                }
            }
        }

        private bool VerifyPrintState()
        {
            // Print and export need at least one grid row.
            bool b = (gridResult.Rows.Count > 0);
            btnImprimir.Enabled = b;
            btnExport.Enabled = b;
            return b;
        }

        public bool VerifyExecState()
        {
            // Runs on Idle and at the start of each execution; Executar is enabled exactly when
            // HasAllParamData returns true.
            bool b = HasAllParamData();
            btnExecutar.Enabled = b;
            return b;
        }

        private bool HasAllParamData()
        {
            bool result = true;
            // Any empty Valor cell makes the result false, and a grid with no rows gives true.
            // Example: two rows with one blank give false.
            foreach (DataGridViewRow row in gridParamsUsr.Rows)
            {
                if (string.IsNullOrEmpty(Convert.ToString(row.Cells["Valor"].Value)))
                {
                    result = false;
                    break;
                }
            }
            bool b = false;
            if (gridParamsUsr.Rows.Count > 0)
                b = result;
            else
                b = true;
            return b;
        }

        #endregion

        #region ToolBar

        private void SetupToolBar()
        {
            // create the Export drop down menu
            btnExport.DropDownMenu = new ContextMenu();
            // Builds the Exportar drop-down with CSV, XLS, PDF and XPS items, each with an icon
            // taken from imageList by key.
            MenuItemEx mnucsv = new MenuItemEx(Resources.SLibExportarParaCSV, mnuExportToCSV_Click);
            mnucsv.Image = imageList.Images["butExcel.bmp"];
            MenuItemEx mnuxls = new MenuItemEx(Resources.SLibExportarParaXLS, mnuExportToXLS_Click);
            mnuxls.Image = imageList.Images["butExcel.bmp"];
            MenuItemEx mnupdf = new MenuItemEx(Resources.SLibExportarParaPDF, mnuExportToPDF_Click);
            mnupdf.Image = imageList.Images["butPDF.gif"];
            MenuItemEx mnuxps = new MenuItemEx(Resources.SLibExportarParaXPS, mnuExportToXPS_Click);
            mnuxps.Image = imageList.Images["butXPS.gif"];

            btnExport.DropDownMenu.MenuItems.Add(mnucsv);
            btnExport.DropDownMenu.MenuItems.Add(mnuxls);
            btnExport.DropDownMenu.MenuItems.Add(mnupdf);
            btnExport.DropDownMenu.MenuItems.Add(mnuxps);
        }

        private void mnuExportToPDF_Click(object sender, EventArgs e)
        {
            SOLRITRAContextManager.Reset();
            ExportToFile("pdf");
        }

        private void mnuExportToXPS_Click(object sender, EventArgs e)
        {
            SOLRITRAContextManager.Reset();
            ExportToFile("xps");
        }

        private void ExportToFile(string fileExt)
        {
            SOLRITRAContextManager.Reset();
            SOLRITRADocumentExporter.UltraGridExportToFile(gridResult, fileExt);
        }

        private void mnuExportToXLS_Click(object sender, EventArgs e)
        {
            SOLRITRAContextManager.Reset();
            SOLRITRADocumentExporter.UltraGridExportToXLS(gridResult);
        }

        private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            SOLRITRAContextManager.Reset();
            if (e.Button == btnExecutar)
            {
                // Commits a pending cell edit, so the typed value reaches Parameters before
                // GetParamsToExecute reads it.
                gridParamsUsr.EndEdit();
                InternalExecSQL();
            }

            if (e.Button == btnImprimir)
            {
                // Printing hands the result table to the broker's print action.
                SOLRITRAActionServ action = (SOLRITRAActionServ)SOLRITRABroker.CreateAction("GlbFieldsToPrintAction");
                action.OwnerData = _result;
                action.Execute();
            }

            //
            // Executa o evento definido no botão do menu do usuário, caso exista.
            //
            foreach (SOLRITRAFormConsSQLExecOptions.SQLMenu menu in SqlOptions.Menus)
                if (menu.Button == e.Button)
                    menu.EventHandler.Invoke(this, EventArgs.Empty);
        }

        #endregion

        private void gridResult_BeforeRowFilterDropDown(object sender, BeforeRowFilterDropDownEventArgs e)
        {
            //
            // Remove a opção de filtrar por custom
            //
            int customIdx = e.ValueList.FindString("(Custom)");
            // FindString returns a negative index when the entry is absent, and then nothing is
            // removed.
            if (customIdx >= 0)
                e.ValueList.ValueListItems.RemoveAt(customIdx);
        }

        private void gridResult_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            // Runs the default action on the active row when one is set.
            ExecuteDefaultAction();
        }

        private void ExecuteDefaultAction()
        {
            if (DefaultAction != null)
                ExecuteAction(DefaultAction);
        }

        //
        // Ativa a célula onde foi feito o botão direito
        //
        private void contextMenuResult_Opening(object sender, CancelEventArgs e)
        {
            // Converts the screen cursor position into grid coordinates to find the element under
            // the right-click.
            Point p = gridResult.PointToClient(Cursor.Position);
            UIElement clicked = gridResult.DisplayLayout.UIElement.ElementFromPoint(p);
            // Opening is cancelled unless a cell or row lies under the cursor, so the menu appears
            // only over something it can act on.
            if (clicked == null)
            {
                e.Cancel = true;
                return;
            }

            // Activating the clicked cell or row makes it the ActiveRow that ExecuteAction reads.
            if (clicked.SelectableItem is UltraGridCell)
                ((UltraGridCell)clicked.SelectableItem).Activate();
            else if (clicked.SelectableItem is UltraGridRow)
                ((UltraGridRow)clicked.SelectableItem).Activate();
            else
            {
                e.Cancel = true;
                return;
            }
        }

        private void checkShowRecord_CheckedChanged(object sender, EventArgs e)
        {
            // Toggling reruns the whole statement, so the result is redrawn in the chosen view.
            InternalExecSQL();
        }

        private void btnExecuteAction_Click(object sender, EventArgs e)
        {
            // This button in the record view runs the same default action as a grid double-click.
            ExecuteDefaultAction();
        }
    }
}
