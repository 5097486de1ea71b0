namespace CyroTro
{
	/// <summary>
	/// Objeto do servidor de aplicação criado pelo nome (SOLRITRABroker.CreateRemoteObject).
	/// </summary>
	public interface IRMSServer
	{
	}
}
