using System.Collections.Generic;
using CyroTro.WinForms;
using CyroTro.WinForms.ImpExp;

namespace CyroTro.Example
{
	/// <summary>
	/// Processo da lista de produtos: exporta os produtos marcados (provider
	/// ExemploProdutoImpExpProvider) para o arquivo que a importação (SOLRITRAImpExpImportAction)
	/// traz de volta; pode ser agendado.
	/// </summary>
	[ActionInfo("Exportar Produtos", "X", 0)]
	public class ExemploProdutoExportAction : SOLRITRAImpExpExportAction
	{
		public ExemploProdutoExportAction()
		{
			ProviderName = "ExemploProdutoImpExpProvider";
			FileExtension = "Produtos exportados|*.ValrelinProdutos";
			AllowSchedule = true;
		}
	}

	/// <summary>
	/// Um produto exportado, pelo código e nome, no resultado da exportação e no wizard de
	/// importação; os produtos não são por coligada, sistema ou usuário, e não há destino a escolher.
	/// </summary>
	public class ExemploProdutoImpExpControl : SOLRITRAImpExpProviderControl
	{
		protected override void DoInitialize()
		{
			TabSelectColigVisible = false;
			TabSelectSistemaVisible = false;
			TabSelectUsuarioVisible = false;
		}

		public override string GetIdentificator()
		{
			Dictionary<string, object> values = (Dictionary<string, object>)ItemData.Data;
			return values["CODPRODUTO"] + " - " + values["NOME"];
		}
	}
}
