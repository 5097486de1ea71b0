/*
 * Tests the complementary fields of the example product table and the dynamic tables such fields
 * can use, by driving the real forms through ModalSteps. Each test gets its own alias database,
 * seeds field definitions or tables, and opens a form through an action with licence consumption
 * turned off. It then fills or reads the form's controls inside a modal step, and afterwards
 * checks the result by reopening the form or reading through a data client. Dispose resets the
 * company code and deletes the alias's database file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.Example;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
	/// <summary>
	/// Os campos complementares da tabela do exemplo na aba do seu formulário de edição, e as
	/// tabelas dinâmicas que um campo usa.
	/// </summary>
	public class UserFieldsTests : IDisposable
	{
		/// <summary>
		/// Eight hex digits of a GUID make the alias unique per test instance, so no test sees
		/// another's rows; Dispose deletes the file by this same name.
		/// </summary>
		private readonly string _alias = "CAMPOS" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public UserFieldsTests()
		{
			// UseAlias also sets the session company to 1, which Define picks up from the context
			// and which SaveTable writes literally into its key rows.
			TestDatabase.UseAlias(_alias);
			SOLRITRASession.Context.CodUsuario = "mestre";
		}

		public void Dispose()
		{
			// Undoes the company code that UseAlias set, then removes the database file named
			// after this instance's alias.
			SOLRITRASession.Context.CodColigada = 0;
			File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", _alias + ".db"));
		}

		/// <summary>
		/// Takes pairs of field name and field type, e.g. Define("QTD", Integer) saves one field
		/// captioned "Campo QTD" for application X and table EXPRODUTOCOMPL. An odd number of
		/// arguments fails at fields[i + 1], and a second item that is not a SOLRITRAUserFieldType
		/// fails the cast.
		/// </summary>
		internal static void Define(params object[] fields)
		{
			SOLRITRAUserFields userFields = new SOLRITRAUserFields(SOLRITRASession.Context);
			userFields.CodAplicacao = "X";
			userFields.TableName = "EXPRODUTOCOMPL";
			for (int i = 0; i < fields.Length; i += 2)
			{
				SOLRITRAUserField field = new SOLRITRAUserField();
				field.FieldName = (string)fields[i];
				field.Caption = "Campo " + fields[i];
				field.FieldType = (SOLRITRAUserFieldType)fields[i + 1];
				userFields.Add(field);
			}
			userFields.SaveFields();
		}

		/// <summary>
		/// Keys the record view's items by Name, so a later item with the same name replaces an
		/// earlier one; only the first SOLRITRAUserFieldsView found depth-first is read.
		/// </summary>
		internal static Dictionary<string, SOLRITRARecordViewItemBase> Items(Form form)
		{
			Dictionary<string, SOLRITRARecordViewItemBase> items = new Dictionary<string, SOLRITRARecordViewItemBase>();
			foreach (SOLRITRARecordViewItemBase item in ((SOLRITRARecordView)ModalSteps.Find<SOLRITRAUserFieldsView>(form)).Items)
				items[item.Name] = item;
			return items;
		}

		/// <summary>Como o usuário: abre a aba dos campos complementares.</summary>
		internal static SOLRITRAUserFieldsView ShowUserFields(Form form)
		{
			// The view sits in a TabPage inside a TabControl; DoEvents handles the messages from
			// the tab change before the caller reads or sets the tab's editors.
			SOLRITRAUserFieldsView view = ModalSteps.Find<SOLRITRAUserFieldsView>(form);
			((TabControl)view.Parent.Parent).SelectedTab = (TabPage)view.Parent;
			Application.DoEvents();
			return view;
		}

		[Fact]
		public void EditForm_ShowsTheUserFieldsOfEachType_AndSavesAndReloadsTheirValues()
		{
			// One field of each of six types, so the test can check the editor chosen for each
			// type and the type each value comes back as.
			Define("TEXTO", SOLRITRAUserFieldType.String, "QTD", SOLRITRAUserFieldType.Integer, "PESO", SOLRITRAUserFieldType.Float,
				"VALIDADE", SOLRITRAUserFieldType.Date, "OBS", SOLRITRAUserFieldType.Memo, "MOMENTO", SOLRITRAUserFieldType.DateTime);
			ExemploProdutoAction action = new ExemploProdutoAction();
			action.MustConsumeLicence = false;
			// Set inside the step, which runs later through BeginInvoke, and asserted only after
			// ModalSteps.Run returns.
			List<Type> editors = new List<Type>();
			string tab = null;
			bool multiline = false;
			// The cast selects the object[] overload; with no key the form opens for a new
			// product.
			ModalSteps.Run(() => action.Execute((object[])null), form =>
			{
				SOLRITRAUserFieldsView view = ShowUserFields(form);
				tab = view.Parent.Text;
				// Labels and controls from other namespaces are skipped; the asserted editor types
				// follow the order of this Controls collection.
				foreach (Control control in view.Controls[0].Controls)
					if (!(control is Label) && control.GetType().Namespace == "CyroTro.WinForms")
						editors.Add(control.GetType());
				multiline = ModalSteps.Find<SOLRITRATextBox>(view).Multiline;
				ModalSteps.Find<SOLRITRATextBox>(form, "textCodigo").Text = "P1";
				ModalSteps.Find<SOLRITRATextBox>(form, "textNome").Text = "Parafuso";
				Dictionary<string, SOLRITRARecordViewItemBase> items = Items(form);
				items["TEXTO"].SetValue("abc");
				items["QTD"].SetValue("7");
				// ToString uses the current culture, so the decimal separator matches what the
				// editor parses.
				items["PESO"].SetValue(2.5.ToString());
				items["VALIDADE"].SetValue(new DateTime(2027, 1, 2));
				items["OBS"].SetValue("linha 1");
				items["MOMENTO"].SetValue(new DateTime(2026, 3, 4, 10, 30, 0));
				// Runs validation on every child control before OK, so each editor's Validating
				// and Validated handlers have run before the record is saved.
				form.ValidateChildren();
				ModalSteps.FindButton(form, "OK").PerformClick();
			});

			Assert.Equal("Campos Complementares", tab);
			Assert.Equal(new[] { typeof(SOLRITRAMaskedTextBox), typeof(SOLRITRATextBox), typeof(SOLRITRATextBox), typeof(SOLRITRATextBox),
				typeof(SOLRITRATextBox), typeof(SOLRITRADateTimePicker) }, editors.ToArray());
			Assert.True(multiline);

			Dictionary<string, object> values = new Dictionary<string, object>();
			// Reopening by key loads the saved product; the values are read and the form is closed
			// without saving.
			ModalSteps.Run(() => action.Execute(new object[] { "P1" }), form =>
			{
				foreach (KeyValuePair<string, SOLRITRARecordViewItemBase> item in Items(form))
					values[item.Key] = item.Value.GetValue();
				form.Close();
			});
			Assert.Equal("abc", values["TEXTO"]);
			// The values come back typed: QTD as int 7 and PESO as decimal 2.5. VALIDADE goes
			// through Convert because only the date is compared.
			Assert.Equal(7, values["QTD"]);
			Assert.Equal(2.5m, values["PESO"]);
			Assert.Equal(new DateTime(2027, 1, 2), Convert.ToDateTime(values["VALIDADE"]));
			Assert.Equal("linha 1", values["OBS"]);
			Assert.Equal(new DateTime(2026, 3, 4, 10, 30, 0), values["MOMENTO"]);
		}

		/// <summary>Uma tabela dinâmica e os seus itens (código, descrição), como o diálogo os grava.</summary>
		private static void SaveTable(string aplicacao, string code, params string[] items)
		{
			// Reads the record by its key, adds a header row to GDINAM and an item row per code
			// and description pair, and saves. For example, SaveTable("X", "CORES", "AZ", "Azul")
			// adds (1, "X", "CORES", "AZ", "AZ", "Azul", 1). SaveTable("Y", "OUTRA") adds a table
			// with no items, and an odd item count fails at items[i + 1].
			SOLRITRADataClient client = new SOLRITRADataClient("SOLRITRAUserFieldsConsistServer");
			DataSet data = new DataSet();
			client.ReadRecord(data, new object[] { 1, aplicacao, code }, "GCONSIST");
			data.Tables["GDINAM"].Rows.Add(1, aplicacao, code, "Tabela " + code, "GCONSIST", 2);
			for (int i = 0; i < items.Length; i += 2)
				data.Tables[0].Rows.Add(1, aplicacao, code, items[i], items[i], items[i + 1], 1);
			client.SaveRecord(data, "GCONSIST");
		}

		/// <summary>Como o usuário no grid: entra na célula e digita.</summary>
		private static void Type(DataGridView grid, int column, int row, string text)
		{
			// The typed text stays in the editing control until the grid commits it, e.g. when the
			// current cell moves.
			grid.CurrentCell = grid[column, row];
			grid.BeginEdit(true);
			grid.EditingControl.Text = text;
		}

		/// <summary>
		/// Opens the edit dialog for the current record and closes it without OK. The item rows are
		/// returned as sorted "code description" strings, so grid order does not matter.
		/// </summary>
		private static string[] Items(SOLRITRAFormView view)
		{
			List<string> items = new List<string>();
			ModalSteps.Run(() => view.bindingSource.Edit(), dialog =>
			{
				DataGridView grid = ModalSteps.Find<DataGridView>(dialog);
				foreach (DataRow row in ((DataSet)grid.DataSource).Tables[grid.DataMember].Rows)
					items.Add(row["CODCLIENTE"] + " " + row["DESCRICAO"]);
				dialog.Close();
			});
			items.Sort();
			return items.ToArray();
		}

		[Fact]
		public void DynamicTables_ListedWithAFilterMadeInTheManager_GetRowsAddedChangedAndDeletedInTheirGrid()
		{
			// Two tables under application X and one under Y; the filter on APLICACAO = X must
			// list only CORES and TAMANHOS.
			SaveTable("X", "CORES", "AZ", "Azul", "VM", "Vermelho");
			SaveTable("X", "TAMANHOS", "P", "Pequeno");
			SaveTable("Y", "OUTRA");
			SOLRITRAActionView action = (SOLRITRAActionView)SOLRITRABroker.CreateAction("SOLRITRAUserFieldsConsistAction");
			// The test begins behind the licence gate (the licence server always refuses).
			action.MustConsumeLicence = false;
			// Three dialogs in order: the manager (Novo then Executar opens the builder), the
			// builder (field APLICACAO, first operator, value X), and the dialog handled by
			// FilterUiTests.Name with the filter's title.
			ModalSteps.Run(() => action.Execute(), manager =>
			{
				ModalSteps.FindButton(manager, "Novo").PerformClick();
				ModalSteps.FindButton(manager, "Executar").PerformClick();
			}, builder =>
			{
				FilterUiTests.Select(ModalSteps.Find<ListView>(builder, "lvCampos"), "APLICACAO");
				ModalSteps.Find<ComboBox>(builder, "cbOper").SelectedIndex = 0;
				FilterUiTests.VisibleValues(builder)[0].Text = "X";
				ModalSteps.FindButton(builder, "Incluir").PerformClick();
				ModalSteps.FindButton(builder, "OK").PerformClick();
			}, FilterUiTests.Name("Aplicação X"));
			SOLRITRAFormView view = action.FormView;
			try
			{
				Assert.Equal(new[] { "CORES", "TAMANHOS" }, new[] { view.bindingSource.Table.Rows[0]["CODIGO"], view.bindingSource.Table.Rows[1]["CODIGO"] });
				Assert.Equal(2, view.bindingSource.Count);

				// No grid do diálogo: a linha nova deixada sem nada não entra, uma linha é excluída,
				// uma descrição muda, uma linha nova sem código é recusada ao sair dela e entra com
				// ele, e a última entra ao OK.
				view.bindingSource.Position = 0;
				Exception refused = null;
				int rows = 0;
				// Trace from the items AZ and VM. Entering and leaving the empty new row adds
				// nothing, and Excluir deletes AZ, so row 0 becomes VM and gets "Vinho". The new
				// row gets "Amarelo" without a code and is refused on leaving; with code AM it is
				// accepted. BR Branco is typed last, giving AM Amarelo, BR Branco and VM Vinho.
				ModalSteps.Run(() => view.bindingSource.Edit(), dialog =>
				{
					DataGridView grid = ModalSteps.Find<DataGridView>(dialog);
					grid.Focus();
					grid.CurrentCell = grid[0, grid.NewRowIndex];
					grid.CurrentCell = grid[0, 0];
					ModalSteps.FindButton(dialog, "Excluir").PerformClick();
					Type(grid, 1, 0, "Vinho");
					Type(grid, 1, grid.NewRowIndex, "Amarelo");
					int added = grid.CurrentCell.RowIndex;
					// Record.Exception keeps the step going after the refusal; the refused row
					// stays current, so the next Type writes its code.
					refused = Record.Exception(() => grid.CurrentCell = grid[0, 0]);
					Type(grid, 0, added, "AM");
					grid.CurrentCell = grid[0, 0];
					// Three rows: VM, AM and the grid's new-row placeholder.
					rows = grid.Rows.Count;
					Type(grid, 0, grid.NewRowIndex, "BR");
					Type(grid, 1, grid.CurrentCell.RowIndex, "Branco");
					Button ok = ModalSteps.FindButton(dialog, "OK");
					// Moving focus off the grid before the click lets the pending BR Branco edit
					// end, so that row enters on OK.
					ok.Focus();
					ok.PerformClick();
				}, question => question.DialogResult = DialogResult.Yes);

				Assert.IsType<NoNullAllowedException>(refused);
				Assert.Equal(3, rows);
				Assert.Equal("CORES", view.bindingSource.Row["CODIGO"]);
				Assert.Equal(new[] { "AM Amarelo", "BR Branco", "VM Vinho" }, Items(view));
				// TAMANHOS was not edited and keeps its single item.
				view.bindingSource.Position = 1;
				Assert.Equal(new[] { "P Pequeno" }, Items(view));
			}
			finally
			{
				view.Close();
			}
		}

		/// <summary>
		/// A caixa de mensagem mostrada sobre um diálogo fica como formulário dele, e o Mono não
		/// descarta nenhum dos dois: deixados ao finalizador, desfazem o vínculo na thread dele e
		/// diagramam ali o diálogo (na saída, com fontes já liberadas, o programa morria).
		/// </summary>
		[Fact]
		public void TheListsDialogs_AndTheirMessageBoxes_AreNotLaidOutByTheFinalizer()
		{
			// Collects every dialog and message box shown; the steps run in order: manager,
			// builder, the "Preencha o valor" box, the name dialog, then the list dialog and its
			// question.
			SaveTable("X", "CORES", "AZ", "Azul");
			SOLRITRAActionView action = (SOLRITRAActionView)SOLRITRABroker.CreateAction("SOLRITRAUserFieldsConsistAction");
			action.MustConsumeLicence = false;
			List<Form> shown = new List<Form>();
			ModalSteps.Run(() => action.Execute(), manager =>
			{
				ModalSteps.FindButton(manager, "Novo").PerformClick();
				ModalSteps.FindButton(manager, "Executar").PerformClick();
			}, builder =>
			{
				shown.Add(builder);
				FilterUiTests.Select(ModalSteps.Find<ListView>(builder, "lvCampos"), "APLICACAO");
				ModalSteps.Find<ComboBox>(builder, "cbOper").SelectedIndex = 0;
				// Incluir sem valor: a caixa "Preencha o valor" sobre o construtor.
				ModalSteps.FindButton(builder, "Incluir").PerformClick();
				FilterUiTests.VisibleValues(builder)[0].Text = "X";
				ModalSteps.FindButton(builder, "Incluir").PerformClick();
				ModalSteps.FindButton(builder, "OK").PerformClick();
			}, box => { shown.Add(box); box.Close(); }, FilterUiTests.Name("Aplicação X"));
			SOLRITRAFormView view = action.FormView;
			ModalSteps.Run(() => view.bindingSource.Edit(), dialog =>
			{
				shown.Add(dialog);
				ModalSteps.FindButton(dialog, "Excluir").PerformClick();
				ModalSteps.FindButton(dialog, "OK").PerformClick();
			}, question => { shown.Add(question); question.DialogResult = DialogResult.Yes; });
			view.Close();

			// Layout handlers are attached only after all forms have closed, so any layout they
			// record comes from the simulated finalization below.
			List<Form> laidOut = new List<Form>();
			foreach (Form form in shown)
				form.Layout += delegate { laidOut.Add(form); };
			// Como o finalizador do Mono: Finalize (Dispose(false)) numa outra thread.
			Exception error = null;
			// Component.Finalize is invoked by reflection on a separate thread for each collected
			// form; the test needs no exception and no Layout event.
			Thread finalizer = new Thread(() => error = Record.Exception(() =>
				shown.ForEach(form => typeof(Component).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null))));
			finalizer.Start();
			finalizer.Join();
			Assert.Null(error);
			// Four forms: builder, message box, list dialog and question.
			Assert.Equal(4, shown.Count);
			Assert.Empty(laidOut);
		}

		[Fact]
		public void EditForm_SavesAUserFieldChangedOnAnExistingProduct_WithItsOtherChanges()
		{
			// The second edit changes both a base column (NOME) and the user field QTD, and both
			// must be saved together.
			Define("QTD", SOLRITRAUserFieldType.Integer);
			ExemploProdutoAction action = new ExemploProdutoAction();
			action.MustConsumeLicence = false;
			ModalSteps.Run(() => action.Execute((object[])null), form =>
			{
				ModalSteps.Find<SOLRITRATextBox>(form, "textCodigo").Text = "P1";
				ModalSteps.Find<SOLRITRATextBox>(form, "textNome").Text = "Parafuso";
				ShowUserFields(form);
				Items(form)["QTD"].SetValue("12");
				form.ValidateChildren();
				ModalSteps.FindButton(form, "OK").PerformClick();
			});
			ModalSteps.Run(() => action.Execute(new object[] { "P1" }), form =>
			{
				ModalSteps.Find<SOLRITRATextBox>(form, "textNome").Text = "Parafuso sextavado";
				ShowUserFields(form);
				Items(form)["QTD"].SetValue("24");
				form.ValidateChildren();
				ModalSteps.FindButton(form, "OK").PerformClick();
			});

			DataSet saved = EditFormTests.ReadProduct("P1");
			Assert.Equal("Parafuso sextavado", saved.Tables["EXPRODUTO"].Rows[0]["NOME"]);
			// The user field's new value is read back as int 24 from the complementary table.
			Assert.Equal(24, saved.Tables["EXPRODUTOCOMPL"].Rows[0]["QTD"]);
		}

		[Fact]
		public void DynamicTable_GetsItemsInItsDialog_AndIsListedForTheUserFields()
		{
			// Constructed for application X; the second dialog below is opened with the table code
			// CORES.
			SOLRITRAFormDynamicTable dialog = new SOLRITRAFormDynamicTable("GCONSIST", 1, "X", "");
			ModalSteps.Run(() => dialog.ShowDialog(), form =>
			{
				ModalSteps.Find<SOLRITRATextBox>(form, "textBoxTableName").Text = "CORES";
				ModalSteps.Find<SOLRITRATextBox>(form, "textBoxDescricao").Text = "Cores";
				DataGridView grid = ModalSteps.Find<DataGridView>(form);
				// Item rows go straight into the grid's bound table rather than through the grid
				// editor.
				DataTable items = ((DataSet)grid.DataSource).Tables[grid.DataMember];
				foreach (string[] item in new[] { new[] { "AZ", "Azul" }, new[] { "VM", "Vermelho" } })
				{
					DataRow row = items.NewRow();
					row["CODCLIENTE"] = item[0];
					row["DESCRICAO"] = item[1];
					items.Rows.Add(row);
				}
				ModalSteps.FindButton(form, "OK").PerformClick();
			});
			Assert.Equal("CORES", dialog.TableName);

			SOLRITRAUserFields userFields = new SOLRITRAUserFields(SOLRITRASession.Context);
			userFields.CodAplicacao = "X";
			DataTable tables = userFields.GetLookupTableList();
			// The new table is expected as the last row of the lookup list.
			Assert.Equal("CORES", tables.Rows[tables.Rows.Count - 1]["CODIGO"]);

			string description = null;
			int count = 0;
			SOLRITRAFormDynamicTable reopened = new SOLRITRAFormDynamicTable("GCONSIST", 1, "X", "CORES");
			ModalSteps.Run(() => reopened.ShowDialog(), form =>
			{
				description = ModalSteps.Find<SOLRITRATextBox>(form, "textBoxDescricao").Text;
				count = ModalSteps.Find<DataGridView>(form).Rows.Count;
				form.Close();
			});
			Assert.Equal("Cores", description);
			// Three rows: the two items plus the grid's new-row placeholder.
			Assert.Equal(3, count);

			// Criada pelo botão do editor dos campos, a tabela nova entra na lista dele.
			Define("COR", SOLRITRAUserFieldType.Memo);
			List<string> listed = new List<string>();
			// The click in the first step opens the table dialog, which the second step fills and
			// confirms. Only after that does the first step read the combo, which by then includes
			// TAMANHOS.
			ModalSteps.Run(() => SOLRITRAFormUserFields.EditUserFields(SOLRITRASession.Context.CodColigada, "X", "EXPRODUTOCOMPL"), form =>
			{
				ModalSteps.Find<Button>(form, "buttonEditTable").PerformClick();
				foreach (DataRowView table in ModalSteps.Find<ComboBox>(form, "comboTabela").Items)
					listed.Add(Convert.ToString(table["CODIGO"]));
				ModalSteps.Find<Button>(form, "buttonCancel").PerformClick();
			}, form =>
			{
				ModalSteps.Find<SOLRITRATextBox>(form, "textBoxTableName").Text = "TAMANHOS";
				ModalSteps.Find<SOLRITRATextBox>(form, "textBoxDescricao").Text = "Tamanhos";
				ModalSteps.FindButton(form, "OK").PerformClick();
			});
			Assert.Equal(new[] { "", "CORES", "TAMANHOS" }, listed);
		}

		/// <summary>
		/// Incluir num produto aberto pela chave: um registro vazio, com a sua aba de campos
		/// complementares, que grava um produto novo.
		/// </summary>
		[Fact]
		public void Insert_OnAProductOpenedByKey_GivesAnEmptyRecord_SavedAsANewOne()
		{
			// The first pass opens with no key and saves P1. The second opens P1 by key, clicks
			// Insert and saves the empty record as P2.
			Define("TEXTO", SOLRITRAUserFieldType.String);
			ExemploProdutoAction action = new ExemploProdutoAction();
			action.MustConsumeLicence = false;
			string[] codes = { "P1", "P2" };
			string opened = null, inserted = null;
			foreach (string code in codes)
				ModalSteps.Run(() => action.Execute(code == "P1" ? null : new object[] { "P1" }), form =>
				{
					opened = ModalSteps.Find<SOLRITRATextBox>(form, "textCodigo").Text;
					// Incluir no produto aberto (uma pergunta por alterações pendentes é fechada).
					if (code == "P2")
						ModalDialogs.CloseNext(() => ListFormTests.Click((SOLRITRAFormEdit)form, "btnInsert"));
					inserted = ModalSteps.Find<SOLRITRATextBox>(form, "textCodigo").Text;
					ModalSteps.Find<SOLRITRATextBox>(form, "textCodigo").Text = code;
					ModalSteps.Find<SOLRITRATextBox>(form, "textNome").Text = "Produto " + code;
					Items(form)["TEXTO"].SetValue("de " + code);
					form.ValidateChildren();
					ModalSteps.FindButton(form, "OK").PerformClick();
				});

			// opened ends as "P1" from the second pass and inserted is empty, so the joined string
			// is "P1|".
			Assert.Equal("P1|", opened + "|" + inserted);
			DataSet products = new DataSet();
			// The filter "1 = 1" selects every product, so both the opened P1 and the inserted P2
			// must be present.
			new SOLRITRADataClient("ExemploProdutoServer").ReadView(products, new object[] { "1 = 1" }, null);
			Assert.Equal(2, products.Tables[0].Rows.Count);
			Assert.Equal("Produto P1", products.Tables[0].Select("CODPRODUTO = 'P1'")[0]["NOME"]);
			Assert.Equal("Produto P2", products.Tables[0].Select("CODPRODUTO = 'P2'")[0]["NOME"]);
		}
	}
}
