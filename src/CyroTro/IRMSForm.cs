namespace CyroTro
{
	/// <summary>
	/// Marca os formulários e partes da aplicação.
	/// </summary>
	public interface IRMSForm
	{
	}
}
