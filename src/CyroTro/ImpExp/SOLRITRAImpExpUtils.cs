/*
 * Writes an item's import destinations into its parameter dictionary. Each of three keys holds
 * either a marker string for the current or all codes, or an object array of codes read from one
 * DataTable column. Setting a key again replaces its earlier value, because the indexer assignment
 * overwrites rather than adds.
 */
using System.Collections.Generic;
using System.Data;

namespace CyroTro.ImpExp
{
	/// <summary>
	/// Os destinos de um item nos parâmetros de importação: "COLIGADA", "SISTEMA" e "USUARIO"
	/// valem "ATUAL", "TODOS" ou a lista (object[]) dos códigos escolhidos.
	/// </summary>
	public static class SOLRITRAImpExpUtils
	{
		public const string Coligada = "COLIGADA";
		public const string Sistema = "SISTEMA";
		public const string Usuario = "USUARIO";
		public const string Atual = "ATUAL";
		public const string Todos = "TODOS";

		public static void SetColigadaAtual(Dictionary<string, object> importParams) { importParams[Coligada] = Atual; }
		public static void SetColigadaTodas(Dictionary<string, object> importParams) { importParams[Coligada] = Todos; }
		public static void SetColigadaLista(Dictionary<string, object> importParams, DataTable coligadas) { importParams[Coligada] = Codes(coligadas, "CODCOLIGADA"); }
		public static void SetSistemaAtual(Dictionary<string, object> importParams) { importParams[Sistema] = Atual; }
		public static void SetSistemaTodos(Dictionary<string, object> importParams) { importParams[Sistema] = Todos; }
		public static void SetSistemaLista(Dictionary<string, object> importParams, DataTable sistemas) { importParams[Sistema] = Codes(sistemas, "CODSISTEMA"); }
		public static void SetUsuarioAtual(Dictionary<string, object> importParams) { importParams[Usuario] = Atual; }
		public static void SetUsuarioTodos(Dictionary<string, object> importParams) { importParams[Usuario] = Todos; }
		public static void SetUsuarioLista(Dictionary<string, object> importParams, DataTable usuarios) { importParams[Usuario] = Codes(usuarios, "CODUSUARIO"); }

		/// <summary>
		/// Collects the column's values in row order, skipping deleted rows and DBNull cells. An
		/// empty table gives an empty array, not null. RowState is tested first because reading a
		/// deleted row's values throws.
		/// </summary>
		private static object[] Codes(DataTable table, string column)
		{
			List<object> codes = new List<object>();
			foreach (DataRow row in table.Rows)
				if (row.RowState != DataRowState.Deleted && row[column] != System.DBNull.Value)
					codes.Add(row[column]);
			return codes.ToArray();
		}
	}
}
