using CyroTro.WinForms;

namespace CyroTro.Example
{
	/// <summary>
	/// A tela "Filtros" do exemplo: as suas duas listas (produtos e categorias) com os seus
	/// servidores de dados; Editar abre o gerenciador com os filtros salvos da lista escolhida.
	/// </summary>
	[ActionInfo("Filtros", "X", 0)]
	public class ExemploFiltrosAction : SOLRITRAFilterAction
	{
		protected override void InitializeActionList(SOLRITRAFilterActionList list)
		{
			list.Add("ExemploProdutoAction", "ExemploProdutoServer");
			list.Add("ExemploCategoriaAction", "ExemploCategoriaServer");
		}
	}
}
