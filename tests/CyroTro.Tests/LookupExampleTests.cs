/*
 * Tests the category lookup of the example product forms. It checks the SOLRITRALookup control on
 * the edit form, by typed code and by autocomplete, and the popup lookup in the CATEGORIA cell of
 * the editable master view. Each instance uses its own alias database, sets the session user and
 * saves the three categories through SaveCategories. SaveCategories is also used by
 * LookupEditTests. Dispose resets the company code and deletes the database file.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.Example;
using CyroTro.WinForms;
using CyroTro.WinForms.Service;
using DevExpress.XtraEditors.Repository;
using Xunit;

namespace CyroTro.Tests
{
	/// <summary>
	/// O lookup da categoria do produto do exemplo: no formulário de edição (código digitado,
	/// autocompletar) e na célula do grid editável.
	/// </summary>
	public class LookupExampleTests : IDisposable
	{
		/// <summary>
		/// Prefix plus eight hex digits of a new GUID, so each instance has a database file of its
		/// own.
		/// </summary>
		private readonly string _alias = "LKEX" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public LookupExampleTests()
		{
			TestDatabase.UseAlias(_alias);
			SOLRITRASession.Context.CodUsuario = "mestre";
			SaveCategories();
		}

		/// <summary>As três categorias do exemplo que os testes de lookup usam.</summary>
		internal static void SaveCategories()
		{
			// Each row is a code and its description. The tests rely on these three codes and on
			// the order in which they are saved.
			TestDatabase.Save("ExemploCategoriaServer", new object[] { "FER", "Ferragens" }, new object[] { "FRM", "Ferramentas" }, new object[] { "ELE", "Elétricos" });
		}

		public void Dispose()
		{
			SOLRITRASession.Context.CodColigada = 0;
			File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", _alias + ".db"));
		}

		[Fact]
		public void EditForm_ATypedCategoryCode_BringsItsDescription_AndAWrongOneIsRefused()
		{
			ExemploProdutoAction action = new ExemploProdutoAction();
			action.MustConsumeLicence = false;
			string description = null, refused = null, after = null;
			bool valid = true;
			ModalSteps.Run(() => action.Execute((object[])null), form =>
			{
				// The action opens its own edit form, so the code box and the lookup are found by
				// control name.
				SOLRITRATextBox code = ModalSteps.Find<SOLRITRATextBox>(form, "textCategoria");
				SOLRITRALookup lookup = ModalSteps.Find<SOLRITRALookup>(form, "lookupCategoria");
				code.Text = "FRM";
				form.ValidateChildren();
				// The lookup's first child holds the description it shows.
				description = lookup.Controls[0].Text;
				refused = ModalDialogs.Message(() =>
				{
					code.Text = "XYZ";
					valid = form.ValidateChildren();
				});
				// The refused code leaves the lookup marked invalid while the bound row keeps XYZ.
				after = lookup.Controls[0].Text + "|" + ((DataRowView)((SOLRITRAFormEdit)form).bindingSource.Current)["CATEGORIA"];
				form.DialogResult = DialogResult.OK;
			});
			Assert.Equal("Ferramentas", description);
			Assert.Equal("Valor inválido para o campo CATEGORIA.", refused);
			Assert.False(valid);
			Assert.Equal("(Valor inválido)|XYZ", after);
		}

		[Fact]
		public void EditForm_TypedLetters_OpenTheAutoCompleteList_FromTheMinimum()
		{
			ExemploProdutoAction action = new ExemploProdutoAction();
			action.MustConsumeLicence = false;
			string waiting = null;
			int rows = 0;
			string chosen = null;
			ModalSteps.Run(() => action.Execute((object[])null), form =>
			{
				// The lookup's first child is the text box that autocomplete listens to.
				TextBox text = (TextBox)ModalSteps.Find<SOLRITRALookup>(form, "lookupCategoria").Controls[0];
				// Two letters are too few to search: the autocomplete list opens showing only a
				// label asking for one more character.
				text.Text = "Fe";
				Form list = null;
				// The list form is found among the open forms by its type name; if several match,
				// the last one wins.
				foreach (Form open in Application.OpenForms)
					if (open.GetType().Name == "SOLRITRALookupAutoCompleteForm")
						list = open;
				// Reads the label text.
				waiting = ModalSteps.Find<Label>(list).Text;
				// Four letters reach the minimum and start the search.
				text.Text = "Ferr";
				DataGridView grid = ModalSteps.Find<DataGridView>(list);
				// Waits up to 40 × 100 ms, about four seconds, pumping messages, until the result
				// grid becomes visible.
				for (int i = 0; i < 40 && !grid.Visible; i++)
				{
					System.Threading.Thread.Sleep(100);
					Application.DoEvents();
				}
				// "Ferr" matches Ferragens and Ferramentas but not Elétricos, hence 2 rows.
				rows = grid.Rows.Count;
				// OnKeyDown is protected and is invoked by reflection. Down then Enter picks the
				// row the assertion expects, FRM, and writes it both to the bound CATEGORIA and to
				// the code box.
				MethodInfo keyDown = typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance);
				keyDown.Invoke(text, new object[] { new KeyEventArgs(Keys.Down) });
				keyDown.Invoke(text, new object[] { new KeyEventArgs(Keys.Enter) });
				chosen = ((DataRowView)((SOLRITRAFormEdit)form).bindingSource.Current)["CATEGORIA"] + "|"
					+ ModalSteps.Find<SOLRITRATextBox>(form, "textCategoria").Text;
				form.DialogResult = DialogResult.OK;
			});
			Assert.Equal("Digite mais 1 caractere(s) para iniciar a pesquisa.", waiting);
			Assert.Equal(2, rows);
			Assert.Equal("FRM|FRM", chosen);
		}
	
		[Fact]
		public void EditableMasterView_TheCategoryCellsLookup_FillsTheCellWithTheChosenRow()
		{
			// Saves one product, P1 in category FER, so the editable grid has a row to edit.
			SOLRITRADataClient products = new SOLRITRADataClient("ExemploProdutoServer");
			DataSet dataSet = new DataSet();
			products.ReadSchema(dataSet, null);
			DataRow product = dataSet.Tables[0].NewRow();
			product["CODPRODUTO"] = "P1";
			product["NOME"] = "Parafuso";
			product["CATEGORIA"] = "FER";
			dataSet.Tables[0].Rows.Add(product);
			products.SaveRecord(dataSet, null);
			ExemploProdutoMasterViewEditableAction action = new ExemploProdutoMasterViewEditableAction();
			action.MustConsumeLicence = false;
			// The filter dialog is skipped and the view is given the filter "1 = 1", which loads
			// every product. DoEvents lets the form finish loading.
			action.UseFilter = false;
			action.UserFilter = new object[] { "1 = 1" };
			action.ShowView(null);
			Application.DoEvents();
			SOLRITRAFormMasterViewEditable form = (SOLRITRAFormMasterViewEditable)action.FormView;
			try
			{
				DataGridView grid = ModalSteps.Find<DataGridView>(form);
				int categoria = -1;
				// Finds the grid column bound to CATEGORIA by its DataPropertyName.
				foreach (DataGridViewColumn column in grid.Columns)
					if (column.DataPropertyName == "CATEGORIA")
						categoria = column.Index;
				grid.CurrentCell = grid.Rows[0].Cells[categoria];
				// Starting the edit opens the cell's popup lookup. DoEvents lets it show.
				grid.BeginEdit(false);
				Application.DoEvents();
				// The lookup control is reached through the column's popup container editor.
				SOLRITRALookup lookup = ((SOLRITRAPopupContainerControlLookup)((RepositoryItemPopupContainerEdit)
					form.masterView.Columns["CATEGORIA"].ColumnEdit).PopupControl).LookupControl;
				// Its grandparent is the drop-down hosting the popup, and it must be visible.
				Assert.True(lookup.Parent.Parent is ToolStripDropDown && lookup.Parent.Parent.Visible);
				// The cell's FER shows as Ferragens.
				Assert.Equal("Ferragens", lookup.Controls[0].Text);
				ModalSteps.Run(() => ModalSteps.Find<Button>(lookup, "buttonLookup").PerformClick(), dialog =>
				{
					DataGridView rows = ModalSteps.Find<DataGridView>(dialog);
					// Row index 1 of the pick dialog is FRM, which the assertion checks ends up in
					// the cell.
					rows.CurrentCell = rows.Rows[1].Cells[rows.Columns["CODCATEGORIA"].Index];
					ModalSteps.Find<Button>(dialog, "buttonOk").PerformClick();
				});
				Assert.Equal("FRM", grid.Rows[0].Cells[categoria].Value);
			}
			finally
			{
				// Close runs inside CloseNext, so any dialog that closing the edited view raises
				// is dismissed.
				ModalDialogs.CloseNext(() => form.Close());
			}
		}
	}
}
