/*
 * Event data describing a detail grid view: it keeps the view and a caption, and takes DetailName
 * from the view's bound table name, leaving it empty when no table is bound; only DetailName can
 * be changed later.
 */
using System;
using System.Windows.Forms;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
	public class EDetailPanelEventArgs : EventArgs
	{
		private string _caption = "";
		private string _detailName = "";
		private SOLRITRAFormGridView _detailView = null;

		public EDetailPanelEventArgs(SOLRITRAFormGridView detailView, string caption)
		{
			_detailView = detailView;
			_caption = caption;
			if (detailView.bindingSource.Table != null)
				_detailName = detailView.bindingSource.Table.TableName;
		}

		public string Caption
		{
			get { return _caption; }
		}

		public string DetailName
		{
			get { return _detailName; }
			set { _detailName = value; }
		}

		public SOLRITRAFormGridView DetailView
		{
			get { return _detailView; }
		}
	}
}
