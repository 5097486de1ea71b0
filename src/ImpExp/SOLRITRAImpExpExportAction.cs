using System;
using CyroTro.ImpExp;
using CyroTro.Client;

namespace CyroTro.WinForms.ImpExp
{
    /// <summary>
    /// Implementa a classe base para as ações de exportação.
    /// </summary>
    public abstract class SOLRITRAImpExpExportAction : SOLRITRAActionProc
    {
        #region Campos

        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Construtores

        /// <summary>
        /// Necessário para o Designer
        /// </summary>
        public SOLRITRAImpExpExportAction()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Necessário para o Designer
        /// </summary>
        public SOLRITRAImpExpExportAction(System.ComponentModel.IContainer container)
            : base()
        {
            container.Add(this);
            InitializeComponent();
        }

        #endregion

        #region Propriedades

        private string _providerName;
        /// <summary>
        /// Nome do provider.
        /// </summary>
        public string ProviderName
        {
            get { return _providerName; }
            set {_providerName = value; }
        }

        private string _fileExtension;
        /// <summary>
        /// Nome da extensão.
        /// </summary>
        public string FileExtension
        {
            get { return _fileExtension; }
            set { _fileExtension = value; }
        }

        #endregion

        #region Métodos sobrescritos

        /// <summary>
        /// Grava as informações de extração do arquivo.
        /// </summary>
        protected override SOLRITRAParamsProc ReadParams()
        {
            SOLRITRAImpExpExportProcParam param = (SOLRITRAImpExpExportProcParam)base.ReadParams();
            param.ProviderName = ProviderName;
            param.ExtensionName = FileExtension;

            // Informações de extração
            IRMSImpExpExportProcServer server = SOLRITRABroker.CreateServer<IRMSImpExpExportProcServer>("SOLRITRAImpExpExportProcServer");
            param.ExportCNPJ = server.GetCNPJ(SOLRITRASession.Context.CodColigada);
            param.ExportNSerie = server.GetNRegistro(SOLRITRASession.Context.CodColigada, SOLRITRASession.Context.CodSistema);
            param.ExportUserName = SOLRITRASession.Context.CodUsuario;
            // DateTime.Now is local time, so the stamp depends on the client machine's clock and
            // time zone.
            param.ExportDateTime = DateTime.Now;
            param.ExportProductVersion = CyroTro.Version.SOLRITRAVersion.GetCurrentVersion(SOLRITRASession.Context.CodSistema);
            
            return param;
        }

        #endregion

        #region Código gerado pelo Designer

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServerName = "SOLRITRAImpExpExportProcServer";
            this.FormName = "SOLRITRAImpExpExportProcForm";

        }

        #endregion

        #endregion

    }
}
