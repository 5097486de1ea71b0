using System;
using System.Windows.Forms;
using CyroTro.Utils;
using CyroTro.Client;

namespace CyroTro.WinForms
{
	partial class SOLRITRAFormEmergencyKey : SOLRITRAForm
	{
		private SOLRITRAMaskedTextBox cEmergencyKey;
		private System.Windows.Forms.Button btnAplicar;
		private System.Windows.Forms.Button btnCanncel;
		private System.Windows.Forms.Label lbDivBotInfo;
		private System.Windows.Forms.PictureBox pbTopImage;
		private System.Windows.Forms.Panel pnTop;
		private System.Windows.Forms.Label lbTopDesc;
		protected System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Label lblDivButton;

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cEmergencyKey = new CyroTro.WinForms.SOLRITRAMaskedTextBox();
			this.btnAplicar = new System.Windows.Forms.Button();
			this.btnCanncel = new System.Windows.Forms.Button();
			this.lbDivBotInfo = new System.Windows.Forms.Label();
			this.pbTopImage = new System.Windows.Forms.PictureBox();
			this.pnTop = new System.Windows.Forms.Panel();
			this.lbTopDesc = new System.Windows.Forms.Label();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.lblDivButton = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pbTopImage)).BeginInit();
			this.pnTop.SuspendLayout();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// cEmergencyKey
			// 
			this.cEmergencyKey.Label.Caption = "Senha de emergência";
			this.cEmergencyKey.Label.Width = 114;
			this.cEmergencyKey.Location = new System.Drawing.Point(12, 108);
			this.cEmergencyKey.Mask = "00000000";
			this.cEmergencyKey.Name = "cEmergencyKey";
			this.cEmergencyKey.Size = new System.Drawing.Size(232, 21);
			this.cEmergencyKey.TabIndex = 1;
			// 
			// btnAplicar
			// 
			this.btnAplicar.Location = new System.Drawing.Point(262, 7);
			this.btnAplicar.Name = "btnAplicar";
			this.btnAplicar.Size = new System.Drawing.Size(75, 23);
			this.btnAplicar.TabIndex = 2;
			this.btnAplicar.Text = "&Aplicar";
			this.btnAplicar.UseVisualStyleBackColor = true;
			this.btnAplicar.Click += new System.EventHandler(this.btnAplicar_Click);
			// 
			// btnCanncel
			// 
			this.btnCanncel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCanncel.Location = new System.Drawing.Point(343, 7);
			this.btnCanncel.Name = "btnCanncel";
			this.btnCanncel.Size = new System.Drawing.Size(75, 23);
			this.btnCanncel.TabIndex = 3;
			this.btnCanncel.Text = "&Cancelar";
			this.btnCanncel.UseVisualStyleBackColor = true;
			// 
			// lbDivBotInfo
			// 
			this.lbDivBotInfo.AutoSize = true;
			this.lbDivBotInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.lbDivBotInfo.Location = new System.Drawing.Point(9, 159);
			this.lbDivBotInfo.Name = "lbDivBotInfo";
			this.lbDivBotInfo.Size = new System.Drawing.Size(353, 13);
			this.lbDivBotInfo.TabIndex = 11;
			this.lbDivBotInfo.Text = "A \"Senha de emergência\" habilita temporariamente o acesso ao sistema.";
			// 
			// pbTopImage
			// 
			this.pbTopImage.Dock = System.Windows.Forms.DockStyle.Left;
			this.pbTopImage.Image = global::CyroTro.WinForms.Properties.Resources.ValrelinTitleLogo;
			this.pbTopImage.Location = new System.Drawing.Point(0, 0);
			this.pbTopImage.Name = "pbTopImage";
			this.pbTopImage.Size = new System.Drawing.Size(81, 77);
			this.pbTopImage.TabIndex = 19;
			this.pbTopImage.TabStop = false;
			// 
			// pnTop
			// 
			this.pnTop.BackgroundImage = global::CyroTro.WinForms.Properties.Resources.ValrelinTitleBack;
			this.pnTop.Controls.Add(this.lbTopDesc);
			this.pnTop.Controls.Add(this.pbTopImage);
			this.pnTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnTop.Location = new System.Drawing.Point(0, 0);
			this.pnTop.Name = "pnTop";
			this.pnTop.Size = new System.Drawing.Size(430, 77);
			this.pnTop.TabIndex = 20;
			// 
			// lbTopDesc
			// 
			this.lbTopDesc.BackColor = System.Drawing.Color.Transparent;
			this.lbTopDesc.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
			this.lbTopDesc.Location = new System.Drawing.Point(90, 17);
			this.lbTopDesc.Name = "lbTopDesc";
			this.lbTopDesc.Size = new System.Drawing.Size(328, 40);
			this.lbTopDesc.TabIndex = 22;
			this.lbTopDesc.Text = "Esta informação é solicitada quando não é possível realizar a comunicação com Lic" +
                "ence Server, e ou Hard Lock. Para utilizar o sistema aplique a senha de emergênc" +
                "ia.";
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.lblDivButton);
			this.pnlButtons.Controls.Add(this.btnAplicar);
			this.pnlButtons.Controls.Add(this.btnCanncel);
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlButtons.Location = new System.Drawing.Point(0, 175);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(430, 35);
			this.pnlButtons.TabIndex = 2;
			this.pnlButtons.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlButtons_Paint);
			// 
			// lblDivButton
			// 
			this.lblDivButton.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblDivButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblDivButton.Location = new System.Drawing.Point(12, 0);
			this.lblDivButton.Name = "lblDivButton";
			this.lblDivButton.Size = new System.Drawing.Size(408, 2);
			this.lblDivButton.TabIndex = 3;
			// 
			// SOLRITRAFormEmergencyKey
			// 
			this.AcceptButton = this.btnAplicar;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCanncel;
			this.ClientSize = new System.Drawing.Size(430, 210);
			this.Controls.Add(this.pnlButtons);
			this.Controls.Add(this.pnTop);
			this.Controls.Add(this.lbDivBotInfo);
			this.Controls.Add(this.cEmergencyKey);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SOLRITRAFormEmergencyKey";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Senha de emergência";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SOLRITRAFormInitialKey_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.pbTopImage)).EndInit();
			this.pnTop.ResumeLayout(false);
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

	}
}
