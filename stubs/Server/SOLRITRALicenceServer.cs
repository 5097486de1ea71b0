// Stand-in for the licence server, which is outside code: it always refuses, and records each
// request in the LICENCEUSO table of the session alias's database (read by the usage log).
using System;
using Mono.Data.Sqlite;
using CyroTro.Client;

namespace CyroTro.Server
{
	public class SOLRITRALicenceServer : IRMSLicenceServer
	{
		public const int RefusedCode = -20;

		public int GetLicence(string address, int port, int codColigada, string module, string codUsuario, string clientKind, out int returnCode, out string message)
		{
			returnCode = RefusedCode;
			message = string.Format("O servidor de licenças {0}:{1} recusou a licença do módulo {2}.", address, port, module);
			using (SqliteConnection connection = SOLRITRAServerData.Open(SOLRITRASession.Context.Alias))
			{
				SOLRITRAServerData.Execute(connection, CreateTable);
				SOLRITRAServerData.Execute(connection, "INSERT INTO LICENCEUSO (DATA, CODUSUARIO, MODULO, CODIGO, MENSAGEM) VALUES (@data, @usuario, @modulo, @codigo, @mensagem)",
					"@data", DateTime.Now.ToString("s"), "@usuario", SOLRITRASession.Context.CodUsuario, "@modulo", module, "@codigo", returnCode, "@mensagem", message);
			}
			return 0;
		}

		/// <summary>
		/// Nenhuma licença é concedida, então não há o que liberar.
		/// </summary>
		public void ReleaseLicence(string address, int port, int loginId)
		{
		}

		public bool CanUseStartKey()
		{
			return false;
		}

		internal const string CreateTable = "CREATE TABLE IF NOT EXISTS LICENCEUSO (DATA TEXT, CODUSUARIO TEXT, MODULO TEXT, CODIGO INTEGER, MENSAGEM TEXT)";
	}
}
