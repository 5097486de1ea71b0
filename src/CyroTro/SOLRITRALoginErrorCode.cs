namespace CyroTro
{
	/// <summary>
	/// Resultado de uma tentativa de login no servidor.
	/// </summary>
	public enum SOLRITRALoginErrorCode
	{
		Ok,
		InvalidAlias,
		InvalidUser,
		InvalidPassword,
		ErroSecurityRestrictive
	}
}
