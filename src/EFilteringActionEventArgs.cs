/*
 * Event data for one named action on a data row. Handlers can switch the action's Enable and
 * Visible flags, which both start as true, while the action name, the row and the selected rows
 * stay read-only.
 */
using System;
using System.Data;

namespace CyroTro.WinForms
{
	public class EFilteringActionEventArgs : EventArgs
	{
		private string _actionName = "";
		private bool _enable = true;
		private bool _visible = true;
		private System.Data.DataRow _row = null;
		private DataRow[] _selectedRows = null;

		public EFilteringActionEventArgs(string actionName, DataRow row)
		{
			_actionName = actionName;
			_row = row;
		}

		/// <summary>
		/// Chains to the two-argument constructor, so the name and row are set before the selected
		/// rows. When only the shorter constructor is used, SelectedRows stays null.
		/// </summary>
		public EFilteringActionEventArgs(string actionName, DataRow row, DataRow[] selectedRows)
			: this(actionName, row)
		{
			_selectedRows = selectedRows;
		}
        
		public string ActionName
		{
			get { return _actionName; }
		}

		public bool Enable
		{
			get { return _enable; }
			set { _enable = value; }
		}

		public bool Visible
		{
			get { return _visible; }
			set { _visible = value; }
		}

		public DataRow Row
		{
			get { return _row; }
		}

		public DataRow[] SelectedRows
		{
			get { return _selectedRows; }
		}
	}
}
