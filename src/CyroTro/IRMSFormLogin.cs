namespace CyroTro
{
	/// <summary>
	/// Diálogo de login usado por SOLRITRALoginClient.
	/// </summary>
	public interface IRMSFormLogin
	{
		bool Login(string alias, string userName, string password);

		CorporePrincipal Principal { get; }

		string UserName { get; }

		string Password { get; }

		string Alias { get; }

		IRMSLoginServer LoginServer { get; set; }

		bool Execute();
	}
}
