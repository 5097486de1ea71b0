// Stand-in for the application server: the usage log, built from the licence requests that the
// licence-server stand-in recorded.
using System.Text;
using Mono.Data.Sqlite;
using CyroTro.Client;

namespace CyroTro.Server
{
	public class SOLRITRAInfoValrelinServer : IRMSInfoValrelinServer
	{
		/// <summary>
		/// Uma linha por pedido de licença: data, usuário, módulo, código e mensagem.
		/// </summary>
		public byte[] GetInfoVALRELINFile()
		{
			StringBuilder log = new StringBuilder();
			log.AppendLine("DATA;CODUSUARIO;MODULO;CODIGO;MENSAGEM");
			using (SqliteConnection connection = SOLRITRAServerData.Open(SOLRITRASession.Context.Alias))
			{
				SOLRITRAServerData.Execute(connection, SOLRITRALicenceServer.CreateTable);
				using (SqliteCommand command = new SqliteCommand("SELECT DATA, CODUSUARIO, MODULO, CODIGO, MENSAGEM FROM LICENCEUSO ORDER BY DATA", connection))
				using (SqliteDataReader reader = command.ExecuteReader())
					while (reader.Read())
						log.AppendLine(string.Join(";", reader[0], reader[1], reader[2], reader[3], reader[4]));
			}
			return Encoding.UTF8.GetBytes(log.ToString());
		}
	}
}
