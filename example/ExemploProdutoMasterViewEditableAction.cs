using CyroTro.WinForms;
using DevExpress.XtraGrid.Views.Base;

namespace CyroTro.Example
{
	/// <summary>
	/// Os produtos editados no próprio grid; um produto precisa de nome e de preço não negativo, e
	/// a categoria é escolhida num lookup na célula.
	/// </summary>
	[ActionInfo("Produtos (edição no grid)", "X", 0)]
	public class ExemploProdutoMasterViewEditableAction : SOLRITRAActionMasterViewEditable
	{
		public ExemploProdutoMasterViewEditableAction()
		{
			DataServerName = "ExemploProdutoServer";
			FormName = "ExemploProdutoForm";
			ShowDialogOnInsert = false;
		}

		/// <summary>
		/// A célula da categoria (um lookup, ColProps.Lookup do servidor) pesquisa as categorias.
		/// </summary>
		public override void BeforeLookupOnGrid(object sender, BeforeLookupEventArgs e)
		{
			SOLRITRALookup lookup = (SOLRITRALookup)sender;
			lookup.Action = "ExemploCategoriaAction";
			lookup.AutoLoadView = true;
			lookup.LookupKeyFields = "CODCATEGORIA";
			lookup.LookupResultFields = "CODCATEGORIA;DESCRICAO";
			lookup.LookupField = "DESCRICAO";
		}

		public override void OnValidateRow(SOLRITRABindingSource bindingSource, ValidateRowEventArgs e)
		{
			System.Data.DataRowView row = (System.Data.DataRowView)e.Row;
			if (System.Convert.ToString(row["NOME"]).Trim() == "")
			{
				e.Valid = false;
				e.ErrorText = "Informe o nome do produto.";
			}
			else if (row["PRECO"] != System.DBNull.Value && System.Convert.ToDouble(row["PRECO"]) < 0)
			{
				e.Valid = false;
				e.ErrorText = "O preço não pode ser negativo.";
			}
			else
				e.Valid = true;
		}
	}
}
