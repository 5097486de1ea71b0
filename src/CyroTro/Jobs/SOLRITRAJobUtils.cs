namespace CyroTro.Jobs
{
	public static class SOLRITRAJobUtils
	{
		/// <summary>
		/// O padrão de repetição do job; null quando executa uma vez.
		/// </summary>
		public static RecurrencePattern GetRecurrencePattern(SOLRITRAJobInfo job)
		{
			return RecurrencePattern.Parse(job.Recorrencia);
		}

		public static string GetStatusName(SOLRITRAJobStatus status)
		{
			switch (status)
			{
				case SOLRITRAJobStatus.NotRunning: return "Aguardando execução";
				case SOLRITRAJobStatus.Running: return "Executando";
				case SOLRITRAJobStatus.Concluido: return "Concluído";
				case SOLRITRAJobStatus.Erro: return "Concluído com erro";
				case SOLRITRAJobStatus.Interrompido: return "Interrompido";
				case SOLRITRAJobStatus.Disabled: return "Desabilitado";
				case SOLRITRAJobStatus.Agendado: return "Agendado";
				case SOLRITRAJobStatus.Recorrente: return "Recorrente";
				default: return status.ToString();
			}
		}

		/// <summary>
		/// O job não vai mais executar sem um pedido (terminou, foi interrompido ou desabilitado).
		/// </summary>
		public static bool IsFinished(SOLRITRAJobStatus status)
		{
			return status == SOLRITRAJobStatus.Concluido || status == SOLRITRAJobStatus.Erro
				|| status == SOLRITRAJobStatus.Interrompido || status == SOLRITRAJobStatus.Disabled;
		}
	}
}
