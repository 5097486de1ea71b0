/*
 * Event data that hands two strings, the grid preferences and the sort order, to handlers, which
 * may read or replace either one.
 */
using System;

namespace CyroTro.WinForms
{
	public class DataGridViewPreferencesEventArgs : EventArgs
	{
		private string _preferences;
		private string _sortOrder;

		public string Preferences
		{
			get { return _preferences; }
            set { _preferences = value; }
		}

		public string SortOrder
		{
			get { return _sortOrder; }
            set { _sortOrder = value; }
		}
	}
}
