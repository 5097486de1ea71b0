namespace CyroTro.Version
{
	/// <summary>
	/// Versão da biblioteca (a do assembly), a mesma para todo sistema.
	/// </summary>
	public static class SOLRITRAVersion
	{
		public static string GetCurrentVersion(string codSistema)
		{
			return GetLibVersion();
		}

		public static string GetLibVersion()
		{
			return typeof(SOLRITRAVersion).Assembly.GetName().Version.ToString();
		}
	}
}
