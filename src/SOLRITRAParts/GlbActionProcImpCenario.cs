using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.SOLRITRAParts;

namespace CyroTro.WinForms.SOLRITRAParts
{
	/// <summary>
	/// Importa um cenário exportado por GlbActionProcExpCenario: suas guias são acrescentadas ao
	/// painel do usuário com códigos novos (de guia e de RMPart), sem tocar nas que ele já tem; o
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
			int codGuia = NextCode(parts.GPartsUsr, "CODGUIA");
			int codPart = NextCode(parts.GPartsUsrPart, "CODPART");
			foreach (SOLRITRAPartsDetail.GPartsUsrRow guia in cenario.GPartsUsr.Rows)
			{
				SOLRITRAPartsDetail.GPartsUsrRow novaGuia = parts.GPartsUsr.NewGPartsUsrRow();
				novaGuia.ItemArray = guia.ItemArray;
				novaGuia.CODCOLIGADA = context.CodColigada;
				novaGuia.CODUSUARIO = context.CodUsuario;
				novaGuia.CODGUIA = codGuia++;
				novaGuia.PINDEX = parts.GPartsUsr.Count;
				parts.GPartsUsr.Rows.Add(novaGuia);
				foreach (SOLRITRAPartsDetail.GPartsUsrPartRow part in guia.GetGPartsUsrPartRows())
				{
					SOLRITRAPartsDetail.GPartsUsrPartRow novaPart = parts.GPartsUsrPart.NewGPartsUsrPartRow();
					novaPart.ItemArray = part.ItemArray;
					novaPart.SetParentRow(novaGuia);
					novaPart.CODPART = codPart++;
					parts.GPartsUsrPart.Rows.Add(novaPart);
					foreach (SOLRITRAPartsDetail.GPartsUsrPartParamRow param in part.GetGPartsUsrPartParamRows())
					{
						SOLRITRAPartsDetail.GPartsUsrPartParamRow novoParam = parts.GPartsUsrPartParam.NewGPartsUsrPartParamRow();
						novoParam.ItemArray = param.ItemArray;
						novoParam.SetParentRow(novaPart);
						parts.GPartsUsrPartParam.Rows.Add(novoParam);
					}
				}
			}
			DataSet data = parts;
			server.SaveRecord(context, ref data, null);
		}

		private static int NextCode(DataTable table, string column)
		{
			int next = 1;
			foreach (DataRow row in table.Rows)
				if ((int)row[column] >= next)
					next = (int)row[column] + 1;
			return next;
		}
	}
}
