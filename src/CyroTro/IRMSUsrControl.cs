namespace CyroTro.Report
{
	/// <summary>
	/// Um controle de usuário criado pelo nome (SOLRITRABroker.CreateLocalObject).
	/// </summary>
	public interface IRMSUsrControl
	{
	}
}
