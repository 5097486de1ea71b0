using System.Data;

namespace CyroTro.Client
{
	/// <summary>
	/// Servidor de contexto: as opções de cada propriedade do contexto, os títulos das
	/// propriedades e o último contexto do usuário.
	/// </summary>
	public interface IRMSContextServer
	{
		/// <summary>
		/// Tabela "Options": coluna 0 o valor, coluna 1 o texto mostrado.
		/// </summary>
		DataSet GetPropertyOptions(SOLRITRAContext context, string propertyId, string module);

		/// <summary>
		/// Tables[0]: coluna 0 o título da propriedade, e a coluna "PropertyId".
		/// </summary>
		DataSet GetPropertiesSummary(SOLRITRAContext context, string codSistema);

		void SetLastContext(SOLRITRAContext context);

		/// <summary>
		/// O último contexto gravado para o usuário e alias do contexto dado; sem nenhum, uma cópia
		/// do contexto dado.
		/// </summary>
		SOLRITRAContext GetLastContext(SOLRITRAContext context);
	}
}
