namespace CyroTro
{
	/// <summary>
	/// Códigos de retorno do servidor de licenças; os negativos são falhas.
	/// </summary>
	public enum SOLRITRALicenceReturn
	{
		LicenceServerNotAvailable = -10000,
		SuccessfulLicenceUsing = 0
	}
}
