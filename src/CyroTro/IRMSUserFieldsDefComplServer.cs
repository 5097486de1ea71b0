namespace CyroTro
{
	/// <summary>
	/// Servidor das definições de campos complementares: um servidor de dados cujo esquema fica em
	/// cache até ClearSchemaCache.
	/// </summary>
	public interface IRMSUserFieldsDefComplServer : IRMSDataServer
	{
		void ClearSchemaCache();
	}
}
