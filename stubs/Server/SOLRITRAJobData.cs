// Stand-in for the application server: the data server of the job list (GJOB of the alias's
// database, kept by SOLRITRAJobServer). The list is read-only: jobs change through the job server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using CyroTro.Client;

namespace CyroTro.Server
{
	public class SOLRITRAJobData : IRMSDataServer
	{
		public DataSet ReadSchema(SOLRITRAContext context, object ownerData)
		{
			return Schema();
		}

		public void GetDataSet(ref DataSet dataSet)
		{
			dataSet = Schema();
		}

		public DataSet ReadView(SOLRITRAContext context, object[] filter, object ownerData)
		{
			List<object> parameters = new List<object>();
			string where = SOLRITRAServerFilter.Where(filter, parameters);
			return Fill(SOLRITRAJobServer.Read(context.Alias, where == null ? "" : "WHERE " + where, parameters.ToArray()));
		}

		public DataSet ReadLookupView(SOLRITRAContext context, object[] filter, object ownerData)
		{
			return ReadView(context, filter, ownerData);
		}

		public object[] ReadLookupValues(ReadLookupValuesEventArgs args)
		{
			DataTable table = ReadView(args.Context, args.Filter, args.OwnerData).Tables[0];
			return SOLRITRAServerTable.FirstRowValues(table, args.ResultFields);
		}

		public Hashtable GetLookupOptions(SOLRITRAContext context, object ownerData)
		{
			return new Hashtable();
		}

		/// <summary>
		/// O job da chave { IDJob }.
		/// </summary>
		public DataSet ReadRecord(SOLRITRAContext context, object[] pk, object ownerData)
		{
			if (pk == null)
				return Schema();
			return Fill(SOLRITRAJobServer.Read(context.Alias, "WHERE IDJOB = @id", "@id", Convert.ToInt32(pk[0])));
		}

		public void SaveRecord(SOLRITRAContext context, ref DataSet dataSet, object ownerData)
		{
			throw new SOLRITRAException("Os jobs não são alterados pela lista; use os botões do servidor de jobs.");
		}

		private static DataSet Fill(DataTable rows)
		{
			DataSet dataSet = Schema();
			dataSet.Tables[0].Merge(rows);
			dataSet.AcceptChanges();
			return dataSet;
		}

		private static DataSet Schema()
		{
			DataSet dataSet = new DataSet("SOLRITRAJobData");
			DataTable table = SOLRITRAJobServer.NewJobTable();
			dataSet.Tables.Add(table);
			DataProps.SetProps(table, TabProps.Caption, "Jobs", TabProps.Label, "Nome", TabProps.codigo, "GJOB");
			string[] captions = { "IDJob", "Id", "Nome", "Nome", "CodUsuario", "Usuário", "DataCriacao", "Criado em", "IDExecucao", "Execução",
				"DataProgramada", "Executar em", "Status", "Status", "Servidor", "Servidor", "MensagemStatus", "Mensagem",
				"ClasseProcesso", "Processo", "ClasseParametros", "Classe de parâmetros", "Recorrencia", "Recorrência", "Parametros", "Parâmetros" };
			for (int i = 0; i < captions.Length; i += 2)
				DataProps.SetProps(table.Columns[captions[i]], ColProps.Caption, captions[i + 1]);
			foreach (string hidden in new string[] { "ClasseParametros", "Recorrencia", "Parametros" })
				DataProps.SetProps(table.Columns[hidden], ColProps.Visible, false);
			return dataSet;
		}
	}
}
