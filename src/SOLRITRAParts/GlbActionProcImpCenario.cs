using System;
using System.Data;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.SOLRITRAParts;

namespace CyroTro.WinForms.SOLRITRAParts
{
	/// <summary>
	/// Importa um cenário exportado por GlbActionProcExpCenario: as guias, RMParts e parâmetros do
	/// arquivo passam a ser o painel do usuário (o painel aberto é lido de novo depois); o
	/// parâmetro, quando dado, é o arquivo.
	/// </summary>
	public class GlbActionProcImpCenario : SOLRITRAActionWinForms
	{
		protected override void DoExecute()
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Title = "Importar cenário";
				dialog.Filter = GlbActionProcExpCenario.FileFilter;
				dialog.CheckFileExists = true;
				if (dialog.ShowDialog() != DialogResult.OK)
					throw new SOLRITRAAbortException();
				DoExecuteWithParams(dialog.FileName);
			}
		}

		protected override void DoExecuteWithParams(string parameters)
		{
			SOLRITRAPartsDetail cenario = new SOLRITRAPartsDetail();
			try
			{
				cenario.ReadXml(parameters, XmlReadMode.IgnoreSchema);
			}
			catch (Exception e)
			{
				throw new SOLRITRAApplicationException(string.Format("O arquivo \"{0}\" não é um cenário do Painel de Indicadores.", parameters), e);
			}
			if (cenario.GPartsUsr.Count == 0)
				throw new SOLRITRAApplicationException(string.Format("O arquivo \"{0}\" não contém guias do Painel de Indicadores.", parameters));

			SOLRITRAContext context = SOLRITRASession.Context;
			IRMSDataServer server = SOLRITRABroker.CreateDataServer("SOLRITRAPartsServer");
			SOLRITRAPartsDetail parts = (SOLRITRAPartsDetail)server.ReadRecord(context, null, null);
			// As filhas antes das mães.
			for (int i = parts.Tables.Count - 1; i >= 0; i--)
				foreach (DataRow row in parts.Tables[i].Select())
					row.Delete();
			foreach (DataTable table in cenario.Tables)
				foreach (DataRow row in table.Rows)
				{
					DataRow novaLinha = parts.Tables[table.TableName].NewRow();
					novaLinha.ItemArray = row.ItemArray;
					novaLinha["CODCOLIGADA"] = context.CodColigada;
					novaLinha["CODUSUARIO"] = context.CodUsuario;
					parts.Tables[table.TableName].Rows.Add(novaLinha);
				}
			DataSet data = parts;
			server.SaveRecord(context, ref data, null);
		}
	}
}
