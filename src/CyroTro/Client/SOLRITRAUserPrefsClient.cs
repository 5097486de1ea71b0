using System.IO;

namespace CyroTro.Client
{
	/// <summary>
	/// Preferências do usuário da sessão num sistema: um arquivo INI por usuário e sistema na pasta
	/// de dados do aplicativo (StorageAppData.Folder).
	/// </summary>
	public class SOLRITRAUserPrefsClient : SOLRITRAStringIni
	{
		private const string _SecaoGrid = "GRID";

		public SOLRITRAUserPrefsClient(string codSistema)
			: base(GetFileName(SOLRITRASession.Context.CodUsuario, codSistema))
		{
		}

		/// <summary>
		/// Configuração (colunas, larguras, ordem) guardada da grade gridId; "" quando não há.
		/// </summary>
		public string GetGridConfig(string gridId)
		{
			return GetKey(_SecaoGrid, gridId, "");
		}

		public void SetGridConfig(string gridId, string config)
		{
			SetKey(_SecaoGrid, gridId, config);
		}

		private static string GetFileName(string codUsuario, string codSistema)
		{
			string name = string.Format("Prefs-{0}-{1}.ini", codUsuario, codSistema);
			foreach (char c in Path.GetInvalidFileNameChars())
				name = name.Replace(c, '_');
			return Path.Combine(StorageAppData.Folder, name);
		}
	}
}
