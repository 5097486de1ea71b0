/*
 * Shows a modal licence-troubleshooting dialog. Its static Execute decides whether the program may
 * go on after a failed licence request. Execute first tries the ways out that need no dialog, the
 * start password and then the emergency key, and opens the form only when the code is still
 * negative. The form's ReturnCode, Message and LoginId then flow back through Execute's ref and
 * out parameters. Inside the form, the return code and the migration-day count drive the status
 * display and which buttons are enabled, and the test button retries the licence request against
 * the typed address. When no path succeeds, Execute either ends a VCL host through
 * TerminateApplication or throws SOLRITRAAbortException.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CyroTro.Client;
using System.Diagnostics;

namespace CyroTro.WinForms
{
    /// <summary>
    /// Janela de Gerencia de licenças valrelin
    /// </summary>
    public class SOLRITRAFormValrelinLicenceMan : SOLRITRAForm
    {
        private SOLRITRAMaskedTextBox tbLicenceIP;

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCanncel;
        private System.Windows.Forms.PictureBox pbTopImage;
        private System.Windows.Forms.Panel pnTop;
        private System.Windows.Forms.Label lbTopDesc;
        protected System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Label lblDivButton;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.GroupBox gbConfigLicence;
        private System.Windows.Forms.Button btnSaveConfig;
        private SOLRITRAMaskedTextBox tbLicencePort;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox gbEmergKey;
        private System.Windows.Forms.Panel pnBackEmergKey;
        private System.Windows.Forms.Label lbTextEmergKey;
        private System.Windows.Forms.Button btnEmergencyKey;
        private System.Windows.Forms.Label lbInfoSatus;
        private System.Windows.Forms.PictureBox picStatus;
        private System.Windows.Forms.Label lbStatus;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lbRemaningDays;
        private System.Windows.Forms.Label lbTransicaoInfo;
        private System.Windows.Forms.TextBox tbStatusMsg;
        
        private IContainer components = null;
        /// <summary>
        /// Starts as the not-available code, so a form shown without a ReturnCode assignment reads
        /// as a failure. Execute overwrites it before showing the dialog.
        /// </summary>
        private int _returnCode = (int)SOLRITRALicenceReturn.LicenceServerNotAvailable;
        private string _message;
        private string _module;
        /// <summary>
        /// Filled by btnTest_Click when GetLicence returns. Execute passes it out only when the
        /// dialog ends OK with a non-negative ReturnCode, and passes 0 otherwise.
        /// </summary>
        private int _loginId = 0;
        /// <summary>
        /// Stays -1 when the licence server is not in use, because LoadMigrationDaysTime only
        /// assigns MigrationDays in licence-server mode.
        /// </summary>
        private int _migrationDays = -1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnGerateLogUso;
        private System.Windows.Forms.Label label3;

        // sinalizei que está sendo finalizada para nao abrir janela, caso o # e o Licence Server obtenham o lock sem problemas, ou após o shutdown do VCL
        private static bool _isTerminating = false;

        /// <summary>
        /// Construtor
        /// </summary>
        public SOLRITRAFormValrelinLicenceMan()
        {
            // The controls must exist before LoadLicenceServerConfiguration writes into the
            // address and port boxes.
            InitializeComponent();

            LoadLicenceServerConfiguration();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormValrelinLicenceMan));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCanncel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnGerateLogUso = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lbRemaningDays = new System.Windows.Forms.Label();
            this.lbTransicaoInfo = new System.Windows.Forms.Label();
            this.gbEmergKey = new System.Windows.Forms.GroupBox();
            this.btnEmergencyKey = new System.Windows.Forms.Button();
            this.pnBackEmergKey = new System.Windows.Forms.Panel();
            this.lbTextEmergKey = new System.Windows.Forms.Label();
            this.gbConfigLicence = new System.Windows.Forms.GroupBox();
            this.tbStatusMsg = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnSaveConfig = new System.Windows.Forms.Button();
            this.tbLicencePort = new SOLRITRAMaskedTextBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.tbLicenceIP = new SOLRITRAMaskedTextBox();
            this.lbInfoSatus = new System.Windows.Forms.Label();
            this.picStatus = new System.Windows.Forms.PictureBox();
            this.lbStatus = new System.Windows.Forms.Label();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.lblDivButton = new System.Windows.Forms.Label();
            this.pnTop = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.lbTopDesc = new System.Windows.Forms.Label();
            this.pbTopImage = new System.Windows.Forms.PictureBox();
            this.groupBox1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.gbEmergKey.SuspendLayout();
            this.pnBackEmergKey.SuspendLayout();
            this.gbConfigLicence.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStatus)).BeginInit();
            this.pnlButtons.SuspendLayout();
            this.pnTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTopImage)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(459, 7);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCanncel
            // 
            this.btnCanncel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnCanncel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCanncel.Location = new System.Drawing.Point(540, 7);
            this.btnCanncel.Name = "btnCanncel";
            this.btnCanncel.Size = new System.Drawing.Size(75, 23);
            this.btnCanncel.TabIndex = 3;
            this.btnCanncel.Text = "&Cancelar";
            this.btnCanncel.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.btnGerateLogUso);
            this.groupBox1.Location = new System.Drawing.Point(343, 227);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(275, 84);
            this.groupBox1.TabIndex = 25;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Obter uma nova Licença";
            // 
            // label3
            // 
            this.label3.ForeColor = System.Drawing.Color.FromArgb(100, 100, 100);
            this.label3.Location = new System.Drawing.Point(6, 49);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(263, 29);
            this.label3.TabIndex = 1;
            this.label3.Text = "Para obter uma nova licença é necessário enviar o \"Arquivo de Log de Uso\" para Valrelin.";
            // 
            // btnGerateLogUso
            // 
            this.btnGerateLogUso.Location = new System.Drawing.Point(6, 20);
            this.btnGerateLogUso.Name = "btnGerateLogUso";
            this.btnGerateLogUso.Size = new System.Drawing.Size(263, 23);
            this.btnGerateLogUso.TabIndex = 0;
            this.btnGerateLogUso.Text = "Gerar arquivo de Log de Uso";
            this.btnGerateLogUso.UseVisualStyleBackColor = true;
            this.btnGerateLogUso.Click += new System.EventHandler(this.btnGerateLogUso_Click);
            // 
            // panel2
            // 
            this.panel2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panel2.BackColor = System.Drawing.Color.FromArgb(255, 255, 232);
            this.panel2.Controls.Add(this.lbRemaningDays);
            this.panel2.Controls.Add(this.lbTransicaoInfo);
            this.panel2.Location = new System.Drawing.Point(4, 314);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(614, 73);
            this.panel2.TabIndex = 24;
            // 
            // lbRemaningDays
            // 
            this.lbRemaningDays.AutoSize = true;
            this.lbRemaningDays.BackColor = System.Drawing.Color.Transparent;
            this.lbRemaningDays.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lbRemaningDays.ForeColor = System.Drawing.Color.Maroon;
            this.lbRemaningDays.Location = new System.Drawing.Point(50, 54);
            this.lbRemaningDays.Name = "lbRemaningDays";
            this.lbRemaningDays.Size = new System.Drawing.Size(21, 13);
            this.lbRemaningDays.TabIndex = 13;
            this.lbRemaningDays.Text = "90";
            // 
            // lbTransicaoInfo
            // 
            this.lbTransicaoInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbTransicaoInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbTransicaoInfo.ForeColor = System.Drawing.Color.Black;
            this.lbTransicaoInfo.Location = new System.Drawing.Point(0, 0);
            this.lbTransicaoInfo.Name = "lbTransicaoInfo";
            this.lbTransicaoInfo.Size = new System.Drawing.Size(614, 73);
            this.lbTransicaoInfo.TabIndex = 12;
            this.lbTransicaoInfo.Text = resources.GetString("lbTransicaoInfo.Text");
            // 
            // gbEmergKey
            // 
            this.gbEmergKey.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.gbEmergKey.Controls.Add(this.btnEmergencyKey);
            this.gbEmergKey.Controls.Add(this.pnBackEmergKey);
            this.gbEmergKey.Location = new System.Drawing.Point(343, 83);
            this.gbEmergKey.Name = "gbEmergKey";
            this.gbEmergKey.Size = new System.Drawing.Size(275, 138);
            this.gbEmergKey.TabIndex = 23;
            this.gbEmergKey.TabStop = false;
            this.gbEmergKey.Text = "Senha de Emergência";
            // 
            // btnEmergencyKey
            // 
            this.btnEmergencyKey.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnEmergencyKey.Location = new System.Drawing.Point(6, 100);
            this.btnEmergencyKey.Name = "btnEmergencyKey";
            this.btnEmergencyKey.Size = new System.Drawing.Size(263, 28);
            this.btnEmergencyKey.TabIndex = 25;
            this.btnEmergencyKey.Text = "&Entrar Senha de Emergência";
            this.btnEmergencyKey.UseVisualStyleBackColor = true;
            this.btnEmergencyKey.Click += new System.EventHandler(this.btnEmergencyKey_Click);
            // 
            // pnBackEmergKey
            // 
            this.pnBackEmergKey.BackgroundImage = Properties.Resources.ValrelinTitleBack;
            this.pnBackEmergKey.Controls.Add(this.lbTextEmergKey);
            this.pnBackEmergKey.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnBackEmergKey.Location = new System.Drawing.Point(3, 17);
            this.pnBackEmergKey.Name = "pnBackEmergKey";
            this.pnBackEmergKey.Size = new System.Drawing.Size(269, 77);
            this.pnBackEmergKey.TabIndex = 21;
            // 
            // lbTextEmergKey
            // 
            this.lbTextEmergKey.BackColor = System.Drawing.Color.Transparent;
            this.lbTextEmergKey.ForeColor = System.Drawing.Color.FromArgb(100, 100, 100);
            this.lbTextEmergKey.Location = new System.Drawing.Point(5, 11);
            this.lbTextEmergKey.Name = "lbTextEmergKey";
            this.lbTextEmergKey.Size = new System.Drawing.Size(253, 57);
            this.lbTextEmergKey.TabIndex = 22;
            this.lbTextEmergKey.Text = "Esta informação é solicitada quando não é possível realizar a comunicação com Licence Server, e ou Hard Lock. Para utilizar o sistema aplique a senha de emergência.";
            // 
            // gbConfigLicence
            // 
            this.gbConfigLicence.Controls.Add(this.tbStatusMsg);
            this.gbConfigLicence.Controls.Add(this.label2);
            this.gbConfigLicence.Controls.Add(this.btnSaveConfig);
            this.gbConfigLicence.Controls.Add(this.tbLicencePort);
            this.gbConfigLicence.Controls.Add(this.btnTest);
            this.gbConfigLicence.Controls.Add(this.tbLicenceIP);
            this.gbConfigLicence.Controls.Add(this.lbInfoSatus);
            this.gbConfigLicence.Controls.Add(this.picStatus);
            this.gbConfigLicence.Controls.Add(this.lbStatus);
            this.gbConfigLicence.Location = new System.Drawing.Point(4, 83);
            this.gbConfigLicence.Name = "gbConfigLicence";
            this.gbConfigLicence.Size = new System.Drawing.Size(333, 228);
            this.gbConfigLicence.TabIndex = 22;
            this.gbConfigLicence.TabStop = false;
            this.gbConfigLicence.Text = "Configurações do Licence Server";
            // 
            // tbStatusMsg
            // 
            this.tbStatusMsg.BackColor = System.Drawing.SystemColors.Control;
            this.tbStatusMsg.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbStatusMsg.Location = new System.Drawing.Point(11, 111);
            this.tbStatusMsg.Multiline = true;
            this.tbStatusMsg.Name = "tbStatusMsg";
            this.tbStatusMsg.ReadOnly = true;
            this.tbStatusMsg.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbStatusMsg.Size = new System.Drawing.Size(316, 111);
            this.tbStatusMsg.TabIndex = 34;
            // 
            // label2
            // 
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(11, 106);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(316, 2);
            this.label2.TabIndex = 25;
            // 
            // btnSaveConfig
            // 
            this.btnSaveConfig.Location = new System.Drawing.Point(119, 59);
            this.btnSaveConfig.Name = "btnSaveConfig";
            this.btnSaveConfig.Size = new System.Drawing.Size(144, 23);
            this.btnSaveConfig.TabIndex = 24;
            this.btnSaveConfig.Text = "&Salvar Configuração";
            this.btnSaveConfig.UseVisualStyleBackColor = true;
            this.btnSaveConfig.Click += new System.EventHandler(this.btnSaveConfig_Click);
            // 
            // tbLicencePort
            // 
            this.tbLicencePort.Label.Caption = "Porta";
            this.tbLicencePort.Label.Width = 37;
            this.tbLicencePort.Location = new System.Drawing.Point(215, 32);
            this.tbLicencePort.Name = "tbLicencePort";
            this.tbLicencePort.Size = new System.Drawing.Size(48, 21);
            this.tbLicencePort.TabIndex = 23;
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(11, 59);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(102, 23);
            this.btnTest.TabIndex = 4;
            this.btnTest.Text = "&Realizar Teste";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // tbLicenceIP
            // 
            this.tbLicenceIP.Label.Caption = "Endereço";
            this.tbLicenceIP.Label.Width = 56;
            this.tbLicenceIP.Location = new System.Drawing.Point(11, 32);
            this.tbLicenceIP.Name = "tbLicenceIP";
            this.tbLicenceIP.Size = new System.Drawing.Size(194, 21);
            this.tbLicenceIP.TabIndex = 1;
            // 
            // lbInfoSatus
            // 
            this.lbInfoSatus.AutoSize = true;
            this.lbInfoSatus.Location = new System.Drawing.Point(8, 89);
            this.lbInfoSatus.Name = "lbInfoSatus";
            this.lbInfoSatus.Size = new System.Drawing.Size(42, 13);
            this.lbInfoSatus.TabIndex = 26;
            this.lbInfoSatus.Text = "Status:";
            // 
            // picStatus
            // 
            this.picStatus.Image = Properties.Resources.BulletRed;
            this.picStatus.Location = new System.Drawing.Point(47, 88);
            this.picStatus.Name = "picStatus";
            this.picStatus.Size = new System.Drawing.Size(16, 16);
            this.picStatus.TabIndex = 27;
            this.picStatus.TabStop = false;
            // 
            // lbStatus
            // 
            this.lbStatus.AutoSize = true;
            this.lbStatus.BackColor = System.Drawing.Color.Transparent;
            this.lbStatus.Location = new System.Drawing.Point(63, 89);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(39, 13);
            this.lbStatus.TabIndex = 30;
            this.lbStatus.Text = "Offline";
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.lblDivButton);
            this.pnlButtons.Controls.Add(this.btnOK);
            this.pnlButtons.Controls.Add(this.btnCanncel);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 389);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(620, 35);
            this.pnlButtons.TabIndex = 2;
            // 
            // lblDivButton
            // 
            this.lblDivButton.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblDivButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDivButton.Location = new System.Drawing.Point(7, 0);
            this.lblDivButton.Name = "lblDivButton";
            this.lblDivButton.Size = new System.Drawing.Size(609, 2);
            this.lblDivButton.TabIndex = 3;
            // 
            // pnTop
            // 
            this.pnTop.BackgroundImage = Properties.Resources.ValrelinTitleBack;
            this.pnTop.Controls.Add(this.label1);
            this.pnTop.Controls.Add(this.lbTopDesc);
            this.pnTop.Controls.Add(this.pbTopImage);
            this.pnTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnTop.Location = new System.Drawing.Point(0, 0);
            this.pnTop.Name = "pnTop";
            this.pnTop.Size = new System.Drawing.Size(620, 77);
            this.pnTop.TabIndex = 20;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(100, 100, 100);
            this.label1.Location = new System.Drawing.Point(87, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(227, 13);
            this.label1.TabIndex = 23;
            this.label1.Text = "Novo sistema de Licenciamento VALRELIN.";
            // 
            // lbTopDesc
            // 
            this.lbTopDesc.BackColor = System.Drawing.Color.Transparent;
            this.lbTopDesc.ForeColor = System.Drawing.Color.FromArgb(100, 100, 100);
            this.lbTopDesc.Location = new System.Drawing.Point(87, 31);
            this.lbTopDesc.Name = "lbTopDesc";
            this.lbTopDesc.Size = new System.Drawing.Size(497, 33);
            this.lbTopDesc.TabIndex = 22;
            this.lbTopDesc.Text = "A VALRELIN, com o objetivo de estabelecer um único modelo comercial e de licenciamento, unificou este processo através da criação do LicenceServer.";
            // 
            // pbTopImage
            // 
            this.pbTopImage.Dock = System.Windows.Forms.DockStyle.Left;
            this.pbTopImage.Image = Properties.Resources.ValrelinTitleLogo;
            this.pbTopImage.Location = new System.Drawing.Point(0, 0);
            this.pbTopImage.Name = "pbTopImage";
            this.pbTopImage.Size = new System.Drawing.Size(81, 77);
            this.pbTopImage.TabIndex = 19;
            this.pbTopImage.TabStop = false;
            // 
            // SOLRITRAFormValrelinLicenceMan
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCanncel;
            this.ClientSize = new System.Drawing.Size(620, 424);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.gbEmergKey);
            this.Controls.Add(this.gbConfigLicence);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.pnTop);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SOLRITRAFormValrelinLicenceMan";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Licence Server";
            this.Load += new System.EventHandler(this.SOLRITRAFormValrelinLicenceMan_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SOLRITRAFormInitialKey_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.gbEmergKey.ResumeLayout(false);
            this.pnBackEmergKey.ResumeLayout(false);
            this.gbConfigLicence.ResumeLayout(false);
            this.gbConfigLicence.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStatus)).EndInit();
            this.pnlButtons.ResumeLayout(false);
            this.pnTop.ResumeLayout(false);
            this.pnTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTopImage)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region Propriedades

        /// <summary>
        /// Descrição do código de retorno
        /// </summary>
        public int ReturnCode
        {
            get { return _returnCode; }
            set
            {
                _returnCode = value;
                // Setting the code repaints the status light and text at once. Execute sets
                // ReturnCode and then Message, so the second refresh shows the final message.
                UpdateStatus();
            }
        }

        /// <summary>
        /// Mensagem de retorno
        /// </summary>
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                UpdateStatus();
            }
        }

        /// <summary>
        /// Modulo associado a licença
        /// </summary>
        public string Module
        {
            get { return _module; }
            set { _module = value; }
        }

        /// <summary>
        /// Indice(ID) da licença que será gerado pelo server
        /// </summary>
        public int LoginId
        {
            get { return _loginId; }
            set { _loginId = value; }
        }

        /// <summary>
        /// Dias para realizar a migração para o novo perfil de licença
        /// </summary>
        public int MigrationDays
        {
            get { return _migrationDays; }
            set
            {
                _migrationDays = value;
                // Zero or fewer days means the transition period is over, so the counter label is
                // hidden and the explanatory text is replaced. Otherwise the count is shown with
                // at least two digits: 7 becomes "07", while 90 stays "90".
                if (_migrationDays <= 0)
                {
                    lbRemaningDays.Visible = false;
                    lbTransicaoInfo.Text = Properties.Resources.SLibMsgTempoParaRegularizarLicencaExpirou;
                }
                else
                    lbRemaningDays.Text = string.Format("{0:D2}", _migrationDays);
            }
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Chama o "dialog" para resolução de problema
        /// </summary>
        /// <returns></returns>
        public static bool Execute(out int loginId, string module, ref int returnCode, ref string message)
        {
            // The out parameter is set first, so every exit, including the early ones, leaves it
            // at 0 unless the dialog supplies a login.
            loginId = 0;
            if (SOLRITRAFormValrelinLicenceMan._isTerminating)
            {
                // Once termination has begun, int.MaxValue is reported and no dialog or message is
                // shown.
                returnCode = int.MaxValue;
                return false;
            }
            // A non-negative code is already a success and falls straight through to return true
            // without any UI.
            if ((returnCode < 0))
            {
                // Outside licence-server mode the user must agree to switch to it. Declining
                // returns false with returnCode unchanged.
                if (!SOLRITRALicence.UseValrelinLicenceServer())
                {
                    // Perguntar se é para liberar o uso do VALRELIN Product Licence. Caso o cliente ja utilize isso
                    // Terá problemas com sua chave de proteção.
                    if (!SOLRITRAMessage.ConfirmYES(Properties.Resources.SlibTotLicIniciaUsoLicenceServer))
                        return false;
                }
                else
                {
                    #region StartPassWord
                    // This fallback is used when the check throws, so the failure counts as having
                    // no start password. A day count of zero (the last day) or more grants use.
                    int startPswDays = -10;
                    try
                    {
                        startPswDays = SOLRITRAInitialKey.CheckStartPsw();
                    }
                    catch (Exception ex)
                    {                        
                        Trace.WriteLine(
                            string.Format(Properties.Resources.SLibLicErroUtilizacaoChaveInicial, 
                                         SOLRITRAException.GetExceptionText(ex), SOLRITRAException.GetInnerMessages(ex)));                        
                    }
                    
                    if (startPswDays >= 0)
                    {                        
                        returnCode = (int)SOLRITRALicenceReturn.SuccessfulLicenceUsing;
                        message = string.Empty;
                        // Zero means the start password's last day, which picks a different
                        // message from the remaining-days one.
                        if (startPswDays == 0)
                            SOLRITRAMessage.ShowMessage(Properties.Resources.SLibLicStartPasswordAtivoUltimodia, new object[] { startPswDays });
                        else
                            SOLRITRAMessage.ShowMessage(Properties.Resources.SLibLicStartPasswordAtivoDias, new object[] { startPswDays });
                    }
                    #endregion
                }

                if (returnCode < 0)
                {
                    // The emergency key is tried before the dialog only in licence-server mode. On
                    // success this returns at once with loginId still 0.
                    if (SOLRITRALicence.UseValrelinLicenceServer()
                        && SOLRITRAEmergencyKey.CheckEmergencyKey(true))
                    {                        
                        SOLRITRAMessage.ShowWarning(Properties.Resources.SLibLicSistemaLiberadoFuncionamentoEmergencial);                        
                        returnCode = (int) SOLRITRALicenceReturn.SuccessfulLicenceUsing;                        
                        message = string.Empty;
                        return true;
                    }

                    // The module and the current result are handed to the form before ShowDialog,
                    // because its Load handler reads _returnCode to decide whether the
                    // emergency-key button is enabled.
                    SOLRITRAFormValrelinLicenceMan form = new SOLRITRAFormValrelinLicenceMan();
                    form.Module = module;
                    form.ReturnCode = returnCode;
                    form.Message = message;
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        // A non-negative code comes either from a passing test, which carries its
                        // login, or from the int.MaxValue grace value set by btnOK_Click. A
                        // negative code under OK is left by the emergency-key button, which closes
                        // with OK without touching the code, so it is treated as success with no
                        // login.
                        if (form.ReturnCode >= 0)
                        {
                            returnCode = form.ReturnCode;
                            message = form.Message;
                            loginId = form.LoginId;
                        }
                        else
                        {
                            returnCode = (int)SOLRITRALicenceReturn.SuccessfulLicenceUsing;
                            message = string.Empty;
                            loginId = 0;
                        }
                    }

                    // Disposed whatever the dialog result, since the needed values were copied
                    // above.
                    form.Dispose();
                }

                // Still negative means the dialog was cancelled or failed. A VCL host shuts the
                // component down; any other host gets SOLRITRAAbortException.
                if ((returnCode < 0))
                {
                    Exception ex = new Exception(string.Format(Properties.Resources.SLibLicErroAcessoLicenceServer, returnCode, message));
                    if (SOLRITRASession.Context.Environment == SOLRITRAEnvironment.VCL)
                    {                        
                        SOLRITRAFormError.Show(ex, Properties.Resources.SLibLicNaoPossivelFazerUtilizacaoLicenceServerFinalizando, Properties.Resources.SLibLicNaoPossivelFazerUtilizacaoLicenceServerFinalizando);
                        // TerminateApplication sets _isTerminating, so any later Execute call
                        // returns at once.
                        TerminateApplication();
                        return false;
                    }
                    else
                    {                        
                        SOLRITRAFormError.Show(ex, Properties.Resources.SLibLicNaoPossivelFazerUtilizacaoLicenceServerCancelando, Properties.Resources.SLibLicNaoPossivelFazerUtilizacaoLicenceServerCancelando);
                        throw new SOLRITRAAbortException();
                    }
                }

                // Reached only with a non-negative code. A user who accepted the switch earlier
                // now has the licence server turned on.
                if (!SOLRITRALicence.UseValrelinLicenceServer())
                {
                    SOLRITRALicence.TurnOnLicenceServer();
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// Finaliza o processo, e desbloqueia o ControlWinClient ou #
        /// </summary>
        private static void TerminateApplication()
        {
            // The flag is set before shutting down, so licence checks that run during shutdown see
            // it and skip the dialog.
            SOLRITRAFormValrelinLicenceMan._isTerminating = true;
            
            // A non-VCL host ends this thread's message loop and the application. A VCL host is
            // asked through the Delphi bridge to end the component instead.
            if (SOLRITRASession.Context.Environment != SOLRITRAEnvironment.VCL)
            {
                Application.ExitThread();
                Application.Exit();
            }
            else
                SOLRITRADelphiInterop.ExecDelphiMethod((int)SOLRITRAExecDelphiMethodKind.MK_EndComponent, string.Empty);
        }

        /// <summary>
        /// Obtém da configuração do registro a configuração atual do licence server
        /// </summary>
        private void LoadLicenceServerConfiguration()
        {
            string licenceIP;
            int licencePort;
            // Reads the current address and port into out values, and the port is shown as decimal
            // text.
            SOLRITRAValrelinLicence.GetLicenceServerAddress(out licenceIP, out licencePort);
            tbLicenceIP.Text = licenceIP;
            tbLicencePort.Text = licencePort.ToString();
        }

        /// <summary>
        /// Seta a configuração para utilização do licence server
        /// </summary>
        private void SetLicenceServerConfiguration()
        {
            // Only updates the address in use, and nothing is persisted until
            // SaveLicenceServerAdderss. Convert.ToInt32 throws FormatException on non-numeric port
            // text, and this method does not catch it.
            SOLRITRAValrelinLicence.SetLiceceServerAddress(tbLicenceIP.Text, Convert.ToInt32(tbLicencePort.Text));
        }

        /// <summary>
        /// Salva no registro a configuração de utilização do licence server
        /// </summary>
        private void SaveLicenceServerConfiguration()
        {
            // Persists whatever address was last set through SetLiceceServerAddress.
            SOLRITRAValrelinLicence.SaveLicenceServerAdderss();
        }

        private void LoadMigrationDaysTime()
        {
            // In licence-server mode the remaining days come from the migration key and go through
            // the MigrationDays setter. Otherwise the text invites migration and MigrationDays
            // keeps -1.
            if (SOLRITRALicence.UseValrelinLicenceServer())
            {
                MigrationDays = SOLRITRALicenceMigrationKey.CheckMigrationDays();
            }
            else
            {
                lbRemaningDays.Visible = false;
                lbTransicaoInfo.Text = Properties.Resources.SlibTotLicMigracaoParaNoNovoModeloDeLicenciamento;
            }
            // Buttons are updated only after MigrationDays is known, because whether OK is enabled
            // depends on it.
            UpdateStatusButtons();
        }

        private void LoadPermissions()
        {
            // The supervisor check is asked of the server for the session's CodSistema,
            // CodColigada and CodUsuario. Non-supervisors see the address read-only and cannot
            // save it.
            IRMSSecurityUtilsServer server = SOLRITRABroker.CreateServer<IRMSSecurityUtilsServer>("SOLRITRASecurityUtilsServer");

            bool isSupervisor = server.IsSupervisor(SOLRITRASession.Context.CodSistema, SOLRITRASession.Context.CodColigada, SOLRITRASession.Context.CodUsuario);
            btnSaveConfig.Visible = isSupervisor;
            tbLicenceIP.ReadOnly = !isSupervisor;
            tbLicencePort.ReadOnly = !isSupervisor;
            // The emergency key is offered only in licence-server mode and only for these three
            // failure codes. Any other code, including success, leaves the button disabled.
            btnEmergencyKey.Enabled = SOLRITRALicence.UseValrelinLicenceServer() && (_returnCode == -10000 || _returnCode == -70 || _returnCode == -20);
        }

        /// <summary>
        /// Atualiza o status na tela
        /// </summary>
        private void UpdateStatus()
        {
            // A code of -10000 shows as offline with a red light, any other negative code shows as
            // online with an error and an orange light, and zero or more shows as online with a
            // green light. For example, -70 gives orange.
            if (_returnCode < 0)
            {
                if (_returnCode == -10000)
                {
                    lbStatus.Text = Properties.Resources.SLibLicInfoOffline;
                    picStatus.Image = Properties.Resources.BulletRed;
                }
                else
                {
                    lbStatus.Text = Properties.Resources.SLibLicInfoOnlineErro;
                    picStatus.Image = Properties.Resources.BulletOrange;
                }
            }
            else
            {
                lbStatus.Text = Properties.Resources.SLibLicInfoOnline;
                picStatus.Image = Properties.Resources.BulletGreen;
            }

            // On failure the text box shows the code together with the message, and on success it
            // shows just the code.
            if (_returnCode < 0)
                tbStatusMsg.Text = string.Format(Properties.Resources.SLibLicInfoErro, _returnCode, _message);
            else
                tbStatusMsg.Text = string.Format(Properties.Resources.SLibLicInfoLicencaConsumidaComSucesso, _returnCode);
                
        }

        /// <summary>
        /// Atualiza os status dos botões
        /// </summary>
        private void UpdateStatusButtons()
        {
            // OK is allowed on success, or in licence-server mode while migration days remain.
            // The initial -1 keeps it disabled until days are loaded.
            btnOK.Enabled = ((ReturnCode >= 0) || (SOLRITRALicence.UseValrelinLicenceServer() && MigrationDays > 0));
            // Testing is allowed only while the result is still a failure, so a passing test
            // disables the button.
            btnTest.Enabled = ReturnCode < 0;
        }

        #endregion

        #region Eventos
               
        private void SOLRITRAFormInitialKey_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing any way other than through an OK result, such as the title-bar close, is
            // reported as Cancel, so Execute treats it as a failure.
            if (DialogResult != DialogResult.OK)
                DialogResult = DialogResult.Cancel;
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            // The typed address is applied before the test, without being saved, so the request
            // goes to that address.
            SetLicenceServerConfiguration();
            lbStatus.Text = Properties.Resources.SLibLicInfoTestando;
            picStatus.Image = Properties.Resources.BulletOrange;
            tbStatusMsg.Text = "...";
            // DoEvents lets the testing state paint before the blocking licence call.
            Application.DoEvents();

            int returnCode = 0;
            string message = null;
            // Records whether licence-server mode was switched on only for this test. The finally
            // block then switches it back off, even if GetLicence throws.
            bool turn = false;
            try
            {
                if (!SOLRITRALicence.UseValrelinLicenceServer())
                {
                    turn = true;
                    SOLRITRALicence.TryTurnOnLicenceServer();
                }

                LoginId = SOLRITRALicence.GetLicence(0, Module, string.Empty, "Delphi", ref returnCode, ref message);
            }
            catch(Exception ex)
            {
                // Any exception becomes the not-available code, with the exception text as the
                // message.
                returnCode = (int)SOLRITRALicenceReturn.LicenceServerNotAvailable ;
                message =SOLRITRAException.GetExceptionText(ex);
            }
            finally
            {
                if(turn)
                    SOLRITRALicence.TryTurnOffLicenceServer();
            }


            // Assigned through the properties so the status display refreshes. LoginId was already
            // set inside the try if GetLicence returned.
            ReturnCode = returnCode;
            Message = message;

            UpdateStatusButtons();
        }

        private void btnSaveConfig_Click(object sender, EventArgs e)
        {
            //Salvar as configurações
            SOLRITRAValrelinLicence.SetLiceceServerAddress(tbLicenceIP.Text, Convert.ToInt32(tbLicencePort.Text));
            SOLRITRAValrelinLicence.SaveLicenceServerAdderss();
            SOLRITRAMessage.ShowMessage(Properties.Resources.SLibLicConfigSalvas);
        }

        private void btnEmergencyKey_Click(object sender, EventArgs e)
        {
            // On a valid key the form closes with OK and ReturnCode keeps its value. Execute then
            // treats a still-negative code as success with loginId 0.
            if (SOLRITRAEmergencyKey.CheckEmergencyKey())
            {
                DialogResult = DialogResult.OK;
                Close();
            }                
        }

        private void SOLRITRAFormValrelinLicenceMan_Load(object sender, EventArgs e)
        {
            // Migration days are loaded before permissions. Both run after Execute has set
            // ReturnCode, which LoadPermissions reads.
            LoadMigrationDaysTime();
            LoadPermissions();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With a failure and migration days left, OK grants use: the code becomes int.MaxValue
            // and the message is built with the day count, for example 15. The fields are set
            // directly, so the status display is not repainted as the button's OK result closes
            // the form.
            if (_returnCode < 0 && this.MigrationDays > 0)
            {
                _returnCode = int.MaxValue;
                _message = string.Format(Properties.Resources.SLibLicInfoUsoLiberadoParaOSistemaPorXDias, this.MigrationDays);
            }
        }
        #endregion

        private void btnGerateLogUso_Click(object sender, EventArgs e)
        {
            // Starts the usage-log action by its name, and the form stays open.
            SOLRITRAApplication.Execute("SOLRITRAInfoValrelinAction");
        }
    }
}
