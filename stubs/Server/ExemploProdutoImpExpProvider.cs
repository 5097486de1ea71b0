// Stand-in for the application server: the provider of the README's example products (EXPRODUTO,
// through ExemploProdutoServer) for the export and import processes. A product is exported as the
// values of its row; imported, they are written back (the product replaced, or added again when it
// no longer exists).
using System;
using System.Collections.Generic;
using System.Data;
using CyroTro.Client;
using CyroTro.ImpExp;

namespace CyroTro.Server
{
	public class ExemploProdutoImpExpProvider : SOLRITRAImpExpProviderServer
	{
		private const string TableName = "EXPRODUTO";

		public override string GetUserControlName()
		{
			return "ExemploProdutoImpExpControl";
		}

		public override SOLRITRAImpExpDataItem Export(SOLRITRAContext context, object[] key)
		{
			DataTable table = new ExemploProdutoServer().ReadRecord(context, key, null).Tables[TableName];
			if (table.Rows.Count == 0)
				throw new SOLRITRAException(string.Format("O produto {0} não existe.", key[0]));
			Dictionary<string, object> values = new Dictionary<string, object>();
			foreach (DataColumn column in table.Columns)
				values[column.ColumnName] = table.Rows[0][column] == DBNull.Value ? null : table.Rows[0][column];
			return new SOLRITRAImpExpDataItem(GetType().Name, values);
		}

		public override string[] Import(SOLRITRAContext context, SOLRITRAImpExpDataItem item)
		{
			Dictionary<string, object> values = (Dictionary<string, object>)item.Data;
			ExemploProdutoServer server = new ExemploProdutoServer();
			DataSet record = server.ReadRecord(context, new object[] { values["CODPRODUTO"] }, null);
			DataTable table = record.Tables[TableName];
			DataRow row = table.Rows.Count > 0 ? table.Rows[0] : table.NewRow();
			foreach (KeyValuePair<string, object> value in values)
				if (table.Columns.Contains(value.Key))
					row[value.Key] = value.Value ?? DBNull.Value;
			if (row.RowState == DataRowState.Detached)
				table.Rows.Add(row);
			server.SaveRecord(context, ref record, null);
			return new[] { string.Format("Produto {0}: {1}", values["CODPRODUTO"], values["NOME"]) };
		}
	}
}
