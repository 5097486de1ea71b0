/*
 * Tests the example product master views: the read-only view with its default grouping and saved
 * layout, and the editable view with row validation and saving. Each instance uses its own alias
 * and a user name with the alias appended, then inserts products P1 to P3 through
 * ExemploProdutoServer. Show opens a view without a dialog, with all records. ColumnMenu
 * reproduces a right-click on a column header. Dispose deletes the database and the layout files
 * whose names contain the alias.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.Example;
using CyroTro.WinForms;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace CyroTro.Tests
{
	/// <summary>
	/// A vista mestre do exemplo: o agrupamento padrão da action e o layout guardado.
	/// </summary>
	public class MasterViewTests : IDisposable
	{
		private readonly string _alias = "MESTRE" + Guid.NewGuid().ToString("N").Substring(0, 8);
		private readonly SOLRITRADataClient _client = new SOLRITRADataClient("ExemploProdutoServer");

		public MasterViewTests()
		{
			TestDatabase.UseAlias(_alias);
			// Appending the alias to the user name makes the layout files, named after action and
			// user, unique to this instance.
			SOLRITRASession.Context.CodUsuario = "mestre" + _alias;
			Insert("P1", "Parafuso", "Ferragem");
			Insert("P2", "Martelo", "Ferramenta");
			Insert("P3", "Prego", "Ferragem");
		}

		public void Dispose()
		{
			SOLRITRASession.Context.CodColigada = 0;
			File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", _alias + ".db"));
			// Matches the layout files saved for this instance's user, as in
			// MV-<action>-mestre<alias>-*.xml.
			foreach (string file in Directory.GetFiles(Directory.GetCurrentDirectory(), "MV-*" + _alias + "-*.xml"))
				File.Delete(file);
		}

		/// <summary>
		/// Reads the schema, adds one filled row and saves it through the data client.
		/// </summary>
		private void Insert(string code, string name, string category)
		{
			DataSet dataSet = new DataSet();
			_client.ReadSchema(dataSet, null);
			DataRow row = dataSet.Tables[0].NewRow();
			row["CODPRODUTO"] = code;
			row["NOME"] = name;
			row["CATEGORIA"] = category;
			dataSet.Tables[0].Rows.Add(row);
			_client.SaveRecord(dataSet, null);
		}

		/// <summary>
		/// A vista aberta com todos os registros (o que o usuário pediria na pesquisa).
		/// </summary>
		private static SOLRITRAFormMasterView Show(SOLRITRAActionView action)
		{
			action.MustConsumeLicence = false;
			// Skipping the filter and passing "1 = 1" loads every record. DoEvents lets the form
			// finish loading before it is returned.
			action.UseFilter = false;
			action.UserFilter = new object[] { "1 = 1" };
			action.ShowView(null);
			Application.DoEvents();
			return (SOLRITRAFormMasterView)action.FormView;
		}

		[Fact]
		public void MasterView_GroupsByTheActionsDefaultColumns_AndSavesTheLayout()
		{
			ExemploProdutoMasterViewAction action = new ExemploProdutoMasterViewAction();
			SOLRITRAFormMasterView form = Show(action);
			try
			{
				// The three inserted products are loaded.
				Assert.Equal(3, form.bindingSource.Count);
				// The action's default groups by CATEGORIA alone, in ascending order.
				Assert.Equal("CATEGORIA", form.masterView.GroupedColumns[0].FieldName);
				Assert.Equal(1, form.masterView.GroupedColumns.Count);
				Assert.Equal(DevExpress.Data.ColumnSortOrder.Ascending, form.masterView.GroupedColumns[0].SortOrder);
				Assert.Equal("Categoria", form.masterView.Columns["CATEGORIA"].Caption);

				// O usuário reagrupa pelo menu do cabeçalho: desagrupa a categoria e agrupa pelo nome.
				ColumnMenu(form, "CATEGORIA", "Desagrupar");
				// The menu captions are matched exactly as the grid shows them.
				ColumnMenu(form, "NOME", "Agrupar por esta coluna");
				Assert.Equal("NOME", form.masterView.GroupedColumns[0].FieldName);
			}
			finally
			{
				form.Close();
			}
			// Closing saves exactly one layout file for this action and user.
			Assert.Single(Directory.GetFiles(Directory.GetCurrentDirectory(), "MV-ExemploProdutoMasterViewAction-mestre" + _alias + "-*.xml"));

			// Reaberta, a vista guarda o agrupamento do usuário: o padrão da action não o troca.
			form = Show(new ExemploProdutoMasterViewAction());
			try
			{
				Assert.Equal(1, form.masterView.GroupedColumns.Count);
				Assert.Equal("NOME", form.masterView.GroupedColumns[0].FieldName);
			}
			finally
			{
				form.Close();
			}
		}

		/// <summary>
		/// Como o usuário: clique direito no cabeçalho da coluna e o item do menu. O menu é
		/// escondido antes de aparecer e o item é clicado pelo seu próprio código.
		/// </summary>
		private static void ColumnMenu(SOLRITRAFormMasterView form, string fieldName, string caption)
		{
			DXMenuItem found = null;
			// Records the item with the wanted caption and hides every item, so the menu never
			// appears on screen.
			GridMenuEventHandler handler = delegate(object sender, GridMenuEventArgs e)
			{
				foreach (DXMenuItem item in e.Menu.Items)
				{
					if (item.Caption == caption)
						found = item;
					item.Visible = false;
				}
			};
			// The handler is attached only for this click and removed in finally, so later menus
			// are untouched.
			form.masterView.ShowGridMenu += handler;
			try
			{
				DataGridView grid = ModalSteps.Find<DataGridView>(form);
				int column = ColumnIndex(grid, fieldName);
				// The header click is protected and is invoked by reflection with row -1, the
				// header, and the right button.
				typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid,
					new object[] { new DataGridViewCellMouseEventArgs(column, -1, 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)) });
			}
			finally
			{
				form.masterView.ShowGridMenu -= handler;
			}
			Assert.NotNull(found);
			// PerformClick on the menu item is non-public and is invoked by reflection.
			typeof(DXMenuItem).GetMethod("PerformClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(found, null);
			Application.DoEvents();
		}

		/// <summary>
		/// Returns the index of the column bound to the field, or -1 when there is none.
		/// </summary>
		private static int ColumnIndex(DataGridView grid, string fieldName)
		{
			foreach (DataGridViewColumn column in grid.Columns)
				if (column.DataPropertyName == fieldName)
					return column.Index;
			return -1;
		}

		[Fact]
		public void MasterViewEditable_ShowsTheProducts_RefusesARowWithoutName_AndSavesAValidEdit()
		{
			ExemploProdutoMasterViewEditableAction action = new ExemploProdutoMasterViewEditableAction();
			SOLRITRAFormMasterViewEditable form = (SOLRITRAFormMasterViewEditable)Show(action);
			try
			{
				DataGridView grid = ModalSteps.Find<DataGridView>(form);
				Assert.Equal(3, grid.Rows.Count);
				int nome = -1;
				foreach (DataGridViewColumn column in grid.Columns)
					if (column.DataPropertyName == "NOME")
						nome = column.Index;
				int row = -1;
				// Finds Martelo's row, since the grid's row order may differ from the insertion
				// order.
				for (int i = 0; i < grid.Rows.Count; i++)
					if ((string)grid.Rows[i].Cells[nome].Value == "Martelo")
						row = i;
				Assert.True(row >= 0);

				grid.CurrentCell = grid.Rows[row].Cells[nome];
				// Clears the name and moves to the next row. With row 2, (2 + 1) % 3 takes the
				// selection to row 0. The rule refuses the row, sets its error text and keeps the
				// current cell on it.
				grid.Rows[row].Cells[nome].Value = "";
				grid.CurrentCell = grid.Rows[(row + 1) % 3].Cells[nome];
				Application.DoEvents();
				Assert.Equal("Informe o nome do produto.", grid.Rows[row].ErrorText);
				Assert.Equal(row, grid.CurrentCell.RowIndex);

				// A valid name clears the error when the selection leaves the row.
				grid.Rows[row].Cells[nome].Value = "Martelo de bola";
				grid.CurrentCell = grid.Rows[(row + 1) % 3].Cells[nome];
				Application.DoEvents();
				Assert.Equal("", grid.Rows[row].ErrorText);
				// Gravado com a linha alterada ainda em foco: os dados lidos de novo não a validam.
				grid.CurrentCell = grid.Rows[row].Cells[nome];
				grid.Rows[row].Cells[nome].Value = "Martelo de unha";
				form.bindingSource.Save();
				Assert.False(form.bindingSource.HasChanges());
			}
			finally
			{
				// Any edit still pending after a failure is rejected before closing.
				form.bindingSource.DataSet.RejectChanges();
				form.Close();
			}
			// Reading the view again from the server shows the saved name for P2.
			DataSet view = new DataSet();
			_client.ReadView(view, new object[] { "1 = 1" }, null);
			Assert.Equal("Martelo de unha", view.Tables[0].Select("CODPRODUTO = 'P2'")[0]["NOME"]);
		}

		[Fact]
		public void MasterViewEditable_ANewRowIsRefusedWithTheRulesMessage_AndOnceFixedIsSavedOnClosing()
		{
			SOLRITRAFormMasterViewEditable form = (SOLRITRAFormMasterViewEditable)Show(new ExemploProdutoMasterViewEditableAction());
			DataGridView grid = ModalSteps.Find<DataGridView>(form);
			try
			{
				// Como o usuário: o botão Novo da barra põe uma linha nova no grid.
				ToolBar bar = (ToolBar)typeof(SOLRITRAToolBar).GetField("toolBar", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form.toolBar);
				ToolBarButton insert = (ToolBarButton)typeof(SOLRITRAToolBar).GetField("btnInsert", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form.toolBar);
				typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(bar, new object[] { new ToolBarButtonClickEventArgs(insert) });
				Application.DoEvents();
				// The three products plus the new row.
				Assert.Equal(4, grid.Rows.Count);
				int row = -1;
				// The new row is the one whose DataRow is in the Added state.
				for (int i = 0; i < grid.Rows.Count; i++)
					if (((DataRowView)grid.Rows[i].DataBoundItem).Row.RowState == DataRowState.Added)
						row = i;
				// The next row, modulo the row count, is used as somewhere to move to.
				int other = (row + 1) % grid.Rows.Count;

				grid.CurrentCell = grid.Rows[row].Cells[ColumnIndex(grid, "CODPRODUTO")];
				grid.Rows[row].Cells[ColumnIndex(grid, "CODPRODUTO")].Value = "P4";
				grid.Rows[row].Cells[ColumnIndex(grid, "NOME")].Value = "Serrote";
				// A negative price makes the rule refuse the row when it is left, and the
				// selection stays on it.
				grid.Rows[row].Cells[ColumnIndex(grid, "PRECO")].Value = -5.0;
				grid.CurrentCell = grid.Rows[other].Cells[0];
				Application.DoEvents();
				Assert.Equal("O preço não pode ser negativo.", grid.Rows[row].ErrorText);
				Assert.Equal(row, grid.CurrentCell.RowIndex);

				grid.Rows[row].Cells[ColumnIndex(grid, "PRECO")].Value = 12.3;
				grid.CurrentCell = grid.Rows[other].Cells[0];
				Application.DoEvents();
				Assert.Equal("", grid.Rows[row].ErrorText);

				// Ao fechar com alterações pendentes o form pergunta se grava: Sim.
				ModalSteps.Run(() => form.Close(), dialog => ModalSteps.FindButton(dialog, "Yes").PerformClick());
			}
			finally
			{
				// Only when the form survived a failure: the pending changes are rejected, so
				// Close does not ask again.
				if (!form.IsDisposed)
				{
					form.bindingSource.DataSet.RejectChanges();
					form.Close();
				}
			}

			form = (SOLRITRAFormMasterViewEditable)Show(new ExemploProdutoMasterViewEditableAction());
			try
			{
				// Rows.Find looks P4 up by the table's primary key.
				DataRow saved = form.bindingSource.Table.Rows.Find("P4");
				Assert.Equal("Serrote", saved["NOME"]);
				Assert.Equal(12.3, saved["PRECO"]);
				Assert.Equal(4, ModalSteps.Find<DataGridView>(form).Rows.Count);
			}
			finally
			{
				form.Close();
			}
		}
	}
}
