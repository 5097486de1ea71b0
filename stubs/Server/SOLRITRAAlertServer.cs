// Stand-in for the application server: the alert server. Alerts are kept in GALERTA (with their
// users in GALERTAUSUARIO) of the alias's database, filled through the alert editor or by a test;
// an alert fires for a user when its stored query returns rows on that database.
using System;
using System.Collections;
using System.Data;
using Mono.Data.Sqlite;
using CyroTro.Client;

namespace CyroTro.Server
{
	public class SOLRITRAAlertServer : IRMSAlertServer
	{
		public Hashtable GetUserAlerts(string userName)
		{
			Hashtable alerts = new Hashtable();
			using (SqliteConnection connection = Open())
			{
				DataTable definitions = SOLRITRAServerData.Query(connection, "",
					"SELECT A.CODALERTA, A.DESCRICAO, A.ACAO, A.SENTENCASQL, A.CHAVEPRIMARIA FROM GALERTA A " +
					"WHERE EXISTS (SELECT 1 FROM GALERTAUSUARIO U WHERE U.CODALERTA = A.CODALERTA AND UPPER(U.CODUSUARIO) = UPPER(@user)) " +
					"ORDER BY A.CODALERTA", "@user", userName);
				foreach (DataRow definition in definitions.Rows)
				{
					string sql = definition["SENTENCASQL"] as string;
					if (string.IsNullOrEmpty(sql))
						continue;
					DataTable rows;
					try
					{
						rows = SOLRITRAServerData.Query(connection, "", sql);
					}
					catch (SqliteException e)
					{
						throw new SOLRITRAException(string.Format("A sentença do alerta {0} falhou: {1}", definition["CODALERTA"], e.Message), e);
					}
					if (rows.Rows.Count == 0)
						continue;
					DataSet data = new DataSet("Alerta");
					rows.TableName = "Dados";
					data.Tables.Add(rows);

					AlertInfo alert = new AlertInfo();
					alert.CodAlerta = Convert.ToInt32(definition["CODALERTA"]);
					alert.Description = definition["DESCRICAO"] as string ?? "";
					alert.Action = definition["ACAO"] as string ?? "";
					alert.PrimaryKey = definition["CHAVEPRIMARIA"] as string ?? "";
					alert.Data = data;
					alerts[alert.CodAlerta] = alert;
				}
			}
			return alerts.Count > 0 ? alerts : null;
		}

		public DataSet ReadAlerts()
		{
			DataSet alerts = new DataSet("Alertas");
			using (SqliteConnection connection = Open())
			{
				DataTable table = alerts.Tables.Add("GALERTA");
				table.Columns.Add("CODALERTA", typeof(int));
				foreach (string name in new string[] { "DESCRICAO", "ACAO", "SENTENCASQL", "CHAVEPRIMARIA" })
					table.Columns.Add(name, typeof(string));
				table.PrimaryKey = new DataColumn[] { table.Columns["CODALERTA"] };
				SOLRITRAServerTable.Read(connection, table, "SELECT CODALERTA, DESCRICAO, ACAO, SENTENCASQL, CHAVEPRIMARIA FROM GALERTA ORDER BY CODALERTA");

				DataTable users = alerts.Tables.Add("GALERTAUSUARIO");
				users.Columns.Add("CODALERTA", typeof(int));
				users.Columns.Add("CODUSUARIO", typeof(string));
				SOLRITRAServerTable.Read(connection, users, "SELECT CODALERTA, CODUSUARIO FROM GALERTAUSUARIO ORDER BY CODALERTA, CODUSUARIO");
				alerts.Relations.Add("GALERTA_GALERTAUSUARIO", table.Columns["CODALERTA"], users.Columns["CODALERTA"]);
			}
			alerts.AcceptChanges();
			return alerts;
		}

		/// <summary>
		/// Grava as definições como estão no DataSet: as tabelas do banco passam a ter as linhas dele.
		/// </summary>
		public void SaveAlerts(DataSet alerts)
		{
			using (SqliteConnection connection = Open())
			using (SqliteTransaction transaction = connection.BeginTransaction())
			{
				SOLRITRAServerData.Execute(connection, "DELETE FROM GALERTAUSUARIO");
				SOLRITRAServerData.Execute(connection, "DELETE FROM GALERTA");
				foreach (DataRow row in alerts.Tables["GALERTA"].Rows)
				{
					if (row.RowState == DataRowState.Deleted)
						continue;
					SOLRITRAServerData.Execute(connection,
						"INSERT INTO GALERTA (CODALERTA, DESCRICAO, ACAO, SENTENCASQL, CHAVEPRIMARIA) VALUES (@cod, @descricao, @acao, @sql, @chave)",
						"@cod", row["CODALERTA"], "@descricao", row["DESCRICAO"], "@acao", row["ACAO"], "@sql", row["SENTENCASQL"], "@chave", row["CHAVEPRIMARIA"]);
				}
				foreach (DataRow row in alerts.Tables["GALERTAUSUARIO"].Rows)
				{
					if (row.RowState == DataRowState.Deleted || row["CODUSUARIO"] == DBNull.Value)
						continue;
					SOLRITRAServerData.Execute(connection, "INSERT INTO GALERTAUSUARIO (CODALERTA, CODUSUARIO) VALUES (@cod, @user)",
						"@cod", row["CODALERTA"], "@user", row["CODUSUARIO"]);
				}
				transaction.Commit();
			}
		}

		private static SqliteConnection Open()
		{
			SqliteConnection connection = SOLRITRAServerData.Open(SOLRITRASession.Context.Alias);
			SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS GALERTA (CODALERTA INTEGER PRIMARY KEY, DESCRICAO TEXT, ACAO TEXT, SENTENCASQL TEXT, CHAVEPRIMARIA TEXT)");
			SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS GALERTAUSUARIO (CODALERTA INTEGER NOT NULL, CODUSUARIO TEXT NOT NULL, PRIMARY KEY (CODALERTA, CODUSUARIO))");
			return connection;
		}
	}
}
