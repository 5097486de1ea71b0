using System.Collections;
using System.Data;

namespace CyroTro
{
	/// <summary>
	/// Servidor de alertas: os alertas de cada usuário e as linhas que os disparam.
	/// </summary>
	public interface IRMSAlertServer
	{
		/// <summary>
		/// Os alertas disparados para o usuário (chave: código do alerta; valor: AlertInfo);
		/// null quando nenhum disparou.
		/// </summary>
		Hashtable GetUserAlerts(string userName);

		/// <summary>
		/// As definições dos alertas (tabela GALERTA) e seus usuários (GALERTAUSUARIO).
		/// </summary>
		DataSet ReadAlerts();

		void SaveAlerts(DataSet alerts);
	}
}
