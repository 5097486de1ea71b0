/*
 * Dialog that asks for a user name and password to grant one operation, given by a security id and
 * an execute id, on the spot. Execute stores the ids and the supervisor flag in fields and shows
 * the dialog modally; the OK button reads them back and runs the server check in
 * InstantPermission, which can also be called directly without showing the dialog. Execute returns
 * true only when the dialog closed with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyroTro.Client;
using System.Net;

namespace CyroTro.WinForms
{
    internal class SOLRITRAFormInstantPermission:SOLRITRAForm
    {
        private System.ComponentModel.IContainer components = null;

        public SOLRITRAFormInstantPermission()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lUser;
        private System.Windows.Forms.Label lPassword;
        private System.Windows.Forms.TextBox cUser;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TextBox cPassword;
        /// <summary>
        /// When true, a restrictive-security refusal is overridden for users the server reports as
        /// supervisors.
        /// </summary>
        private bool _validarSupervisor = false;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormInstantPermission));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lUser = new System.Windows.Forms.Label();
            this.lPassword = new System.Windows.Forms.Label();
            this.cUser = new System.Windows.Forms.TextBox();
            this.cPassword = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            resources.ApplyResources(this.lUser, "lUser");
            this.lUser.Name = "lUser";
            resources.ApplyResources(this.lPassword, "lPassword");
            this.lPassword.Name = "lPassword";
            resources.ApplyResources(this.cUser, "cUser");
            this.cUser.Name = "cUser";
            resources.ApplyResources(this.cPassword, "cPassword");
            this.cPassword.Name = "cPassword";
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::CyroTro.WinForms.Properties.Resources.login_cima;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.cPassword);
            this.Controls.Add(this.cUser);
            this.Controls.Add(this.lPassword);
            this.Controls.Add(this.lUser);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SOLRITRAFormInstantPermission";
            this.Load += new System.EventHandler(this.SOLRITRAFormInstantPermission_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public string UserName
        {
            get { return cUser.Text; }
        }

        public string Password
        {
            get { return cPassword.Text; }
        }

        private int _securityId;

        public int SecurityId
        {
            get { return _securityId; }
        }

        private int _executeId;

        public int ExecuteId
        {
            get { return _executeId; }
        }

        public bool Execute(int securityId, int executeId)
        {
			return Execute(securityId, executeId, false);
        }

		/// <summary>
		/// The fields must be set before ShowDialog, since btnOK_Click reads them while the dialog
		/// is open.
		/// </summary>
		public bool Execute(int securityId, int executeId, bool validarSupervisor)
        {
			_validarSupervisor = validarSupervisor;
            this._securityId = securityId;
            this._executeId = executeId;
            return this.ShowDialog() == DialogResult.OK;
        }

		public bool InstantPermission(string userName, string password, int securityId, int executeId)
        {
			return InstantPermission(userName, password, securityId, executeId, false);
        }

		/// <summary>
		/// Asks the login server with the given credentials, this machine's host name and the
		/// session's company and system codes; the result depends only on the returned error code,
		/// and any code other than Ok is shown to the user before false is returned.
		/// </summary>
		public bool InstantPermission(string userName, string password, int securityId, int executeId, bool validarSupervisor)
        {
            SOLRITRALoginErrorCode erro;
            string msgErro;

            IRMSLoginServer login = SOLRITRABroker.CreateServerLogin();
			bool blValid = login.CheckInstantPermissionWindows(userName, password, Dns.GetHostName(), securityId, executeId, SOLRITRASession.Context.CodColigada, SOLRITRASession.Context.CodSistema, out erro, out msgErro);

			// Only ErroSecurityRestrictive can be turned into Ok, and only when validarSupervisor
			// is set and the user is a supervisor; every other code still fails.
			if (validarSupervisor && erro == SOLRITRALoginErrorCode.ErroSecurityRestrictive)
			{
				IRMSSecurityUtilsServer security = SOLRITRABroker.CreateServer<IRMSSecurityUtilsServer>("SOLRITRASecurityUtilsServer");
				bool isSupervisor = security.IsSupervisor(SOLRITRASession.Context.CodSistema, SOLRITRASession.Context.CodColigada, userName);
				if (isSupervisor)
					erro = SOLRITRALoginErrorCode.Ok;
			}

            if (erro != SOLRITRALoginErrorCode.Ok)
                SOLRITRAMessage.ShowError(msgErro);

            return erro == SOLRITRALoginErrorCode.Ok;
        }

        /// <summary>
        /// Only a granted check closes the dialog with OK; after a failed one it stays open. The
        /// button carries no DialogResult: under Mono that closes the dialog before this runs.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (InstantPermission(cUser.Text, cPassword.Text, _securityId, _executeId, _validarSupervisor))
                this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The button also carries DialogResult.Cancel and is the form's CancelButton, so Escape
        /// ends the dialog with Cancel as well.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void SOLRITRAFormInstantPermission_Load(object sender, EventArgs e)
        {
        }
    }
}
