using System;
using System.Collections;
using System.Configuration;
using CyroTro.Client;

namespace CyroTro
{
	/// <summary>
	/// Endereço do servidor de licenças guardado para o usuário; sem nada guardado vale o da
	/// configuração (LicenceServerAddress, LicenceServerPort).
	/// </summary>
	public static class SOLRITRAValrelinLicence
	{
		private const string FileName = "LICENCESERVER.DAT";
		private static string _address;
		private static int _port;

		public static void GetLicenceServerAddress(out string address, out int port)
		{
			if (_address == null)
			{
				Hashtable stored = StorageAppData.Read(FileName);
				_address = stored["Address"] as string ?? ConfigurationManager.AppSettings["LicenceServerAddress"] ?? "localhost";
				_port = stored["Port"] is int ? (int)stored["Port"] : Convert.ToInt32(ConfigurationManager.AppSettings["LicenceServerPort"] ?? "5555");
			}
			address = _address;
			port = _port;
		}

		public static void SetLiceceServerAddress(string address, int port)
		{
			_address = address;
			_port = port;
		}

		public static void SaveLicenceServerAdderss()
		{
			string address;
			int port;
			GetLicenceServerAddress(out address, out port);
			Hashtable stored = StorageAppData.Read(FileName);
			stored["Address"] = address;
			stored["Port"] = port;
			StorageAppData.Write(FileName, stored);
		}

		/// <summary>
		/// Modo servidor de licenças, guardado com o endereço; sem nada guardado vale o da
		/// configuração (UseLicenceServer).
		/// </summary>
		internal static bool UseLicenceServer
		{
			get
			{
				object stored = StorageAppData.Read(FileName)["UseLicenceServer"];
				return stored is bool ? (bool)stored : string.Equals(ConfigurationManager.AppSettings["UseLicenceServer"], "true", StringComparison.OrdinalIgnoreCase);
			}
			set
			{
				Hashtable stored = StorageAppData.Read(FileName);
				stored["UseLicenceServer"] = value;
				StorageAppData.Write(FileName, stored);
			}
		}
	}
}
