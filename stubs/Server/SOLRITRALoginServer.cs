// Stand-in for the application server: the login server. Aliases are kept in the data folder;
// users are checked against the GUSUARIO table of the alias's database.
using System;
using System.Data;
using Mono.Data.Sqlite;
using CyroTro.Client;

namespace CyroTro.Server
{
	public class SOLRITRALoginServer : IRMSLoginServer
	{
		public CorporePrincipal ExecuteWindows(string alias, string userName, string password, string hostName, out SOLRITRALoginErrorCode error, out string message)
		{
			if (SOLRITRAServerData.FindAlias(alias) == null)
			{
				error = SOLRITRALoginErrorCode.InvalidAlias;
				message = string.Format("O alias \"{0}\" não está cadastrado.", alias);
				return null;
			}
			if (!CheckUser(alias, userName, password, out error, out message))
				return null;
			return new CorporePrincipal(userName, alias);
		}

		public string[] GetAlias()
		{
			DataTable table = SOLRITRAServerData.LoadAliasData().Tables["DbConfig"];
			string[] aliases = new string[table.Rows.Count];
			for (int i = 0; i < aliases.Length; i++)
				aliases[i] = table.Rows[i]["Alias"].ToString();
			return aliases;
		}

		public DataSet LoadAliasData()
		{
			return SOLRITRAServerData.LoadAliasData();
		}

		public void SaveAliasData(DataSet data)
		{
			SOLRITRAServerData.SaveAliasData(data);
		}

		/// <summary>
		/// Abre (e cria, se for novo) o banco do alias; lança a exceção da conexão quando falha.
		/// </summary>
		public void TestAlias(string alias, string dbType, string dbProvider, string dbServer, string dbName, string userName, string password, bool runService)
		{
			using (SqliteConnection connection = SOLRITRAServerData.Open(alias))
				SOLRITRAServerData.Scalar(connection, "SELECT COUNT(*) FROM GUSUARIO");
		}

		/// <summary>
		/// Outro usuário autoriza uma operação: vale para quem tem a permissão (GPERMISSAO) do id
		/// de segurança e de execução. Um supervisor sem ela recebe ErroSecurityRestrictive; quem
		/// chama decide se o supervisor passa (SOLRITRAFormInstantPermission).
		/// </summary>
		public bool CheckInstantPermissionWindows(string userName, string password, string hostName, int securityId, int executeId, int codColigada, string codSistema, out SOLRITRALoginErrorCode error, out string message)
		{
			string alias = SOLRITRASession.Context.Alias;
			if (!CheckUser(alias, userName, password, out error, out message))
				return false;
			using (SqliteConnection connection = SOLRITRAServerData.Open(alias))
			{
				if (SOLRITRAServerData.HasPermission(connection, userName, codColigada, codSistema, securityId, executeId))
					return true;
			}
			error = SOLRITRALoginErrorCode.ErroSecurityRestrictive;
			message = string.Format("O usuário {0} não tem permissão para esta operação.", userName);
			return false;
		}

		public bool CheckInstantLoginWindows(string userName, string password, out SOLRITRALoginErrorCode error, out string message)
		{
			return CheckUser(SOLRITRASession.Context.Alias, userName, password, out error, out message);
		}

		private static bool CheckUser(string alias, string userName, string password, out SOLRITRALoginErrorCode error, out string message)
		{
			using (SqliteConnection connection = SOLRITRAServerData.Open(alias))
			{
				object stored = SOLRITRAServerData.Scalar(connection, "SELECT SENHA FROM GUSUARIO WHERE CODUSUARIO = @user", "@user", userName);
				if (stored == null)
				{
					error = SOLRITRALoginErrorCode.InvalidUser;
					message = string.Format("Usuário \"{0}\" não encontrado.", userName);
					return false;
				}
				if (!string.Equals(stored as string, password ?? ""))
				{
					error = SOLRITRALoginErrorCode.InvalidPassword;
					message = "Senha inválida.";
					return false;
				}
			}
			error = SOLRITRALoginErrorCode.Ok;
			message = "";
			return true;
		}
	}
}
