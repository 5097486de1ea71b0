using CyroTro.WinForms;

namespace CyroTro.Example
{
	/// <summary>
	/// Os produtos num grid mestre, agrupados por categoria.
	/// </summary>
	[ActionInfo("Produtos por Categoria", "X", 0)]
	public class ExemploProdutoMasterViewAction : SOLRITRAActionMasterView
	{
		public ExemploProdutoMasterViewAction()
		{
			DataServerName = "ExemploProdutoServer";
			FormName = "ExemploProdutoForm";
			MasterDefaultGroupColumns = "CATEGORIA:A";
		}
	}
}
