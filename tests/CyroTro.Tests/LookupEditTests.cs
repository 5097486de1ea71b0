/*
 * Tests the SOLRITRALookupEdit box on a product edit form built in code. LookupEditProdutoForm
 * binds a text box to CATEGORIA and wires a lookup server over the category action: CATEGORIA is
 * matched against CODCATEGORIA, and the box shows DESCRICAO. Each test instance works on its own
 * alias database, sets the session user and saves the three example categories. Dispose resets the
 * company code and deletes that database file. Each test opens the form through
 * ExemploProdutoAction inside ModalSteps.Run and ends the form by setting DialogResult.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.Example;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
	/// <summary>
	/// A edição de um produto em que a categoria é mostrada por uma caixa SOLRITRALookupEdit
	/// ligada a um SOLRITRALookupServer sobre a ação das categorias do exemplo.
	/// </summary>
	public class LookupEditProdutoForm : SOLRITRAFormEdit
	{
		/// <summary>
		/// The fields are internal so the tests can reach the code box, the lookup box and its
		/// server directly.
		/// </summary>
		internal SOLRITRATextBox textCategoria;
		internal SOLRITRALookupEdit lookupEditCategoria;
		internal SOLRITRALookupServer lookupServerCategoria;

		public LookupEditProdutoForm()
		{
			// The schema read from ExemploProdutoServer gives an empty table whose columns the
			// bindings below need. Without it, the CATEGORIA binding would have no column to bind
			// to.
			DataSet dataSet = new DataSet();
			new SOLRITRADataClient("ExemploProdutoServer").ReadSchema(dataSet, null);
			bindingSource.DataSource = dataSet;
			bindingSource.DataMember = dataSet.Tables[0].TableName;
			this.textCategoria = new SOLRITRATextBox();
			this.lookupServerCategoria = new SOLRITRALookupServer();
			this.lookupEditCategoria = new SOLRITRALookupEdit();
			// The code typed in this box is the key the lookup checks.
			this.textCategoria.DataBindings.Add("Text", this.bindingSource, "CATEGORIA");
			this.textCategoria.Location = new Point(16, 28);
			this.textCategoria.Name = "textCategoria";
			this.textCategoria.TabIndex = 1;
			// The lookup rows come from the category action. AutoLoadView loads them without a
			// filter step, and both the code and the description are returned for the matched row.
			this.lookupServerCategoria.Action = "ExemploCategoriaAction";
			this.lookupServerCategoria.AutoLoadView = true;
			this.lookupServerCategoria.BindingSource = this.bindingSource;
			this.lookupServerCategoria.KeyFields = "CATEGORIA";
			this.lookupServerCategoria.LookupKeyFields = "CODCATEGORIA";
			this.lookupServerCategoria.LookupResultFields = "CODCATEGORIA;DESCRICAO";
			// LookupField picks which result field the box displays.
			this.lookupEditCategoria.LookupField = "DESCRICAO";
			this.lookupEditCategoria.LookupServer = this.lookupServerCategoria;
			this.lookupEditCategoria.Location = new Point(120, 28);
			this.lookupEditCategoria.Name = "lookupEditCategoria";
			// TabIndex 0 puts the lookup box before the code box (1) in the tab order.
			this.lookupEditCategoria.TabIndex = 0;
			this.pageMain.Controls.Add(this.textCategoria);
			this.pageMain.Controls.Add(this.lookupEditCategoria);
		}
	}

	/// <summary>
	/// A caixa SOLRITRALookupEdit num formulário de edição: o código digitado é conferido e a caixa
	/// mostra a descrição; o botão abre o diálogo de escolha; o hyperlink abre o registro pela ação
	/// da categoria.
	/// </summary>
	public class LookupEditTests : IDisposable
	{
		/// <summary>
		/// Prefix plus the first eight hex digits of a new GUID, such as LKED1a2b3c4d, so each test
		/// instance has its own database file.
		/// </summary>
		private readonly string _alias = "LKED" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public LookupEditTests()
		{
			TestDatabase.UseAlias(_alias);
			SOLRITRASession.Context.CodUsuario = "mestre";
			// Reuses the categories FER, FRM and ELE saved by LookupExampleTests.
			LookupExampleTests.SaveCategories();
		}

		public void Dispose()
		{
			SOLRITRASession.Context.CodColigada = 0;
			// Deletes the alias database from the testdata folder under the application base
			// directory.
			File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", _alias + ".db"));
		}

		/// <summary>
		/// FormName makes the product action open LookupEditProdutoForm instead of its usual form.
		/// MustConsumeLicence is switched off for the product action.
		/// </summary>
		private static ExemploProdutoAction Action()
		{
			ExemploProdutoAction action = new ExemploProdutoAction();
			action.FormName = "LookupEditProdutoForm";
			action.MustConsumeLicence = false;
			return action;
		}

		private static string Category(Form form)
		{
			// Reads CATEGORIA from the row the form's binding source is positioned on.
			return Convert.ToString(((DataRowView)((SOLRITRAFormEdit)form).bindingSource.Current)["CATEGORIA"]);
		}

		[Fact]
		public void ATypedCode_FillsTheKeyAndTheBox_AndAWrongOneIsRefused()
		{
			string description = null, refused = null, after = null;
			bool valid = true;
			// The cast selects the object[] overload of Execute when passing null.
			ModalSteps.Run(() => Action().Execute((object[])null), form =>
			{
				LookupEditProdutoForm edit = (LookupEditProdutoForm)form;
				edit.textCategoria.Text = "FRM";
				form.ValidateChildren();
				// Both values are joined with "|" so one assertion checks the shown text and the
				// stored key, as in Ferramentas|FRM.
				description = edit.lookupEditCategoria.LookupText + "|" + Category(form);
				// Message runs the step that raises the refusal dialog and returns the dialog's
				// text.
				refused = ModalDialogs.Message(() =>
				{
					edit.textCategoria.Text = "XYZ";
					valid = form.ValidateChildren();
				});
				// After the refusal the row still holds XYZ; the bad code is not cleared.
				after = Category(form);
				form.DialogResult = DialogResult.OK;
			});
			Assert.Equal("Ferramentas|FRM", description);
			Assert.Equal("Valor inválido para o campo CATEGORIA.", refused);
			Assert.False(valid);
			Assert.Equal("XYZ", after);
		}

		[Fact]
		public void TheButton_PicksARow_AndTheHyperlinkOpensTheCategoryActionForIt()
		{
			string chosen = null, link = null;
			ModalSteps.Run(() => Action().Execute((object[])null), form =>
			{
				LookupEditProdutoForm edit = (LookupEditProdutoForm)form;
				// The lookup box's btnAction opens the pick dialog, which the inner step drives.
				ModalSteps.Run(() => ModalSteps.Find<Button>(edit.lookupEditCategoria, "btnAction").PerformClick(), dialog =>
				{
					DataGridView rows = ModalSteps.Find<DataGridView>(dialog);
					// Selects the third row, which the assertion expects to be ELE. Setting
					// CurrentCell in the CODCATEGORIA column moves the selection there.
					rows.CurrentCell = rows.Rows[2].Cells[rows.Columns["CODCATEGORIA"].Index];
					ModalSteps.Find<Button>(dialog, "buttonOk").PerformClick();
				});
				// Picking fills the description, the bound key and the code box at once:
				// Elétricos|ELE|ELE.
				chosen = edit.lookupEditCategoria.LookupText + "|" + Category(form) + "|" + edit.textCategoria.Text;
				// OnMouseUp is protected, so it is invoked by reflection on the box's first child
				// as a left click at (2,2). The dialog that follows, captured by Message, is the
				// licence prompt asserted below.
				link = ModalDialogs.Message(() => typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(edit.lookupEditCategoria.Controls[0], new object[] { new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0) }));
				form.DialogResult = DialogResult.OK;
			});
			Assert.Equal("Elétricos|ELE|ELE", chosen);
			Assert.Equal("Deseja iniciar a utilização do servidor de licenças?", link);
		}

		[Fact]
		public void AnOpenedRecord_ShowsItsDescription_OrTheInvalidMarkForAnUnknownCode()
		{
			// P2 points at ZZZ, a code that matches no saved category.
			TestDatabase.Save("ExemploProdutoServer", new object[] { "P1", "Parafuso", "FER" }, new object[] { "P2", "Prego", "ZZZ" });
			string shown = "";
			// Each product is opened by its key in turn. shown collects the box text with a "|"
			// after each, so P1's text comes first.
			foreach (string product in new[] { "P1", "P2" })
				ModalSteps.Run(() => Action().Execute(new object[] { product }), form =>
				{
					shown += ((LookupEditProdutoForm)form).lookupEditCategoria.LookupText + "|";
					form.DialogResult = DialogResult.OK;
				});
			Assert.Equal("Ferragens|(Valor inválido)|", shown);
		}

		[Fact]
		public void ARequiredKeyLeftEmpty_IsMarkedOnTheBox()
		{
			string refused = null;
			bool focused = false;
			ModalSteps.Run(() => Action().Execute((object[])null), form =>
			{
				LookupEditProdutoForm edit = (LookupEditProdutoForm)form;
				// Makes CATEGORIA non-nullable on the form's table, so posting the new, empty row
				// is refused.
				edit.bindingSource.Table.Columns["CATEGORIA"].AllowDBNull = false;
				try
				{
					edit.bindingSource.Post();
				}
				catch (ApplicationException e)
				{
					refused = e.Message;
				}
				// ContainsFocus is true when focus sits on a child of the lookup box, which is
				// where the refusal moves it.
				focused = edit.lookupEditCategoria.ContainsFocus;
				form.DialogResult = DialogResult.OK;
			});
			Assert.Equal("O campo Categoria é obrigatório.", refused);
			Assert.True(focused);
		}
	}
}
