using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace CyroTro.ImpExp
{
	/// <summary>
	/// Os objetos de uma exportação, gravados e lidos de um arquivo de exportação (*.Valrelin*).
	/// </summary>
	[Serializable]
	public class SOLRITRAImpExpData
	{
		/// <summary>
		/// O começo de todo arquivo de exportação.
		/// </summary>
		private const string FileHeader = "SOLRITRAImpExpData 1";

		private List<SOLRITRAImpExpDataItem> _items = new List<SOLRITRAImpExpDataItem>();

		public List<SOLRITRAImpExpDataItem> ImpExpItems
		{
			get { return _items; }
		}

		/// <summary>
		/// Acrescenta os objetos do arquivo.
		/// </summary>
		public void Import(string fileName)
		{
			Import(fileName, null);
		}

		/// <summary>
		/// Acrescenta os objetos do arquivo; com providerName, só um arquivo desse provider serve.
		/// </summary>
		public void Import(string fileName, string providerName)
		{
			List<SOLRITRAImpExpDataItem> items;
			using (FileStream stream = File.OpenRead(fileName))
			{
				try
				{
					BinaryReader reader = new BinaryReader(stream);
					if (reader.ReadString() != FileHeader)
						throw new SerializationException();
					items = (List<SOLRITRAImpExpDataItem>)new BinaryFormatter().Deserialize(stream);
				}
				catch (Exception e)
				{
					if (e is IOException || e is SerializationException || e is InvalidCastException || e is FormatException)
						throw new SOLRITRAException(string.Format("O arquivo {0} não é um arquivo de exportação de objetos.", fileName), e);
					throw;
				}
			}
			if (!string.IsNullOrEmpty(providerName))
				foreach (SOLRITRAImpExpDataItem item in items)
					if (!string.Equals(item.Provider, providerName, StringComparison.OrdinalIgnoreCase))
						throw new SOLRITRAException(string.Format("O arquivo {0} tem objetos de {1}, não de {2}.", fileName, item.Provider, providerName));
			_items.AddRange(items);
		}

		public void Export(string fileName)
		{
			using (FileStream stream = File.Create(fileName))
			{
				BinaryWriter writer = new BinaryWriter(stream);
				writer.Write(FileHeader);
				writer.Flush();
				new BinaryFormatter().Serialize(stream, _items);
			}
		}
	}
}
