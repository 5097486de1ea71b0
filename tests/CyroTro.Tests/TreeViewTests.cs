using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
	/// <summary>
	/// Árvore das definições de campos complementares, agrupadas pela aplicação.
	/// </summary>
	public class TreeTestAction : SOLRITRAActionTreeView
	{
		public TreeTestAction()
		{
			MustConsumeLicence = false;
			DataServerName = "SOLRITRAUserFieldsDefComplServer";
			UseFilter = false;
			NodeKeyColumns = "APLICACAO;NOMECOLUNA";
			NodeTextFormats = new List<string> { "Aplicação {0};APLICACAO", "{0} - {1};NOMECOLUNA;DESCRICAO" };
		}
	}

	/// <summary>
	/// Mestre e detalhe da árvore mestre/detalhe: as definições, e as da mesma aplicação.
	/// </summary>
	public class TreeMasterTestAction : SOLRITRAActionGridView
	{
		public TreeMasterTestAction()
		{
			MustConsumeLicence = false;
			DataServerName = "SOLRITRAUserFieldsDefComplServer";
			UseFilter = false;
			DetailActions.Add("TreeDetailTestAction", "APLICACAO", "APLICACAO");
		}
	}

	public class TreeDetailTestAction : SOLRITRAActionGridView
	{
		public TreeDetailTestAction()
		{
			MustConsumeLicence = false;
			DataServerName = "SOLRITRAUserFieldsDefComplServer";
			UseFilter = false;
		}
	}

	public class TreeViewTests : IDisposable
	{
		private readonly string _alias = "ARVORE" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public TreeViewTests()
		{
			TestDatabase.UseAlias(_alias);
			SOLRITRASession.Context.CodUsuario = "mestre";
			SOLRITRADataClient client = new SOLRITRADataClient("SOLRITRAUserFieldsDefComplServer");
			foreach (string[] field in new[] { new[] { "P", "CAMPO1" }, new[] { "F", "CAMPO2" }, new[] { "P", "CAMPO3" } })
			{
				DataSet dataSet = new DataSet();
				client.ReadRecord(dataSet, null, "PFUNC");
				DataRow row = dataSet.Tables[0].NewRow();
				row["CODCOLIGADA"] = 1;
				row["APLICACAO"] = field[0];
				row["NOMECOLUNA"] = field[1];
				row["DESCRICAO"] = "Campo " + field[1];
				dataSet.Tables[0].Rows.Add(row);
				client.SaveRecord(dataSet, null);
			}
		}

		public void Dispose()
		{
			foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f is SOLRITRAFormTreeView || f is SOLRITRAFormDetailTreeView).ToArray())
				form.Close();
			File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", _alias + ".db"));
		}

		private static string Texts(TreeNodeCollection nodes)
		{
			return string.Join(" ", nodes.Cast<TreeNode>().Select(n => n.Text + (n.Nodes.Count > 0 ? " [" + Texts(n.Nodes) + "]" : "")));
		}

		[Fact]
		public void TheTreeView_GroupsTheRowsByTheNodeKeyColumns()
		{
			TreeTestAction action = new TreeTestAction();
			action.ShowView(null);
			Application.DoEvents();
			SOLRITRATreeView tree = ((SOLRITRAFormTreeView)action.FormView).treeView;
			Assert.Equal("Aplicação F [CAMPO2 - Campo CAMPO2] Aplicação P [CAMPO1 - Campo CAMPO1 CAMPO3 - Campo CAMPO3]", Texts(tree.Nodes));
		}

		[Fact]
		public void DeletingAStructuredNode_KeepsAllItsChildren()
		{
			DataTable table = new DataTable();
			table.Columns.Add("CODIGO", typeof(string));
			table.Rows.Add("1");
			table.Rows.Add("1.1");
			table.Rows.Add("1.2");
			table.Rows.Add("1.3");
			SOLRITRATreeView tree = new SOLRITRATreeView();
			using (Form form = new Form())
			{
				form.Controls.Add(tree);
				tree.BindingSource = new BindingSource(table, "");
				tree.NodeKeyColumns = "+CODIGO";
				tree.NodeTextFormats = new[] { "{0};CODIGO" };
				tree.Load();
				Assert.Equal("1 [1.1 1.2 1.3]", Texts(tree.Nodes));

				tree.DeleteNode(table.Rows[0]);
				Assert.Equal("1.1 1.2 1.3", Texts(tree.Nodes));
			}
		}

		/// <summary>
		/// A árvore tem o mestre e o seu detalhe; o nó de detalhe, sem formulário de edição, abre a
		/// lista do detalhe.
		/// </summary>
		[Fact]
		public void TheDetailTree_OpensTheSelectedNodesList()
		{
			SOLRITRAActionDetailTreeView action = new SOLRITRAActionDetailTreeView();
			action.Execute("TreeMasterTestAction");
			Application.DoEvents();
			SOLRITRAFormDetailTreeView form = Application.OpenForms.OfType<SOLRITRAFormDetailTreeView>().Last();
			TreeView tree = form.Controls.OfType<SplitContainer>().First().Panel1.Controls.OfType<TreeView>().First();
			Assert.Equal(1, tree.Nodes.Count);
			SOLRITRADetailTreeNode detail = (SOLRITRADetailTreeNode)tree.Nodes[0].Nodes[0];
			Assert.IsType<TreeDetailTestAction>(detail.Action);

			tree.SelectedNode = detail;
			Application.DoEvents();
			Assert.Equal(3, detail.FormView.bindingSource.Count);
			Assert.True(detail.FormView.Visible);
		}
	}
}
