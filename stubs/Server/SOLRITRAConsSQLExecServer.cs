// Stand-in for the application server: the stored SQL queries (GCONSSQL, with their linked actions
// GCONSSQLACTIONS/GCONSSQLACTIONSKEY and column colour rules GCONSSQLCAMPOSCONFIG) of the alias's
// database. A parameter is written :NOME in the query; a suffix _D, _N or _I types it as a date, a
// decimal or an integer (anything else is text). ExecSQL runs the stored text as given, with the
// values bound in the order the parameters first appear.
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using CyroTro.Client;

namespace CyroTro.Server
{
	public class SOLRITRAConsSQLExecServer : IRMSConsSQLExecServer
	{
		private const string KeyWhere = " WHERE CODCOLIGADA = @coligada AND APLICACAO = @aplicacao AND CODSENTENCA = @sentenca";

		public DataSet GetConsSql(int codColigada, string sistema, string codSentenca)
		{
			DataSet dataSet = new DataSet("GlbConsSql");
			object[] key = { "@coligada", codColigada, "@aplicacao", sistema, "@sentenca", codSentenca };
			using (SqliteConnection connection = Open())
			{
				dataSet.Tables.Add(SOLRITRAServerData.Query(connection, "GCONSSQL", "SELECT * FROM GCONSSQL" + KeyWhere, key));
				dataSet.Tables.Add(SOLRITRAServerData.Query(connection, "GConsSQLActions", "SELECT * FROM GCONSSQLACTIONS" + KeyWhere, key));
				dataSet.Tables.Add(SOLRITRAServerData.Query(connection, "GConsSQLActionsKey", "SELECT * FROM GCONSSQLACTIONSKEY" + KeyWhere + " ORDER BY ORDEM", key));
				dataSet.Tables.Add(SOLRITRAServerData.Query(connection, "GConsSQLCamposConfig", "SELECT * FROM GCONSSQLCAMPOSCONFIG" + KeyWhere + " ORDER BY ID", key));
			}
			return dataSet;
		}

		public DataTable GetSQLParameters(string sentenca)
		{
			DataTable table = new DataTable("Parametros");
			table.Columns.Add("Nome", typeof(string));
			table.Columns.Add("Valor", typeof(object));
			table.Columns.Add("Tipo", typeof(Type));
			table.Columns.Add("TipoDesc", typeof(string));
			List<object> names = new List<object>();
			SOLRITRAServerFilter.Bind(sentenca ?? "", new object[] { null }, names);
			for (int i = 0; i < names.Count; i += 2)
			{
				string name = ((string)names[i]).Substring(3);
				Type type = typeof(string);
				string description = "Texto";
				if (name.EndsWith("_D"))
				{
					type = typeof(DateTime);
					description = "Data";
				}
				else if (name.EndsWith("_N"))
				{
					type = typeof(decimal);
					description = "Número";
				}
				else if (name.EndsWith("_I"))
				{
					type = typeof(int);
					description = "Inteiro";
				}
				table.Rows.Add(name, DBNull.Value, type, description);
			}
			return table;
		}

		public DataTable GetSQLParameters(int codColigada, string aplicacao, string codSentenca)
		{
			return GetSQLParameters(Sentenca(codColigada, aplicacao, codSentenca));
		}

		public DataTable ExecSQL(int codColigada, string aplicacao, string codSentenca, string codUsuario, object[] parameters)
		{
			string sentenca = Sentenca(codColigada, aplicacao, codSentenca);
			object[] values = new object[(parameters == null ? 0 : parameters.Length) + 1];
			if (parameters != null)
				parameters.CopyTo(values, 1);
			List<object> bound = new List<object>();
			string sql = SOLRITRAServerFilter.Bind(sentenca, values, bound);
			using (SqliteConnection connection = Open())
				return SOLRITRAServerData.Query(connection, "Resultado", sql, bound.ToArray());
		}

		private static string Sentenca(int codColigada, string aplicacao, string codSentenca)
		{
			using (SqliteConnection connection = Open())
			{
				object sentenca = SOLRITRAServerData.Scalar(connection, "SELECT SENTENCA FROM GCONSSQL" + KeyWhere,
					"@coligada", codColigada, "@aplicacao", aplicacao, "@sentenca", codSentenca);
				if (sentenca == null)
					throw new SOLRITRAException(string.Format("A consulta {0} da coligada {1} não existe.", codSentenca, codColigada));
				return Convert.ToString(sentenca);
			}
		}

		internal static SqliteConnection Open()
		{
			SqliteConnection connection = SOLRITRAServerData.Open(SOLRITRASession.Context.Alias);
			SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS GCONSSQL (CODCOLIGADA INTEGER NOT NULL, APLICACAO TEXT NOT NULL, " +
				"CODSENTENCA TEXT NOT NULL, TITULO TEXT, SENTENCA TEXT, DISPONIVELVISAO INTEGER NOT NULL DEFAULT 1, " +
				"PRIMARY KEY (CODCOLIGADA, APLICACAO, CODSENTENCA))");
			SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS GCONSSQLACTIONS (CODCOLIGADA INTEGER NOT NULL, APLICACAO TEXT NOT NULL, " +
				"CODSENTENCA TEXT NOT NULL, NOMEACTION TEXT NOT NULL, PADRAO INTEGER NOT NULL DEFAULT 0)");
			SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS GCONSSQLACTIONSKEY (CODCOLIGADA INTEGER NOT NULL, APLICACAO TEXT NOT NULL, " +
				"CODSENTENCA TEXT NOT NULL, NOMEACTION TEXT NOT NULL, ORDEM INTEGER NOT NULL, COLUNA TEXT NOT NULL)");
			SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS GCONSSQLCAMPOSCONFIG (ID INTEGER PRIMARY KEY AUTOINCREMENT, " +
				"CODCOLIGADA INTEGER NOT NULL, APLICACAO TEXT NOT NULL, CODSENTENCA TEXT NOT NULL, COLUNA TEXT NOT NULL, OPERADOR TEXT, VALOR TEXT, " +
				"CORFUNDO INTEGER, CORFONTE INTEGER)");
			SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS GCOLIGADA (CODCOLIGADA INTEGER PRIMARY KEY, NOME TEXT)");
			return connection;
		}

	}
}
