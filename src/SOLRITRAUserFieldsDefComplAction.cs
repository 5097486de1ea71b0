/*
 * Configures a grid action for complementary user fields, backed by the remote data server named
 * in InitializeComponent and filtered to the session's coligada plus coligada 0. When run with a
 * parameter string, it narrows the filter to one system and table and opens a specific form.
 * CreateFormView wires three handlers: rows whose ATIVO is false or null are painted red, delete
 * is turned off for a current row whose ATIVO is false, and the list is reread after every delete.
 * The delete prompt tells the user the field will be deactivated.
 */
using System;
using CyroTro;
using CyroTro.Client;
using System.ComponentModel;
using CyroTro.Report;
using Infragistics.Win.UltraWinGrid;


using System.Windows.Forms;
using System.Drawing;
using CyroTro.Jobs.Common;


namespace CyroTro.WinForms
{
    [ActionInfo(typeof(CyroTro.WinForms.Properties.Resources), "SLibCaptionActionCamposComplementares", "G", 0)]
    public class SOLRITRAUserFieldsDefComplAction : SOLRITRAActionGridView
    {
        /// <summary>
        /// Assigned only in CreateFormView; the three event handlers read it, so they rely on that
        /// method having run first.
        /// </summary>
        private SOLRITRAFormView form;
        private string FNomeTabela;
        private string[] FCamposAtivos;
        private bool FUsaFormula;
        private bool FUsaTabDinam;
        private string FSistema;
        private int FHelpDialog;
        private int FHelpList;
        private string FACaption;

        public string NomeTabela { get => FNomeTabela; set => FNomeTabela = value; }
        public string[] CamposAtivos { get => FCamposAtivos; set => FCamposAtivos = value; }
        public bool UsaFormula { get => FUsaFormula; set => FUsaFormula = value; }
        public bool UsaTabDinam { get => FUsaTabDinam; set => FUsaTabDinam = value; }
        public string Sistema { get => FSistema; set => FSistema = value; }
        public int HelpDialog { get => FHelpDialog; set => FHelpDialog = value; }
        public int HelpList { get => FHelpList; set => FHelpList = value; }
        public string ACaption { get => FACaption; set => FACaption = value; }

        private System.ComponentModel.Container components = null;

        public SOLRITRAUserFieldsDefComplAction(IContainer container)
        {
            // The component registers with the given container before its own initialization runs.
            container.Add(this);
            InitializeComponent();
        }

        public SOLRITRAUserFieldsDefComplAction()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) { components.Dispose(); }
            }
            base.Dispose(disposing);
        }

        public override void BeforeLookup(BeforeLookupArgs Args)
        {
            // Supplies the session's coligada as the CODCOLIGADA value for every lookup before the
            // base class handles it.
            Args.ColumnValues["CODCOLIGADA"].Add(SOLRITRASession.Context.CodColigada);
            base.BeforeLookup(Args);
        }

        public void ClearSchemaCache()
        {
            // The proxy is created from DataServerName, which InitializeComponent sets, so the
            // call reaches the same server the grid reads from.
            IRMSUserFieldsDefComplServer server = (IRMSUserFieldsDefComplServer)SOLRITRABroker.CreateRemoteObject(typeof(IRMSUserFieldsDefComplServer), DataServerName);
            server.ClearSchemaCache();
        }


        protected override SOLRITRAFormView CreateFormView()
        {
            form = new SOLRITRAUserFieldsFormView();

            form.toolBar.DataGridView.RowPrePaint += new DataGridViewRowPrePaintEventHandler(DataGridView_RowPrePaint);
            form.bindingSource.CurrentChanged += new EventHandler(bindingSource_CurrentChanged);
            form.bindingSource.AfterDelete += new EventHandler(bindingSource_AfterDelete);

            return form;

        }

        void bindingSource_CurrentChanged(object sender, EventArgs e)
        {
            // Delete is disabled only when there is a current row and its ATIVO is non-null and
            // false. A null ATIVO, or no row at all, leaves delete allowed, even though the row
            // painter shows a null ATIVO in red.
            if ((form.bindingSource.Row != null) && ((form.bindingSource.Row["ATIVO"] != DBNull.Value) && (!Convert.ToBoolean(form.bindingSource.Row["ATIVO"]))))
                form.toolBar.AllowDelete = false; else form.toolBar.AllowDelete = true;
        }

        void DataGridView_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            SOLRITRADataGridView dataGridView = (SOLRITRADataGridView)sender;
            // A null ATIVO is treated as false, so rows with no value are also painted red. Style is
            // only set, never reset, when a row is active.
            if ((dataGridView.Rows[e.RowIndex].Cells["ATIVO"].Value == DBNull.Value) || !Convert.ToBoolean(dataGridView.Rows[e.RowIndex].Cells["ATIVO"].Value))
                dataGridView.Rows[e.RowIndex].DefaultCellStyle.ForeColor = Color.Red;

        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            this.DataServerName = "SOLRITRAUserFieldsDefComplServer";
            this.UseFilter = true;

            this.SetFilter("(CODCOLIGADA = :CODCOLIGADA OR CODCOLIGADA = 0)", SOLRITRASession.Context.CodColigada);
        }

        public override void DoBeforeShowDeleteMessage(object sender, BeforeShowDeleteMessageArgs e)
        {
            e.DeleteMessage = "Campos complementares não podem ser excluidos, você irá apenas desativa-lo. \r\nConfirma a desativação?";
            base.DoBeforeShowDeleteMessage(sender, e);
        }

        protected override void DoExecuteWithParams(string parameters)
        {
            // Expects eight semicolon-separated fields; fewer throws on indexing. For example,
            // "T1;A,B;true;false;S;10;20;Cap" gives NomeTabela "T1", CamposAtivos {"A","B"},
            // UsaFormula true, UsaTabDinam false, Sistema "S", HelpDialog 10, HelpList 20 and
            // ACaption "Cap".
            string[] Param = parameters.Split(';');
            NomeTabela = Param[0];
            CamposAtivos = Param[1].Split(',');
            UsaFormula = Convert.ToBoolean(Param[2]);
            UsaTabDinam = Convert.ToBoolean(Param[3]);
            Sistema = Param[4];
            HelpDialog = Convert.ToInt32(Param[5]);
            HelpList = Convert.ToInt32(Param[6]);
            ACaption = Param[7];
            // Replaces the constructor's filter. Values bind in order to CODCOLIGADA, APLICACAO
            // (from Sistema) and TABDADOS (from NomeTabela).
            SetFilter("(CODCOLIGADA = :CODCOLIGADA OR CODCOLIGADA = 0) AND APLICACAO = :APLICACAO AND TABDADOS = :TABDADOS", SOLRITRASession.Context.CodColigada, Sistema, NomeTabela);
            FormName = "SOLRITRAUserFieldsForm";
            UseFilter = false;
            ViewOwnerData = NomeTabela;
            // Runs the plain execute path with the filter, form name and owner data set above.
            base.DoExecute();
        }

        void bindingSource_AfterDelete(object sender, EventArgs e)
        {
            // Rereads the data after each delete so the grid shows what the server now holds.
            form.bindingSource.Read();
        }

    }
}
