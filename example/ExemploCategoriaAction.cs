using CyroTro.WinForms;

namespace CyroTro.Example
{
	/// <summary>
	/// A lista das categorias (servidor ExemploCategoriaServer), editadas em ExemploCategoriaForm;
	/// o lookup da categoria do produto pesquisa nela.
	/// </summary>
	[ActionInfo("Categorias", "X", 0)]
	public class ExemploCategoriaAction : SOLRITRAActionGridView
	{
		public ExemploCategoriaAction()
		{
			DataServerName = "ExemploCategoriaServer";
			FormName = "ExemploCategoriaForm";
		}
	}
}
