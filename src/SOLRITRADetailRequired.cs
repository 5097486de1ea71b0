using System;
using System.Data;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Metadados dos detalhes obrigatórios (extensores e grades) de um registro: o servidor marca
	/// o DataSet e cada tabela de detalhe com a action que a edita e o tipo.
	/// </summary>
	public static class SOLRITRADetailRequired
	{
		public const string DetailRequiredKey = "DETAILREQUIRED";
		public const string ActionNameKey = "DETAILREQUIRED_ACTIONNAME";
		public const string TypeKey = "DETAILREQUIRED_TYPE";

		public enum DetailRequiredType
		{
			None,
			DetailExtender,
			Grid
		}

		/// <summary>
		/// Um detalhe obrigatório de uma action: a action, seu formulário, tabela, servidor e os
		/// campos que ligam mestre e detalhe.
		/// </summary>
		public class Item
		{
			public string ActionName;
			public string FormName;
			public string TableName;
			public string DataServerName;
			public string MasterFields;
			public string DetailFields;
			public bool IsExtenderAction;
			public bool IsDetailAction;
			public object[] ActionFilter;
		}

		public static bool GetDetailRequired(ref DataSet dataSet)
		{
			return dataSet != null && Convert.ToBoolean(dataSet.ExtendedProperties[DetailRequiredKey] ?? false);
		}

		public static string GetActionName(ref DataTable table)
		{
			return table == null ? "" : Convert.ToString(table.ExtendedProperties[ActionNameKey]);
		}

		public static DetailRequiredType GetDetailRequiredType(ref DataTable table)
		{
			if (table == null || table.ExtendedProperties[TypeKey] == null)
				return DetailRequiredType.None;
			return (DetailRequiredType)table.ExtendedProperties[TypeKey];
		}
	}
}
