using System;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Visão em árvore dos registros de uma action: os registros agrupados pelas colunas
	/// NodeKeyColumns da árvore; o duplo clique edita o registro.
	/// </summary>
	public class SOLRITRAFormTreeView : SOLRITRAFormView
	{
		public SOLRITRATreeView treeView;
		private bool _onlyLastLevelDoubleClick = true;

		public SOLRITRAFormTreeView()
		{
			treeView = new SOLRITRATreeView();
			treeView.Dock = DockStyle.Fill;
			treeView.BindingSource = bindingSource;
			treeView.DoubleClick += new EventHandler(treeView_DoubleClick);
			panelClient.Controls.Add(treeView);
			bindingSource.AfterRead += delegate { treeView.Load(); };
		}

		/// <summary>
		/// Só o duplo clique num nó do último nível edita o registro.
		/// </summary>
		public bool OnlyLastLevelDoubleClick
		{
			get { return _onlyLastLevelDoubleClick; }
			set { _onlyLastLevelDoubleClick = value; }
		}

		private void treeView_DoubleClick(object sender, EventArgs e)
		{
			if (treeView.SelectedNode == null)
				return;
			if (_onlyLastLevelDoubleClick && treeView.SelectedNode.Nodes.Count > 0)
				return;
			if (treeView.GetSelectedRow() != null)
				bindingSource.Edit();
		}
	}
}
