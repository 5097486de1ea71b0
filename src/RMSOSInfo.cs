using System;

namespace CyroTro.WinForms
{
	/// <summary>
	/// O sistema operacional em que o programa roda.
	/// </summary>
	public static class RMSOSInfo
	{
		public enum RMSOSType
		{
			Windows,
			Linux,
			MacOS
		}

		public static RMSOSType OSType
		{
			get
			{
				if (Environment.OSVersion.Platform == PlatformID.Unix)
					return RMSOSType.Linux;
				if (Environment.OSVersion.Platform == PlatformID.MacOSX)
					return RMSOSType.MacOS;
				return RMSOSType.Windows;
			}
		}
	}
}
