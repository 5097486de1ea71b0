using CyroTro.WinForms;
using DevExpress.XtraGrid.Views.Base;

namespace CyroTro.Example
{
	/// <summary>
	/// Os produtos editados no próprio grid; um produto precisa de nome e de preço não negativo.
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
