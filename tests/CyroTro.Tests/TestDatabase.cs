using System.Data;
using CyroTro.Client;
using CyroTro.Server;
using CyroTro.WinForms;
using Mono.Data.Sqlite;

namespace CyroTro.Tests
{
	/// <summary>
	/// Um alias de teste (criado pelo servidor de login se ainda não existe) que passa a ser o da
	/// sessão; Run executa SQL no banco dele.
	/// </summary>
	internal static class TestDatabase
	{
		public static void UseAlias(string alias)
		{
			SOLRITRALoginServer login = new SOLRITRALoginServer();
			DataSet data = login.LoadAliasData();
			DataTable table = data.Tables["DbConfig"];
			if (table.Select("Alias = '" + alias + "'").Length == 0)
			{
				DataRow row = table.NewRow();
				row["Alias"] = alias;
				table.Rows.Add(row);
				login.SaveAliasData(data);
			}
			SOLRITRASession.Context.Alias = alias;
			SOLRITRASession.Context.CodColigada = 1;
			SOLRITRASession.Context.CodSistema = "G";
		}

		/// <summary>
		/// Grava pelo servidor de dados as linhas dadas, com os valores na ordem das colunas do
		/// esquema (as que faltam ficam com o padrão).
		/// </summary>
		public static void Save(string dataServer, params object[][] rows)
		{
			SOLRITRADataClient client = new SOLRITRADataClient(dataServer);
			DataSet dataSet = new DataSet();
			client.ReadSchema(dataSet, null);
			foreach (object[] row in rows)
				dataSet.Tables[0].Rows.Add(row);
			client.SaveRecord(dataSet, null);
		}

		public static void Run(string sql, params object[] parameters)
		{
			using (SqliteConnection connection = SOLRITRAServerData.Open(SOLRITRASession.Context.Alias))
				SOLRITRAServerData.Execute(connection, sql, parameters);
		}
	}
}
