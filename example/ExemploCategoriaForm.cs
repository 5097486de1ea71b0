/*
 * Edits one category: the constructor points bindingSource at the server's schema before
 * InitializeComponent binds the code and description boxes to its columns.
 */
using System.Data;
using CyroTro.WinForms;

namespace CyroTro.Example
{
	/// <summary>
	/// A edição de uma categoria: o código e a descrição.
	/// </summary>
	public class ExemploCategoriaForm : SOLRITRAFormEdit
	{
		private SOLRITRATextBox textCodigo;
		private SOLRITRATextBox textDescricao;

		public ExemploCategoriaForm()
		{
			DataSet dataSet = new DataSet();
			// When DesignMode is true no schema is read, so the DataSet stays empty and DataMember
			// is never set.
			if (!DesignMode)
				new SOLRITRADataClient("ExemploCategoriaServer").ReadSchema(dataSet, null);
			bindingSource.DataSource = dataSet;
			if (dataSet.Tables.Count > 0)
				bindingSource.DataMember = dataSet.Tables[0].TableName;
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.textCodigo = new SOLRITRATextBox();
			this.textDescricao = new SOLRITRATextBox();
			this.pageMain.SuspendLayout();
			this.SuspendLayout();
			this.textCodigo.DataBindings.Add("Text", this.bindingSource, "CODCATEGORIA");
			this.textCodigo.Location = new System.Drawing.Point(16, 28);
			this.textCodigo.Name = "textCodigo";
			this.textCodigo.Size = new System.Drawing.Size(100, 20);
			this.textCodigo.TabIndex = 0;
			this.textDescricao.DataBindings.Add("Text", this.bindingSource, "DESCRICAO");
			this.textDescricao.Location = new System.Drawing.Point(132, 28);
			this.textDescricao.Name = "textDescricao";
			this.textDescricao.Size = new System.Drawing.Size(300, 20);
			this.textDescricao.TabIndex = 1;
			this.pageMain.Controls.Add(this.textCodigo);
			this.pageMain.Controls.Add(this.textDescricao);
			this.Name = "ExemploCategoriaForm";
			this.Text = "Categoria";
			this.pageMain.ResumeLayout(false);
			this.pageMain.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
