using System;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Preferências de uma grade (layout e ordenação) lidas ou gravadas por DataGridPrefsEventHandler.
	/// </summary>
	public class DataGridPrefsEventArgs : EventArgs
	{
		public string Preferences;
		public string SortOrder;
	}
}
