using System.Data;
using CyroTro.Client;
using CyroTro.Server;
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

		public static void Run(string sql, params object[] parameters)
		{
			using (SqliteConnection connection = SOLRITRAServerData.Open(SOLRITRASession.Context.Alias))
				SOLRITRAServerData.Execute(connection, sql, parameters);
		}
	}
}
