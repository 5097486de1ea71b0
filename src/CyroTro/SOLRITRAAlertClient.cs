using System.Collections;
using System.Data;

namespace CyroTro
{
	/// <summary>
	/// Cliente do servidor de alertas.
	/// </summary>
	public static class SOLRITRAAlertClient
	{
		private static IRMSAlertServer Server
		{
			get { return SOLRITRABroker.CreateServer<IRMSAlertServer>("SOLRITRAAlertServer"); }
		}

		/// <summary>
		/// Os alertas disparados para o usuário, pelo código do alerta; null quando nenhum.
		/// </summary>
		public static Hashtable GetUserAlerts(string userName)
		{
			return Server.GetUserAlerts(userName);
		}

		public static DataSet ReadAlerts()
		{
			return Server.ReadAlerts();
		}

		public static void SaveAlerts(DataSet alerts)
		{
			Server.SaveAlerts(alerts);
		}
	}
}
