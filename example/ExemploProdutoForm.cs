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
		private SOLRITRALookup lookupCategoria;
		private SOLRITRATextBox textPreco;
		private SOLRITRADateTimePicker dateCadastro;
		private RMSCEPTextBox textCep;
		private SOLRITRATextBox textUF;
		private SOLRITRATextBox textCidade;
		private SOLRITRATextBox textBairro;
		private SOLRITRATextBox textLogradouro;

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
			this.lookupCategoria = new SOLRITRALookup();
			this.textPreco = new SOLRITRATextBox();
			this.dateCadastro = new SOLRITRADateTimePicker();
			this.textCep = new RMSCEPTextBox();
			this.textUF = new SOLRITRATextBox();
			this.textCidade = new SOLRITRATextBox();
			this.textBairro = new SOLRITRATextBox();
			this.textLogradouro = new SOLRITRATextBox();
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
			this.textCategoria.Size = new System.Drawing.Size(60, 20);
			this.textCategoria.TabIndex = 2;
			// O código digitado da categoria é conferido nas categorias do exemplo e traz a
			// descrição; o botão abre o diálogo e a descrição digitada, o autocompletar.
			this.lookupCategoria.Action = "ExemploCategoriaAction";
			this.lookupCategoria.AutoLoadView = true;
			this.lookupCategoria.BindingSource = this.bindingSource;
			this.lookupCategoria.KeyFields = "CATEGORIA";
			this.lookupCategoria.Label.Visible = false;
			this.lookupCategoria.Location = new System.Drawing.Point(80, 76);
			this.lookupCategoria.LookupField = "DESCRICAO";
			this.lookupCategoria.LookupKeyFields = "CODCATEGORIA";
			this.lookupCategoria.LookupResultFields = "CODCATEGORIA;DESCRICAO";
			this.lookupCategoria.Name = "lookupCategoria";
			this.lookupCategoria.Size = new System.Drawing.Size(136, 20);
			this.lookupCategoria.TabIndex = 2;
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
			// O CEP preenche o endereço do fornecedor (UF, cidade, bairro e logradouro).
			this.textCep.DataBindings.Add("Text", this.bindingSource, "CEP");
			this.textCep.BindingSource = this.bindingSource;
			this.textCep.FieldUF = "UF";
			this.textCep.FieldLocalidade = "CIDADE";
			this.textCep.FieldBairro = "BAIRRO";
			this.textCep.FieldLogradouro = "LOGRADOURO";
			this.textCep.Location = new System.Drawing.Point(232, 124);
			this.textCep.Name = "textCep";
			this.textCep.Size = new System.Drawing.Size(120, 20);
			this.textCep.TabIndex = 5;
			this.textUF.DataBindings.Add("Text", this.bindingSource, "UF");
			this.textUF.Location = new System.Drawing.Point(368, 124);
			this.textUF.Name = "textUF";
			this.textUF.Size = new System.Drawing.Size(40, 20);
			this.textUF.TabIndex = 6;
			this.textCidade.DataBindings.Add("Text", this.bindingSource, "CIDADE");
			this.textCidade.Location = new System.Drawing.Point(16, 172);
			this.textCidade.Name = "textCidade";
			this.textCidade.Size = new System.Drawing.Size(200, 20);
			this.textCidade.TabIndex = 7;
			this.textBairro.DataBindings.Add("Text", this.bindingSource, "BAIRRO");
			this.textBairro.Location = new System.Drawing.Point(232, 172);
			this.textBairro.Name = "textBairro";
			this.textBairro.Size = new System.Drawing.Size(200, 20);
			this.textBairro.TabIndex = 8;
			this.textLogradouro.DataBindings.Add("Text", this.bindingSource, "LOGRADOURO");
			this.textLogradouro.Location = new System.Drawing.Point(16, 220);
			this.textLogradouro.Name = "textLogradouro";
			this.textLogradouro.Size = new System.Drawing.Size(416, 20);
			this.textLogradouro.TabIndex = 9;
			this.pageMain.Controls.Add(this.textCep);
			this.pageMain.Controls.Add(this.textUF);
			this.pageMain.Controls.Add(this.textCidade);
			this.pageMain.Controls.Add(this.textBairro);
			this.pageMain.Controls.Add(this.textLogradouro);
			this.pageMain.Controls.Add(this.textCodigo);
			this.pageMain.Controls.Add(this.textNome);
			this.pageMain.Controls.Add(this.textCategoria);
			this.pageMain.Controls.Add(this.lookupCategoria);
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
