namespace CyroTro.Version
{
	public static class SOLRITRAVersion
	{
		/// <summary>
		/// A versão do produto (a da biblioteca), a mesma para todo sistema.
		/// </summary>
		public static string GetCurrentVersion(string codSistema)
		{
			return typeof(SOLRITRAVersion).Assembly.GetName().Version.ToString();
		}
	}
}
