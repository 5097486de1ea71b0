// Stand-in for the application server: the dashboard of parts of each user on the alias's database
// (tabs GPARTSUSR, parts GPARTSUSRPART, part parameters GPARTSUSRPARTPARAM). The dashboard is read
// and saved as one record per user: the session's company and user.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using CyroTro.Client;
using CyroTro.SOLRITRAParts;

namespace CyroTro.Server
{
	public class SOLRITRAPartsServer : IRMSDataServer, IRMSPartsServer
	{
		private static readonly string[] Tables = { "GPartsUsr", "GPartsUsrPart", "GPartsUsrPartParam" };

		/// <summary>
		/// Não há dados de um formato antigo neste servidor: nada a copiar.
		/// </summary>
		public void CopyOldData(int codColigada, string codUsuario)
		{
		}

		public void GetDataSet(ref DataSet dataSet)
		{
			dataSet = new SOLRITRAPartsDetail();
		}

		public DataSet ReadSchema(SOLRITRAContext context, object ownerData)
		{
			return new SOLRITRAPartsDetail();
		}

		/// <summary>
		/// O painel do usuário da sessão (a chave não é usada).
		/// </summary>
		public DataSet ReadRecord(SOLRITRAContext context, object[] pk, object ownerData)
		{
			SOLRITRAPartsDetail data = new SOLRITRAPartsDetail();
			using (SqliteConnection connection = Open(context))
			{
				foreach (string table in Tables)
					Fill(connection, data.Tables[table], context);
			}
			data.AcceptChanges();
			return data;
		}

		public DataSet ReadView(SOLRITRAContext context, object[] filter, object ownerData)
		{
			return ReadRecord(context, null, ownerData);
		}

		public DataSet ReadLookupView(SOLRITRAContext context, object[] filter, object ownerData)
		{
			return ReadRecord(context, null, ownerData);
		}

		public object[] ReadLookupValues(ReadLookupValuesEventArgs args)
		{
			return null;
		}

		public Hashtable GetLookupOptions(SOLRITRAContext context, object ownerData)
		{
			return new Hashtable();
		}

		/// <summary>
		/// Grava as linhas alteradas do painel do usuário da sessão: primeiro as exclusões (filhas
		/// antes das mães, uma guia removida pode dar o código a uma nova), depois inclusões e
		/// alterações (mães antes das filhas).
		/// </summary>
		public void SaveRecord(SOLRITRAContext context, ref DataSet dataSet, object ownerData)
		{
			using (SqliteConnection connection = Open(context))
			using (SqliteTransaction transaction = connection.BeginTransaction())
			{
				for (int i = Tables.Length - 1; i >= 0; i--)
					foreach (DataRow row in dataSet.Tables[Tables[i]].Rows)
						if (row.RowState == DataRowState.Deleted)
							SOLRITRAServerData.Execute(connection, "DELETE FROM " + Tables[i].ToUpper() + KeyWhere(Tables[i], "@k"),
								KeyParameters(Tables[i], row, DataRowVersion.Original, context, "@k"));
				foreach (string table in Tables)
					foreach (DataRow row in dataSet.Tables[table].Rows)
					{
						if (row.RowState == DataRowState.Added)
							Insert(connection, table, row, context);
						else if (row.RowState == DataRowState.Modified)
						{
							SOLRITRAServerData.Execute(connection, "DELETE FROM " + table.ToUpper() + KeyWhere(table, "@k"),
								KeyParameters(table, row, DataRowVersion.Original, context, "@k"));
							Insert(connection, table, row, context);
						}
					}
				transaction.Commit();
			}
			dataSet.AcceptChanges();
		}

		private static string[] KeyColumns(string table)
		{
			switch (table)
			{
				case "GPartsUsr":
					return new string[] { "CODGUIA" };
				case "GPartsUsrPart":
					return new string[] { "CODPART" };
				default:
					return new string[] { "CODPART", "PKEY" };
			}
		}

		/// <summary>
		/// A chave de uma linha: a coligada e o usuário da sessão (nunca os da linha, que pode vir de
		/// outro usuário num cenário importado) e as colunas próprias da tabela.
		/// </summary>
		private static string KeyWhere(string table, string prefix)
		{
			string where = " WHERE CODCOLIGADA = " + prefix + "CODCOLIGADA AND CODUSUARIO = " + prefix + "CODUSUARIO";
			foreach (string column in KeyColumns(table))
				where += " AND " + column + " = " + prefix + column;
			return where;
		}

		private static object[] KeyParameters(string table, DataRow row, DataRowVersion version, SOLRITRAContext context, string prefix)
		{
			List<object> parameters = new List<object>();
			parameters.Add(prefix + "CODCOLIGADA");
			parameters.Add(context.CodColigada);
			parameters.Add(prefix + "CODUSUARIO");
			parameters.Add(context.CodUsuario);
			foreach (string column in KeyColumns(table))
			{
				parameters.Add(prefix + column);
				parameters.Add(row[column, version]);
			}
			return parameters.ToArray();
		}

		private static void Insert(SqliteConnection connection, string table, DataRow row, SOLRITRAContext context)
		{
			List<string> names = new List<string>();
			List<object> parameters = new List<object>();
			foreach (DataColumn column in row.Table.Columns)
			{
				names.Add(column.ColumnName);
				parameters.Add("@" + column.ColumnName);
				if (column.ColumnName == "CODCOLIGADA")
					parameters.Add(context.CodColigada);
				else if (column.ColumnName == "CODUSUARIO")
					parameters.Add(context.CodUsuario);
				else if (column.DataType == typeof(char) && row[column] != DBNull.Value)
					parameters.Add(row[column].ToString());
				else
					parameters.Add(row[column]);
			}
			SOLRITRAServerData.Execute(connection, string.Format("INSERT INTO {0} ({1}) VALUES (@{2})", table.ToUpper(),
				string.Join(", ", names.ToArray()), string.Join(", @", names.ToArray())), parameters.ToArray());
		}

		private static void Fill(SqliteConnection connection, DataTable table, SOLRITRAContext context)
		{
			// The parts come in layout order (column, then row): the layout places each part in the
			// row it was saved in, counting the rows the parts before it left.
			string order = table.TableName == "GPartsUsrPart" ? "Y, X, CODPART" : string.Join(", ", KeyColumns(table.TableName));
			using (SqliteCommand command = new SqliteCommand("SELECT * FROM " + table.TableName.ToUpper() +
				" WHERE CODCOLIGADA = @coligada AND CODUSUARIO = @usuario ORDER BY " + order, connection))
			{
				command.Parameters.AddWithValue("@coligada", context.CodColigada);
				command.Parameters.AddWithValue("@usuario", context.CodUsuario);
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						DataRow row = table.NewRow();
						foreach (DataColumn column in table.Columns)
						{
							object value = reader[column.ColumnName];
							row[column] = value == DBNull.Value || value.GetType() == column.DataType ? value : Convert.ChangeType(value, column.DataType);
						}
						table.Rows.Add(row);
					}
				}
			}
		}

		private static SqliteConnection Open(SOLRITRAContext context)
		{
			SqliteConnection connection = SOLRITRAServerData.Open(context.Alias);
			SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS GPARTSUSR (" +
				"CODCOLIGADA INTEGER NOT NULL, CODUSUARIO TEXT NOT NULL, CODGUIA INTEGER NOT NULL, NOME TEXT, PINDEX INTEGER NOT NULL DEFAULT 0, " +
				"PRIMARY KEY (CODCOLIGADA, CODUSUARIO, CODGUIA))");
			SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS GPARTSUSRPART (" +
				"CODCOLIGADA INTEGER NOT NULL, CODUSUARIO TEXT NOT NULL, CODGUIA INTEGER NOT NULL, CODPART INTEGER NOT NULL, TIPOPART TEXT, " +
				"X INTEGER NOT NULL DEFAULT 0, Y INTEGER NOT NULL DEFAULT 0, HEIGHT INTEGER NOT NULL DEFAULT 0, WINDOWSTATE TEXT NOT NULL DEFAULT 'R', " +
				"PRIMARY KEY (CODCOLIGADA, CODUSUARIO, CODPART))");
			SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS GPARTSUSRPARTPARAM (" +
				"CODCOLIGADA INTEGER NOT NULL, CODUSUARIO TEXT NOT NULL, CODPART INTEGER NOT NULL, PKEY TEXT NOT NULL, PVALUE BLOB, " +
				"PRIMARY KEY (CODCOLIGADA, CODUSUARIO, CODPART, PKEY))");
			return connection;
		}
	}
}
