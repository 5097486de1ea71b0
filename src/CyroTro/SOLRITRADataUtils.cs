using System.Collections;
using System.Data;

namespace CyroTro
{
	/// <summary>
	/// Cópias de DataSet que levam junto o dicionário de dados (ExtendedProperties).
	/// </summary>
	public static class SOLRITRADataUtils
	{
		/// <summary>
		/// Substitui o conteúdo de target pelo de source: esquema, linhas e metadados do DataSet,
		/// das tabelas e das colunas.
		/// </summary>
		public static void CopyWithMetadata(DataSet source, DataSet target)
		{
			target.Clear();
			target.Merge(source, false, MissingSchemaAction.Add);
			CopyProps(source.ExtendedProperties, target.ExtendedProperties);
			foreach (DataTable table in source.Tables)
			{
				DataTable targetTable = target.Tables[table.TableName];
				if (targetTable == null)
					continue;
				CopyProps(table.ExtendedProperties, targetTable.ExtendedProperties);
				foreach (DataColumn col in table.Columns)
					if (targetTable.Columns.Contains(col.ColumnName))
						CopyProps(col.ExtendedProperties, targetTable.Columns[col.ColumnName].ExtendedProperties);
			}
		}

		/// <summary>
		/// Serialização binária, mais compacta para enviar o DataSet ao servidor.
		/// </summary>
		public static void SetRemotingFormat(DataSet dataSet)
		{
			dataSet.RemotingFormat = SerializationFormat.Binary;
		}

		private static void CopyProps(PropertyCollection source, PropertyCollection target)
		{
			foreach (DictionaryEntry entry in source)
				target[entry.Key] = entry.Value;
		}
	}
}
