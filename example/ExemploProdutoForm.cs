/*
 * Builds the product edit form from two static helpers that the navigation forms in
 * ExemploProdutoNav also call. Bind loads the ExemploProdutoServer schema into a binding source,
 * and AddFields creates the product controls bound to that same source. The constructor calls Bind
 * before InitializeComponent because AddFields binds by column name to whatever table the source
 * points at. Layout is suspended around AddFields, and the form's own properties come from its
 * resources.
 */
using System.Data;
using System.Windows.Forms;
using CyroTro.WinForms;

namespace CyroTro.Example
{
	/// <summary>
	/// A edição de um produto; os campos complementares da tabela vêm numa aba própria.
	/// </summary>
	public class ExemploProdutoForm : SOLRITRAFormEdit
	{
		private System.ComponentModel.IContainer components = null;

		public ExemploProdutoForm()
		{
			// Binding first gives the source its table, so the column names in the DataBindings
			// that AddFields adds resolve against the schema.
			Bind(bindingSource);
			InitializeComponent();
		}

		/// <summary>
		/// O esquema do alias da sessão: traz a tabela dos campos complementares já definidos.
		/// Também os formulários de navegação lateral do produto (ExemploProdutoNav) o usam.
		/// </summary>
		internal static void Bind(SOLRITRABindingSource bindingSource)
		{
			// Unlike ExemploCategoriaForm, this reads the schema without checking DesignMode.
			DataSet dataSet = new DataSet();
			new SOLRITRADataClient("ExemploProdutoServer").ReadSchema(dataSet, null);
			bindingSource.DataSource = dataSet;
			// With no table returned, DataSource is the empty DataSet and DataMember stays unset.
			if (dataSet.Tables.Count > 0)
				bindingSource.DataMember = dataSet.Tables[0].TableName;
		}

		protected override void Dispose(bool disposing)
		{
			// components is created at the start of InitializeComponent, so it is still null if
			// the form is disposed before that method ran.
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// The page and the form are laid out once, at PerformLayout, after every control from
		/// AddFields has been added under SuspendLayout.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExemploProdutoForm));
			this.pageMain.SuspendLayout();
			this.SuspendLayout();
			AddFields(this.pageMain, this.bindingSource);
			resources.ApplyResources(this, "$this");
			this.Name = "ExemploProdutoForm";
			this.pageMain.ResumeLayout(false);
			this.pageMain.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Os campos do produto na página, ligados ao bindingSource (também nos formulários de
		/// navegação lateral).
		/// </summary>
		internal static void AddFields(Control page, SOLRITRABindingSource bindingSource)
		{
			// Each call creates a new set of controls, so every form that calls this gets its own
			// controls, all bound to the binding source passed in.
			SOLRITRATextBox textCodigo = new SOLRITRATextBox();
			SOLRITRATextBox textNome = new SOLRITRATextBox();
			SOLRITRATextBox textCategoria = new SOLRITRATextBox();
			SOLRITRALookup lookupCategoria = new SOLRITRALookup();
			SOLRITRATextBox textPreco = new SOLRITRATextBox();
			SOLRITRADateTimePicker dateCadastro = new SOLRITRADateTimePicker();
			RMSCEPTextBox textCep = new RMSCEPTextBox();
			SOLRITRATextBox textUF = new SOLRITRATextBox();
			SOLRITRATextBox textCidade = new SOLRITRATextBox();
			SOLRITRATextBox textBairro = new SOLRITRATextBox();
			SOLRITRATextBox textLogradouro = new SOLRITRATextBox();
			textCodigo.DataBindings.Add("Text", bindingSource, "CODPRODUTO");
			textCodigo.Location = new System.Drawing.Point(16, 28);
			textCodigo.Name = "textCodigo";
			textCodigo.Size = new System.Drawing.Size(100, 20);
			textCodigo.TabIndex = 0;
			textNome.DataBindings.Add("Text", bindingSource, "NOME");
			textNome.Location = new System.Drawing.Point(132, 28);
			textNome.Name = "textNome";
			textNome.Size = new System.Drawing.Size(300, 20);
			textNome.TabIndex = 1;
			textCategoria.DataBindings.Add("Text", bindingSource, "CATEGORIA");
			textCategoria.Location = new System.Drawing.Point(16, 76);
			textCategoria.Name = "textCategoria";
			textCategoria.Size = new System.Drawing.Size(60, 20);
			textCategoria.TabIndex = 2;
			// O código digitado da categoria é conferido nas categorias do exemplo e traz a
			// descrição; o botão abre o diálogo e a descrição digitada, o autocompletar.
			lookupCategoria.Action = "ExemploCategoriaAction";
			// KeyFields CATEGORIA in the product row is paired with LookupKeyFields CODCATEGORIA
			// in the category list, and DESCRICAO is the column the lookup shows.
			lookupCategoria.AutoLoadView = true;
			lookupCategoria.BindingSource = bindingSource;
			lookupCategoria.KeyFields = "CATEGORIA";
			lookupCategoria.Label.Visible = false;
			lookupCategoria.Location = new System.Drawing.Point(80, 76);
			lookupCategoria.LookupField = "DESCRICAO";
			lookupCategoria.LookupKeyFields = "CODCATEGORIA";
			lookupCategoria.LookupResultFields = "CODCATEGORIA;DESCRICAO";
			lookupCategoria.Name = "lookupCategoria";
			lookupCategoria.Size = new System.Drawing.Size(136, 20);
			lookupCategoria.TabIndex = 2;
			textPreco.DataBindings.Add("Text", bindingSource, "PRECO");
			textPreco.Location = new System.Drawing.Point(232, 76);
			textPreco.Name = "textPreco";
			textPreco.Size = new System.Drawing.Size(100, 20);
			textPreco.TabIndex = 3;
			// The date picker binds Value rather than Text, so DATACADASTRO goes through as a
			// date.
			dateCadastro.DataBindings.Add("Value", bindingSource, "DATACADASTRO");
			dateCadastro.Location = new System.Drawing.Point(16, 124);
			dateCadastro.Name = "dateCadastro";
			dateCadastro.Size = new System.Drawing.Size(200, 20);
			dateCadastro.TabIndex = 4;
			// O CEP preenche o endereço do fornecedor (UF, cidade, bairro e logradouro).
			textCep.DataBindings.Add("Text", bindingSource, "CEP");
			// Besides its own CEP binding, the CEP box gets the binding source and the four column
			// names it writes into. These are the columns textUF, textCidade, textBairro and
			// textLogradouro are bound to, so those boxes show the address it fills in.
			textCep.BindingSource = bindingSource;
			textCep.FieldUF = "UF";
			textCep.FieldLocalidade = "CIDADE";
			textCep.FieldBairro = "BAIRRO";
			textCep.FieldLogradouro = "LOGRADOURO";
			textCep.Location = new System.Drawing.Point(232, 124);
			textCep.Name = "textCep";
			textCep.Size = new System.Drawing.Size(120, 20);
			textCep.TabIndex = 5;
			textUF.DataBindings.Add("Text", bindingSource, "UF");
			textUF.Location = new System.Drawing.Point(368, 124);
			textUF.Name = "textUF";
			textUF.Size = new System.Drawing.Size(40, 20);
			textUF.TabIndex = 6;
			textCidade.DataBindings.Add("Text", bindingSource, "CIDADE");
			textCidade.Location = new System.Drawing.Point(16, 172);
			textCidade.Name = "textCidade";
			textCidade.Size = new System.Drawing.Size(200, 20);
			textCidade.TabIndex = 7;
			textBairro.DataBindings.Add("Text", bindingSource, "BAIRRO");
			textBairro.Location = new System.Drawing.Point(232, 172);
			textBairro.Name = "textBairro";
			textBairro.Size = new System.Drawing.Size(200, 20);
			textBairro.TabIndex = 8;
			textLogradouro.DataBindings.Add("Text", bindingSource, "LOGRADOURO");
			textLogradouro.Location = new System.Drawing.Point(16, 220);
			textLogradouro.Name = "textLogradouro";
			textLogradouro.Size = new System.Drawing.Size(416, 20);
			textLogradouro.TabIndex = 9;
			// The order of Controls.Add differs from the order of the fields; tabbing follows the
			// TabIndex values set above.
			page.Controls.Add(textCep);
			page.Controls.Add(textUF);
			page.Controls.Add(textCidade);
			page.Controls.Add(textBairro);
			page.Controls.Add(textLogradouro);
			page.Controls.Add(textCodigo);
			page.Controls.Add(textNome);
			page.Controls.Add(textCategoria);
			page.Controls.Add(lookupCategoria);
			page.Controls.Add(textPreco);
			page.Controls.Add(dateCadastro);
		}
	}
}
