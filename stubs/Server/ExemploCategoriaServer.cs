// Stand-in for the application server: the categories of the README's example (EXCATEGORIA, a
// code and a description), the target of the product's category lookup.
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using CyroTro.Client;

namespace CyroTro.Server
{
	public class ExemploCategoriaServer : IRMSDataServer
	{
		private const string TableName = "EXCATEGORIA";

		public void GetDataSet(ref DataSet dataSet)
		{
			dataSet = new DataSet("ExemploCategoria");
			dataSet.Tables.Add(Categories());
		}

		public DataSet ReadSchema(SOLRITRAContext context, object ownerData)
		{
			DataSet dataSet = null;
			GetDataSet(ref dataSet);
			return dataSet;
		}

		public DataSet ReadView(SOLRITRAContext context, object[] filter, object ownerData)
		{
			DataSet dataSet = ReadSchema(context, ownerData);
			List<object> parameters = new List<object>();
			string where = SOLRITRAServerFilter.Where(filter, parameters);
			using (SqliteConnection connection = SOLRITRAServerData.Open(context.Alias))
				SOLRITRAServerTable.Fill(connection, dataSet.Tables[0], where, parameters.ToArray());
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

		public DataSet ReadRecord(SOLRITRAContext context, object[] pk, object ownerData)
		{
			if (pk == null)
				return ReadSchema(context, ownerData);
			return ReadView(context, new object[] { "CODCATEGORIA = :CODCATEGORIA", pk[0] }, ownerData);
		}

		public void SaveRecord(SOLRITRAContext context, ref DataSet dataSet, object ownerData)
		{
			using (SqliteConnection connection = SOLRITRAServerData.Open(context.Alias))
				SOLRITRAServerTable.Save(connection, dataSet.Tables[TableName]);
			dataSet.AcceptChanges();
		}

		private static DataTable Categories()
		{
			DataTable table = new DataTable(TableName);
			DataProps.SetProps(table, TabProps.Caption, "Categorias", TabProps.Label, "DESCRICAO");
			DataProps.SetProps(table.Columns.Add("CODCATEGORIA", typeof(string)), ColProps.Caption, "Código");
			DataProps.SetProps(table.Columns.Add("DESCRICAO", typeof(string)), ColProps.Caption, "Descrição");
			table.Columns["CODCATEGORIA"].MaxLength = 10;
			table.Columns["CODCATEGORIA"].DefaultValue = "";
			table.PrimaryKey = new DataColumn[] { table.Columns["CODCATEGORIA"] };
			return table;
		}
	}
}
