/*
 * Dialog that collects a CNPJ, CPF or CEI number and a 35-character start key, sends both to the
 * security server obtained from SOLRITRABroker, and reports the outcome. CheckOnly chooses between
 * only validating the key and applying it. The server's returned day count decides the message and
 * whether the dialog closes with OK; callers read DialogResult and then GetNDias, GetCGC and
 * GetPSW.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
    public class SOLRITRAFormInitialKey : SOLRITRAForm
    {
        /// <summary>
        /// GetNDias returns -6 until Apply reaches the server call.
        /// </summary>
        private int _nDias = -6;
        private bool _checkOnly = false;

        private CyroTro.WinForms.SOLRITRAMaskedTextBox cPsw;
        private CyroTro.WinForms.SOLRITRAMaskedTextBox cCGC;
        private Button btnAplicar;
        private Button btnCanncel;
        private Panel pnCGCSelecao;
        private RadioButton rbCNPJ;
        private RadioButton rbCEI;
        private RadioButton rbCPF;
        private Panel pnTop;
        private Label lbTopDesc;
        private PictureBox pbTopImage;
        protected Panel pnlButtons;
        private Label lblDivButton;
        private Label lbDivBotInfo;

        private System.ComponentModel.IContainer components = null;

        public SOLRITRAFormInitialKey()
        {
            InitializeComponent();
            // Matches rbCNPJ, which the designer checks by default.
            this.cCGC.Mask = @"00\.000\.000\/0000\-00";
        }

        public bool CheckOnly
        {
            get { return _checkOnly; }
            set { _checkOnly = value; }
        }

        public string GetCGC()
        {
            return this.cCGC.Text;
        }

        public string GetPSW()
        {
            return this.cPsw.Text;
        }

        public int GetNDias()
        {
            return _nDias;
        }

        /// <summary>
        /// Any close without OK, including the title-bar close button, is reported as Cancel, so
        /// callers only need to test for OK.
        /// </summary>
        private void SOLRITRAFormInitialKey_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult != DialogResult.OK)
                this.DialogResult = DialogResult.Cancel;
        }

        private void btnAplicar_Click(object sender, EventArgs e)
        {
            // 35 is the number of positions in the cPsw mask: 31 entry characters plus 4 literal
            // separators.
            if (GetPSW().Length != 35)
            {
                SOLRITRAMessage.ShowError(CyroTro.WinForms.Properties.Resources.SLibValidStartKeyIncorreta);
                return;
            }

            IRMSSecurityUtilsServer server;
            // A new server proxy is created on every click.
            server = SOLRITRABroker.CreateServer<IRMSSecurityUtilsServer>("SOLRITRASecurityUtilsServer");

            if (_checkOnly)
                _nDias = server.VldStartPsw(GetPSW(), GetCGC());
            else
                _nDias = server.SetStartPsw(GetPSW(), GetCGC());

            // Positive values are days remaining and zero is the last day; both close the dialog
            // with OK. Negative values show an error and leave the dialog open for another try.
            if (_nDias > 0)
            {
                SOLRITRAMessage.ShowMessage(CyroTro.WinForms.Properties.Resources.SLibValidStartKeyValidaNDias, _nDias);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else if (_nDias == 0)
            {
                SOLRITRAMessage.ShowWarning(CyroTro.WinForms.Properties.Resources.SLibValidStartKeyValidaUltDia);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                string msg = "";
                // -2 to -4 share one message; any other negative value falls to the generic
                // validation error.
                switch (_nDias)
                {
                    case -1:
                        msg = CyroTro.WinForms.Properties.Resources.SLibValidStartKeyHardLock;
                        break;
                    case -4:
                    case -3:
                    case -2:
                        msg = CyroTro.WinForms.Properties.Resources.SLibValidStartKeyCGCCahveInvalida;
                        break;
                    case -5:
                        msg = CyroTro.WinForms.Properties.Resources.SLibValidStartKeyExpirou;
                        break;
                    case -6:
                        msg = CyroTro.WinForms.Properties.Resources.SLibValidStartKeyErroSalvarInfo;
                        break;
                   
                    default:
                        msg = CyroTro.WinForms.Properties.Resources.SLibValidStartKeyErroValidacao;
                        break;
                }

                SOLRITRAMessage.ShowError(msg);
            }
        }

        /// <summary>
        /// Shared by all three radio buttons, so it runs for both the button being unchecked and
        /// the one being checked; each run clears the text and ends with the mask of whichever
        /// button is now checked.
        /// </summary>
        private void rbCNPJ_CheckedChanged(object sender, EventArgs e)
        {
            this.cCGC.Text = "";
            if (rbCNPJ.Checked)
                this.cCGC.Mask = @"00\.000\.000\/0000\-00";
            else if (rbCPF.Checked)
                this.cCGC.Mask = @"000\.000\.000\-00";
            else if (rbCEI.Checked)
                this.cCGC.Mask = @"00\-000\-00\.000\/00";
        }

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

        private void InitializeComponent()
        {
            this.cPsw = new CyroTro.WinForms.SOLRITRAMaskedTextBox();
            this.cCGC = new CyroTro.WinForms.SOLRITRAMaskedTextBox();
            this.btnAplicar = new System.Windows.Forms.Button();
            this.btnCanncel = new System.Windows.Forms.Button();
            this.pnCGCSelecao = new System.Windows.Forms.Panel();
            this.rbCNPJ = new System.Windows.Forms.RadioButton();
            this.rbCEI = new System.Windows.Forms.RadioButton();
            this.rbCPF = new System.Windows.Forms.RadioButton();
            this.pnTop = new System.Windows.Forms.Panel();
            this.lbTopDesc = new System.Windows.Forms.Label();
            this.pbTopImage = new System.Windows.Forms.PictureBox();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.lblDivButton = new System.Windows.Forms.Label();
            this.lbDivBotInfo = new System.Windows.Forms.Label();
            this.pnCGCSelecao.SuspendLayout();
            this.pnTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTopImage)).BeginInit();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // cPsw
            // 
            this.cPsw.Label.Caption = "Chave de Inicialização";
            this.cPsw.Label.Width = 117;
            this.cPsw.Location = new System.Drawing.Point(10, 169);
            this.cPsw.Mask = "&&&&&&&\\.&&&&&&&\\.&&&&&&&\\.&&&&&&&\\-&&&";
            this.cPsw.Name = "cPsw";
            this.cPsw.Size = new System.Drawing.Size(226, 21);
            this.cPsw.TabIndex = 2;
            this.cPsw.Text = "       .       .       .       -";
            // 
            // cCGC
            // 
            this.cCGC.Label.Caption = "";
            this.cCGC.Label.Width = 11;
            this.cCGC.Location = new System.Drawing.Point(10, 127);
            this.cCGC.Name = "cCGC";
            this.cCGC.Size = new System.Drawing.Size(226, 21);
            this.cCGC.TabIndex = 1;
            // 
            // btnAplicar
            // 
            this.btnAplicar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAplicar.Location = new System.Drawing.Point(362, 7);
            this.btnAplicar.Name = "btnAplicar";
            this.btnAplicar.Size = new System.Drawing.Size(75, 23);
            this.btnAplicar.TabIndex = 3;
            this.btnAplicar.Text = "&Aplicar";
            this.btnAplicar.UseVisualStyleBackColor = true;
            this.btnAplicar.Click += new System.EventHandler(this.btnAplicar_Click);
            // 
            // btnCanncel
            // 
            this.btnCanncel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCanncel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCanncel.Location = new System.Drawing.Point(443, 7);
            this.btnCanncel.Name = "btnCanncel";
            this.btnCanncel.Size = new System.Drawing.Size(75, 23);
            this.btnCanncel.TabIndex = 4;
            this.btnCanncel.Text = "&Cancelar";
            this.btnCanncel.UseVisualStyleBackColor = true;
            // 
            // pnCGCSelecao
            // 
            this.pnCGCSelecao.BackColor = System.Drawing.Color.Transparent;
            this.pnCGCSelecao.Controls.Add(this.rbCNPJ);
            this.pnCGCSelecao.Controls.Add(this.rbCEI);
            this.pnCGCSelecao.Controls.Add(this.rbCPF);
            this.pnCGCSelecao.Location = new System.Drawing.Point(11, 105);
            this.pnCGCSelecao.Name = "pnCGCSelecao";
            this.pnCGCSelecao.Size = new System.Drawing.Size(151, 20);
            this.pnCGCSelecao.TabIndex = 15;
            this.pnCGCSelecao.TabStop = true;
            // 
            // rbCNPJ
            // 
            this.rbCNPJ.AutoSize = true;
            this.rbCNPJ.Checked = true;
            this.rbCNPJ.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.rbCNPJ.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbCNPJ.Location = new System.Drawing.Point(3, 3);
            this.rbCNPJ.Name = "rbCNPJ";
            this.rbCNPJ.Size = new System.Drawing.Size(52, 17);
            this.rbCNPJ.TabIndex = 0;
            this.rbCNPJ.TabStop = true;
            this.rbCNPJ.Text = "CNPJ";
            this.rbCNPJ.UseVisualStyleBackColor = true;
            this.rbCNPJ.CheckedChanged += new System.EventHandler(this.rbCNPJ_CheckedChanged);
            // 
            // rbCEI
            // 
            this.rbCEI.AutoSize = true;
            this.rbCEI.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.rbCEI.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbCEI.Location = new System.Drawing.Point(106, 3);
            this.rbCEI.Name = "rbCEI";
            this.rbCEI.Size = new System.Drawing.Size(43, 17);
            this.rbCEI.TabIndex = 2;
            this.rbCEI.Text = "CEI";
            this.rbCEI.UseVisualStyleBackColor = true;
            this.rbCEI.CheckedChanged += new System.EventHandler(this.rbCNPJ_CheckedChanged);
            // 
            // rbCPF
            // 
            this.rbCPF.AutoSize = true;
            this.rbCPF.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.rbCPF.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rbCPF.Location = new System.Drawing.Point(59, 3);
            this.rbCPF.Name = "rbCPF";
            this.rbCPF.Size = new System.Drawing.Size(45, 17);
            this.rbCPF.TabIndex = 1;
            this.rbCPF.Text = "CPF";
            this.rbCPF.UseVisualStyleBackColor = true;
            this.rbCPF.CheckedChanged += new System.EventHandler(this.rbCNPJ_CheckedChanged);
            // 
            // pnTop
            // 
            this.pnTop.BackgroundImage = global::CyroTro.WinForms.Properties.Resources.ValrelinTitleBack;
            this.pnTop.Controls.Add(this.lbTopDesc);
            this.pnTop.Controls.Add(this.pbTopImage);
            this.pnTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnTop.Location = new System.Drawing.Point(0, 0);
            this.pnTop.Name = "pnTop";
            this.pnTop.Size = new System.Drawing.Size(527, 77);
            this.pnTop.TabIndex = 21;
            // 
            // lbTopDesc
            // 
            this.lbTopDesc.BackColor = System.Drawing.Color.Transparent;
            this.lbTopDesc.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.lbTopDesc.Location = new System.Drawing.Point(90, 21);
            this.lbTopDesc.Name = "lbTopDesc";
            this.lbTopDesc.Size = new System.Drawing.Size(425, 35);
            this.lbTopDesc.TabIndex = 22;
            this.lbTopDesc.Text = "Para habilitar e utilizar o sistema entre com seus dados e aplique a chave de ini" +
                "cialização.";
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
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.lblDivButton);
            this.pnlButtons.Controls.Add(this.btnCanncel);
            this.pnlButtons.Controls.Add(this.btnAplicar);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 262);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(527, 35);
            this.pnlButtons.TabIndex = 22;
            // 
            // lblDivButton
            // 
            this.lblDivButton.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblDivButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDivButton.Location = new System.Drawing.Point(10, 0);
            this.lblDivButton.Name = "lblDivButton";
            this.lblDivButton.Size = new System.Drawing.Size(508, 2);
            this.lblDivButton.TabIndex = 3;
            // 
            // lbDivBotInfo
            // 
            this.lbDivBotInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lbDivBotInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.lbDivBotInfo.Location = new System.Drawing.Point(7, 233);
            this.lbDivBotInfo.Name = "lbDivBotInfo";
            this.lbDivBotInfo.Size = new System.Drawing.Size(477, 26);
            this.lbDivBotInfo.TabIndex = 23;
            this.lbDivBotInfo.Text = "A “Chave de inicialização” habilita temporariamente o acesso ao sistema.\r\nAguarde" +
                " o recebimento de seu Hardlock.\r\n";
            // 
            // SOLRITRAFormInitialKey
            // 
            this.AcceptButton = this.btnAplicar;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCanncel;
            this.ClientSize = new System.Drawing.Size(527, 297);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.lbDivBotInfo);
            this.Controls.Add(this.pnTop);
            this.Controls.Add(this.pnCGCSelecao);
            this.Controls.Add(this.cCGC);
            this.Controls.Add(this.cPsw);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SOLRITRAFormInitialKey";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Chave de Inicialização";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SOLRITRAFormInitialKey_FormClosing);
            this.pnCGCSelecao.ResumeLayout(false);
            this.pnCGCSelecao.PerformLayout();
            this.pnTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbTopImage)).EndInit();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
