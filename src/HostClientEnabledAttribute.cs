using System;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Marca uma action que pode ser executada num cliente hospedado (host client).
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class HostClientEnabledAttribute : Attribute
	{
		private readonly bool _enabled;

		public HostClientEnabledAttribute() : this(true)
		{
		}

		public HostClientEnabledAttribute(bool enabled)
		{
			_enabled = enabled;
		}

		public bool Enabled
		{
			get { return _enabled; }
		}
	}
}
