namespace CyroTro
{
	/// <summary>
	/// Gera o arquivo de log de uso das licenças.
	/// </summary>
	public interface IRMSInfoValrelinServer
	{
		byte[] GetInfoVALRELINFile();
	}
}
