using System;
using System.Data;
using CyroTro.Client;

namespace CyroTro.Jobs
{
	/// <summary>
	/// O servidor de jobs: executa os processos submetidos, guarda os jobs com sua situação,
	/// mensagem e logs, e executa os agendados quando chega a hora.
	/// </summary>
	public interface IRMSJobServer : IRMSServer
	{
		bool IsRunning { get; }

		/// <summary>
		/// Terminando os jobs em execução antes de parar.
		/// </summary>
		bool IsFinalizing { get; }

		void StartServer();

		/// <summary>
		/// Para o servidor e interrompe os jobs em execução.
		/// </summary>
		void StopServer();

		/// <summary>
		/// Para de iniciar jobs e para o servidor quando os em execução terminarem.
		/// </summary>
		void FinalizeServer();

		/// <summary>
		/// Cria o job e o executa já (o contexto vai nos parâmetros).
		/// </summary>
		SOLRITRAJobID ExecuteJob(SOLRITRAParamsProc parameters);

		/// <summary>
		/// Cria o job para executar em startDate e repetir pelo padrão (null: uma vez).
		/// </summary>
		SOLRITRAJobID SubmitJob(SOLRITRAParamsProc parameters, DateTime startDate, RecurrencePattern pattern);

		/// <summary>
		/// Executa o job de novo, com os mesmos parâmetros.
		/// </summary>
		SOLRITRAJobID RestartJob(SOLRITRAContext context, SOLRITRAJobID jobID);

		void KillJob(SOLRITRAContext context, SOLRITRAJobID jobID);

		void EnableJob(SOLRITRAContext context, SOLRITRAJobID jobID);

		void DisableJob(SOLRITRAContext context, SOLRITRAJobID jobID);

		/// <summary>
		/// A linha do job (colunas da lista de jobs); null quando não existe.
		/// </summary>
		DataRow GetJob(SOLRITRAContext context, SOLRITRAJobID jobID);

		/// <summary>
		/// O andamento da execução em curso (0 a 100) e seu texto.
		/// </summary>
		int GetProgress(SOLRITRAContext context, SOLRITRAJobID jobID, out string text);
	}
}
