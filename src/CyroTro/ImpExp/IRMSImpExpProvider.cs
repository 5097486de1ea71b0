namespace CyroTro.ImpExp
{
	/// <summary>
	/// O provider de um tipo de objeto exportado e importado.
	/// </summary>
	public interface IRMSImpExpProvider : IRMSServer
	{
		/// <summary>
		/// O nome da classe do controle (SOLRITRAImpExpProviderControl) dos itens deste provider.
		/// </summary>
		string GetUserControlName();

		/// <summary>
		/// Lança uma exceção quando o usuário não pode importar objetos deste provider.
		/// </summary>
		void CheckImportSecurity(int codColigada, string codSistema, string codUsuario);
	}

	/// <summary>
	/// Os dados de quem exporta, gravados com a exportação.
	/// </summary>
	public interface IRMSImpExpExportProcServer : IRMSServer
	{
		string GetCNPJ(int codColigada);

		string GetNRegistro(int codColigada, string codSistema);
	}
}
