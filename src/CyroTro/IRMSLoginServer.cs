/*
 * Interface of the login server. Its Windows login and check calls report failure through the out
 * parameters error and message.
 */
using System.Data;

namespace CyroTro
{
	/// <summary>
	/// Servidor de login: autentica usuários e mantém a lista de aliases (tabela "DbConfig").
	/// </summary>
	public interface IRMSLoginServer
	{
		CorporePrincipal ExecuteWindows(string alias, string userName, string password, string hostName, out SOLRITRALoginErrorCode error, out string message);

		string[] GetAlias();

		DataSet LoadAliasData();

		void SaveAliasData(DataSet data);

		void TestAlias(string alias, string dbType, string dbProvider, string dbServer, string dbName, string userName, string password, bool runService);

		/// <summary>
		/// Takes credentials together with the security id, execute id, coligada and system that
		/// SOLRITRASecurity.CheckPermission passes to its own server.
		/// </summary>
		bool CheckInstantPermissionWindows(string userName, string password, string hostName, int securityId, int executeId, int codColigada, string codSistema, out SOLRITRALoginErrorCode error, out string message);

		bool CheckInstantLoginWindows(string userName, string password, out SOLRITRALoginErrorCode error, out string message);
	}
}
