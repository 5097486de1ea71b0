namespace CyroTro.Jobs
{
	/// <summary>
	/// Situação de um job; guardada como inteiro na coluna Status da lista de jobs.
	/// </summary>
	public enum SOLRITRAJobStatus
	{
		/// <summary>Aguardando a execução (na fila ou na data programada).</summary>
		NotRunning = 1,
		Running = 2,
		Concluido = 3,
		Erro = 4,
		Interrompido = 5,
		Disabled = 6,
		Agendado = 7,
		Recorrente = 8
	}
}
