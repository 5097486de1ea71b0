// Stand-in for the application server: a table of the alias's database read into and saved from
// a DataTable of the same name. The SQLite table is made from the DataTable's columns on first
// use (columns added later to the DataTable are added to it); values go as parameters.
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace CyroTro.Server
{
	public static class SOLRITRAServerTable
	{
		public static void Ensure(SqliteConnection connection, DataTable table)
		{
			List<string> columns = new List<string>();
			foreach (DataColumn column in table.Columns)
				columns.Add(column.ColumnName + " " + SqlType(column.DataType));
			List<string> keys = new List<string>();
			foreach (DataColumn column in table.PrimaryKey)
				keys.Add(column.ColumnName);
			SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS " + table.TableName + " (" +
				string.Join(", ", columns.ToArray()) + ", PRIMARY KEY (" + string.Join(", ", keys.ToArray()) + "))");
			List<string> existing = new List<string>();
			using (SqliteCommand command = new SqliteCommand("PRAGMA table_info(" + table.TableName + ")", connection))
			using (SqliteDataReader reader = command.ExecuteReader())
				while (reader.Read())
					existing.Add(Convert.ToString(reader["name"]).ToUpperInvariant());
			foreach (DataColumn column in table.Columns)
				if (!existing.Contains(column.ColumnName.ToUpperInvariant()))
					SOLRITRAServerData.Execute(connection, "ALTER TABLE " + table.TableName + " ADD COLUMN " + column.ColumnName + " " + SqlType(column.DataType));
		}

		/// <summary>
		/// Lê as linhas de "SELECT * FROM tabela [WHERE where]"; os parâmetros vêm em pares nome, valor.
		/// </summary>
		public static void Fill(SqliteConnection connection, DataTable table, string where, params object[] parameters)
		{
			Ensure(connection, table);
			Read(connection, table, "SELECT * FROM " + table.TableName + (string.IsNullOrEmpty(where) ? "" : " WHERE " + where), parameters);
		}

		/// <summary>
		/// As linhas da consulta na tabela, cada valor no tipo da sua coluna; a tabela fica sem alterações.
		/// </summary>
		public static void Read(SqliteConnection connection, DataTable table, string sql, params object[] parameters)
		{
			using (SqliteCommand command = SOLRITRAServerData.Command(connection, sql, parameters))
			{
				using (SqliteDataReader reader = command.ExecuteReader())
					while (reader.Read())
					{
						DataRow row = table.NewRow();
						foreach (DataColumn column in table.Columns)
						{
							object value = reader[column.ColumnName];
							row[column] = value == DBNull.Value ? DBNull.Value : Convert.ChangeType(value, column.DataType);
						}
						table.Rows.Add(row);
					}
			}
			table.AcceptChanges();
		}

		/// <summary>
		/// Os valores das colunas pedidas na primeira linha da tabela; null quando ela está vazia
		/// (ReadLookupValues dos servidores de dados).
		/// </summary>
		public static object[] FirstRowValues(DataTable table, string[] resultFields)
		{
			if (table.Rows.Count == 0)
				return null;
			object[] values = new object[resultFields.Length];
			for (int i = 0; i < values.Length; i++)
				values[i] = table.Rows[0][resultFields[i]];
			return values;
		}

		/// <summary>
		/// Grava as linhas incluídas e alteradas (pela chave; uma chave alterada sai antes) e
		/// exclui as excluídas.
		/// </summary>
		public static void Save(SqliteConnection connection, DataTable table)
		{
			Ensure(connection, table);
			foreach (DataRow row in table.Rows)
			{
				if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Modified)
				{
					List<string> where = new List<string>();
					List<object> keys = new List<object>();
					foreach (DataColumn column in table.PrimaryKey)
					{
						where.Add(column.ColumnName + " = @" + column.ColumnName);
						keys.Add("@" + column.ColumnName);
						keys.Add(row[column, DataRowVersion.Original]);
					}
					SOLRITRAServerData.Execute(connection, "DELETE FROM " + table.TableName + " WHERE " +
						string.Join(" AND ", where.ToArray()), keys.ToArray());
				}
				if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
				{
					List<string> names = new List<string>();
					List<object> parameters = new List<object>();
					foreach (DataColumn column in table.Columns)
					{
						names.Add(column.ColumnName);
						parameters.Add("@" + column.ColumnName);
						parameters.Add(row[column]);
					}
					SOLRITRAServerData.Execute(connection, string.Format("INSERT OR REPLACE INTO {0} ({1}) VALUES (@{2})", table.TableName,
						string.Join(", ", names.ToArray()), string.Join(", @", names.ToArray())), parameters.ToArray());
				}
			}
		}

		private static string SqlType(Type type)
		{
			if (type == typeof(int) || type == typeof(short) || type == typeof(long) || type == typeof(bool))
				return "INTEGER";
			// FLOAT (REAL affinity): Mono.Data.Sqlite reads a column declared REAL as Single, and 0.1 came back 0.10000000149.
			if (type == typeof(double) || type == typeof(decimal) || type == typeof(float))
				return "FLOAT";
			return "TEXT";
		}
	}
}
