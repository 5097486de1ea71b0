/*
 * Tests tree views: the product tree grouped by category, deleting a structured node,
 * master/detail trees built from code or from GACTIONDETAIL rows, and a master action whose
 * licence is refused. Each test instance uses its own alias with a random eight-character suffix,
 * so every test gets a fresh database. The constructor saves three user field definitions through
 * SOLRITRAUserFieldsDefComplServer: two for application P and one for F. Dispose closes the tree
 * forms a test left open and deletes that alias's database file.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.Example;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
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
			// Links the detail action with APLICACAO as both the master and the detail field.
			DetailActions.Add("TreeDetailTestAction", "APLICACAO", "APLICACAO");
		}
	}

	/// <summary>
	/// As categorias do exemplo, atrás do portão da licença.
	/// </summary>
	public class ArvoreCategoriaAction : ExemploCategoriaAction
	{
		public ArvoreCategoriaAction()
		{
			// Only licence and filter differ from the example's action. The GACTIONDETAIL row in
			// the detail test is keyed to this class's name.
			MustConsumeLicence = false;
			UseFilter = false;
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
			// Each definition is saved on its own: a dataset read with the same arguments gets one
			// new row and is saved before the next.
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
			// ToArray copies the matching forms first, because closing a form removes it from
			// OpenForms, and changing that collection while enumerating it would throw.
			foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f is SOLRITRAFormTreeView || f is SOLRITRAFormDetailTreeView).ToArray())
				form.Close();
			File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", _alias + ".db"));
		}

		private static string Texts(TreeNodeCollection nodes)
		{
			// Joins node texts with spaces and puts children in brackets after their parent,
			// recursively. For example: "1 [1.1 1.2 1.3]".
			return string.Join(" ", nodes.Cast<TreeNode>().Select(n => n.Text + (n.Nodes.Count > 0 ? " [" + Texts(n.Nodes) + "]" : "")));
		}

		/// <summary>
		/// Os produtos do exemplo e as suas categorias; a categoria FER tem dois produtos.
		/// </summary>
		private static void SaveProducts()
		{
			LookupExampleTests.SaveCategories();
			// Values follow the schema's column order. Category FER gets P1 and P3, and FRM gets
			// P2.
			TestDatabase.Save("ExemploProdutoServer", new object[] { "P1", "Parafuso", "FER" }, new object[] { "P2", "Martelo", "FRM" }, new object[] { "P3", "Prego", "FER" });
		}

		[Fact]
		public void TheProductTree_GroupsTheProductsByCategory_AndADoubleClickOpensTheRecord()
		{
			SaveProducts();
			ExemploProdutoTreeAction action = (ExemploProdutoTreeAction)SOLRITRABroker.CreateAction("ExemploProdutoTreeAction");
			action.MustConsumeLicence = false;
			action.UseFilter = false;
			action.ShowView(null);
			Application.DoEvents();
			SOLRITRATreeView tree = ((SOLRITRAFormTreeView)action.FormView).treeView;
			Assert.Equal("Categoria FER [P1 - Parafuso P3 - Prego] Categoria FRM [P2 - Martelo]", Texts(tree.Nodes));

			// The second child of the first category is P3 - Prego, which is why "Prego" is
			// expected from the opened record.
			tree.SelectedNode = tree.Nodes[0].Nodes[1];
			string opened = null;
			// OnDoubleClick is protected, so it is invoked by reflection. The edit form it opens
			// is modal, and the step reads NOME from its bound row before closing it.
			ModalSteps.Run(() => typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { EventArgs.Empty }),
				form =>
				{
					opened = ((SOLRITRAFormEdit)form).bindingSource.Row["NOME"].ToString();
					form.Close();
				});
			Assert.Equal("Prego", opened);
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
				// Codes such as "1.1" nest under "1", as the first assertion shows.
				tree.NodeKeyColumns = "+CODIGO";
				tree.NodeTextFormats = new[] { "{0};CODIGO" };
				tree.Load();
				Assert.Equal("1 [1.1 1.2 1.3]", Texts(tree.Nodes));

				// Deleting the row of "1" removes only that node. Its three children move up to
				// the root rather than being deleted.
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
			// The tree form is taken as the last open SOLRITRAFormDetailTreeView, and its tree is
			// found inside the first split container's left panel.
			SOLRITRAFormDetailTreeView form = Application.OpenForms.OfType<SOLRITRAFormDetailTreeView>().Last();
			TreeView tree = form.Controls.OfType<SplitContainer>().First().Panel1.Controls.OfType<TreeView>().First();
			Assert.Equal(1, tree.Nodes.Count);
			// The detail node built from DetailActions is the root's first child.
			SOLRITRADetailTreeNode detail = (SOLRITRADetailTreeNode)tree.Nodes[0].Nodes[0];
			Assert.IsType<TreeDetailTestAction>(detail.Action);

			// Selecting the detail node opens its list. It holds all three definitions saved by
			// the constructor.
			tree.SelectedNode = detail;
			Application.DoEvents();
			Assert.Equal(3, detail.FormView.bindingSource.Count);
			Assert.True(detail.FormView.Visible);
		}

		/// <summary>
		/// A action de detalhe configurada no banco (GACTIONDETAIL) para as categorias é o filho da
		/// raiz; o nó dos produtos lista os da categoria corrente e mostra o registro.
		/// </summary>
		[Fact]
		public void TheDetailTree_ShowsTheDetailsConfiguredForTheAction_WithTheCurrentRecordsRows()
		{
			SaveProducts();
			// Creates GACTIONDETAIL if needed, then adds one row linking the categories action to
			// ExemploProdutoAction through CODCATEGORIA on the master side and CATEGORIA on the
			// detail side.
			TestDatabase.Run("CREATE TABLE IF NOT EXISTS GACTIONDETAIL (IDACTION TEXT, IDDETAILACTION TEXT, DETAILTYPE TEXT, MASTERFIELDS TEXT, DETAILFIELDS TEXT, ENTRYPARAMETERS TEXT, GROUPINDEX INTEGER, GROUPNAME TEXT, NIVEL INTEGER, REQUIRED TEXT, AUTOLOAD TEXT, CODCOLIGADA INTEGER, CODSISTEMA TEXT, CODUSUARIO TEXT)");
			TestDatabase.Run("INSERT INTO GACTIONDETAIL (IDACTION, IDDETAILACTION, DETAILTYPE, MASTERFIELDS, DETAILFIELDS, ENTRYPARAMETERS, GROUPINDEX, GROUPNAME, NIVEL, REQUIRED, AUTOLOAD) VALUES " +
				"('ArvoreCategoriaAction', 'ExemploProdutoAction', 'I', 'CODCATEGORIA', 'CATEGORIA', '', 0, '', 1, 'F', 'T')");
			new SOLRITRAActionDetailTreeView().Execute("ArvoreCategoriaAction");
			Application.DoEvents();
			TreeView tree = ModalSteps.Find<TreeView>(Application.OpenForms.OfType<SOLRITRAFormDetailTreeView>().Last());
			SOLRITRADetailTreeNode root = (SOLRITRADetailTreeNode)tree.Nodes[0];
			Assert.Equal("Categorias [Produtos]", Texts(tree.Nodes));
			SOLRITRADetailTreeNode products = (SOLRITRADetailTreeNode)root.Nodes[0];
			// Reports the current category, its product count and the current product's name. For
			// FER this gives "FER: 2 Parafuso|".
			Func<string> shown = () => root.FormEdit.bindingSource.Row["CODCATEGORIA"] + ": " + products.FormView.bindingSource.Count + " " + products.FormEdit.bindingSource.Row["NOME"] + "|";
			tree.SelectedNode = products;
			string first = shown();
			// Outra categoria escolhida na lista da raiz: o nó dos produtos mostra os dela.
			tree.SelectedNode = root;
			// Position 1 is the second category, FRM, which has one product, Martelo.
			root.FormView.bindingSource.Position = 1;
			tree.SelectedNode = products;
			Assert.True(products.FormEdit.Visible);
			Assert.Equal("FER: 2 Parafuso|FRM: 1 Martelo|", first + shown());
		}

		/// <summary>
		/// Do início, a licença da action mestre é recusada: a árvore termina sem erro, como as
		/// outras actions.
		/// </summary>
		[Fact]
		public void TheDetailTree_EndsQuietly_WhenTheMasterActionsLicenceIsRefused()
		{
			string message = null;
			// The licence server is turned off in finally, even when a step fails.
			SOLRITRALicence.TryTurnOnLicenceServer();
			try
			{
				// Two dialogs are expected in order: the licence dialog, cancelled through
				// btnCanncel, then a message whose texts must contain "cancelada". No detail tree
				// form may stay open afterwards.
				ModalSteps.Run(() => SOLRITRABroker.CreateAction("SOLRITRAActionDetailTreeView").Execute("ExemploCategoriaAction"),
					licence => ModalSteps.Find<Button>(licence, "btnCanncel").PerformClick(),
					cancelled =>
					{
						message = ModalSteps.TextOf(cancelled);
						cancelled.Close();
					});
			}
			finally
			{
				SOLRITRALicence.TryTurnOffLicenceServer();
			}
			Application.DoEvents();
			Assert.Contains("cancelada", message);
			Assert.Empty(Application.OpenForms.OfType<SOLRITRAFormDetailTreeView>());
		}
	}
}
