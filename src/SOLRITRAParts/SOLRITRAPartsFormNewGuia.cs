using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyroTro.WinForms.SOLRITRAParts
{
	/// <summary>
	/// Pede o nome de uma guia (cenário) do painel de indicadores, nova ou renomeada.
	/// </summary>
	public class SOLRITRAPartsFormNewGuia : Form
	{
		private Label lbNome;
		private TextBox tbNome;
		private Button btnOk;
		public Button btnCancel;

		public SOLRITRAPartsFormNewGuia()
		{
			InitializeComponent();
		}

		public string NomeGuia
		{
			get { return tbNome.Text.Trim(); }
			set { tbNome.Text = value; }
		}

		/// <summary>
		/// Só um nome preenchido fecha o diálogo com OK (o botão não tem DialogResult fixo: no
		/// Mono ele fecharia o diálogo antes da verificação).
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			if (NomeGuia.Length == 0)
			{
				SOLRITRAMessage.ShowWarning("Informe o nome da guia.");
				tbNome.Focus();
				return;
			}
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Sem o Cancelar (a única guia ainda não existe), fechar a janela também não cancela.
		/// </summary>
		private void SOLRITRAPartsFormNewGuia_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (DialogResult != DialogResult.OK && !btnCancel.Enabled)
				e.Cancel = true;
		}

		private void InitializeComponent()
		{
			this.lbNome = new Label();
			this.tbNome = new TextBox();
			this.btnOk = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.lbNome.AutoSize = true;
			this.lbNome.Location = new Point(12, 15);
			this.lbNome.Name = "lbNome";
			this.lbNome.Text = "Nome da guia:";
			this.tbNome.Location = new Point(12, 34);
			this.tbNome.MaxLength = 50;
			this.tbNome.Name = "tbNome";
			this.tbNome.Size = new Size(300, 20);
			this.tbNome.TabIndex = 0;
			this.btnOk.Location = new Point(156, 68);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new Size(75, 23);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new EventHandler(this.btnOk_Click);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(237, 68);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancelar";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(324, 103);
			this.Controls.Add(this.lbNome);
			this.Controls.Add(this.tbNome);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SOLRITRAPartsFormNewGuia";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Guia";
			this.FormClosing += new FormClosingEventHandler(this.SOLRITRAPartsFormNewGuia_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
