using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Área de trabalho mestre/detalhe em árvore: a raiz é a action mestre, abaixo dela as actions
	/// de detalhe (e de extensão) de cada action; o nó selecionado mostra o seu conteúdo ao lado.
	/// </summary>
	public class SOLRITRAFormDetailTreeView : SOLRITRAForm
	{
		private string _masterActionName;
		private TreeView treeView = new TreeView();
		private Panel panelContents = new Panel();

		public SOLRITRAFormDetailTreeView(string masterActionName)
		{
			_masterActionName = masterActionName;
			Text = "Visão em árvore";
			ClientSize = new Size(900, 600);
			StartPosition = FormStartPosition.CenterScreen;

			SplitContainer split = new SplitContainer();
			split.Dock = DockStyle.Fill;
			treeView.Dock = DockStyle.Fill;
			treeView.HideSelection = false;
			treeView.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);
			panelContents.Dock = DockStyle.Fill;
			split.Panel1.Controls.Add(treeView);
			split.Panel2.Controls.Add(panelContents);
			Controls.Add(split);
			// Depois de ocupar o formulário: num SplitContainer ainda do tamanho padrão a distância
			// seria reduzida e depois esticada com ele.
			split.SplitterDistance = 220;
			Load += new EventHandler(SOLRITRAFormDetailTreeView_Load);
		}

		private void SOLRITRAFormDetailTreeView_Load(object sender, EventArgs e)
		{
			if (DesignMode) return;
			if (String.IsNullOrEmpty(_masterActionName))
			{
				SOLRITRAMessage.ShowWarning("Informe a action mestre da visão em árvore.");
				Close();
				return;
			}
			SOLRITRADetailTreeNode root = new SOLRITRADetailTreeNode(_masterActionName, panelContents, null);
			if (root.Action == null)
			{
				SOLRITRAMessage.ShowWarning(String.Format("A action {0} não é uma visão.", _masterActionName));
				Close();
				return;
			}
			Text = root.Text;
			AddDetails(root);
			treeView.Nodes.Add(root);
			treeView.ExpandAll();
			treeView.SelectedNode = root;
		}

		/// <summary>
		/// Os detalhes e as extensões da action do nó viram seus filhos.
		/// </summary>
		private void AddDetails(SOLRITRADetailTreeNodeAncestral node)
		{
			// As ações de detalhe configuradas no banco juntam-se às da action.
			if (SOLRITRAActionInfLoader.Server != null)
				new SOLRITRAActionInfLoader(node.Action).Load();
			foreach (SOLRITRADetailActionManager.SOLRITRADetailActionItem item in node.Action.DetailActions)
			{
				if (String.IsNullOrEmpty(item.ActionName))
					continue;
				SOLRITRADetailTreeNode detail = new SOLRITRADetailTreeNode(item.ActionName, panelContents, node);
				if (detail.Action == null)
					continue;
				SetMasterFields(detail, item);
				node.Nodes.Add(detail);
				AddDetails(detail);
			}
			foreach (SOLRITRADetailActionManager.SOLRITRADetailActionItem item in node.Action.ExtenderActions)
			{
				if (String.IsNullOrEmpty(item.ActionName))
					continue;
				SOLRITRAExtenderTreeNode extender = new SOLRITRAExtenderTreeNode(item.ActionName, panelContents, node);
				SetMasterFields(extender, item);
				node.Nodes.Add(extender);
			}
		}

		private static void SetMasterFields(SOLRITRADetailTreeNodeAncestral node, SOLRITRADetailActionManager.SOLRITRADetailActionItem item)
		{
			node.Action.MasterFields = item.MasterFields;
			node.Action.DetailFields = item.DetailFields;
			node.Action.FilteringAction = item.FilteringAction;
		}

		private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			SOLRITRADetailTreeNodeAncestral node = e.Node as SOLRITRADetailTreeNodeAncestral;
			if (node == null)
				return;
			try
			{
				node.InitializeAction();
			}
			catch (SOLRITRAAbortException)
			{
				// A action do nó não abriu (licença recusada): a árvore termina sem mensagem, depois
				// do Load (fechada dentro dele, o Mono a deixa em Application.OpenForms).
				BeginInvoke((MethodInvoker)Close);
				return;
			}
			node.DisplayContents();
		}
	}
}
