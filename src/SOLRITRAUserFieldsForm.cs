/*
 * Edit form for one complementary-field definition. The constructor points the inherited
 * bindingSource at the server's dataset and table before InitializeComponent adds the bindings, so
 * TABDADOS and the other fields are resolved against that table. After insertion, a new row gets
 * the session's company code plus the table and application of the action that opened the form.
 */
namespace CyroTro.WinForms
{
	using System;
	using System.Data;
	using System.Windows.Forms;
	using CyroTro.Client;

	//==================================================================
	// Classe SOLRITRAUserFieldsForm: Formulário de edição de uma definição
	// de campo complementar
	//==================================================================
	public class SOLRITRAUserFieldsForm : SOLRITRAFormEdit
	{
		private System.ComponentModel.IContainer components = null;
		private SOLRITRATextBox textTabela;
		private SOLRITRATextBox textAplicacao;
		private SOLRITRATextBox textNomeColuna;
		private SOLRITRATextBox textDescricao;
		private SOLRITRAComboBox comboTipo;
		private SOLRITRATextBox textTamanho;
		private SOLRITRACheckBox checkAtivo;

		public SOLRITRAUserFieldsForm()
		{
			// The controls bind to the definitions table, so the binding source starts on the
			// server's (empty) structure; the record is read into it when the form opens.
			DataSet dataSet = new DataSet();
			if (!DesignMode)
				new SOLRITRADataClient("SOLRITRAUserFieldsDefComplServer").DataServer.GetDataSet(ref dataSet);
			bindingSource.DataSource = dataSet;
			// If the server returns no tables, DataMember stays unset.
			if (dataSet.Tables.Count > 0)
				bindingSource.DataMember = dataSet.Tables[0].TableName;
			InitializeComponent();
			bindingSource.AfterInsert += new EventHandler(bindingSource_AfterInsert);
		}

		/// <summary>
		/// Uma definição nova é da tabela e da aplicação com que a action foi executada, e da
		/// coligada da sessão.
		/// </summary>
		private void bindingSource_AfterInsert(object sender, EventArgs e)
		{
			SOLRITRAUserFieldsDefComplAction action = Action as SOLRITRAUserFieldsDefComplAction;
			// Nothing is filled when the form was opened by a different action type or there is no
			// current row.
			if (action == null || bindingSource.DataRowView == null)
				return;
			DataRowView row = bindingSource.DataRowView;
			row["CODCOLIGADA"] = SOLRITRASession.Context.CodColigada;
			// An empty table or application name leaves that column at its default. The company
			// code is set in every case that gets past the early return.
			if (!string.IsNullOrEmpty(action.NomeTabela))
				row["TABDADOS"] = action.NomeTabela;
			if (!string.IsNullOrEmpty(action.Sistema))
				row["APLICACAO"] = action.Sistema;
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
			this.textTabela = new SOLRITRATextBox();
			this.textAplicacao = new SOLRITRATextBox();
			this.textNomeColuna = new SOLRITRATextBox();
			this.textDescricao = new SOLRITRATextBox();
			this.comboTipo = new SOLRITRAComboBox();
			this.textTamanho = new SOLRITRATextBox();
			this.checkAtivo = new SOLRITRACheckBox();
			this.pageMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// textTabela
			// 
			this.textTabela.DataBindings.Add("Text", this.bindingSource, "TABDADOS");
			this.textTabela.Location = new System.Drawing.Point(16, 28);
			this.textTabela.Name = "textTabela";
			this.textTabela.ReadOnly = true;
			this.textTabela.Size = new System.Drawing.Size(160, 20);
			this.textTabela.TabIndex = 0;
			// 
			// textAplicacao
			// 
			this.textAplicacao.DataBindings.Add("Text", this.bindingSource, "APLICACAO");
			this.textAplicacao.Location = new System.Drawing.Point(192, 28);
			this.textAplicacao.Name = "textAplicacao";
			this.textAplicacao.ReadOnly = true;
			this.textAplicacao.Size = new System.Drawing.Size(60, 20);
			this.textAplicacao.TabIndex = 1;
			// 
			// textNomeColuna
			// 
			this.textNomeColuna.DataBindings.Add("Text", this.bindingSource, "NOMECOLUNA");
			this.textNomeColuna.CharacterCasing = CharacterCasing.Upper;
			this.textNomeColuna.Location = new System.Drawing.Point(16, 76);
			this.textNomeColuna.MaxLength = 30;
			this.textNomeColuna.Name = "textNomeColuna";
			this.textNomeColuna.Size = new System.Drawing.Size(236, 20);
			this.textNomeColuna.TabIndex = 2;
			// 
			// textDescricao
			// 
			this.textDescricao.DataBindings.Add("Text", this.bindingSource, "DESCRICAO");
			this.textDescricao.Location = new System.Drawing.Point(16, 124);
			this.textDescricao.MaxLength = 60;
			this.textDescricao.Name = "textDescricao";
			this.textDescricao.Size = new System.Drawing.Size(400, 20);
			this.textDescricao.TabIndex = 3;
			// 
			// comboTipo
			// 
			this.comboTipo.DataBindings.Add("SelectedValue", this.bindingSource, "TIPO");
			this.comboTipo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboTipo.Location = new System.Drawing.Point(16, 172);
			this.comboTipo.Name = "comboTipo";
			this.comboTipo.Size = new System.Drawing.Size(160, 21);
			this.comboTipo.TabIndex = 4;
			// 
			// textTamanho
			// 
			this.textTamanho.DataBindings.Add("Text", this.bindingSource, "TAMANHO");
			this.textTamanho.Location = new System.Drawing.Point(192, 172);
			this.textTamanho.Name = "textTamanho";
			this.textTamanho.Size = new System.Drawing.Size(60, 20);
			this.textTamanho.TabIndex = 5;
			// 
			// checkAtivo
			// 
			this.checkAtivo.DataBindings.Add("Value", this.bindingSource, "ATIVO");
			this.checkAtivo.Location = new System.Drawing.Point(16, 220);
			this.checkAtivo.Name = "checkAtivo";
			this.checkAtivo.Size = new System.Drawing.Size(160, 20);
			this.checkAtivo.TabIndex = 6;
			this.checkAtivo.Text = "Ativo";
			// 
			// pageMain
			// 
			this.pageMain.Controls.Add(this.textTabela);
			this.pageMain.Controls.Add(this.textAplicacao);
			this.pageMain.Controls.Add(this.textNomeColuna);
			this.pageMain.Controls.Add(this.textDescricao);
			this.pageMain.Controls.Add(this.comboTipo);
			this.pageMain.Controls.Add(this.textTamanho);
			this.pageMain.Controls.Add(this.checkAtivo);
			// 
			// SOLRITRAUserFieldsForm
			// 
			this.ClientSize = new System.Drawing.Size(520, 400);
			this.Name = "SOLRITRAUserFieldsForm";
			this.Text = "Campo Complementar";
			this.pageMain.ResumeLayout(false);
			this.pageMain.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
