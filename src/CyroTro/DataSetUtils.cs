using System.Data;

namespace CyroTro
{
	/// <summary>
	/// Auxiliares de linhas de DataSet.
	/// </summary>
	public static class DataSetUtils
	{
		/// <summary>
		/// Os valores das colunas de uma lista separada por ';'.
		/// </summary>
		public static object[] GetColumnValues(DataRow row, string columnNames)
		{
			string[] names = columnNames.Split(';');
			object[] values = new object[names.Length];
			for (int i = 0; i < names.Length; i++)
				values[i] = row[names[i].Trim()];
			return values;
		}

		/// <summary>
		/// Copia para target os valores das colunas de mesmo nome de source.
		/// </summary>
		public static void MoveByName(DataRow source, DataRow target)
		{
			foreach (DataColumn column in source.Table.Columns)
			{
				DataColumn targetColumn = target.Table.Columns[column.ColumnName];
				if (targetColumn != null && !targetColumn.ReadOnly)
					target[targetColumn] = source[column];
			}
		}
	}
}
