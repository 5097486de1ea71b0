namespace CyroTro
{
	/// <summary>
	/// Servidor do painel de indicadores ("SOLRITRAPartsServer"; os dados do painel vêm do mesmo
	/// servidor como IRMSDataServer).
	/// </summary>
	public interface IRMSPartsServer
	{
		/// <summary>
		/// Traz para o painel do usuário os dados guardados no formato antigo, quando houver.
		/// </summary>
		void CopyOldData(int codColigada, string codUsuario);
	}
}
