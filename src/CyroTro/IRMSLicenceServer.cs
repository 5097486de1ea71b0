namespace CyroTro
{
	/// <summary>
	/// Servidor de licenças, no endereço e porta configurados no cliente.
	/// </summary>
	public interface IRMSLicenceServer
	{
		int GetLicence(string address, int port, int codColigada, string module, string codUsuario, string clientKind, out int returnCode, out string message);

		void ReleaseLicence(string address, int port, int loginId);

		bool CanUseStartKey();
	}
}
