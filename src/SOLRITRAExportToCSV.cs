using System;
using System.Data;
using System.IO;
using System.Text;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Grava as linhas de uma tabela num arquivo CSV: uma linha de títulos e uma linha por
	/// registro, campos separados por ';', nas colunas e na ordem dadas.
	/// </summary>
	public static class SOLRITRAExportToCSV
	{
		private const string Separator = ";";

		public static void Execute(DataTable table, string[] columnNames, string fileName)
		{
			StringBuilder text = new StringBuilder();
			string[] fields = new string[columnNames.Length];
			for (int i = 0; i < columnNames.Length; i++)
			{
				DataColumn column = table.Columns[columnNames[i]];
				fields[i] = Quote(DataProps.GetControlCaption(column) ?? columnNames[i]);
			}
			text.AppendLine(string.Join(Separator, fields));

			foreach (DataRow row in table.Rows)
			{
				if (row.RowState == DataRowState.Deleted)
					continue;
				for (int i = 0; i < columnNames.Length; i++)
					fields[i] = Quote(Convert.ToString(row[columnNames[i]]));
				text.AppendLine(string.Join(Separator, fields));
			}
			File.WriteAllText(fileName, text.ToString(), Encoding.UTF8);
		}

		/// <summary>
		/// Um valor com separador, aspas ou quebra de linha vai entre aspas, com as aspas dobradas.
		/// </summary>
		private static string Quote(string value)
		{
			if (value.IndexOfAny(new char[] { ';', '"', '\r', '\n' }) < 0)
				return value;
			return "\"" + value.Replace("\"", "\"\"") + "\"";
		}
	}
}
