namespace CyroTro.WinForms.Jobs
{
	/// <summary>
	/// Ids de execução dos botões da lista de jobs (sob o id de segurança ActionSecurityID.Job).
	/// </summary>
	public enum SOLRITRASecurityFeaturesWinForms
	{
		IniciarServidorDeJobs = 1,
		IniterromperServidorDeJobs = 2,
		FinalizarServidorDeJobs = 3,
		InterromperJob = 4,
		HabilitarJob = 5,
		DesabilitarJob = 6
	}
}
