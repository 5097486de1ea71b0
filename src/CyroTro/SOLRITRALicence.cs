using System;
using CyroTro.Client;

namespace CyroTro
{
	/// <summary>
	/// Cliente do servidor de licenças ("SOLRITRALicenceServer"), no endereço de
	/// SOLRITRAValrelinLicence.
	/// </summary>
	public static class SOLRITRALicence
	{
		private static bool? _tryLicenceServer;

		public static bool UseValrelinLicenceServer()
		{
			return _tryLicenceServer ?? SOLRITRAValrelinLicence.UseLicenceServer;
		}

		public static void TurnOnLicenceServer()
		{
			_tryLicenceServer = null;
			SOLRITRAValrelinLicence.UseLicenceServer = true;
		}

		/// <summary>
		/// Liga o modo servidor de licenças só para este processo, sem guardar (teste).
		/// </summary>
		public static void TryTurnOnLicenceServer()
		{
			_tryLicenceServer = true;
		}

		public static void TryTurnOffLicenceServer()
		{
			_tryLicenceServer = null;
		}

		public static IRMSLicenceServer LicenceServer
		{
			get
			{
				IRMSLicenceServer server = SOLRITRABroker.CreateServer<IRMSLicenceServer>("SOLRITRALicenceServer");
				if (server == null)
					throw new SOLRITRAApplicationException("O servidor de licenças não está disponível.");
				return server;
			}
		}

		/// <summary>
		/// Pede uma licença do módulo; devolve o id do login na licença, e em returnCode o código
		/// do servidor (negativo quando recusada).
		/// </summary>
		public static int GetLicence(int codColigada, string module, string codUsuario, string clientKind, ref int returnCode, ref string message)
		{
			string address;
			int port;
			SOLRITRAValrelinLicence.GetLicenceServerAddress(out address, out port);
			try
			{
				return LicenceServer.GetLicence(address, port, codColigada, module, codUsuario, clientKind, out returnCode, out message);
			}
			catch (Exception e)
			{
				returnCode = (int)SOLRITRALicenceReturn.LicenceServerNotAvailable;
				message = e.Message;
				return 0;
			}
		}

		public static void ReleaseLicence(int loginId)
		{
			string address;
			int port;
			SOLRITRAValrelinLicence.GetLicenceServerAddress(out address, out port);
			LicenceServer.ReleaseLicence(address, port, loginId);
		}
	}
}
