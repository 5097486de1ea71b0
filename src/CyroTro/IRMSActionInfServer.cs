using System.Data;

namespace CyroTro
{
	/// <summary>
	/// Ações de detalhe configuradas no banco para uma action (e suas preferências de
	/// obrigatoriedade e de carga automática).
	/// </summary>
	public interface IRMSActionInfServer
	{
		DataTable LoadDetailActions(int codColigada, string codSistema, string codUsuario, string actionName);
	}
}
