using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;

namespace CyroTro.WinForms
{
  partial class SOLRITRAFormLogin
  {
    /// <summary>
    /// Variable nécessaire au concepteur.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Nettoyage des ressources utilisées.
    /// </summary>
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


    #region Code généré par le Concepteur Windows Form

    /// <summary>
    /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
    /// le contenu de cette méthode avec l'éditeur de code.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormLogin));
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.lAlias = new System.Windows.Forms.Label();
      this.lUser = new System.Windows.Forms.Label();
      this.lPassword = new System.Windows.Forms.Label();
      this.cUser = new System.Windows.Forms.TextBox();
      this.cPassword = new System.Windows.Forms.TextBox();
      this.cAlias = new System.Windows.Forms.ComboBox();
      this.btnGerenciar = new System.Windows.Forms.Button();
      this.toolTipGerenciarAlias = new System.Windows.Forms.ToolTip(this.components);
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.linkLabel1 = new System.Windows.Forms.LinkLabel();
      this.linkLabel2 = new System.Windows.Forms.LinkLabel();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.SuspendLayout();
      // 
      // btnOK
      // 
      this.btnOK.BackColor = System.Drawing.SystemColors.ButtonFace;
      resources.ApplyResources(this.btnOK, "btnOK");
      this.btnOK.Name = "btnOK";
      this.btnOK.UseVisualStyleBackColor = false;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.BackColor = System.Drawing.SystemColors.ButtonFace;
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = false;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // lAlias
      // 
      resources.ApplyResources(this.lAlias, "lAlias");
      this.lAlias.BackColor = System.Drawing.Color.Transparent;
      this.lAlias.Name = "lAlias";
      // 
      // lUser
      // 
      resources.ApplyResources(this.lUser, "lUser");
      this.lUser.BackColor = System.Drawing.Color.Transparent;
      this.lUser.Name = "lUser";
      // 
      // lPassword
      // 
      resources.ApplyResources(this.lPassword, "lPassword");
      this.lPassword.BackColor = System.Drawing.Color.Transparent;
      this.lPassword.Name = "lPassword";
      // 
      // cUser
      // 
      this.cUser.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      resources.ApplyResources(this.cUser, "cUser");
      this.cUser.Name = "cUser";
      // 
      // cPassword
      // 
      this.cPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      resources.ApplyResources(this.cPassword, "cPassword");
      this.cPassword.Name = "cPassword";
      // 
      // cAlias
      // 
      this.cAlias.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cAlias.FormattingEnabled = true;
      resources.ApplyResources(this.cAlias, "cAlias");
      this.cAlias.Name = "cAlias";
      // 
      // btnGerenciar
      // 
      this.btnGerenciar.BackColor = System.Drawing.Color.Transparent;
      this.btnGerenciar.FlatAppearance.BorderSize = 0;
      this.btnGerenciar.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(191)))), ((int)(((byte)(180)))));
      this.btnGerenciar.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(213)))), ((int)(((byte)(201)))));
      resources.ApplyResources(this.btnGerenciar, "btnGerenciar");
      this.btnGerenciar.Name = "btnGerenciar";
      this.toolTipGerenciarAlias.SetToolTip(this.btnGerenciar, resources.GetString("btnGerenciar.ToolTip"));
      this.btnGerenciar.UseVisualStyleBackColor = false;
      this.btnGerenciar.Click += new System.EventHandler(this.btnGerenciar_Click);
      // 
      // toolTipGerenciarAlias
      // 
      this.toolTipGerenciarAlias.IsBalloon = true;
      // 
      // pictureBox1
      // 
      resources.ApplyResources(this.pictureBox1, "pictureBox1");
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.TabStop = false;
      // 
      // linkLabel1
      // 
      resources.ApplyResources(this.linkLabel1, "linkLabel1");
      this.linkLabel1.Name = "linkLabel1";
      this.linkLabel1.TabStop = true;
      this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
      // 
      // linkLabel2
      // 
      resources.ApplyResources(this.linkLabel2, "linkLabel2");
      this.linkLabel2.Name = "linkLabel2";
      this.linkLabel2.TabStop = true;
      // 
      // SOLRITRAFormLogin
      // 
      this.AcceptButton = this.btnOK;
      this.BackColor = System.Drawing.SystemColors.ControlLightLight;
      resources.ApplyResources(this, "$this");
      this.CancelButton = this.btnCancel;
      this.Controls.Add(this.linkLabel2);
      this.Controls.Add(this.linkLabel1);
      this.Controls.Add(this.pictureBox1);
      this.Controls.Add(this.btnGerenciar);
      this.Controls.Add(this.cAlias);
      this.Controls.Add(this.cPassword);
      this.Controls.Add(this.cUser);
      this.Controls.Add(this.lPassword);
      this.Controls.Add(this.lUser);
      this.Controls.Add(this.lAlias);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.helpProvider.SetHelpKeyword(this, "800000015");
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SOLRITRAFormLogin";
      this.Load += new System.EventHandler(this.SOLRITRAFormLogin_Load);
      this.Shown += new System.EventHandler(this.SOLRITRAFormLogin_Shown);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
