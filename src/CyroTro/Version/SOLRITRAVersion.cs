using System.Reflection;

namespace CyroTro.Version
{
	/// <summary>
	/// Versão da biblioteca (a do assembly).
	/// </summary>
	public static class SOLRITRAVersion
	{
		public static string GetLibVersion()
		{
			return typeof(SOLRITRAVersion).Assembly.GetName().Version.ToString();
		}
	}
}
