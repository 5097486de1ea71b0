/*
 * Holds small view helpers: default options for action views, the arguments passed before a delete
 * message is shown, and a tree-view action. The tree-view action copies its node settings into
 * each tree form it creates.
 */
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
	public class ActionViewOptions
	{
		/// <summary>
		/// Split containers dock on the right unless this default is changed.
		/// </summary>
		public DockStyle SplitContainerDockStyle = DockStyle.Right;
	}

	public class BeforeShowDeleteMessageArgs
	{

		/// <summary>
		/// Values are stored as given, so NumberOfRecords is not checked against the length of
		/// rowsDeleted.
		/// </summary>
		public BeforeShowDeleteMessageArgs(int numberOfRecords, string deleteMessage, DataRow[] rowsDeleted)
		{
			this.NumberOfRecords = numberOfRecords;
			this.DeleteMessage = deleteMessage;
			this.RowsDeleted = rowsDeleted;
		}

		private int _NumberOfRecords;
		public int NumberOfRecords
		{
			get { return this._NumberOfRecords; }
			set { this._NumberOfRecords = value; }
		}

		private string _DeleteMessage;
		public string DeleteMessage
		{
			get { return this._DeleteMessage; }
			set { this._DeleteMessage = value; }
		}

		private DataRow[] _RowsDeleted;
		public DataRow[] RowsDeleted
		{
			get { return this._RowsDeleted; }
			set { this._RowsDeleted = value; }
		}
	}

	#region SOLRITRAActionTreeView class

	[ActionInfoAttribute(typeof(CyroTro.WinForms.Properties.Resources), "SLibCaptionActionVisao", "G", 0)]
	public class SOLRITRAActionTreeView : SOLRITRAActionView
	{
		public string NodeKeyColumns
		{
			get { return this._nodeKeyColumns; }
			set { this._nodeKeyColumns = value;	}
		}

		private string _nodeKeyColumns;

		public List<string> NodeTextFormats
		{
			get { return this._nodeTextFormats;	}
			set { this._nodeTextFormats = value; }
		}

		/// <summary>
		/// Starts empty; the formats are copied into an array only when a form is created.
		/// </summary>
		private List<string> _nodeTextFormats = new List<string>();

		public bool OnlyLastLevelDoubleClick
		{
			get { return this._OnlylastLevelDoubleClick; }
			set { this._OnlylastLevelDoubleClick = value; }
		}

		/// <summary>
		/// Defaults to true and is copied onto each created form.
		/// </summary>
		private bool _OnlylastLevelDoubleClick = true;

		/// <summary>
		/// Empty hook passed to every created tree as its CustomizingNode handler; subclasses
		/// override it to change nodes.
		/// </summary>
		protected virtual void CustomizingNode(object sender, CustomizingNodeEventArgs e)
		{
		}

		protected override SOLRITRAFormView CreateFormView()
		{
			// The treeView block has no new, so it sets properties on the tree the form already
			// holds instead of replacing it. ToArray gives each form a snapshot, so later changes
			// to NodeTextFormats do not reach forms already made.
			return new SOLRITRAFormTreeView()
			{
				treeView = { 
					NodeKeyColumns = NodeKeyColumns, 
					NodeTextFormats = NodeTextFormats.ToArray(), 
					CustomizingNode = new CustomizingNodeEventHandler(CustomizingNode) 
				},
				OnlyLastLevelDoubleClick = OnlyLastLevelDoubleClick
			};
		}
	}

	#endregion SOLRITRAActionTreeView class
}
