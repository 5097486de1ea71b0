/*
 * Dialog where the user picks the other coligadas to copy filters into, plus a copy mode and a
 * mode for existing records. On load it fills a checked list from the filter server and leaves out
 * the session's current coligada. After the dialog closes with OK, the caller reads Coligadas,
 * ModoCopia and ModoSubistituicao. OK is refused while nothing is checked, and it needs a Yes
 * confirmation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
    /// <summary>
    /// Formulário de seleção das coligadas para cópia de filtros.
    /// </summary>
    public class SOLRITRAFormFilterCopySelectColig : SOLRITRAForm
    {
        #region Campos

        private SOLRITRACheckedListBox cklColigadas;
        private SOLRITRARadioGroup rgCopiar;
        private SOLRITRARadioGroup rgRegExist;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button butAjuda;
        private System.Windows.Forms.Button butCancelar;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Button butMarcaTodas;
        private System.Windows.Forms.Button butDesmarcaTodas;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Inicialização

        /// <summary>
        /// Inicializa a instância.
        /// </summary>
        public SOLRITRAFormFilterCopySelectColig()
		{
            InitializeComponent();

            // These defaults are set after InitializeComponent, because the radio groups exist
            // only once it has run. Until the user changes them, ModoCopia and ModoSubistituicao
            // return these characters.
            rgCopiar.Value      = "A";
            rgRegExist.Value    = "M";
		}

        private void LoadColigadas()
        {
            IRMSFilterServer server = SOLRITRABroker.CreateFilterServer("SOLRITRAFilterServer");
            DataTable dt = server.GetColigadaList();
            // Each row's CODCOLIGADA is compared with the session's coligada, so the current one
            // cannot be chosen as a copy target. The remaining rows become ColigItem entries.
            foreach(DataRow dr in dt.Rows) 
                if (Convert.ToInt32(dr["CODCOLIGADA"]) != SOLRITRASession.Context.CodColigada) 
                    cklColigadas.Items.Add(new ColigItem(Convert.ToInt32(dr["CODCOLIGADA"]), dr["NOME"].ToString()));
        }


        #endregion

        #region Propriedades

        public char ModoCopia
        {
            // Convert.ToChar needs the radio value to be a one-character string, so "A" gives 'A'.
            get { return Convert.ToChar(rgCopiar.Value); }
        }

        public char ModoSubistituicao
        {
            get { return Convert.ToChar(rgRegExist.Value); }
        }

        public int[] Coligadas 
        {
            get
            {
                // The array is rebuilt on every read from the checked items, in list order. With
                // nothing checked it is empty, and butOK_Click then shows a message and keeps the
                // dialog open.
                int[] colig = new int[cklColigadas.CheckedItems.Count];
                for (int i = 0; i < cklColigadas.CheckedItems.Count; i++)
                    colig[i] = ((ColigItem)cklColigadas.CheckedItems[i]).CodColigada;
                return colig;
            }
        }
        #endregion

        #region Eventos de controles

        /// <summary>
        /// The list is loaded on Load rather than in the constructor, so the filter server is
        /// called only when the form is about to be shown.
        /// </summary>
        private void SOLRITRAFormFilterCopySelectColig_Load(object sender, System.EventArgs e)
        {
            LoadColigadas();
        }
        private void butMarcaTodas_Click(object sender, System.EventArgs e)
        {
            for (int i = 0; i < cklColigadas.Items.Count; i++)
                cklColigadas.SetItemChecked(i, true);
        }

        private void butDesmarcaTodas_Click(object sender, System.EventArgs e)
        {
            for (int i = 0; i < cklColigadas.Items.Count; i++)
                cklColigadas.SetItemChecked(i, false);
        }

        private void butOK_Click(object sender, System.EventArgs e)
        {
            
            if (Coligadas.Length == 0)
            {
                MessageBox.Show(Resources.SLibValidSelecionarColigada, Resources.SLibInformacao, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // No is the default button, so pressing Enter on the confirmation does not start the
            // copy. Only Yes sets DialogResult.OK and closes the form.
            if (MessageBox.Show(Resources.SLibConfirmaCopiaColigadas, Resources.SLibConfirmaCaption, 
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void butCancelar_Click(object sender, System.EventArgs e)
        {
            // butCancelar is also the form's CancelButton, so pressing Esc runs this same handler.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion

        #region Auxiliar de seleção de colifadas
        /// <summary>
        /// Holds a coligada's code and name for the checked list. ToString formats it as "code -
        /// name", so code 2 with name "Filial" becomes "2 - Filial".
        /// </summary>
        private class ColigItem
        {
            public ColigItem(int codColigada, string nome)
            {
                _codColigada = codColigada;
                _nome = nome;
            }

            private int _codColigada;
            public int CodColigada
            {
                get { return _codColigada; }
                set { _codColigada = value; }
            }

            private string _nome;
            public string Nome
            {
                get { return _nome; }
                set { _nome = value;  }
            }

            public override string ToString()
            {
                return string.Format("{0} - {1}", _codColigada, _nome);
            }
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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormFilterCopySelectColig));
            this.cklColigadas = new CyroTro.WinForms.SOLRITRACheckedListBox();
            this.rgCopiar = new CyroTro.WinForms.SOLRITRARadioGroup();
            this.rgRegExist = new CyroTro.WinForms.SOLRITRARadioGroup();
            this.label1 = new System.Windows.Forms.Label();
            this.butAjuda = new System.Windows.Forms.Button();
            this.butCancelar = new System.Windows.Forms.Button();
            this.butOK = new System.Windows.Forms.Button();
            this.butMarcaTodas = new System.Windows.Forms.Button();
            this.butDesmarcaTodas = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cklColigadas
            // 
            this.cklColigadas.CheckOnClick = true;
            this.cklColigadas.Label.Caption = resources.GetString("cklColigadas.Label.Caption");
            this.cklColigadas.Label.Width = 187;
            resources.ApplyResources(this.cklColigadas, "cklColigadas");
            this.cklColigadas.Name = "cklColigadas";
            // 
            // rgCopiar
            // 
            this.rgCopiar.Items.AddRange(new object[] {
            resources.GetString("rgCopiar.Items"),
            resources.GetString("rgCopiar.Items1")});
            resources.ApplyResources(this.rgCopiar, "rgCopiar");
            this.rgCopiar.Name = "rgCopiar";
            this.rgCopiar.TabStop = false;
            this.rgCopiar.Values.AddRange(new object[] {
            resources.GetString("rgCopiar.Values"),
            resources.GetString("rgCopiar.Values1")});
            // 
            // rgRegExist
            // 
            this.rgRegExist.FormatFromMetaData = false;
            this.rgRegExist.Items.AddRange(new object[] {
            resources.GetString("rgRegExist.Items"),
            resources.GetString("rgRegExist.Items1")});
            resources.ApplyResources(this.rgRegExist, "rgRegExist");
            this.rgRegExist.Name = "rgRegExist";
            this.rgRegExist.TabStop = false;
            this.rgRegExist.Tag = "";
            this.rgRegExist.Values.AddRange(new object[] {
            resources.GetString("rgRegExist.Values"),
            resources.GetString("rgRegExist.Values1")});
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // butAjuda
            // 
            resources.ApplyResources(this.butAjuda, "butAjuda");
            this.butAjuda.Name = "butAjuda";
            this.butAjuda.UseVisualStyleBackColor = true;
            // 
            // butCancelar
            // 
            this.butCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.butCancelar, "butCancelar");
            this.butCancelar.Name = "butCancelar";
            this.butCancelar.UseVisualStyleBackColor = true;
            this.butCancelar.Click += new System.EventHandler(this.butCancelar_Click);
            // 
            // butOK
            // 
            resources.ApplyResources(this.butOK, "butOK");
            this.butOK.Name = "butOK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butMarcaTodas
            // 
            resources.ApplyResources(this.butMarcaTodas, "butMarcaTodas");
            this.butMarcaTodas.Name = "butMarcaTodas";
            this.butMarcaTodas.UseVisualStyleBackColor = true;
            this.butMarcaTodas.Click += new System.EventHandler(this.butMarcaTodas_Click);
            // 
            // butDesmarcaTodas
            // 
            resources.ApplyResources(this.butDesmarcaTodas, "butDesmarcaTodas");
            this.butDesmarcaTodas.Name = "butDesmarcaTodas";
            this.butDesmarcaTodas.UseVisualStyleBackColor = true;
            this.butDesmarcaTodas.Click += new System.EventHandler(this.butDesmarcaTodas_Click);
            // 
            // SOLRITRAFormFilterCopySelectColig
            // 
            this.AcceptButton = this.butOK;
            this.CancelButton = this.butCancelar;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.butDesmarcaTodas);
            this.Controls.Add(this.butMarcaTodas);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butCancelar);
            this.Controls.Add(this.butAjuda);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rgRegExist);
            this.Controls.Add(this.rgCopiar);
            this.Controls.Add(this.cklColigadas);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "SOLRITRAFormFilterCopySelectColig";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SOLRITRAFormFilterCopySelectColig_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
