using System.Data;

namespace CyroTro
{
	/// <summary>
	/// Servidor dos filtros guardados.
	/// </summary>
	public interface IRMSFilterServer
	{
		/// <summary>
		/// As coligadas (CODCOLIGADA, NOME) para onde um filtro pode ser copiado.
		/// </summary>
		DataTable GetColigadaList();
	}
}
