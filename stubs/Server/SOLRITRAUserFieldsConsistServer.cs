// Stand-in for the application server: the dynamic tables of the user fields. The list is the
// headers (GDINAM: NOMETABELA, CODCOLIGADA, APLICACAO, CODIGO, DESCRICAO, FINALIDADE); a record is
// the items of one table (GCONSIST, or the table named by ownerData) with its header.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Mono.Data.Sqlite;
using CyroTro.Client;

namespace CyroTro.Server
{
	public class SOLRITRAUserFieldsConsistServer : IRMSDataServer
	{
		private const string HeaderTable = "GDINAM";
		private const string ItemsTable = "GCONSIST";

		public void GetDataSet(ref DataSet dataSet)
		{
			dataSet = new DataSet();
			dataSet.Tables.Add(Header());
		}

		public DataSet ReadSchema(SOLRITRAContext context, object ownerData)
		{
			DataSet dataSet = new DataSet();
			dataSet.Tables.Add(Header());
			return dataSet;
		}

		/// <summary>
		/// Os cabeçalhos; com ownerData, os itens da tabela nomeada (a lista do lookup).
		/// </summary>
		public DataSet ReadView(SOLRITRAContext context, object[] filter, object ownerData)
		{
			DataSet dataSet = new DataSet();
			DataTable table = ownerData is string ? Items((string)ownerData) : Header();
			dataSet.Tables.Add(table);
			List<object> parameters = new List<object>();
			string where = SOLRITRAServerFilter.Where(filter, parameters);
			using (SqliteConnection connection = SOLRITRAServerData.Open(context.Alias))
				SOLRITRAServerTable.Fill(connection, table, where, parameters.ToArray());
			return dataSet;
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
		/// Chave { CODCOLIGADA, APLICACAO, CODIGO }: os itens (tabela 0) e o cabeçalho (GDINAM).
		/// </summary>
		public DataSet ReadRecord(SOLRITRAContext context, object[] pk, object ownerData)
		{
			DataSet dataSet = new DataSet();
			DataTable items = Items(ownerData as string ?? ItemsTable);
			DataTable header = Header();
			dataSet.Tables.Add(items);
			dataSet.Tables.Add(header);
			using (SqliteConnection connection = SOLRITRAServerData.Open(context.Alias))
			{
				SOLRITRAServerTable.Fill(connection, header, "CODCOLIGADA = @c AND APLICACAO = @a AND CODIGO = @t",
					"@c", pk[0], "@a", pk[1], "@t", pk[2]);
				SOLRITRAServerTable.Fill(connection, items, "CODCOLIGADA = @c AND APLICACAO = @a AND CODTABELA = @t",
					"@c", pk[0], "@a", pk[1], "@t", pk[2]);
			}
			return dataSet;
		}

		/// <summary>
		/// Grava o cabeçalho e os itens; excluído o cabeçalho, os itens da tabela vão com ele.
		/// </summary>
		public void SaveRecord(SOLRITRAContext context, ref DataSet dataSet, object ownerData)
		{
			DataTable header = dataSet.Tables[HeaderTable];
			using (SqliteConnection connection = SOLRITRAServerData.Open(context.Alias))
			using (SqliteTransaction transaction = connection.BeginTransaction())
			{
				foreach (DataRow row in header.Rows)
					if (row.RowState == DataRowState.Deleted)
					{
						SOLRITRAServerTable.Ensure(connection, dataSet.Tables[0]);
						SOLRITRAServerData.Execute(connection, "DELETE FROM " + dataSet.Tables[0].TableName +
							" WHERE CODCOLIGADA = @c AND APLICACAO = @a AND CODTABELA = @t",
							"@c", row["CODCOLIGADA", DataRowVersion.Original], "@a", row["APLICACAO", DataRowVersion.Original],
							"@t", row["CODIGO", DataRowVersion.Original]);
					}
				SOLRITRAServerTable.Save(connection, header);
				if (dataSet.Tables[0] != header)
					SOLRITRAServerTable.Save(connection, dataSet.Tables[0]);
				transaction.Commit();
			}
			dataSet.AcceptChanges();
		}

		private static DataTable Header()
		{
			DataTable table = new DataTable(HeaderTable);
			DataProps.SetProps(table, TabProps.Caption, "Tabelas Dinâmicas");
			AddColumn(table, "CODCOLIGADA", typeof(int), "Coligada");
			AddColumn(table, "APLICACAO", typeof(string), "Aplicação");
			AddColumn(table, "CODIGO", typeof(string), "Código");
			AddColumn(table, "DESCRICAO", typeof(string), "Descrição");
			AddColumn(table, "NOMETABELA", typeof(string), "Tabela");
			AddColumn(table, "FINALIDADE", typeof(int), "Finalidade");
			table.PrimaryKey = new DataColumn[] { table.Columns["CODCOLIGADA"], table.Columns["APLICACAO"], table.Columns["CODIGO"] };
			return table;
		}

		private static DataTable Items(string name)
		{
			DataTable table = new DataTable(name);
			DataProps.SetProps(table, TabProps.Caption, "Itens");
			AddColumn(table, "CODCOLIGADA", typeof(int), "Coligada");
			AddColumn(table, "APLICACAO", typeof(string), "Aplicação");
			AddColumn(table, "CODTABELA", typeof(string), "Tabela");
			AddColumn(table, "CODCLIENTE", typeof(string), "Código");
			AddColumn(table, "CODINTERNO", typeof(string), "Código Interno");
			AddColumn(table, "DESCRICAO", typeof(string), "Descrição");
			AddColumn(table, "PODEALTERAR", typeof(int), "Pode Alterar");
			table.PrimaryKey = new DataColumn[] { table.Columns["CODCOLIGADA"], table.Columns["APLICACAO"], table.Columns["CODTABELA"], table.Columns["CODCLIENTE"] };
			return table;
		}

		private static void AddColumn(DataTable table, string name, Type type, string caption)
		{
			DataColumn column = table.Columns.Add(name, type);
			DataProps.SetProps(column, ColProps.Caption, caption);
		}
	}
}
