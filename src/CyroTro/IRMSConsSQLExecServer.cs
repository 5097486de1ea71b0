using System.Data;

namespace CyroTro
{
	/// <summary>
	/// Servidor das consultas SQL guardadas: a consulta, seus parâmetros e a execução.
	/// </summary>
	public interface IRMSConsSQLExecServer
	{
		/// <summary>
		/// A consulta (GCONSSQL) com suas actions (GConsSQLActions, GConsSQLActionsKey) e cores
		/// (GConsSQLCamposConfig).
		/// </summary>
		DataSet GetConsSql(int codColigada, string sistema, string codSentenca);

		/// <summary>
		/// Os parâmetros do texto SQL: Nome, Valor, Tipo, TipoDesc.
		/// </summary>
		DataTable GetSQLParameters(string sentenca);

		DataTable GetSQLParameters(int codColigada, string aplicacao, string codSentenca);

		DataTable ExecSQL(int codColigada, string aplicacao, string codSentenca, string codUsuario, object[] parameters);
	}
}
