// Stand-in for the application server: the data server of the stored SQL queries (GCONSSQL) of the
// alias's database, with the company's name (NOMEFANTASIA) for the query browser's tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Mono.Data.Sqlite;
using CyroTro.Client;

namespace CyroTro.Server
{
	public class GlbConsSqlData : IRMSDataServer
	{
		private const string Select = "SELECT GCONSSQL.*, GCOLIGADA.NOME AS NOMEFANTASIA FROM GCONSSQL " +
			"LEFT JOIN GCOLIGADA ON GCOLIGADA.CODCOLIGADA = GCONSSQL.CODCOLIGADA";
		private static readonly string[] Columns = { "CODCOLIGADA", "APLICACAO", "CODSENTENCA", "TITULO", "SENTENCA", "DISPONIVELVISAO" };

		public void GetDataSet(ref DataSet dataSet)
		{
			dataSet = ReadSchema(SOLRITRASession.Context, null);
		}

		public DataSet ReadSchema(SOLRITRAContext context, object ownerData)
		{
			return Read(Select + " WHERE 0 = 1", new object[0]);
		}

		public DataSet ReadView(SOLRITRAContext context, object[] filter, object ownerData)
		{
			StringBuilder sql = new StringBuilder(Select);
			List<object> parameters = new List<object>();
			string where = SOLRITRAServerFilter.Where(filter, parameters);
			if (where != null)
				sql.Append(" WHERE ").Append(where);
			sql.Append(" ORDER BY GCONSSQL.CODCOLIGADA, GCONSSQL.CODSENTENCA");
			return Read(sql.ToString(), parameters.ToArray());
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

		public DataSet ReadRecord(SOLRITRAContext context, object[] pk, object ownerData)
		{
			if (pk == null)
			{
				DataSet schema = ReadSchema(context, ownerData);
				schema.Tables[0].Columns["CODCOLIGADA"].DefaultValue = context.CodColigada;
				schema.Tables[0].Columns["APLICACAO"].DefaultValue = context.CodSistema;
				return schema;
			}
			return Read(Select + " WHERE GCONSSQL.CODCOLIGADA = @p0 AND GCONSSQL.APLICACAO = @p1 AND GCONSSQL.CODSENTENCA = @p2",
				new object[] { "@p0", pk[0], "@p1", pk[1], "@p2", pk[2] });
		}

		public void SaveRecord(SOLRITRAContext context, ref DataSet dataSet, object ownerData)
		{
			const string keyWhere = " WHERE CODCOLIGADA = @oCODCOLIGADA AND APLICACAO = @oAPLICACAO AND CODSENTENCA = @oCODSENTENCA";
			using (SqliteConnection connection = SOLRITRAConsSQLExecServer.Open())
			using (SqliteTransaction transaction = connection.BeginTransaction())
			{
				foreach (DataRow row in dataSet.Tables[0].Rows)
				{
					List<object> parameters = new List<object>();
					if (row.RowState == DataRowState.Modified || row.RowState == DataRowState.Deleted)
						foreach (string key in new[] { "CODCOLIGADA", "APLICACAO", "CODSENTENCA" })
						{
							parameters.Add("@o" + key);
							parameters.Add(row[key, DataRowVersion.Original]);
						}
					if (row.RowState == DataRowState.Deleted)
					{
						SOLRITRAServerData.Execute(connection, "DELETE FROM GCONSSQL" + keyWhere, parameters.ToArray());
						continue;
					}
					if (row.RowState != DataRowState.Added && row.RowState != DataRowState.Modified)
						continue;
					foreach (string column in Columns)
					{
						parameters.Add("@" + column);
						parameters.Add(row[column]);
					}
					if (row.RowState == DataRowState.Added)
						SOLRITRAServerData.Execute(connection, string.Format("INSERT INTO GCONSSQL ({0}) VALUES (@{1})",
							string.Join(", ", Columns), string.Join(", @", Columns)), parameters.ToArray());
					else
						SOLRITRAServerData.Execute(connection, "UPDATE GCONSSQL SET " + string.Join(", ", Array.ConvertAll(Columns, c => c + " = @" + c)) +
							keyWhere, parameters.ToArray());
				}
				transaction.Commit();
			}
			dataSet.AcceptChanges();
		}

		private static DataSet Read(string sql, object[] parameters)
		{
			DataSet dataSet = new DataSet("GlbConsSql");
			using (SqliteConnection connection = SOLRITRAConsSQLExecServer.Open())
				dataSet.Tables.Add(SOLRITRAServerData.Query(connection, "GConsSql", sql, parameters));
			DataTable table = dataSet.Tables[0];
			table.PrimaryKey = new[] { table.Columns["CODCOLIGADA"], table.Columns["APLICACAO"], table.Columns["CODSENTENCA"] };
			DataProps.SetProps(table, TabProps.Caption, "Consultas SQL", TabProps.Label, "TITULO", TabProps.codigo, "GCONSSQL");
			return dataSet;
		}
	}
}
