using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using CyroTro.Utils;
using CyroTro.Client;

namespace CyroTro.WinForms
{
    /// <summary>
    /// Tela de consulta a lista de sentenças SQL de sistema.
    /// </summary>
    public class SOLRITRAFormConsSQLView : SOLRITRAFormData
    {
        /// <summary>
        /// Set when the unfiltered read exceeds the record limit; makes the next read open the user
        /// filter manager, and is cleared after any read that returns rows.
        /// </summary>
        private bool _useCustomFilter = false;
        /// <summary>
        /// Lets the first record-limit overflow go straight to the filter manager; later overflows
        /// ask the user first.
        /// </summary>
        private bool _firstTimeFilter = true;
        /// <summary>
        /// True only in the Execute overload with out parameters: a double click then closes with
        /// OK instead of running the query.
        /// </summary>
        private bool _executeReturn = false;
        private DataRow _rowParams;

        public SOLRITRAFormConsSQLView()
            : base()
        {
            InitializeComponent();

            Initialize();
        }

        private bool _filtroVisao = true;
        public bool FiltroVisao
        {
            get { return _filtroVisao; }
            set { _filtroVisao = value; }
        }

        /// <summary>
        /// Mostra a tela de consulta e executa a tela correspondente à sentença escolhida pelo usuário.
        /// </summary>
        /// <param name="rowParams">Parametros de interface</param>
        public static void Execute(DataRow rowParams)
        {
            SOLRITRAFormConsSQLView formCons = new SOLRITRAFormConsSQLView();
            formCons.RowParams = rowParams;
            formCons.ShowDialog();
        }

        /// <summary>
        /// Mostra a tela de consulta para o usuário escolher uma sentença SQL.
        /// Retorna a colígada da sentença escolhida, se o usuário selecionou alguma sentença,
        /// e retorna false caso contrário.
		/// Por padrão, lista sentenças disponíveis para a visão.
        /// </summary>
        public static bool Execute(out int codColigada, out string codAplicacao, out string codSentenca)
        {
			return Execute(out codColigada, out codAplicacao, out codSentenca, true);
        }

		/// <summary>
		/// Se filtroVisao passar false, retorna todas sentenças.
		/// Se filtroVisao passar true, retorna somente as que tem a flag DISPONIVELVISAO setada.
		/// </summary>
		public static bool Execute(out int codColigada, out string codAplicacao, out string codSentenca, bool filtroVisao)
        {
            // The form loads its data in the constructor, so FiltroVisao set below does not reach
            // that first read; it only applies to reads done after this point.
            SOLRITRAFormConsSQLView formCons = new SOLRITRAFormConsSQLView();
            formCons._executeReturn = true;
			formCons.FiltroVisao = filtroVisao;
            if (!filtroVisao)
                formCons.bindingSource.Read();

            if (formCons.ShowDialog() == DialogResult.OK)
            {
                // Read from the tree before the dialog is disposed; on OK the selected row is what
                // the caller gets back.
                System.Data.DataRow row = formCons.treeViewSQL.GetSelectedRow();
                // Convert.ToInt16 throws if the company code is outside the Int16 range.
                codColigada = Convert.ToInt16(row["CODCOLIGADA"]);
                codAplicacao= Convert.ToString(row["APLICACAO"]);
                codSentenca = Convert.ToString(row["CODSENTENCA"]);
                return true;
            }
            else
            {
                // Cancel or close fills the out values with -1 and empty strings so the caller
                // always gets defined values.
                codColigada = -1;
                codAplicacao = "";
                codSentenca = "";
                return false;
            }
        }

        /// <summary>
        /// Parametros de interface a serem enviados para a tela de sentença quando ela eh executada.
        /// </summary>
        public DataRow RowParams
        {
            set { _rowParams = value; }
            get { return _rowParams;  }
        }

        private void Initialize()
        {
            treeViewSQL.CustomizingNode += new CustomizingNodeEventHandler(CustomizingNode);
            treeViewSQL.InitializeTreeView += new InitializeTreeViewEventHandler(treeViewSQL_InitializeTreeView);

            // The keys match the two node levels: level 0 is the company, level 1 is the query
            // within it.
            treeViewSQL.NodeKeyColumns = "CODCOLIGADA;+CODSENTENCA";
            // Each format is "pattern;column;column", one per level, and gives texts such as "1 -
            // Company name".
            treeViewSQL.NodeTextFormats = new string[] { "{0} - {1};CODCOLIGADA;NOMEFANTASIA", "{0} - {1};CODSENTENCA;TITULO" };

            toolBar.AllowInsert = false;
            toolBar.AllowEdit = false;
            toolBar.AllowDelete = false;

            //Para tratafiltro de acesso a parametros de sistema e de coligada por usuario.                                   
            bindingSource.CustomRead += new EventHandler(bindingSource_CustomRead);
            // Reads straight away, through CustomRead, so the tree is filled before the form is
            // shown.
            bindingSource.Read();
        }

        private void treeViewSQL_InitializeTreeView(object sender, InitializeTreeViewEventArgs e)
        {
            // Image order sets the indexes used in CustomizingNode: 0 company, 1 query, 2 selected
            // query, 3 global.
            ImageList images = new ImageList();

            images.Images.Add(Properties.Resources.IcoColigada);
            images.Images.Add(Properties.Resources.IcoSql);
            images.Images.Add(Properties.Resources.IcoSqlTV);
            images.Images.Add(Properties.Resources.IcoGlobal);

            e.TreeView.ImageList = images;
        }

        private void CustomizingNode(object sender, CustomizingNodeEventArgs e)
        {
            switch (e.BreakLevel)
            {
                case 0:
                    e.Node.ImageIndex = 0;
                    // Company 0 holds the global queries, so it gets the global icon and not the
                    // company one.
                    if (Convert.ToInt32(e.Row["CODCOLIGADA"]) != 0)
                    {
                        e.Node.SelectedImageIndex = 0;
                        e.Node.ImageIndex = 0;
                    }
                    else
                    {
                        e.Node.ImageIndex = 3; /*Icone das globais está no índice 3*/
                        e.Node.SelectedImageIndex = 3;
                    }
                    break;

                case 1:
                    e.Node.ImageIndex = 1;
                    e.Node.SelectedImageIndex = 2;
                    break;
            }            
        }

        //Para tratafiltro de acesso a parametros de sistema e de coligada por usuario.
        private void bindingSource_CustomRead(object sender, EventArgs e)
        {
            // Base filter: global queries (company 0) plus those of the current company, then
            // narrowed by application, by view flag, and by the user filter when one is on.
            IRMSDataServer dataServer = SOLRITRABroker.CreateDataServer("GlbConsSqlData");
			//Só carrega as globais e as da coligada em questão.
            object[] filter = SOLRITRAFilter.CreateFilter("(GCONSSQL.CODCOLIGADA = 0 OR GCONSSQL.CODCOLIGADA = :CODCOLIGADA)", SOLRITRASession.Context.CodColigada);

            if (!String.IsNullOrEmpty(SOLRITRASession.Context.CodSistema))
            {
                object[] appFilter = SOLRITRAFilter.CreateFilter("APLICACAO = :APLICACAO", SOLRITRASession.Context.CodSistema);
                filter = SOLRITRAFilter.ConcatFilters(filter, appFilter);
            }

			//Paternalismo da solução: filtra consultas visão.
			if(FiltroVisao)
			{
				object[] visaoFilter = SOLRITRAFilter.CreateFilter("DISPONIVELVISAO = 1", new object[] { });

				filter = SOLRITRAFilter.ConcatFilters(filter, visaoFilter);
			}

            if (_useCustomFilter)
            {
                GarroBexFilter filterManager = new GarroBexFilter();
                filterManager.TableName = "TOII_GCONSSQL";
                // The "0=1" filter returns an empty table that only gives the filter manager its
                // column layout.
                filterManager.DataTable = dataServer.ReadView(SOLRITRASession.Context, new object[1] {"0=1"}, (object)null).Tables[0];
                filterManager.CodAplicacao = "G";
                filterManager.CodColigada = SOLRITRASession.Context.CodColigada;
                filterManager.CodUsuario = SOLRITRASession.Context.CodUsuario;
                filterManager.LoadServerFilterList();
                // Shows the filter dialog in this form, because the filter depends on the visible
                // fields.
                filterManager.ShowManager();  //temos de chamar ShowManager no formulário correto, pois o filtro depende dos campos visiveis.
                object[] parameters = null;
                string expression = filterManager.GetExpression(out parameters);
                object[] userFilter = SOLRITRAFilter.CreateFilter(expression, parameters);
                 //filtro do meio é do usuário !
                 filter = SOLRITRAFilter.ConcatFilters(filter, userFilter);
            }

            DataSet dsConsSql = null;

            //Filtro Default
            try
            {
                dsConsSql = dataServer.ReadView(SOLRITRASession.Context, filter, null);
            }
            catch (SOLRITRAMaxRecordsException ex)
            {
                // First overflow: go straight to the user filter and read again, without asking.
                if (_firstTimeFilter)
                {
                    _firstTimeFilter = false;
                    _useCustomFilter = true;

                    // Reads again with the user filter; the return stops this call from then
                    // binding its own null data set.
                    bindingSource_CustomRead(sender, e);

                    return;
                }

                if (SOLRITRAMessage.ConfirmYES(ex.Message + "\n\n Deseja modificar o filtro?"))
                {
                    _useCustomFilter = true;

                    bindingSource_CustomRead(sender, e);
                    return;
                }
                else
                {
                    // Closes the form, or closes it on load when it is still being built, and
                    // binds no data.
                    this.Close();
                    this.Load += delegate { this.Close(); };
                    return;
                }
            }

            // Cleared so a later Read goes back to the default filters unless another overflow
            // happens.
            _useCustomFilter = false;

            bindingSource.DataSource = dsConsSql;
            bindingSource.DataMember = "GConsSql";

            treeViewSQL.Load();
        }

        /// <summary>
        /// Chama a tela da consulta selecionada
        /// </summary>
        private void treeViewSQL_DoubleClick(object sender, EventArgs e)
        {
            // Browse mode runs the chosen query and closes; return mode sets OK so Execute can
            // read the selection. Only a query node (the last level) is chosen, not a company.
            if (treeViewSQL.SelectedNode == null || !treeViewSQL.IsLastLevel(treeViewSQL.SelectedNode))
                return;
            if (!_executeReturn)
            {
                System.Data.DataRow row = treeViewSQL.GetSelectedRow();
                SOLRITRAFormConsSQLExec.ExecSQL(Convert.ToInt16(row["CODCOLIGADA"]), Convert.ToString(row["APLICACAO"]), Convert.ToString(row["CODSENTENCA"]), RowParams, true);
                this.Close();
            }
            else
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        #region Designer

        private System.ComponentModel.IContainer components = null;
        private SOLRITRATreeView treeViewSQL;
        private System.Windows.Forms.Panel pnTreeConsSQL;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormConsSQLView));
            this.treeViewSQL = new SOLRITRATreeView();
            this.pnTreeConsSQL = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.pnTreeConsSQL.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            resources.ApplyResources(this.toolBar, "toolBar");
            // 
            // treeViewSQL
            // 
            this.treeViewSQL.BindingSource = this.bindingSource;
            resources.ApplyResources(this.treeViewSQL, "treeViewSQL");
            this.treeViewSQL.Name = "treeViewSQL";
            this.treeViewSQL.NodeKeyColumns = "";
            this.treeViewSQL.NodeTextFormats = new string[0];
            this.treeViewSQL.DoubleClick += new System.EventHandler(this.treeViewSQL_DoubleClick);
            // 
            // pnTreeConsSQL
            // 
            this.pnTreeConsSQL.Controls.Add(this.treeViewSQL);
            resources.ApplyResources(this.pnTreeConsSQL, "pnTreeConsSQL");
            this.pnTreeConsSQL.Name = "pnTreeConsSQL";
            // 
            // SOLRITRAFormConsSQLView
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnTreeConsSQL);
            this.Name = "SOLRITRAFormConsSQLView";
            this.Controls.SetChildIndex(this.toolBar, 0);
            this.Controls.SetChildIndex(this.pnTreeConsSQL, 0);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.pnTreeConsSQL.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
