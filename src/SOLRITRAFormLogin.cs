/*
 * Modal login dialog: on Load it fills the alias list from an injected login server, then prefills
 * the last user and alias from a stored file, and it authenticates through that same server, so
 * LoginServer must be set before the form loads. Execute shows the dialog. OK closes it only after
 * Login succeeds, and then the user name and alias, but not the password, are saved for the next
 * run.
 */
using System;
using System.Net;
using System.Collections;
using System.Windows.Forms;
using System.Diagnostics;

namespace CyroTro.WinForms
{
	public partial class SOLRITRAFormLogin : SOLRITRAForm, IRMSFormLogin
	{
		private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
    private Label lAlias;
    private Label lUser;
    private Label lPassword;
    private TextBox cUser;
    private ComboBox cAlias;
    private Button btnGerenciar;
		private ToolTip toolTipGerenciarAlias;
    private PictureBox pictureBox1;
    private LinkLabel linkLabel1;
    private LinkLabel linkLabel2;
    private TextBox cPassword;
    /// <summary>
    /// Storage file name under which the last user name and alias are kept between runs.
    /// </summary>
    private string userFileName = "RM_NET_LOGIN.DAT";

    /// <summary>
    /// Result of the last Login call; it is assigned even when the login fails.
    /// </summary>
    private CorporePrincipal _principal;
    private IRMSLoginServer _loginServer;

		public SOLRITRAFormLogin()
		{
			InitializeComponent();
		}

		// ************************************************
    // IRMSFormLogin
    // ************************************************

    #region IRMSFormLogin

    public bool Login(String alias, String userName, String password)
    {
      SOLRITRALoginErrorCode error;
      String message;
      // The local host name is passed along with the credentials; the error code and message come
      // back through out parameters.
      _principal = LoginServer.ExecuteWindows(alias, userName, password, Dns.GetHostName(), out error, out message);
      if (error != SOLRITRALoginErrorCode.Ok)
        MessageBox.Show(message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
      
      return error == SOLRITRALoginErrorCode.Ok;
    }

    public CorporePrincipal Principal
    {
      get { return _principal; }
    }

    public String UserName
    {
      get { return this.cUser.Text; }
    }

    public String Password
    {
      get { return this.cPassword.Text; }
    }

    public String Alias
    {
      get { return this.cAlias.Text; }
    }

    public IRMSLoginServer LoginServer
    {
      get { return _loginServer; }
      set { _loginServer = value; }
    }

    #endregion

		public bool Execute()
		{
      // Only an OK result saves the entered user and alias; cancelling leaves the stored file as
      // it was.
      bool retorno = (this.ShowDialog() == DialogResult.OK);
      if (retorno) WriteLoginInfo();
      return retorno;
    }

		private void ReadLoginInfo() 
		{
      Hashtable hash = StorageAppData.Read(userFileName);
      this.cUser.Text = hash["UserName"] as string;

      String userAlias = hash["Alias"] as string;
      // An alias missing from the current list gives IndexOf -1, which clears the selection so
      // that LoadAlias falls back to the first entry.
      if (!String.IsNullOrEmpty(userAlias))
        this.cAlias.SelectedIndex = this.cAlias.Items.IndexOf(userAlias);
		}

		private void WriteLoginInfo() 
		{
      Hashtable hash = new Hashtable();
      hash.Add("UserName", this.cUser.Text);
      hash.Add("Alias", this.cAlias.Text);
      StorageAppData.Write(userFileName, hash);
		}

		private void LoadAlias()
		{
			String[] aliases = LoginServer.GetAlias();

			this.cAlias.Items.Clear();

      for (int i=0; i < aliases.Length; i++)
        this.cAlias.Items.Add(aliases[i]);

			// Stored info is applied only after the list is filled, because the saved alias is
			// looked up among the items.
			ReadLoginInfo();

			// With no saved or matching alias, the first alias is chosen; an empty list leaves
			// nothing selected.
			if (this.cAlias.SelectedIndex == -1 && this.cAlias.Items.Count > 0)
				this.cAlias.SelectedIndex = 0;
		}

		private void SetStartFocus() 
		{
			// A remembered user name moves focus to the password box; otherwise the default focus
			// is kept.
			if (this.cUser.Text.Trim() != "") 
				this.cPassword.Focus();
		}

		private void VerifyEditAliasDisplay()
		{
			this.btnGerenciar.Visible = true;
		}

		// ************************************************
		// Eventos
		// ************************************************

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Only a successful login closes the dialog with OK; on failure it stays open.
			if (Login(this.cAlias.Text, this.cUser.Text, this.cPassword.Text))
				this.DialogResult = DialogResult.OK;
			else
				this.DialogResult = DialogResult.None;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void SOLRITRAFormLogin_Load(object sender, System.EventArgs e)
		{
			VerifyEditAliasDisplay();
			LoadAlias();
		}

		private void btnGerenciar_Click(object sender, System.EventArgs e)
		{
			// The button is always made visible, so the alias-edit permission is checked here, on
			// click.
			if (!SOLRITRALoginClient.CanEditAlias)
				return;

			SOLRITRAFormAliasManager form = new SOLRITRAFormAliasManager();
			form.LoginServer = this.LoginServer;
			DialogResult dialogResult = form.ShowDialog();
			// Reloading after OK also re-reads the stored user and alias, which overwrites
			// whatever was typed in the user box.
			if (dialogResult == DialogResult.OK)
				LoadAlias();
		}

		private void SOLRITRAFormLogin_Shown(object sender, System.EventArgs e)
		{
			// Focus is set in Shown rather than in Load, once the controls are visible and can
			// take focus.
			SetStartFocus();
		}

    private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // The clicked link opens the partner site.
      e.Link.LinkData = "www.partner-site.example";
      System.Diagnostics.Process.Start(e.Link.LinkData.ToString());
    }
  }
}
