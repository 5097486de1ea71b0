using System.Data;
using CyroTro.WinForms;

namespace CyroTro.Example
{
	/// <summary>
	/// A edição de um produto; os campos complementares da tabela vêm numa aba própria.
	/// </summary>
	public class ExemploProdutoForm : SOLRITRAFormEdit
	{
		private System.ComponentModel.IContainer components = null;
		private SOLRITRATextBox textCodigo;
		private SOLRITRATextBox textNome;
		private SOLRITRATextBox textCategoria;
		private SOLRITRATextBox textPreco;
		private SOLRITRADateTimePicker dateCadastro;

		public ExemploProdutoForm()
		{
			DataSet dataSet = new DataSet();
			// O esquema do alias da sessão: traz a tabela dos campos complementares já definidos.
			if (!DesignMode)
				new SOLRITRADataClient("ExemploProdutoServer").ReadSchema(dataSet, null);
			bindingSource.DataSource = dataSet;
			if (dataSet.Tables.Count > 0)
				bindingSource.DataMember = dataSet.Tables[0].TableName;
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExemploProdutoForm));
			this.textCodigo = new SOLRITRATextBox();
			this.textNome = new SOLRITRATextBox();
			this.textCategoria = new SOLRITRATextBox();
			this.textPreco = new SOLRITRATextBox();
			this.dateCadastro = new SOLRITRADateTimePicker();
			this.pageMain.SuspendLayout();
			this.SuspendLayout();
			this.textCodigo.DataBindings.Add("Text", this.bindingSource, "CODPRODUTO");
			this.textCodigo.Location = new System.Drawing.Point(16, 28);
			this.textCodigo.Name = "textCodigo";
			this.textCodigo.Size = new System.Drawing.Size(100, 20);
			this.textCodigo.TabIndex = 0;
			this.textNome.DataBindings.Add("Text", this.bindingSource, "NOME");
			this.textNome.Location = new System.Drawing.Point(132, 28);
			this.textNome.Name = "textNome";
			this.textNome.Size = new System.Drawing.Size(300, 20);
			this.textNome.TabIndex = 1;
			this.textCategoria.DataBindings.Add("Text", this.bindingSource, "CATEGORIA");
			this.textCategoria.Location = new System.Drawing.Point(16, 76);
			this.textCategoria.Name = "textCategoria";
			this.textCategoria.Size = new System.Drawing.Size(200, 20);
			this.textCategoria.TabIndex = 2;
			this.textPreco.DataBindings.Add("Text", this.bindingSource, "PRECO");
			this.textPreco.Location = new System.Drawing.Point(232, 76);
			this.textPreco.Name = "textPreco";
			this.textPreco.Size = new System.Drawing.Size(100, 20);
			this.textPreco.TabIndex = 3;
			this.dateCadastro.DataBindings.Add("Value", this.bindingSource, "DATACADASTRO");
			this.dateCadastro.Location = new System.Drawing.Point(16, 124);
			this.dateCadastro.Name = "dateCadastro";
			this.dateCadastro.Size = new System.Drawing.Size(200, 20);
			this.dateCadastro.TabIndex = 4;
			this.pageMain.Controls.Add(this.textCodigo);
			this.pageMain.Controls.Add(this.textNome);
			this.pageMain.Controls.Add(this.textCategoria);
			this.pageMain.Controls.Add(this.textPreco);
			this.pageMain.Controls.Add(this.dateCadastro);
			resources.ApplyResources(this, "$this");
			this.Name = "ExemploProdutoForm";
			this.pageMain.ResumeLayout(false);
			this.pageMain.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
