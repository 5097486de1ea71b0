/*
 * Edits a list of database connection aliases loaded from LoginServer, bound as the "DbConfig"
 * table of a DataSet. On load, bindingSource connects that table to the alias grid and to the
 * editing controls, and a row with default values is added when the table is empty. A recurring
 * handler (the form's Idle event, or a timer) keeps dependent fields enabled to match their
 * checkboxes and enables Apply only while edits are pending. Apply and OK commit the current edit,
 * pass the whole DataSet to LoginServer to save, then accept the changes; Cancel only cancels the
 * pending edit. LoginServer must be assigned before the form loads, since loading, testing and
 * saving all call it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using CyroTro.Importer;

namespace CyroTro.WinForms
{
    /// <summary>
    /// Classe que representa um janela que contém as configurações para conexão com o banco de dados
    /// </summary>
    public class SOLRITRAFormAliasManager : SOLRITRAForm
    {
        #region IRMSLoginServer LoginServer

        /// <summary>
        /// Backing field for LoginServer; the form never sets it itself, and Load, btnTestar_Click
        /// and SaveConfig use it without a null check.
        /// </summary>
        private IRMSLoginServer _loginServer;
        /// <summary>
        /// Indica o objeto para controle de login com o banco de dados
        /// </summary>
        /// <value>O padrão é null</value>
        [DefaultValue((object)null)]
        public IRMSLoginServer LoginServer
        {
            get { return _loginServer; }
            set { _loginServer = value; }
        }
        #endregion


        #region Eventos

        #region Load
        private void SOLRITRAFormAliasManager_Load(object sender, EventArgs e)
        {
            _dataSet = LoginServer.LoadAliasData();
            // Marks every loaded row Unchanged, so only edits made in this dialog count as pending
            // changes for the Apply button.
            _dataSet.AcceptChanges();

            bindingSource.DataSource = _dataSet;
            bindingSource.DataMember = "DbConfig";
            // An empty table gets a default alias, so the bound controls always have a current row
            // right after loading.
            if (bindingSource.Count == 0)
                AddNewAlias();

            // Only the designer column dcAlias, bound to "Alias", is shown; no columns are
            // generated from the table.
            dgAlias.AutoGenerateColumns = false;
            // O grid foi ligado no InitializeComponent, antes dos dados: o Mono só liga as colunas
            // aos campos quando o DataSource muda.
            dgAlias.DataSource = null;
            dgAlias.DataSource = bindingSource;

            //Textos
            cAlias.DataBindings.Add(new Binding("Text", bindingSource, "Alias"));
            // Each binding reads and writes the named column of the current row, so moving in the
            // grid or navigator switches every control to that alias.
            cDbServer.DataBindings.Add(new Binding("Text", bindingSource, "DbServer"));
            cDbName.DataBindings.Add(new Binding("Text", bindingSource, "DbName"));
            //Tipo
            cDbType.DataBindings.Add(new Binding("Value", bindingSource, "DbType"));
            //Serviço
            cJob.DataBindings.Add(new Binding("Value", bindingSource, "JobServerEnabled"));
            cMaxThreads.DataBindings.Add(new Binding("Text", bindingSource, "JobServerMaxThreads"));
            cLocalOnly.DataBindings.Add(new Binding("Value", bindingSource, "JobServerLocalOnly"));
            //chart alert
            chkChartAlertEnabled.DataBindings.Add(new Binding("Value", bindingSource, "ChartAlertEnabled"));
            txtChartAlertPolling.DataBindings.Add(new Binding("Text", bindingSource, "ChartAlertPollingInterval"));
            //chart history
            chkChartHistoryEnabled.DataBindings.Add(new Binding("Value", bindingSource, "ChartHistoryEnabled"));
            txtChartHistoryPolling.DataBindings.Add(new Binding("Text", bindingSource, "ChartHistoryPollingInterval"));
            //rss mail
            chkRSSMailEnabled.DataBindings.Add(new Binding("Value", bindingSource, "RSSReaderMailEnabled"));
            txtRSSMailPollingInterval.DataBindings.Add(new Binding("Text", bindingSource, "RSSReaderMailPollingInterval"));

            // Under SOLRITRAContextManager.IsOffice, a WinForms timer refreshes the controls every 150
            // ms instead of the form's Idle event.
            if (SOLRITRAContextManager.IsOffice)
            {
                //Usar Timer por causa de um problema com o RMOffice que causava o travamento da aplicação
                //ao acessar um site e inicializar o Windows no modo offline
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer(this.components);
                // The timer is created in this.components, so it is disposed together with the
                // form in Dispose.
                timer.Tick += SOLRITRAFormAliasManager_Idle;
                timer.Interval = 150;
                timer.Start();
            }
            else
                this.Idle += SOLRITRAFormAliasManager_Idle;
        }

        /// <summary>
        /// Calls the checkbox handlers directly on every tick so each dependent field's Enabled
        /// stays equal to its checkbox, also after a row change updates the checkbox through data
        /// binding.
        /// </summary>
        private void SOLRITRAFormAliasManager_Idle(object sender, EventArgs e)
        {
            cJob_CheckedChanged(cJob, EventArgs.Empty);
            //chart alert
            chkChartAlertEnabled_CheckedChanged(chkChartAlertEnabled, EventArgs.Empty);
            //chart history
            chkChartHistoryEnabled_CheckedChanged(chkChartHistoryEnabled, EventArgs.Empty);
            //rss mail
            chkRSSMailEnabled_CheckedChanged(chkRSSMailEnabled, EventArgs.Empty);

            // After SaveConfig accepts the changes, the next tick disables Apply again until
            // something is edited.
            btnAplic.Enabled = bindingSource.HasChanges();
        }
        #endregion

        /// <summary>
        /// "SqlServer" shows the database name field and forces DbProvider to "SqlClient"; any
        /// other type hides it and forces "OracleClient". The comparison ignores case and the field
        /// is written only when it differs, so a provider of "sqlclient" with type SqlServer is
        /// left untouched.
        /// </summary>
        private void cDbType_ValueChanged(object sender, EventArgs e)
        {
            cDbName.Visible = cDbType.Value.ToString() == "SqlServer";

            // Row is null when there is no current alias, for example after the last one was
            // deleted; then only the visibility changes.
            if (bindingSource.Row != null)
            {
                if (cDbName.Visible)
                {
                    if (String.Compare(bindingSource.Row["DbProvider"].ToString(), "SqlClient", true) != 0)
                        bindingSource.SetFieldValue("DbProvider", "SqlClient");
                }
                else
                {
                    if (String.Compare(bindingSource.Row["DbProvider"].ToString(), "OracleClient", true) != 0)
                        bindingSource.SetFieldValue("DbProvider", "OracleClient");
                }
            }
        }

        #region buttons click
        /// <summary>
        /// Set once Apply has saved, so a later Cancel still returns OK because data was already
        /// written through LoginServer.
        /// </summary>
        private bool _hasApplic = false;
        private void btnAplic_Click(object sender, EventArgs e)
        {
            _hasApplic = true;
            SaveConfig();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // If SaveConfig throws, the exception leaves this method before DialogResult is set
            // and the form is not closed.
            SaveConfig();

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Discards the uncommitted edit of the current row; anything saved earlier by Apply
            // stays saved.
            bindingSource.CancelEdit();

            if (!_hasApplic)
                this.DialogResult = DialogResult.Cancel;
            else
                this.DialogResult = DialogResult.OK;
            this.Close();
        }
        #endregion

        #region Menu da barra de navegação

        private void bindingNavigatorAddNewItem_Click(object sender, EventArgs e)
        {
            AddNewAlias();
        }

        private void bindingNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            // The row is removed only when one is current and the user answers Yes; the removal
            // reaches LoginServer only on the next Apply or OK.
            if (bindingSource.Current != null && MessageBox.Show(Properties.Resources.SLibTextMsgBoxRemoverAlias, Properties.Resources.SLibCaptionMsgBoxRemoverAlias, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                bindingSource.RemoveCurrent();
        }
        #endregion

        private void btnTestar_Click(object sender, EventArgs e)
        {
            // Nothing is tested when there is no current row. The values are tested as they are in the row,
            // including edits that have not been saved.
            DataRowView rowView = (DataRowView)this.bindingSource.Current;
            if (rowView == null)
                return;
            // Values are taken from the underlying DataRow by column name and converted with
            // ToString, so a null column becomes an empty string.
            DataRow row = rowView.Row as DataRow;

            Cursor = Cursors.WaitCursor;
            try
            {
                string Alias = row["Alias"].ToString();
                string DbType = row["DbType"].ToString();
                string DbProvider = row["DbProvider"].ToString();
                string DbServer = row["DbServer"].ToString();
                string DbName = row["DbName"].ToString();
                string UserName = row["UserName"].ToString();
                string Password = row["Password"].ToString();
                // A DBNull RunService counts as false instead of failing the cast.
                bool RunService = row["RunService"] != DBNull.Value && (bool)row["RunService"];
                //Test alias...
                LoginServer.TestAlias(Alias, DbType, DbProvider, DbServer, DbName, UserName, Password, RunService);
                // Success is reported only when TestAlias returns without throwing; any
                // exception's message is shown instead.
                MessageBox.Show(Properties.Resources.SLibTextMsgTesteConSucesso, Properties.Resources.SLibCaptionMsgTesteCon, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.SLibCaptionMsgTesteCon, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs after success or failure, so the wait cursor never stays on.
                Cursor = Cursors.Default;
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Stops the Idle handler from running after the form starts closing.
            this.Idle -= SOLRITRAFormAliasManager_Idle;
        }

        #region Métodos

        /// <summary>
        /// AddNew makes the new row current, and its defaults are written straight to the DataRow;
        /// Alias is left for the user to type, which is why focus goes to cAlias.
        /// </summary>
        private void AddNewAlias()
        {
            bindingSource.AddNew();
            DataRowView rowView = (DataRowView)bindingSource.Current;
            DataRow row = rowView.Row as DataRow;

            row["DbType"] = "SqlServer";
            row["DbName"] = "";
            row["DbProvider"] = "SqlClient";
            row["UserName"] = "SYSDBA";
            row["Password"] = "masterkey";
            row["RunService"] = false;
            row["JobServerEnabled"] = false;
            row["JobServerMaxThreads"] = 3;
            row["JobServerLocalOnly"] = true;
            row["ChartAlertEnabled"] = false;
            row["ChartAlertPollingInterval"] = 20;
            row["ChartHistoryEnabled"] = false;
            row["ChartHistoryPollingInterval"] = 20;
            row["RSSReaderMailEnabled"] = false;
            row["RSSReaderMailPollingInterval"] = 10;
            // Brings the radio group in line with the DbType just written to the row.
            cDbType.Value = "SqlServer";
            cAlias.Focus();
            // JobServerEnabled starts false, so this disables the thread count and local-only
            // fields for the new row.
            cJob_CheckedChanged(cJob, EventArgs.Empty);
        }

        /// <summary>
        /// The same DataSet that bindingSource displays; edits made through the controls land in
        /// it, and SaveConfig hands it to LoginServer.
        /// </summary>
        private DataSet _dataSet;
        private void SaveConfig()
        {
            // Commits the current row's pending edit into the DataSet; without it the values still
            // being typed would be left out of the save.
            bindingSource.EndEdit();

            LoginServer.SaveAliasData(_dataSet);

            // Runs only if SaveAliasData returned normally; on an exception the changes stay
            // pending and can be saved again.
            _dataSet.AcceptChanges();
        }
        #endregion

        private void cJob_CheckedChanged(object sender, EventArgs e)
        {
            // Thread count and local-only setting are editable only while the job service checkbox
            // is checked.
            cMaxThreads.Enabled = cJob.Checked;
            cLocalOnly.Enabled = cJob.Checked;
        }

        private void chkChartAlertEnabled_CheckedChanged(object sender, EventArgs e)
        {
            txtChartAlertPolling.Enabled = chkChartAlertEnabled.Checked;
        }

        private void chkChartHistoryEnabled_CheckedChanged(object sender, EventArgs e)
        {
            txtChartHistoryPolling.Enabled = chkChartHistoryEnabled.Checked;
        }

        private void chkRSSMailEnabled_CheckedChanged(object sender, EventArgs e)
        {
            txtRSSMailPollingInterval.Enabled = chkRSSMailEnabled.Checked;
        }


        #endregion
        #region Windows Form Designer generated code

        private System.Windows.Forms.Panel pnMain;
        private CyroTro.WinForms.SOLRITRATextBox cAlias;
        private CyroTro.WinForms.SOLRITRATextBox cDbName;
        private CyroTro.WinForms.SOLRITRATextBox cDbServer;
        private System.Windows.Forms.Button btnAplic;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private SOLRITRABindingSource bindingSource;
        private Panel pnTop;
        private SOLRITRADataGridList dgAlias;
        private DataGridViewTextBoxColumn dcAlias;
        private BindingNavigator dbNavigator;
        private ToolStripButton bindingNavigatorAddNewItem;
        private ToolStripButton bindingNavigatorDeleteItem;
        private ToolStripButton bindingNavigatorMoveFirstItem;
        private ToolStripButton bindingNavigatorMovePreviousItem;
        private ToolStripSeparator bindingNavigatorSeparator;
        private ToolStripSeparator bindingNavigatorSeparator1;
        private ToolStripButton bindingNavigatorMoveNextItem;
        private ToolStripButton bindingNavigatorMoveLastItem;
        private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator2;
        private SOLRITRARadioGroup cDbType;
        private System.Windows.Forms.Button btnTestar;
        private System.Windows.Forms.GroupBox gbJob;
        private SOLRITRATextBox cMaxThreads;
        private SOLRITRACheckBox cLocalOnly;
        private SOLRITRACheckBox cJob;
        private System.Windows.Forms.GroupBox groupBox1;
        private SOLRITRACheckBox chkChartAlertEnabled;
        private System.Windows.Forms.Label label1;
        private SOLRITRATextBox txtChartAlertPolling;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label2;
        private SOLRITRATextBox txtChartHistoryPolling;
        private SOLRITRACheckBox chkChartHistoryEnabled;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label3;
        private SOLRITRATextBox txtRSSMailPollingInterval;
        private SOLRITRACheckBox chkRSSMailEnabled;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent binds the grid and navigator to bindingSource; the data itself is
        /// attached later, in the Load handler.
        /// </summary>
        public SOLRITRAFormAliasManager()
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components owns bindingSource, dbNavigator and the timer created in the Load
                // handler, so disposing it releases them too.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormAliasManager));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtChartAlertPolling = new CyroTro.WinForms.SOLRITRATextBox();
            this.chkChartAlertEnabled = new CyroTro.WinForms.SOLRITRACheckBox();
            this.gbJob = new System.Windows.Forms.GroupBox();
            this.cMaxThreads = new CyroTro.WinForms.SOLRITRATextBox();
            this.cLocalOnly = new CyroTro.WinForms.SOLRITRACheckBox();
            this.cJob = new CyroTro.WinForms.SOLRITRACheckBox();
            this.btnTestar = new System.Windows.Forms.Button();
            this.cDbType = new CyroTro.WinForms.SOLRITRARadioGroup();
            this.cDbName = new CyroTro.WinForms.SOLRITRATextBox();
            this.cDbServer = new CyroTro.WinForms.SOLRITRATextBox();
            this.cAlias = new CyroTro.WinForms.SOLRITRATextBox();
            this.pnMain = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtRSSMailPollingInterval = new CyroTro.WinForms.SOLRITRATextBox();
            this.chkRSSMailEnabled = new CyroTro.WinForms.SOLRITRACheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtChartHistoryPolling = new CyroTro.WinForms.SOLRITRATextBox();
            this.chkChartHistoryEnabled = new CyroTro.WinForms.SOLRITRACheckBox();
            this.dgAlias = new CyroTro.WinForms.SOLRITRADataGridList();
            this.dcAlias = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bindingSource = new CyroTro.WinForms.SOLRITRABindingSource(this.components);
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAplic = new System.Windows.Forms.Button();
            this.pnTop = new System.Windows.Forms.Panel();
            this.dbNavigator = new System.Windows.Forms.BindingNavigator(this.components);
            this.bindingNavigatorAddNewItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorDeleteItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.bindingNavigatorMoveFirstItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorMovePreviousItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.bindingNavigatorSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.bindingNavigatorMoveNextItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorMoveLastItem = new System.Windows.Forms.ToolStripButton();
            this.groupBox1.SuspendLayout();
            this.gbJob.SuspendLayout();
            this.pnMain.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgAlias)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.pnTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dbNavigator)).BeginInit();
            this.dbNavigator.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtChartAlertPolling);
            this.groupBox1.Controls.Add(this.chkChartAlertEnabled);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtChartAlertPolling
            // 
            resources.ApplyResources(this.txtChartAlertPolling, "txtChartAlertPolling");
            this.txtChartAlertPolling.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtChartAlertPolling.FormatFromMetaData = false;
            this.txtChartAlertPolling.Label.Caption = resources.GetString("txtChartAlertPolling.Label.Caption");
            this.txtChartAlertPolling.Label.Width = 144;
            this.txtChartAlertPolling.Name = "txtChartAlertPolling";
            // 
            // chkChartAlertEnabled
            // 
            resources.ApplyResources(this.chkChartAlertEnabled, "chkChartAlertEnabled");
            this.chkChartAlertEnabled.BackColor = System.Drawing.Color.White;
            this.chkChartAlertEnabled.FormatFromMetaData = false;
            this.chkChartAlertEnabled.Name = "chkChartAlertEnabled";
            this.chkChartAlertEnabled.UseVisualStyleBackColor = false;
            this.chkChartAlertEnabled.Value = "False";
            this.chkChartAlertEnabled.ValueChecked = "True";
            this.chkChartAlertEnabled.ValueUnchecked = "False";
            this.chkChartAlertEnabled.CheckedChanged += new System.EventHandler(this.chkChartAlertEnabled_CheckedChanged);
            // 
            // gbJob
            // 
            this.gbJob.Controls.Add(this.cMaxThreads);
            this.gbJob.Controls.Add(this.cLocalOnly);
            this.gbJob.Controls.Add(this.cJob);
            resources.ApplyResources(this.gbJob, "gbJob");
            this.gbJob.Name = "gbJob";
            this.gbJob.TabStop = false;
            // 
            // cMaxThreads
            // 
            resources.ApplyResources(this.cMaxThreads, "cMaxThreads");
            this.cMaxThreads.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cMaxThreads.FormatFromMetaData = false;
            this.cMaxThreads.Label.Caption = resources.GetString("cMaxThreads.Label.Caption");
            this.cMaxThreads.Label.Width = 122;
            this.cMaxThreads.Name = "cMaxThreads";
            // 
            // cLocalOnly
            // 
            resources.ApplyResources(this.cLocalOnly, "cLocalOnly");
            this.cLocalOnly.FormatFromMetaData = false;
            this.cLocalOnly.Name = "cLocalOnly";
            this.cLocalOnly.Value = "False";
            this.cLocalOnly.ValueChecked = "True";
            this.cLocalOnly.ValueUnchecked = "False";
            // 
            // cJob
            // 
            resources.ApplyResources(this.cJob, "cJob");
            this.cJob.BackColor = System.Drawing.Color.White;
            this.cJob.FormatFromMetaData = false;
            this.cJob.Name = "cJob";
            this.cJob.UseVisualStyleBackColor = false;
            this.cJob.Value = "False";
            this.cJob.ValueChecked = "True";
            this.cJob.ValueUnchecked = "False";
            this.cJob.CheckedChanged += new System.EventHandler(this.cJob_CheckedChanged);
            // 
            // btnTestar
            // 
            resources.ApplyResources(this.btnTestar, "btnTestar");
            this.btnTestar.Name = "btnTestar";
            this.btnTestar.UseVisualStyleBackColor = true;
            this.btnTestar.Click += new System.EventHandler(this.btnTestar_Click);
            // 
            // cDbType
            // 
            this.cDbType.Columns = 2;
            this.cDbType.FormatFromMetaData = false;
            this.cDbType.Items.AddRange(new object[] {
            resources.GetString("cDbType.Items"),
            resources.GetString("cDbType.Items1")});
            resources.ApplyResources(this.cDbType, "cDbType");
            this.cDbType.Name = "cDbType";
            this.cDbType.TabStop = false;
            this.cDbType.Values.AddRange(new object[] {
            resources.GetString("cDbType.Values"),
            resources.GetString("cDbType.Values1")});
            this.cDbType.ValueChanged += new System.EventHandler(this.cDbType_ValueChanged);
            // 
            // cDbName
            // 
            resources.ApplyResources(this.cDbName, "cDbName");
            this.cDbName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cDbName.FormatFromMetaData = false;
            this.cDbName.Label.Caption = resources.GetString("cDbName.Label.Caption");
            this.cDbName.Label.Width = 82;
            this.cDbName.Name = "cDbName";
            // 
            // cDbServer
            // 
            resources.ApplyResources(this.cDbServer, "cDbServer");
            this.cDbServer.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cDbServer.FormatFromMetaData = false;
            this.cDbServer.Label.Caption = resources.GetString("cDbServer.Label.Caption");
            this.cDbServer.Label.Width = 98;
            this.cDbServer.Name = "cDbServer";
            // 
            // cAlias
            // 
            resources.ApplyResources(this.cAlias, "cAlias");
            this.cAlias.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cAlias.FormatFromMetaData = false;
            this.cAlias.Label.Caption = resources.GetString("cAlias.Label.Caption");
            this.cAlias.Label.Width = 33;
            this.cAlias.Name = "cAlias";
            // 
            // pnMain
            // 
            this.pnMain.Controls.Add(this.tabControl1);
            this.pnMain.Controls.Add(this.dgAlias);
            this.pnMain.Controls.Add(this.btnOK);
            this.pnMain.Controls.Add(this.btnCancel);
            this.pnMain.Controls.Add(this.btnAplic);
            resources.ApplyResources(this.pnMain, "pnMain");
            this.pnMain.Name = "pnMain";
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.cAlias);
            this.tabPage1.Controls.Add(this.btnTestar);
            this.tabPage1.Controls.Add(this.cDbType);
            this.tabPage1.Controls.Add(this.cDbName);
            this.tabPage1.Controls.Add(this.cDbServer);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox3);
            this.tabPage2.Controls.Add(this.groupBox2);
            this.tabPage2.Controls.Add(this.groupBox1);
            this.tabPage2.Controls.Add(this.gbJob);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.txtRSSMailPollingInterval);
            this.groupBox3.Controls.Add(this.chkRSSMailEnabled);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // txtRSSMailPollingInterval
            // 
            resources.ApplyResources(this.txtRSSMailPollingInterval, "txtRSSMailPollingInterval");
            this.txtRSSMailPollingInterval.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtRSSMailPollingInterval.FormatFromMetaData = false;
            this.txtRSSMailPollingInterval.Label.Caption = resources.GetString("txtRSSMailPollingInterval.Label.Caption");
            this.txtRSSMailPollingInterval.Label.Width = 144;
            this.txtRSSMailPollingInterval.Name = "txtRSSMailPollingInterval";
            this.txtRSSMailPollingInterval.TextChanged += new System.EventHandler(this.chkRSSMailEnabled_CheckedChanged);
            // 
            // chkRSSMailEnabled
            // 
            resources.ApplyResources(this.chkRSSMailEnabled, "chkRSSMailEnabled");
            this.chkRSSMailEnabled.BackColor = System.Drawing.Color.White;
            this.chkRSSMailEnabled.FormatFromMetaData = false;
            this.chkRSSMailEnabled.Name = "chkRSSMailEnabled";
            this.chkRSSMailEnabled.UseVisualStyleBackColor = false;
            this.chkRSSMailEnabled.Value = "False";
            this.chkRSSMailEnabled.ValueChecked = "True";
            this.chkRSSMailEnabled.ValueUnchecked = "False";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.txtChartHistoryPolling);
            this.groupBox2.Controls.Add(this.chkChartHistoryEnabled);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txtChartHistoryPolling
            // 
            resources.ApplyResources(this.txtChartHistoryPolling, "txtChartHistoryPolling");
            this.txtChartHistoryPolling.ForeColor = System.Drawing.SystemColors.ControlText;
            this.txtChartHistoryPolling.FormatFromMetaData = false;
            this.txtChartHistoryPolling.Label.Caption = resources.GetString("txtChartHistoryPolling.Label.Caption");
            this.txtChartHistoryPolling.Label.Width = 144;
            this.txtChartHistoryPolling.Name = "txtChartHistoryPolling";
            // 
            // chkChartHistoryEnabled
            // 
            resources.ApplyResources(this.chkChartHistoryEnabled, "chkChartHistoryEnabled");
            this.chkChartHistoryEnabled.BackColor = System.Drawing.Color.White;
            this.chkChartHistoryEnabled.FormatFromMetaData = false;
            this.chkChartHistoryEnabled.Name = "chkChartHistoryEnabled";
            this.chkChartHistoryEnabled.UseVisualStyleBackColor = false;
            this.chkChartHistoryEnabled.Value = "False";
            this.chkChartHistoryEnabled.ValueChecked = "True";
            this.chkChartHistoryEnabled.ValueUnchecked = "False";
            this.chkChartHistoryEnabled.CheckedChanged += new System.EventHandler(this.chkChartHistoryEnabled_CheckedChanged);
            // 
            // dgAlias
            // 
            this.dgAlias.AllowUserToAddRows = false;
            this.dgAlias.AllowUserToDeleteRows = false;
            this.dgAlias.AllowUserToOrderColumns = true;
            this.dgAlias.AllowUserToResizeColumns = false;
            this.dgAlias.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgAlias, "dgAlias");
            this.dgAlias.AutoGenerateColumns = false;
            this.dgAlias.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgAlias.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dcAlias});
            this.dgAlias.DataSource = this.bindingSource;
            this.dgAlias.MultiSelect = false;
            this.dgAlias.Name = "dgAlias";
            this.dgAlias.ReadOnly = true;
            this.dgAlias.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgAlias.RowHeadersVisible = false;
            this.dgAlias.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgAlias.RowTemplate.Height = 19;
            this.dgAlias.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // dcAlias
            // 
            this.dcAlias.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dcAlias.DataPropertyName = "Alias";
            resources.ApplyResources(this.dcAlias, "dcAlias");
            this.dcAlias.Name = "dcAlias";
            this.dcAlias.ReadOnly = true;
            // 
            // bindingSource
            // 
            this.bindingSource.MasterBindingSource = null;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnAplic
            // 
            resources.ApplyResources(this.btnAplic, "btnAplic");
            this.btnAplic.Name = "btnAplic";
            this.btnAplic.UseVisualStyleBackColor = true;
            this.btnAplic.Click += new System.EventHandler(this.btnAplic_Click);
            // 
            // pnTop
            // 
            resources.ApplyResources(this.pnTop, "pnTop");
            this.pnTop.Controls.Add(this.dbNavigator);
            this.pnTop.Name = "pnTop";
            // 
            // dbNavigator
            // 
            this.dbNavigator.AddNewItem = null;
            this.dbNavigator.BindingSource = this.bindingSource;
            this.dbNavigator.CountItem = null;
            this.dbNavigator.CountItemFormat = "de {0}";
            this.dbNavigator.DeleteItem = null;
            this.dbNavigator.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bindingNavigatorAddNewItem,
            this.bindingNavigatorDeleteItem,
            this.bindingNavigatorSeparator2,
            this.bindingNavigatorMoveFirstItem,
            this.bindingNavigatorMovePreviousItem,
            this.bindingNavigatorSeparator,
            this.bindingNavigatorSeparator1,
            this.bindingNavigatorMoveNextItem,
            this.bindingNavigatorMoveLastItem});
            resources.ApplyResources(this.dbNavigator, "dbNavigator");
            this.dbNavigator.MoveFirstItem = this.bindingNavigatorMoveFirstItem;
            this.dbNavigator.MoveLastItem = this.bindingNavigatorMoveLastItem;
            this.dbNavigator.MoveNextItem = this.bindingNavigatorMoveNextItem;
            this.dbNavigator.MovePreviousItem = this.bindingNavigatorMovePreviousItem;
            this.dbNavigator.Name = "dbNavigator";
            this.dbNavigator.PositionItem = null;
            // 
            // bindingNavigatorAddNewItem
            // 
            this.bindingNavigatorAddNewItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.bindingNavigatorAddNewItem, "bindingNavigatorAddNewItem");
            this.bindingNavigatorAddNewItem.Name = "bindingNavigatorAddNewItem";
            this.bindingNavigatorAddNewItem.Click += new System.EventHandler(this.bindingNavigatorAddNewItem_Click);
            // 
            // bindingNavigatorDeleteItem
            // 
            this.bindingNavigatorDeleteItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.bindingNavigatorDeleteItem, "bindingNavigatorDeleteItem");
            this.bindingNavigatorDeleteItem.Name = "bindingNavigatorDeleteItem";
            this.bindingNavigatorDeleteItem.Click += new System.EventHandler(this.bindingNavigatorDeleteItem_Click);
            // 
            // bindingNavigatorSeparator2
            // 
            this.bindingNavigatorSeparator2.Name = "bindingNavigatorSeparator2";
            resources.ApplyResources(this.bindingNavigatorSeparator2, "bindingNavigatorSeparator2");
            // 
            // bindingNavigatorMoveFirstItem
            // 
            this.bindingNavigatorMoveFirstItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.bindingNavigatorMoveFirstItem, "bindingNavigatorMoveFirstItem");
            this.bindingNavigatorMoveFirstItem.Name = "bindingNavigatorMoveFirstItem";
            // 
            // bindingNavigatorMovePreviousItem
            // 
            this.bindingNavigatorMovePreviousItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.bindingNavigatorMovePreviousItem, "bindingNavigatorMovePreviousItem");
            this.bindingNavigatorMovePreviousItem.Name = "bindingNavigatorMovePreviousItem";
            // 
            // bindingNavigatorSeparator
            // 
            this.bindingNavigatorSeparator.Name = "bindingNavigatorSeparator";
            resources.ApplyResources(this.bindingNavigatorSeparator, "bindingNavigatorSeparator");
            // 
            // bindingNavigatorSeparator1
            // 
            this.bindingNavigatorSeparator1.Name = "bindingNavigatorSeparator1";
            resources.ApplyResources(this.bindingNavigatorSeparator1, "bindingNavigatorSeparator1");
            // 
            // bindingNavigatorMoveNextItem
            // 
            this.bindingNavigatorMoveNextItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.bindingNavigatorMoveNextItem, "bindingNavigatorMoveNextItem");
            this.bindingNavigatorMoveNextItem.Name = "bindingNavigatorMoveNextItem";
            // 
            // bindingNavigatorMoveLastItem
            // 
            this.bindingNavigatorMoveLastItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.bindingNavigatorMoveLastItem, "bindingNavigatorMoveLastItem");
            this.bindingNavigatorMoveLastItem.Name = "bindingNavigatorMoveLastItem";
            // 
            // SOLRITRAFormAliasManager
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnMain);
            this.Controls.Add(this.pnTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.helpProvider.SetHelpKeyword(this, "800000045");
            this.Name = "SOLRITRAFormAliasManager";
            this.Load += new System.EventHandler(this.SOLRITRAFormAliasManager_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbJob.ResumeLayout(false);
            this.gbJob.PerformLayout();
            this.pnMain.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgAlias)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.pnTop.ResumeLayout(false);
            this.pnTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dbNavigator)).EndInit();
            this.dbNavigator.ResumeLayout(false);
            this.dbNavigator.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
