using System.Collections.Generic;
using CyroTro.WinForms;

namespace CyroTro.Example
{
	/// <summary>
	/// Os produtos numa árvore, agrupados pela categoria; o duplo clique num produto abre o seu
	/// registro em ExemploProdutoForm.
	/// </summary>
	[ActionInfo("Árvore de Produtos", "X", 0)]
	public class ExemploProdutoTreeAction : SOLRITRAActionTreeView
	{
		public ExemploProdutoTreeAction()
		{
			DataServerName = "ExemploProdutoServer";
			FormName = "ExemploProdutoForm";
			NodeKeyColumns = "CATEGORIA;CODPRODUTO";
			NodeTextFormats = new List<string> { "Categoria {0};CATEGORIA", "{0} - {1};CODPRODUTO;NOME" };
		}
	}
}
