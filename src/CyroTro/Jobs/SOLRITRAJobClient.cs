using System;
using System.Data;
using CyroTro.Client;

namespace CyroTro.Jobs
{
	/// <summary>
	/// O lado cliente do servidor de jobs ("SOLRITRAJobServer"), no contexto da sessão.
	/// </summary>
	public static class SOLRITRAJobClient
	{
		private static IRMSJobServer Server
		{
			get
			{
				IRMSJobServer server = SOLRITRABroker.CreateServer<IRMSJobServer>("SOLRITRAJobServer");
				if (server == null)
					throw new SOLRITRAException("O servidor de jobs não está disponível.");
				return server;
			}
		}

		/// <summary>
		/// Há um servidor de jobs no servidor de aplicação (jobs podem ser agendados e executados
		/// sem espera).
		/// </summary>
		public static bool IsThreeTier()
		{
			return SOLRITRABroker.CreateServer<IRMSJobServer>("SOLRITRAJobServer") != null;
		}

		public static void EnsureJobServerIsRunning()
		{
			IRMSJobServer server = Server;
			if (!server.IsRunning)
				server.StartServer();
		}

		/// <summary>
		/// Executa o processo dos parâmetros como um job; useJobMonitor diz que quem chama não
		/// espera o fim.
		/// </summary>
		public static SOLRITRAJobID ExecuteJob(SOLRITRAParamsProc parameters, bool useJobMonitor)
		{
			parameters.UseJobMonitor = useJobMonitor;
			parameters.Context = SOLRITRASession.Context;
			return Server.ExecuteJob(parameters);
		}

		public static SOLRITRAJobID SubmitJob(SOLRITRAParamsProc parameters, DateTime startDate, RecurrencePattern pattern)
		{
			parameters.Context = SOLRITRASession.Context;
			return Server.SubmitJob(parameters, startDate, pattern);
		}

		public static SOLRITRAJobID RestartJob(SOLRITRAJobID jobID)
		{
			return Server.RestartJob(SOLRITRASession.Context, jobID);
		}

		public static void KillJob(SOLRITRAJobID jobID)
		{
			Server.KillJob(SOLRITRASession.Context, jobID);
		}

		public static void EnableJob(SOLRITRAJobID jobID)
		{
			Server.EnableJob(SOLRITRASession.Context, jobID);
		}

		public static void DisableJob(SOLRITRAJobID jobID)
		{
			Server.DisableJob(SOLRITRASession.Context, jobID);
		}

		/// <summary>
		/// O job como está no servidor; null quando não existe.
		/// </summary>
		public static SOLRITRAJobInfo GetJobInfo(SOLRITRAJobID jobID)
		{
			if (jobID == null)
				return null;
			DataRow row = Server.GetJob(SOLRITRASession.Context, jobID);
			if (row == null)
				return null;
			SOLRITRAJobInfo job = new SOLRITRAJobInfo();
			job.LoadFromRow(row);
			return job;
		}

		public static int GetProgress(SOLRITRAJobID jobID, out string text)
		{
			return Server.GetProgress(SOLRITRASession.Context, jobID, out text);
		}
	}
}
