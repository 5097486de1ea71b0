using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.SOLRITRAParts;

namespace CyroTro.WinForms.SOLRITRAParts
{
	/// <summary>
	/// Exporta o cenário do painel de indicadores do usuário (guias, RMParts e seus parâmetros,
	/// como estão gravados no servidor) para um arquivo; o parâmetro, quando dado, é o arquivo.
	/// </summary>
	public class GlbActionProcExpCenario : SOLRITRAActionWinForms
	{
		internal const string FileFilter = "Cenário do Painel de Indicadores (*.xml)|*.xml|Todos os arquivos (*.*)|*.*";

		protected override void DoExecute()
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Title = "Exportar cenário";
				dialog.Filter = FileFilter;
				dialog.DefaultExt = "xml";
				dialog.FileName = "Cenario.xml";
				if (dialog.ShowDialog() != DialogResult.OK)
					throw new SOLRITRAAbortException();
				DoExecuteWithParams(dialog.FileName);
			}
		}

		protected override void DoExecuteWithParams(string parameters)
		{
			SOLRITRAPartsDetail parts = (SOLRITRAPartsDetail)SOLRITRABroker.CreateDataServer("SOLRITRAPartsServer").ReadRecord(SOLRITRASession.Context, null, null);
			parts.WriteXml(parameters);
		}
	}
}
