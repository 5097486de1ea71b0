namespace CyroTro.WinForms
{
	/// <summary>
	/// Action que abre a visão (lista) de um servidor de dados.
	/// </summary>
	public interface IRMSActionView
	{
	}

	/// <summary>
	/// Action de processo, executada sobre as linhas selecionadas.
	/// </summary>
	public interface IRMSActionServ
	{
	}

	/// <summary>
	/// Action de processo executado como job pelo servidor de jobs.
	/// </summary>
	public interface IRMSActionProc : IRMSActionServ
	{
	}

	/// <summary>
	/// Formulário (wizard) dos parâmetros de um processo.
	/// </summary>
	public interface IRMSFormParamsProc
	{
	}

	/// <summary>
	/// Formulário de edição de um registro.
	/// </summary>
	public interface IRMSFormEdit
	{
	}

	/// <summary>
	/// Janela que lista os alertas disparados para o usuário.
	/// </summary>
	public interface IRMSFormAlertsView
	{
	}

	/// <summary>
	/// Janela de edição dos alertas.
	/// </summary>
	public interface IRMSFormAlertsEdit
	{
	}
}
