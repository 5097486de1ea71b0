// Stand-in for the application server: the security server. Supervisors come from the alias's
// users; the start key, the emergency key and the migration days never grant use.
using System;
using Mono.Data.Sqlite;
using CyroTro.Client;

namespace CyroTro.Server
{
	public class SOLRITRASecurityUtilsServer : IRMSSecurityUtilsServer
	{
		/// <summary>Código de chave inválida.</summary>
		private const int InvalidKey = -4;

		public bool IsSupervisor(string codSistema, int codColigada, string codUsuario)
		{
			using (SqliteConnection connection = SOLRITRAServerData.Open(SOLRITRASession.Context.Alias))
				return Convert.ToInt32(SOLRITRAServerData.Scalar(connection, "SELECT SUPERVISOR FROM GUSUARIO WHERE CODUSUARIO = @user", "@user", codUsuario)) != 0;
		}

		/// <summary>
		/// A base está vazia quando não tem nenhuma tabela além das de usuários e de uso de
		/// licenças.
		/// </summary>
		public bool IsBaseVazia(int codColigada, string codSistema)
		{
			using (SqliteConnection connection = SOLRITRAServerData.Open(SOLRITRASession.Context.Alias))
				return Convert.ToInt32(SOLRITRAServerData.Scalar(connection, "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name NOT IN ('GUSUARIO', 'GPERMISSAO', 'LICENCEUSO')")) == 0;
		}

		/// <summary>
		/// Um supervisor tem todos os direitos; os outros usuários, os de GPERMISSAO.
		/// </summary>
		public bool CheckPermission(int codColigada, string codUsuario, string codSistema, int securityId, int executeId)
		{
			using (SqliteConnection connection = SOLRITRAServerData.Open(SOLRITRASession.Context.Alias))
				return IsSupervisor(codSistema, codColigada, codUsuario)
					|| SOLRITRAServerData.HasPermission(connection, codUsuario, codColigada, codSistema, securityId, executeId);
		}

		public int VldStartPsw()
		{
			return InvalidKey;
		}

		public int VldStartPsw(string key, string cgc)
		{
			return InvalidKey;
		}

		public int SetStartPsw(string key, string cgc)
		{
			return InvalidKey;
		}

		public string GetEmergencyKey()
		{
			return "";
		}

		public bool CheckEmergencyKey(string key, DateTime date)
		{
			return false;
		}

		/// <summary>
		/// Uma chave não validada não é guardada.
		/// </summary>
		public void SetEmergencyKey(string key)
		{
		}

		public int CheckMigrationDays()
		{
			return -1;
		}
	}
}
