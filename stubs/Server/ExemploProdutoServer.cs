// Stand-in for the application server: the data server of the README's example (example/), one
// small table of products (EXPRODUTO, whose CATEGORIA is a code of EXCATEGORIA) and the values of its user fields (EXPRODUTOCOMPL, one row a
// product, one column a field defined for that table in GCAMPOSCOMPL, application "X").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using CyroTro.Client;

namespace CyroTro.Server
{
	public class ExemploProdutoServer : IRMSDataServer
	{
		private const string TableName = "EXPRODUTO";
		private const string UserFieldsTable = "EXPRODUTOCOMPL";
		private const string CodAplicacao = "X";

		public void GetDataSet(ref DataSet dataSet)
		{
			dataSet = new DataSet("ExemploProduto");
			dataSet.Tables.Add(Products());
		}

		public DataSet ReadSchema(SOLRITRAContext context, object ownerData)
		{
			return Schema(context);
		}

		public DataSet ReadView(SOLRITRAContext context, object[] filter, object ownerData)
		{
			DataSet dataSet = new DataSet("ExemploProduto");
			DataTable table = Products();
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
		/// O produto de chave { CODPRODUTO } com a linha dos seus campos complementares (uma linha
		/// nova quando ainda não há); sem chave, o esquema.
		/// </summary>
		public DataSet ReadRecord(SOLRITRAContext context, object[] pk, object ownerData)
		{
			DataSet dataSet = Schema(context);
			if (pk == null)
				return dataSet;
			DataTable userFields = dataSet.Tables[UserFieldsTable];
			using (SqliteConnection connection = SOLRITRAServerData.Open(context.Alias))
			{
				SOLRITRAServerTable.Fill(connection, dataSet.Tables[TableName], "CODPRODUTO = @p", "@p", pk[0]);
				SOLRITRAServerTable.Fill(connection, userFields, "CODPRODUTO = @p", "@p", pk[0]);
			}
			if (dataSet.Tables[TableName].Rows.Count > 0 && userFields.Rows.Count == 0)
			{
				DataRow row = userFields.NewRow();
				row["CODPRODUTO"] = pk[0];
				userFields.Rows.Add(row);
				userFields.AcceptChanges();
			}
			return dataSet;
		}

		public void SaveRecord(SOLRITRAContext context, ref DataSet dataSet, object ownerData)
		{
			using (SqliteConnection connection = SOLRITRAServerData.Open(context.Alias))
			using (SqliteTransaction transaction = connection.BeginTransaction())
			{
				DataTable userFields = dataSet.Tables[UserFieldsTable];
				if (userFields != null)
				{
					// Um produto excluído leva os seus campos complementares.
					foreach (DataRow row in dataSet.Tables[TableName].Rows)
						if (row.RowState == DataRowState.Deleted)
						{
							SOLRITRAServerTable.Ensure(connection, userFields);
							SOLRITRAServerData.Execute(connection, "DELETE FROM " + UserFieldsTable + " WHERE CODPRODUTO = @p",
								"@p", row["CODPRODUTO", DataRowVersion.Original]);
						}
				}
				SOLRITRAServerTable.Save(connection, dataSet.Tables[TableName]);
				if (userFields != null)
					SOLRITRAServerTable.Save(connection, userFields);
				transaction.Commit();
			}
			dataSet.AcceptChanges();
		}

		private static DataTable Products()
		{
			DataTable table = new DataTable(TableName);
			DataProps.SetProps(table, TabProps.Caption, "Produtos", TabProps.Label, "NOME");
			AddColumn(table, "CODPRODUTO", typeof(string), "Código", 10);
			AddColumn(table, "NOME", typeof(string), "Nome", 60);
			AddColumn(table, "CATEGORIA", typeof(string), "Categoria", 30);
			AddColumn(table, "PRECO", typeof(double), "Preço", 0);
			AddColumn(table, "DATACADASTRO", typeof(DateTime), "Cadastro", 0);
			AddColumn(table, "CEP", typeof(string), "CEP do fornecedor", 9);
			AddColumn(table, "UF", typeof(string), "UF", 2);
			AddColumn(table, "CIDADE", typeof(string), "Cidade", 60);
			AddColumn(table, "BAIRRO", typeof(string), "Bairro", 60);
			AddColumn(table, "LOGRADOURO", typeof(string), "Logradouro", 100);
			// Um produto novo (também o do grid editável) começa com código e nome vazios; o nome é
			// obrigatório: a coluna não aceita nulo, e o formulário recusa gravá-lo vazio.
			table.Columns["CODPRODUTO"].DefaultValue = "";
			table.Columns["NOME"].DefaultValue = "";
			table.Columns["NOME"].AllowDBNull = false;
			// A categoria é um lookup das categorias do exemplo (ExemploCategoriaServer).
			DataProps.SetProps(table.Columns["CATEGORIA"], ColProps.Lookup, "CATEGORIA");
			// Um produto copiado leva a categoria e o preço ao produto novo em que é colado.
			foreach (string column in new[] { "CATEGORIA", "PRECO" })
				DataProps.SetProps(table.Columns[column], ColProps.DefaultOnInsert, true, ColProps.Required, true);
			table.PrimaryKey = new DataColumn[] { table.Columns["CODPRODUTO"] };
			return table;
		}

		/// <summary>
		/// Os produtos e, numa tabela filha em modo de campos complementares, uma coluna por campo
		/// definido (ativo ou não, para que os valores se mantenham).
		/// </summary>
		private static DataSet Schema(SOLRITRAContext context)
		{
			DataSet dataSet = new DataSet("ExemploProduto");
			DataTable table = Products();
			dataSet.Tables.Add(table);
			DataTable userFields = new DataTable(UserFieldsTable);
			DataProps.SetProps(userFields, TabProps.Caption, "Campos Complementares", TabProps.DetailMode, DetailMode.UserField,
				TabProps.CodAplicacao, CodAplicacao);
			AddColumn(userFields, "CODPRODUTO", typeof(string), "Código", 10);
			DataTable definitions = new SOLRITRAUserFieldsDefComplServer().ReadView(context, new object[] {
				"(CODCOLIGADA = :CODCOLIGADA OR CODCOLIGADA = 0) AND APLICACAO = :APLICACAO AND TABDADOS = :TABDADOS",
				context.CodColigada, CodAplicacao, UserFieldsTable }, null).Tables[0];
			foreach (DataRow definition in definitions.Rows)
			{
				string name = Convert.ToString(definition["NOMECOLUNA"]);
				if (!userFields.Columns.Contains(name))
					AddColumn(userFields, name, FieldType(definition["TIPO"]), Convert.ToString(definition["DESCRICAO"]), 0);
			}
			userFields.PrimaryKey = new DataColumn[] { userFields.Columns["CODPRODUTO"] };
			dataSet.Tables.Add(userFields);
			dataSet.Relations.Add(UserFieldsTable, table.Columns["CODPRODUTO"], userFields.Columns["CODPRODUTO"], false);
			return dataSet;
		}

		/// <summary>
		/// O tipo da coluna pelo tipo do campo (T, I, F, D, M, H ou a posição da letra).
		/// </summary>
		private static Type FieldType(object tipo)
		{
			string text = Convert.ToString(tipo);
			int index = "TIFDMH".IndexOf(text);
			int number;
			if (index < 0 && int.TryParse(text, out number))
				index = number;
			switch (index)
			{
				case 1: return typeof(int);
				case 2: return typeof(double);
				case 3: case 5: return typeof(DateTime);
				default: return typeof(string);
			}
		}

		private static void AddColumn(DataTable table, string name, Type type, string caption, int size)
		{
			DataColumn column = table.Columns.Add(name, type);
			if (size > 0)
				column.MaxLength = size;
			DataProps.SetProps(column, ColProps.Caption, caption);
		}
	}
}
