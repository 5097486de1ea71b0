// Stand-in for the application server: the data server of the user-field definitions
// (GCAMPOSCOMPL) of the alias's database. The definitions of the session's company and the shared
// ones (company 0) are read; a delete only deactivates the definition (ATIVO = 0).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Mono.Data.Sqlite;
using CyroTro.Client;

namespace CyroTro.Server
{
	public class SOLRITRAUserFieldsDefComplServer : IRMSUserFieldsDefComplServer
	{
		private const string TableName = "GCAMPOSCOMPL";
		private static readonly string[] KeyColumns = { "CODCOLIGADA", "APLICACAO", "TABDADOS", "NOMECOLUNA" };
		private static DataSet _schema;

		public void ClearSchemaCache()
		{
			_schema = null;
		}

		public void GetDataSet(ref DataSet dataSet)
		{
			dataSet = Schema();
		}

		/// <summary>
		/// O esquema; uma definição nova é da coligada da sessão.
		/// </summary>
		public DataSet ReadSchema(SOLRITRAContext context, object ownerData)
		{
			DataSet dataSet = Schema();
			dataSet.Tables[TableName].Columns["CODCOLIGADA"].DefaultValue = context.CodColigada;
			return dataSet;
		}

		public DataSet ReadView(SOLRITRAContext context, object[] filter, object ownerData)
		{
			DataSet dataSet = Schema();
			StringBuilder sql = new StringBuilder("SELECT * FROM " + TableName);
			List<object> parameters = new List<object>();
			string where = SOLRITRAServerFilter.Where(filter, parameters);
			if (where != null)
				sql.Append(" WHERE ").Append(where);
			sql.Append(" ORDER BY TABDADOS, NOMECOLUNA");
			Fill(context, dataSet.Tables[TableName], sql.ToString(), parameters.ToArray());
			return dataSet;
		}

		public DataSet ReadLookupView(SOLRITRAContext context, object[] filter, object ownerData)
		{
			return ReadView(context, filter, ownerData);
		}

		public object[] ReadLookupValues(ReadLookupValuesEventArgs args)
		{
			DataSet dataSet = ReadView(args.Context, args.Filter, args.OwnerData);
			DataTable table = dataSet.Tables[TableName];
			return SOLRITRAServerTable.FirstRowValues(table, args.ResultFields);
		}

		public Hashtable GetLookupOptions(SOLRITRAContext context, object ownerData)
		{
			return new Hashtable();
		}

		/// <summary>
		/// A definição da chave { CODCOLIGADA, APLICACAO, TABDADOS, NOMECOLUNA }; sem chave, uma
		/// definição nova da coligada da sessão (ownerData, quando dado, é a tabela).
		/// </summary>
		public DataSet ReadRecord(SOLRITRAContext context, object[] pk, object ownerData)
		{
			DataSet dataSet = Schema();
			DataTable table = dataSet.Tables[TableName];
			if (pk == null)
			{
				table.Columns["CODCOLIGADA"].DefaultValue = context.CodColigada;
				if (ownerData is string)
					table.Columns["TABDADOS"].DefaultValue = ownerData;
				return dataSet;
			}
			Fill(context, table, "SELECT * FROM " + TableName +
				" WHERE CODCOLIGADA = @p0 AND APLICACAO = @p1 AND TABDADOS = @p2 AND NOMECOLUNA = @p3",
				new object[] { "@p0", pk[0], "@p1", pk[1], "@p2", pk[2], "@p3", pk[3] });
			return dataSet;
		}

		public void SaveRecord(SOLRITRAContext context, ref DataSet dataSet, object ownerData)
		{
			DataTable table = dataSet.Tables[TableName];
			using (SqliteConnection connection = Open(context))
			using (SqliteTransaction transaction = connection.BeginTransaction())
			{
				foreach (DataRow row in table.Rows)
				{
					switch (row.RowState)
					{
						case DataRowState.Added:
							Insert(connection, row);
							break;
						case DataRowState.Modified:
							Update(connection, row);
							break;
						case DataRowState.Deleted:
							SOLRITRAServerData.Execute(connection, "UPDATE " + TableName + " SET ATIVO = 0" + KeyWhere(),
								KeyParameters(row, DataRowVersion.Original));
							break;
					}
				}
				transaction.Commit();
			}
			dataSet.AcceptChanges();
		}

		private static void Insert(SqliteConnection connection, DataRow row)
		{
			List<string> names = new List<string>();
			List<object> parameters = new List<object>();
			foreach (DataColumn column in row.Table.Columns)
			{
				names.Add(column.ColumnName);
				parameters.Add("@" + column.ColumnName);
				parameters.Add(row[column]);
			}
			SOLRITRAServerData.Execute(connection, string.Format("INSERT INTO {0} ({1}) VALUES (@{2})", TableName,
				string.Join(", ", names.ToArray()), string.Join(", @", names.ToArray())), parameters.ToArray());
		}

		private static void Update(SqliteConnection connection, DataRow row)
		{
			List<string> sets = new List<string>();
			List<object> parameters = new List<object>(KeyParameters(row, DataRowVersion.Original));
			foreach (DataColumn column in row.Table.Columns)
			{
				sets.Add(string.Format("{0} = @new{0}", column.ColumnName));
				parameters.Add("@new" + column.ColumnName);
				parameters.Add(row[column]);
			}
			SOLRITRAServerData.Execute(connection, "UPDATE " + TableName + " SET " + string.Join(", ", sets.ToArray()) + KeyWhere(),
				parameters.ToArray());
		}

		private static string KeyWhere()
		{
			return " WHERE CODCOLIGADA = @CODCOLIGADA AND APLICACAO = @APLICACAO AND TABDADOS = @TABDADOS AND NOMECOLUNA = @NOMECOLUNA";
		}

		private static object[] KeyParameters(DataRow row, DataRowVersion version)
		{
			List<object> parameters = new List<object>();
			foreach (string key in KeyColumns)
			{
				parameters.Add("@" + key);
				parameters.Add(row[key, version]);
			}
			return parameters.ToArray();
		}

		private static void Fill(SOLRITRAContext context, DataTable table, string sql, object[] parameters)
		{
			using (SqliteConnection connection = Open(context))
				SOLRITRAServerTable.Read(connection, table, sql, parameters);
		}

		private static SqliteConnection Open(SOLRITRAContext context)
		{
			SqliteConnection connection = SOLRITRAServerData.Open(context.Alias);
			SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS " + TableName + " (" +
				"CODCOLIGADA INTEGER NOT NULL, APLICACAO TEXT NOT NULL, TABDADOS TEXT NOT NULL, NOMECOLUNA TEXT NOT NULL, " +
				"DESCRICAO TEXT, TIPO TEXT NOT NULL DEFAULT 'T', TAMANHO INTEGER NOT NULL DEFAULT 0, ATIVO INTEGER NOT NULL DEFAULT 1, " +
				"PRIMARY KEY (CODCOLIGADA, APLICACAO, TABDADOS, NOMECOLUNA))");
			return connection;
		}

		/// <summary>
		/// A tabela vazia com os metadados das colunas (títulos e obrigatórios).
		/// </summary>
		private static DataSet Schema()
		{
			if (_schema == null)
			{
				DataSet dataSet = new DataSet("SOLRITRAUserFieldsDefCompl");
				DataTable table = dataSet.Tables.Add(TableName);
				DataProps.SetProps(table, TabProps.Caption, "Campos Complementares", TabProps.Label, "NOMECOLUNA", TabProps.codigo, TableName);
				AddColumn(table, "CODCOLIGADA", typeof(int), "Coligada", false, 0);
				AddColumn(table, "APLICACAO", typeof(string), "Aplicação", true, null);
				AddColumn(table, "TABDADOS", typeof(string), "Tabela", true, null);
				AddColumn(table, "NOMECOLUNA", typeof(string), "Nome do Campo", true, null);
				AddColumn(table, "DESCRICAO", typeof(string), "Descrição", false, null);
				AddColumn(table, "TIPO", typeof(string), "Tipo", true, "T");
				DataProps.SetProps(table.Columns["TIPO"], ColProps.ControlType, ControlType.List,
					ColProps.ListItems, "Texto;Inteiro;Decimal;Data;Memo", ColProps.ListValues, "T;I;F;D;M");
				AddColumn(table, "TAMANHO", typeof(int), "Tamanho", false, 0);
				AddColumn(table, "ATIVO", typeof(bool), "Ativo", false, true);
				List<DataColumn> keys = new List<DataColumn>();
				foreach (string key in KeyColumns)
					keys.Add(table.Columns[key]);
				table.PrimaryKey = keys.ToArray();
				_schema = dataSet;
			}
			return _schema.Clone();
		}

		private static void AddColumn(DataTable table, string name, Type type, string caption, bool required, object defaultValue)
		{
			DataColumn column = table.Columns.Add(name, type);
			if (defaultValue != null)
				column.DefaultValue = defaultValue;
			column.AllowDBNull = !required;
			DataProps.SetProps(column, ColProps.Caption, caption);
		}
	}
}
