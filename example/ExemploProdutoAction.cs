using CyroTro.WinForms;

namespace CyroTro.Example
{
	/// <summary>
	/// A lista dos produtos (servidor ExemploProdutoServer), editados em ExemploProdutoForm.
	/// </summary>
	[ActionInfo("Produtos", "X", 0)]
	public class ExemploProdutoAction : SOLRITRAActionGridView
	{
		public ExemploProdutoAction()
		{
			DataServerName = "ExemploProdutoServer";
			FormName = "ExemploProdutoForm";
			// O botão SQL da barra abre as consultas SQL com a linha atual como parâmetros.
			AllowSQLView = true;
			// O menu Processos: exportar os produtos marcados e importar um arquivo exportado.
			ProcessActions.Add("ExemploProdutoExportAction");
			ProcessActions.Add("SOLRITRAImpExpImportAction");
			// Como detalhe (a árvore mestre/detalhe), lista os produtos do registro mestre sem pedir filtro.
			UseFilterAsDetailAction = false;
		}
	}
}
