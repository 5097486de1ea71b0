using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace CyroTro
{
	/// <summary>
	/// Arquivos do usuário guardados na pasta de dados de aplicativo.
	/// </summary>
	public static class StorageAppData
	{
		public static string Folder
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CyroTro"); }
		}

		/// <summary>
		/// Lê o arquivo; um arquivo ausente ou ilegível devolve uma tabela vazia.
		/// </summary>
		public static Hashtable Read(string fileName)
		{
			string path = Path.Combine(Folder, fileName);
			if (File.Exists(path))
			{
				try
				{
					using (FileStream stream = File.OpenRead(path))
						return (Hashtable)new BinaryFormatter().Deserialize(stream);
				}
				catch (Exception)
				{
				}
			}
			return new Hashtable();
		}

		public static void Write(string fileName, Hashtable values)
		{
			Directory.CreateDirectory(Folder);
			using (FileStream stream = File.Create(Path.Combine(Folder, fileName)))
				new BinaryFormatter().Serialize(stream, values);
		}
	}
}
