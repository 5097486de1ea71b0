using System;

namespace CyroTro
{
	/// <summary>
	/// Servidor de segurança: supervisores, chave de inicialização, chave de emergência e dias de
	/// migração do licenciamento.
	/// </summary>
	public interface IRMSSecurityUtilsServer
	{
		bool IsSupervisor(string codSistema, int codColigada, string codUsuario);

		bool IsBaseVazia(int codColigada, string codSistema);

		bool CheckPermission(int codColigada, string codUsuario, string codSistema, int securityId, int executeId);

		int VldStartPsw();

		int VldStartPsw(string key, string cgc);

		int SetStartPsw(string key, string cgc);

		string GetEmergencyKey();

		bool CheckEmergencyKey(string key, DateTime date);

		void SetEmergencyKey(string key);

		int CheckMigrationDays();
	}
}
