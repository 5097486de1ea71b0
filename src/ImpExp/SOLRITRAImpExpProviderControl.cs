/*
 * Collects, for one import item, which coligadas, sistemas and usuarios the import applies to.
 * Each of three tabs pairs a three-option radio group with a multi-record lookup bound to a table
 * in the shared dsColigada DataSet. Initialize stores the item and may hide the selection tabs.
 * Finalize then runs a security check and turns each radio choice into entries in
 * ItemData.ImportParams, reading the lookup-backed tables for the list options. Controls are
 * linked through tree nodes: a control finds its parent through ParentNode.Tag and stores that
 * parent's parameters, plus whatever the parent's subclass adds, in its own item. Subclasses hook
 * in through the Do* virtual methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.ImpExp;
using CyroTro.Report;

namespace CyroTro.WinForms.ImpExp
{
    /// <summary>
    /// Subclasses can place their own content on tbPrincipal and reshape tcGuias, since both are
    /// protected.
    /// </summary>
    public class SOLRITRAImpExpProviderControl : UserControl, IRMSUsrControl
    {
        #region Construtores e Destrutores

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Componentes WinForm

        protected global::System.Windows.Forms.TabControl tcGuias;
        private global::System.Windows.Forms.Label label1;
        private DataColumn dcColigada;
        private DataColumn dcNome;
        protected global::System.Windows.Forms.TabPage tbPrincipal;
        private global::System.Windows.Forms.Label label2;
        private DataColumn dataColumn1;
        private DataColumn dataColumn2;
        private global::System.Windows.Forms.TabPage tbSelUsr;
        private global::System.Windows.Forms.Label label3;
        private DataColumn dataColumn3;
        private DataColumn dataColumn4;
        /// <summary>
        /// Holds the Coligadas, Sistemas and Usuarios tables bound to the three lookups; Finalize
        /// passes these same tables on for the list options, so a table name must match its
        /// lookup's DataMember.
        /// </summary>
        protected DataSet dsColigada;
        protected DataTable dtColigadas;
        protected DataTable dtSistemas;
        protected DataTable dtUsuarios;
        private Panel pnInfoColig;
        private TabPage tbSelColig;
        private SOLRITRARadioGroup rgSelecColig;
        private SOLRITRALookupMultiRecords lkpColigadas;
        private TabPage tbSelAplic;
        private SOLRITRARadioGroup rgSelSistema;
        private SOLRITRALookupMultiRecords lkpSistemas;
        private SOLRITRARadioGroup rgSelUsuarios;
        private SOLRITRALookupMultiRecords lkpUsuarios;
        private Panel pnSistemaInfo;
        private Panel pnUsuarioInfo;

        /// <summary>
        /// Each selection tab stacks its radio group and its info panel docked to the top, with the
        /// lookup filling the rest. The radio values "1" to "3" line up with the case numbers in
        /// Finalize, and each group's ValueChanged handler is wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.tcGuias = new System.Windows.Forms.TabControl();
            this.tbSelColig = new System.Windows.Forms.TabPage();
            this.dsColigada = new System.Data.DataSet();
            this.dtColigadas = new System.Data.DataTable();
            this.dcColigada = new System.Data.DataColumn();
            this.dcNome = new System.Data.DataColumn();
            this.dtSistemas = new System.Data.DataTable();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.dtUsuarios = new System.Data.DataTable();
            this.dataColumn3 = new System.Data.DataColumn();
            this.dataColumn4 = new System.Data.DataColumn();
            this.pnInfoColig = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.tbSelAplic = new System.Windows.Forms.TabPage();
            this.pnSistemaInfo = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.tbSelUsr = new System.Windows.Forms.TabPage();
            this.pnUsuarioInfo = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.tbPrincipal = new System.Windows.Forms.TabPage();
            this.lkpColigadas = new CyroTro.WinForms.SOLRITRALookupMultiRecords();
            this.rgSelecColig = new CyroTro.WinForms.SOLRITRARadioGroup();
            this.lkpSistemas = new CyroTro.WinForms.SOLRITRALookupMultiRecords();
            this.rgSelSistema = new CyroTro.WinForms.SOLRITRARadioGroup();
            this.lkpUsuarios = new CyroTro.WinForms.SOLRITRALookupMultiRecords();
            this.rgSelUsuarios = new CyroTro.WinForms.SOLRITRARadioGroup();
            this.tcGuias.SuspendLayout();
            this.tbSelColig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dsColigada)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtColigadas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtSistemas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtUsuarios)).BeginInit();
            this.pnInfoColig.SuspendLayout();
            this.tbSelAplic.SuspendLayout();
            this.pnSistemaInfo.SuspendLayout();
            this.tbSelUsr.SuspendLayout();
            this.pnUsuarioInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcGuias
            // 
            this.tcGuias.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tcGuias.Controls.Add(this.tbSelColig);
            this.tcGuias.Controls.Add(this.tbSelAplic);
            this.tcGuias.Controls.Add(this.tbSelUsr);
            this.tcGuias.Controls.Add(this.tbPrincipal);
            this.tcGuias.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcGuias.Location = new System.Drawing.Point( 0, 0 );
            this.tcGuias.Multiline = true;
            this.tcGuias.Name = "tcGuias";
            this.tcGuias.SelectedIndex = 0;
            this.tcGuias.Size = new System.Drawing.Size( 524, 281 );
            this.tcGuias.TabIndex = 0;
            // 
            // tbSelColig
            // 
            this.tbSelColig.Controls.Add( this.lkpColigadas );
            this.tbSelColig.Controls.Add( this.pnInfoColig );
            this.tbSelColig.Controls.Add( this.rgSelecColig );
            this.tbSelColig.Location = new System.Drawing.Point( 4, 4 );
            this.tbSelColig.Name = "tbSelColig";
            this.tbSelColig.Padding = new System.Windows.Forms.Padding( 3 );
            this.tbSelColig.Size = new System.Drawing.Size( 516, 255 );
            this.tbSelColig.TabIndex = 0;
            this.tbSelColig.Text = "Seleção de Coligadas";
            this.tbSelColig.UseVisualStyleBackColor = true;
            // 
            // dsColigada
            // 
            this.dsColigada.DataSetName = "NewDataSet";
            this.dsColigada.Tables.AddRange( new System.Data.DataTable[] {
            this.dtColigadas,
            this.dtSistemas,
            this.dtUsuarios} );
            this.dtColigadas.Columns.AddRange( new System.Data.DataColumn[] {
            this.dcColigada,
            this.dcNome} );
            this.dtColigadas.TableName = "Coligadas";
            this.dcColigada.Caption = "Cod. Coligada";
            this.dcColigada.ColumnName = "CODCOLIGADA";
            this.dcColigada.DataType = typeof( short );
            this.dcNome.Caption = "Nome";
            this.dcNome.ColumnName = "NOME";
            this.dtSistemas.Columns.AddRange( new System.Data.DataColumn[] {
            this.dataColumn1,
            this.dataColumn2} );
            this.dtSistemas.TableName = "Sistemas";
            this.dataColumn1.Caption = "Cód. Sistema";
            this.dataColumn1.ColumnName = "CODSISTEMA";
            this.dataColumn2.Caption = "Nome";
            this.dataColumn2.ColumnName = "NOMESISTEMA";
            this.dtUsuarios.Columns.AddRange( new System.Data.DataColumn[] {
            this.dataColumn3,
            this.dataColumn4} );
            this.dtUsuarios.TableName = "Usuarios";
            this.dataColumn3.Caption = "Usuário";
            this.dataColumn3.ColumnName = "CODUSUARIO";
            this.dataColumn4.Caption = "Nome";
            this.dataColumn4.ColumnName = "NOME";
            // 
            // pnInfoColig
            // 
            this.pnInfoColig.Controls.Add( this.label1 );
            this.pnInfoColig.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnInfoColig.Location = new System.Drawing.Point( 3, 48 );
            this.pnInfoColig.Name = "pnInfoColig";
            this.pnInfoColig.Size = new System.Drawing.Size( 510, 19 );
            this.pnInfoColig.TabIndex = 11;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 4, 2 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 228, 13 );
            this.label1.TabIndex = 7;
            this.label1.Text = "Selecione para quais coligadas deseja importar";
            // 
            // tbSelAplic
            // 
            this.tbSelAplic.Controls.Add( this.lkpSistemas );
            this.tbSelAplic.Controls.Add( this.pnSistemaInfo );
            this.tbSelAplic.Controls.Add( this.rgSelSistema );
            this.tbSelAplic.Location = new System.Drawing.Point( 4, 4 );
            this.tbSelAplic.Name = "tbSelAplic";
            this.tbSelAplic.Padding = new System.Windows.Forms.Padding( 3 );
            this.tbSelAplic.Size = new System.Drawing.Size( 516, 255 );
            this.tbSelAplic.TabIndex = 2;
            this.tbSelAplic.Text = "Seleção de Sistemas";
            this.tbSelAplic.UseVisualStyleBackColor = true;
            // 
            // pnSistemaInfo
            // 
            this.pnSistemaInfo.Controls.Add( this.label2 );
            this.pnSistemaInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnSistemaInfo.Location = new System.Drawing.Point( 3, 48 );
            this.pnSistemaInfo.Name = "pnSistemaInfo";
            this.pnSistemaInfo.Size = new System.Drawing.Size( 510, 19 );
            this.pnSistemaInfo.TabIndex = 15;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point( 4, 2 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 223, 13 );
            this.label2.TabIndex = 11;
            this.label2.Text = "Selecione para quais sistemas deseja importar";
            // 
            // tbSelUsr
            // 
            this.tbSelUsr.Controls.Add( this.lkpUsuarios );
            this.tbSelUsr.Controls.Add( this.pnUsuarioInfo );
            this.tbSelUsr.Controls.Add( this.rgSelUsuarios );
            this.tbSelUsr.Location = new System.Drawing.Point( 4, 4 );
            this.tbSelUsr.Name = "tbSelUsr";
            this.tbSelUsr.Padding = new System.Windows.Forms.Padding( 3 );
            this.tbSelUsr.Size = new System.Drawing.Size( 516, 255 );
            this.tbSelUsr.TabIndex = 3;
            this.tbSelUsr.Text = "Seleção de Usuários";
            this.tbSelUsr.UseVisualStyleBackColor = true;
            // 
            // pnUsuarioInfo
            // 
            this.pnUsuarioInfo.Controls.Add( this.label3 );
            this.pnUsuarioInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnUsuarioInfo.Location = new System.Drawing.Point( 3, 48 );
            this.pnUsuarioInfo.Name = "pnUsuarioInfo";
            this.pnUsuarioInfo.Size = new System.Drawing.Size( 510, 19 );
            this.pnUsuarioInfo.TabIndex = 16;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point( 4, 2 );
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size( 222, 13 );
            this.label3.TabIndex = 11;
            this.label3.Text = "Selecione para quais usuários deseja importar";
            // 
            // tbPrincipal
            // 
            this.tbPrincipal.Location = new System.Drawing.Point( 4, 4 );
            this.tbPrincipal.Name = "tbPrincipal";
            this.tbPrincipal.Padding = new System.Windows.Forms.Padding( 3 );
            this.tbPrincipal.Size = new System.Drawing.Size( 516, 255 );
            this.tbPrincipal.TabIndex = 1;
            this.tbPrincipal.Text = "Parâmetros";
            this.tbPrincipal.UseVisualStyleBackColor = true;
            // 
            // lkpColigadas
            // 
            this.lkpColigadas.ActionName =  "GlbColigadaAction";
            this.lkpColigadas.BackColor = System.Drawing.SystemColors.Window;
            this.lkpColigadas.DataMember =  "Coligadas";
            this.lkpColigadas.DataSource =  dsColigada;
            this.lkpColigadas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lkpColigadas.Filter = null;
            this.lkpColigadas.KeyFields = "CODCOLIGADA";
            this.lkpColigadas.Location = new System.Drawing.Point( 3, 67 );
            this.lkpColigadas.LookupEditFormName = null;
            this.lkpColigadas.LookupKeyFields = "CODCOLIGADA";
            this.lkpColigadas.LookupSearchField = "NOMEFANTASIA";
            this.lkpColigadas.MapFields = "CODCOLIGADA;NOME";
            this.lkpColigadas.Name = "lkpColigadas";
            this.lkpColigadas.ResultFields =  "CODCOLIGADA;NOMEFANTASIA";
            this.lkpColigadas.Size = new System.Drawing.Size( 510, 185 );
            this.lkpColigadas.TabIndex = 8;
            // 
            // rgSelecColig
            // 
            this.rgSelecColig.Columns = 3;
            this.rgSelecColig.Dock = System.Windows.Forms.DockStyle.Top;
            this.rgSelecColig.Items.AddRange( new object[] {
            "Coligada Atual",
            "Todas Coligadas",
            "Lista de Coligadas"} );
            this.rgSelecColig.Location = new System.Drawing.Point( 3, 3 );
            this.rgSelecColig.Name = "rgSelecColig";
            this.rgSelecColig.Size = new System.Drawing.Size( 510, 45 );
            this.rgSelecColig.TabIndex = 9;
            this.rgSelecColig.TabStop = false;
            this.rgSelecColig.Text = "Seleção de Coligada";
            this.rgSelecColig.Values.AddRange( new object[] {
            "1",
            "2",
            "3"} );
            this.rgSelecColig.ValueChanged += new System.EventHandler( this.rgSelecColig_ValueChanged );
            // 
            // lkpSistemas
            // 
            this.lkpSistemas.ActionName = "GlbSistemaAction";
            this.lkpSistemas.BackColor = System.Drawing.SystemColors.Window;
            this.lkpSistemas.DataMember = "Sistemas";
            this.lkpSistemas.DataSource = dsColigada;
            this.lkpSistemas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lkpSistemas.Filter = null;
            this.lkpSistemas.KeyFields = "CODSISTEMA";
            this.lkpSistemas.Location = new System.Drawing.Point( 3, 67 );
            this.lkpSistemas.LookupEditFormName = null;
            this.lkpSistemas.LookupKeyFields = "CODSISTEMA";
            this.lkpSistemas.LookupSearchField = "NOMESISTEMA";
            this.lkpSistemas.MapFields = "CODSISTEMA;NOMESISTEMA";
            this.lkpSistemas.Name = "lkpSistemas";
            this.lkpSistemas.ResultFields = "CODSISTEMA;NOMESISTEMA";
            this.lkpSistemas.Size = new System.Drawing.Size( 510, 185 );
            this.lkpSistemas.TabIndex = 12;
            // 
            // rgSelSistema
            // 
            this.rgSelSistema.Columns = 3;
            this.rgSelSistema.Dock = System.Windows.Forms.DockStyle.Top;
            this.rgSelSistema.Items.AddRange( new object[] {
            "Sistema Atual",
            "Todos Sistemas",
            "Lista de Sistemas"} );
            this.rgSelSistema.Location = new System.Drawing.Point( 3, 3 );
            this.rgSelSistema.Name = "rgSelSistema";
            this.rgSelSistema.Size = new System.Drawing.Size( 510, 45 );
            this.rgSelSistema.TabIndex = 13;
            this.rgSelSistema.TabStop = false;
            this.rgSelSistema.Text = "Seleção de Sistema";
            this.rgSelSistema.Values.AddRange( new object[] {
            "1",
            "2",
            "3"} );
            this.rgSelSistema.ValueChanged += new System.EventHandler(this.rgSelSistema_ValueChanged);
            // 
            // lkpUsuarios
            // 
            this.lkpUsuarios.ActionName = "GlbUsuarioAction";
            this.lkpUsuarios.BackColor = System.Drawing.SystemColors.Window;
            this.lkpUsuarios.DataMember = "Usuarios";
            this.lkpUsuarios.DataSource = dsColigada;
            this.lkpUsuarios.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lkpUsuarios.Filter = null;
            this.lkpUsuarios.KeyFields = "CODUSUARIO";
            this.lkpUsuarios.Location = new System.Drawing.Point( 3, 67 );
            this.lkpUsuarios.LookupEditFormName = null;
            this.lkpUsuarios.LookupKeyFields = "CODUSUARIO";
            this.lkpUsuarios.LookupSearchField = "NOME";
            this.lkpUsuarios.MapFields = "CODUSUARIO;NOME";
            this.lkpUsuarios.Name = "lkpUsuarios";
            this.lkpUsuarios.ResultFields = "CODUSUARIO;NOME";
            this.lkpUsuarios.Size = new System.Drawing.Size( 510, 185 );
            this.lkpUsuarios.TabIndex = 12;
            // 
            // rgSelUsuarios
            // 
            this.rgSelUsuarios.Columns = 3;
            this.rgSelUsuarios.Dock = System.Windows.Forms.DockStyle.Top;
            this.rgSelUsuarios.Items.AddRange( new object[] {
            "Usuário Logado",
            "Todos Usuários",
            "Lista de Usuários"} );
            this.rgSelUsuarios.Location = new System.Drawing.Point( 3, 3 );
            this.rgSelUsuarios.Name = "rgSelUsuarios";
            this.rgSelUsuarios.Size = new System.Drawing.Size( 510, 45 );
            this.rgSelUsuarios.TabIndex = 13;
            this.rgSelUsuarios.TabStop = false;
            this.rgSelUsuarios.Text = "Seleção de Usuário";
            this.rgSelUsuarios.Values.AddRange( new object[] {
            "1",
            "2",
            "3"} );
            this.rgSelUsuarios.ValueChanged += new System.EventHandler(this.rgSelUsuarios_ValueChanged);
            // 
            // SOLRITRAImpExpProviderControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.tcGuias );
            this.Name = "SOLRITRAImpExpProviderControl";
            this.Size = new System.Drawing.Size( 524, 281 );
            this.Load += new System.EventHandler(this.SOLRITRAImpExpProviderControl_Load);
            this.tcGuias.ResumeLayout( false );
            this.tbSelColig.ResumeLayout( false );
            this.tbSelColig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dsColigada)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtColigadas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtSistemas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtUsuarios)).EndInit();
            this.pnInfoColig.ResumeLayout( false );
            this.pnInfoColig.PerformLayout();
            this.tbSelAplic.ResumeLayout( false );
            this.tbSelAplic.PerformLayout();
            this.pnSistemaInfo.ResumeLayout( false );
            this.pnSistemaInfo.PerformLayout();
            this.tbSelUsr.ResumeLayout( false );
            this.tbSelUsr.PerformLayout();
            this.pnUsuarioInfo.ResumeLayout( false );
            this.pnUsuarioInfo.PerformLayout();
            this.ResumeLayout( false );
        }

        #endregion

        #region Propriedades

        #region Abas visiveis

        private SOLRITRAImpExpDataItem _itemData;

        public SOLRITRAImpExpDataItem ItemData
        {
            get { return _itemData; }
        }
        
        /// <summary>
        /// Starts true because the designer adds every page to tcGuias.
        /// </summary>
        private bool _tabSelectColigVisible = true;

        public bool TabSelectColigVisible
        {
            get { return _tabSelectColigVisible; }
            set
            {
                _tabSelectColigVisible = value;
                // Showing a page inserts it at index 0, so a page made visible again becomes the
                // first tab.
                if (value)
                    tcGuias.TabPages.Insert( 0, tbSelColig );
                else
                    tcGuias.TabPages.Remove( tbSelColig );
            }
        }

        private bool _tabSelectSistemaVisible = true;

        public bool TabSelectSistemaVisible
        {
            get { return _tabSelectSistemaVisible; }
            set
            {
                _tabSelectSistemaVisible = value;
                if (value)
                    tcGuias.TabPages.Insert( 0, tbSelAplic );
                else
                    tcGuias.TabPages.Remove( tbSelAplic );
            }
        }

        private bool _tabSelectUsuarioVisible = true;

        public bool TabSelectUsuarioVisible
        {
            get { return _tabSelectUsuarioVisible; }
            set
            {
                _tabSelectUsuarioVisible = value;
                if (value)
                    tcGuias.TabPages.Insert( 0, tbSelUsr );
                else
                    tcGuias.TabPages.Remove( tbSelUsr );
            }
        }

        #endregion

        #region Opções de coligadas/sistemas/usuarios

        /// <summary>
        /// Reads and writes the coligada group's selected value as text, so callers can save or
        /// restore the choice.
        /// </summary>
        public string RGColigValue
        {
            get { return Convert.ToString( rgSelecColig.Value ); }
            set { rgSelecColig.Value = value; }
        }

        public string RGSistemaValue
        {
            get { return Convert.ToString( rgSelSistema.Value ); }
            set { rgSelSistema.Value = value; }
        }
        public string RGUsuarioValue
        {
            get { return Convert.ToString( rgSelUsuarios.Value ); }
            set { rgSelUsuarios.Value = value; }
        }


        #endregion

        /// <summary>
        /// True when selections beyond the current context are offered: always under NoContext,
        /// otherwise only when the security server reports the session user as supervisor for the
        /// current system and coligada. A new server object is requested on every read.
        /// </summary>
        private bool MultipleImport
        {
            get
            {
                if (NoContext)
                    return true;
                else
                {
                    IRMSSecurityUtilsServer server =
                        SOLRITRABroker.CreateServer<IRMSSecurityUtilsServer>( "SOLRITRASecurityUtilsServer" ); ;
                    return server.IsSupervisor( SOLRITRASession.Context.CodSistema, SOLRITRASession.Context.CodColigada,
                        SOLRITRASession.Context.CodUsuario );
                }
            }
        }

        private TreeNode _parentNode;

        /// <summary>
        /// Its Tag is expected to hold the parent control; GetParentControl depends on this.
        /// </summary>
        internal TreeNode ParentNode
        {
            get { return _parentNode; }
            set { _parentNode = value; }
        }

        /// <summary>
        /// Set only by SetNoContext and never reset.
        /// </summary>
        private bool _noContext = false;

        public bool NoContext
        {
            get { return _noContext; }
        }
        
        #endregion

        private IRMSImpExpProvider _provider;

        public IRMSImpExpProvider Provider
        {
            get { return _provider; }
            set { _provider = value; }
        }

        /// <summary>
        /// All three groups start on option 1, meaning the current coligada, current system and
        /// logged-in user. Finalize applies these defaults when Initialize has hidden the tabs.
        /// </summary>
        public SOLRITRAImpExpProviderControl()
        {
            InitializeComponent();

            rgSelecColig.Value = 1;

            rgSelSistema.Value = 1;

            rgSelUsuarios.Value = 1;
        }

        /// <summary>
        /// Removes the first option of each group, leaving options 2 and 3 with 2 (all) selected.
        /// The flag also makes MultipleImport return true and makes Finalize skip the security
        /// check. It must run before Initialize for MultipleImport to see it.
        /// </summary>
        internal void SetNoContext()
        {
            _noContext = true;

            rgSelecColig.Items.RemoveAt( 0 );
            rgSelecColig.Values.RemoveAt( 0 );

            rgSelecColig.Value = 2;

            rgSelSistema.Items.RemoveAt( 0 );
            rgSelSistema.Values.RemoveAt( 0 );

            rgSelSistema.Value = 2;

            rgSelUsuarios.Items.RemoveAt( 0 );
            rgSelUsuarios.Values.RemoveAt( 0 );

            rgSelUsuarios.Value = 2;
        }
        
        /// <summary>
        /// Example: a dependency item, or a non-supervisor user with context, gets no selection
        /// tabs. The radios then keep their defaults, 1 normally or 2 after SetNoContext, and
        /// Finalize imports for the current or all entries accordingly. DoInitialize runs last, so
        /// subclasses see ItemData set and the tabs settled.
        /// </summary>
        public void Initialize(SOLRITRAImpExpDataItem itemData)
        {
            _itemData = itemData;

            if (ItemData.IsDependence || !MultipleImport)
            {
                TabSelectColigVisible = false;
                TabSelectSistemaVisible = false;
                TabSelectUsuarioVisible = false;
            }
            
            DoInitialize();
        }

        /// <summary>
        /// The security check runs before any parameter is written. The three groups then add to
        /// ItemData.ImportParams, the parent's parameters follow, and DoFinalize comes last. A
        /// value outside 1 to 3 matches no case and adds nothing for that group.
        /// </summary>
        public void Finalize()
        {
            if (!NoContext)
                // Valida acesso a este item e suas dependências
                Provider.CheckImportSecurity( SOLRITRASession.Context.CodColigada, SOLRITRASession.Context.CodSistema, SOLRITRASession.Context.CodUsuario );

            switch (Convert.ToInt32( rgSelecColig.Value ))
            {
                case 1:
                    // Adiciona coligada atual como parametro
                    SOLRITRAImpExpUtils.SetColigadaAtual( ItemData.ImportParams );
                    break;
                case 2:
                    // Adiciona todas coligadas como parametro
                    SOLRITRAImpExpUtils.SetColigadaTodas( ItemData.ImportParams );
                    break;
                case 3:
                    // Adiciona lista de coligadas selecionadas como parametro
                    SOLRITRAImpExpUtils.SetColigadaLista( ItemData.ImportParams, dtColigadas );
                    break;
            }

            switch (Convert.ToInt32( rgSelSistema.Value ))
            {
                case 1:
                    // Adiciona sistema atual como parametro
                    SOLRITRAImpExpUtils.SetSistemaAtual( ItemData.ImportParams );
                    break;
                case 2:
                    // Adiciona todas sistemas como parametro
                    SOLRITRAImpExpUtils.SetSistemaTodos( ItemData.ImportParams );
                    break;
                case 3:
                    // Adiciona lista de sistemas selecionados como parametro
                    SOLRITRAImpExpUtils.SetSistemaLista( ItemData.ImportParams, dtSistemas );
                    break;
            }

            switch (Convert.ToInt32( rgSelUsuarios.Value ))
            {
                case 1:
                    // Adiciona usuario atual como parametro
                    SOLRITRAImpExpUtils.SetUsuarioAtual( ItemData.ImportParams );
                    break;
                case 2:
                    // Adiciona todos usuarios como parametro
                    SOLRITRAImpExpUtils.SetUsuarioTodos( ItemData.ImportParams );
                    break;
                case 3:
                    // Adiciona lista de usuarios selecionados como parametro
                    SOLRITRAImpExpUtils.SetUsuarioLista( ItemData.ImportParams, dtUsuarios );
                    break;
            }

            // Grava parametros do mestre
            SOLRITRAImpExpProviderControl parent = GetParentControl();
            // Only a control with a parent node records parent parameters, asked for under this
            // item's provider name.
            if (parent != null)
                ItemData.ParentImportParams = parent.GetProviderParameters( ItemData.Provider );

            DoFinalize();
        }

        public SOLRITRAImpExpProviderControl GetParentControl()
        {
            if (ParentNode != null)
                return ParentNode.Tag as SOLRITRAImpExpProviderControl;
            return null;
        }

        /// <summary>
        /// Returns a new dictionary copied from ImportParams plus subclass additions, so an
        /// override can add keys without changing ItemData.ImportParams. Using Add with a key
        /// already present throws, while the indexer overwrites it.
        /// </summary>
        public Dictionary<string, Object> GetProviderParameters(string providerName)
        {
            Dictionary<string, object> both = new Dictionary<string, object>();

            foreach (KeyValuePair<string, object> param in ItemData.ImportParams)
                both.Add( param.Key, param.Value );

            DoGetProviderParameters( providerName, ref both );

            return both;
        }

        #region Membros virtuais

        protected virtual void DoInitialize()
        {
        }

        protected virtual void DoFinalize()
        {
        }

        /// <summary>
        /// The dictionary is passed by ref, so an override may also replace it outright.
        /// </summary>
        protected virtual void DoGetProviderParameters(string providerName, ref Dictionary<string, object> parameters)
        {
        }

        public virtual Image GetIcon()
        {
            return CyroTro.WinForms.Properties.Resources.ImpExpObject;
        }

        /// <summary>
        /// Reads ItemData, so it is only valid after Initialize.
        /// </summary>
        public virtual string GetIdentificator()
        {
            return ItemData.Provider;
        }

        public virtual bool CanDeleteChildItens()
        {
            return false;
        }

        #endregion

        /// <summary>
        /// The lookups are initialized only at runtime and skipped in the designer.
        /// </summary>
        private void SOLRITRAImpExpProviderControl_Load(object sender, EventArgs e)
        {
            if (this.DesignMode)
                return;

            lkpColigadas.Initialize();
            lkpSistemas.Initialize();
            lkpUsuarios.Initialize();
        }


        /// <summary>
        /// The lookup can be edited only under option 3, the list, which is the only case where
        /// Finalize reads its table.
        /// </summary>
        private void rgSelecColig_ValueChanged(object sender, EventArgs e)
        {
            lkpColigadas.Enabled = ( Convert.ToInt32( rgSelecColig.Value ) == 3 );
        }

        private void rgSelSistema_ValueChanged(object sender, EventArgs e)
        {
            lkpSistemas.Enabled = ( Convert.ToInt32( rgSelSistema.Value ) == 3 );
        }

        private void rgSelUsuarios_ValueChanged(object sender, EventArgs e)
        {
            lkpUsuarios.Enabled = ( Convert.ToInt32( rgSelUsuarios.Value ) == 3 );
        }
    }
}
