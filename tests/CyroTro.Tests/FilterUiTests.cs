/*
 * Opens the real screens inside ModalSteps.Run, whose step delegates handle, in turn, the dialogs
 * that appear while the triggering call runs. A step that clicks a button opening another dialog
 * is suspended until the step for that dialog finishes. Filters are saved straight to the filter
 * server with Save. Results are read either from the list's binding source with Codes or by
 * running a filter's SQL with Apply. Each test gets its own alias and database holding three
 * products. Dispose removes that file and any preference files of a generated user, and resets the
 * coligada.
 */
using System;
using System.Collections.Generic;
using System.Data;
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
	/// Filtros pelas telas, como o usuário: a lista de produtos do exemplo com o gerenciador, o menu
	/// e os atalhos do botão Filtro, o filtro padrão e os parâmetros; o gerenciador (compartilhar,
	/// renomear, copiar para outra coligada, excluir); o construtor de condições com o calendário e
	/// a escolha de itens; a tela "Filtros".
	/// </summary>
	public class FilterUiTests : IDisposable
	{
		/// <summary>
		/// One database file per test instance; the constructor seeds it and Dispose deletes it.
		/// </summary>
		private readonly string _alias = "FILTROUI" + Guid.NewGuid().ToString("N").Substring(0, 8);
		private readonly SOLRITRADataClient _client = new SOLRITRADataClient("ExemploProdutoServer");

		/// <summary>
		/// Seeds P1 and P3 in Ferragem and P2 in Ferramenta; the expected code lists in the tests
		/// follow from these three rows.
		/// </summary>
		public FilterUiTests()
		{
			TestDatabase.UseAlias(_alias);
			SOLRITRASession.Context.CodUsuario = "mestre";
			Insert("P1", "Parafuso", "Ferragem");
			Insert("P2", "Martelo", "Ferramenta");
			Insert("P3", "Prego", "Ferragem");
		}

		public void Dispose()
		{
			// Only users generated by NewUser get their preference files deleted here; the files
			// of mestre are kept.
			if (SOLRITRASession.Context.CodUsuario != "mestre")
				foreach (string file in Directory.GetFiles(StorageAppData.Folder, "Prefs-" + SOLRITRASession.Context.CodUsuario + "-*"))
					File.Delete(file);
			SOLRITRASession.Context.CodColigada = 0;
			File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", _alias + ".db"));
		}

		private void Insert(string code, string name, string category)
		{
			// The schema read gives an empty table with the server's columns, so the new row can
			// be built and sent with SaveRecord.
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
		/// Um usuário novo: o filtro padrão (preferência do usuário) começa vazio.
		/// </summary>
		private static void NewUser()
		{
			// A unique user name gives a user with no stored preferences, so there is no default
			// filter and the list opens with the manager.
			SOLRITRASession.Context.CodUsuario = "filtro" + Guid.NewGuid().ToString("N").Substring(0, 8);
		}

		private static ExemploProdutoAction OpenList(params Action<Form>[] steps)
		{
			ExemploProdutoAction action = new ExemploProdutoAction();
			// The test begins behind the licence gate (the licence server always refuses).
			action.MustConsumeLicence = false;
			// Steps answer, in order, the dialogs opened while the view is shown; DoEvents
			// processes pending window messages while the steps are still active.
			ModalSteps.Run(() => { action.ShowView(null); Application.DoEvents(); }, steps);
			return action;
		}

		private DataTable Table()
		{
			DataSet dataSet = new DataSet();
			_client.ReadSchema(dataSet, null);
			return dataSet.Tables[0];
		}

		/// <summary>Um filtro de uma condição, gravado no servidor de filtros.</summary>
		private void Save(string name, string field, SOLRITRAExpressionOperator op, object value1, object value2, DataTable table = null)
		{
			// Filters saved here use application code X, the same code the tests give their
			// GarroBexFilter instances. Passing another table ties the filter to that table's
			// list, as the last test shows.
			SOLRITRAFilter filter = new SOLRITRAFilter(SOLRITRASession.Context, table ?? Table(), "X");
			SOLRITRAFilterItem item = new SOLRITRAFilterItem(filter.Items);
			item.Name = name;
			SOLRITRAFilterExpression expression = item.Expression.Add(null);
			expression.FieldName = field;
			expression.Operator = op;
			expression.Value1 = value1;
			expression.Value2 = value2;
			item.Save();
		}

		internal static void Select(ListView list, string text)
		{
			// Every other item is deselected, so only items with this text stay selected.
			foreach (ListViewItem item in list.Items)
				item.Selected = item.Text == text;
		}

		private static bool Lists(ListView list, string text)
		{
			foreach (ListViewItem item in list.Items)
				if (item.Text == text)
					return true;
			return false;
		}

		private static void Answer(Form messageBox, string button)
		{
			ModalSteps.FindButton(messageBox, button).PerformClick();
		}

		private static ToolBarButton FilterButton(SOLRITRAFormView view)
		{
			// Read by reflection from the view's toolbar; its Text names the applied filter, as in
			// [Filtro: Ferragens].
			return (ToolBarButton)typeof(SOLRITRAToolBar).GetField("btnFilter", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(view.toolBar);
		}

		internal static TextBoxBase[] VisibleValues(Form builder)
		{
			List<TextBoxBase> boxes = new List<TextBoxBase>();
			// Only the visible text boxes of panelValor count. They are sorted by Left, so index 0
			// is the initial value and index 1 the final one when Between shows two.
			foreach (Control control in ModalSteps.Find<Panel>(builder, "panelValor").Controls)
				if (control is TextBoxBase && control.Visible)
					boxes.Add((TextBoxBase)control);
			boxes.Sort((a, b) => a.Left.CompareTo(b.Left));
			return boxes.ToArray();
		}

		internal static Action<Form> Name(string name)
		{
			// Step for the name prompt, used both for renaming and for the name asked when a new
			// filter is confirmed in the builder.
			return delegate(Form rename)
			{
				ModalSteps.Find<TextBox>(rename).Text = name;
				ModalSteps.FindButton(rename, "OK").PerformClick();
			};
		}

		private static void ClickValueButton(Form builder, int index)
		{
			// VisibleValueBoxes keeps container order, unlike VisibleValues. btnAction is the
			// button inside the box that opens the calendar or the item chooser in the tests
			// below.
			ModalSteps.Find<Button>(VisibleValueBoxes(builder)[index], "btnAction").PerformClick();
		}

		private static SOLRITRATextBoxButton[] VisibleValueBoxes(Form builder)
		{
			List<SOLRITRATextBoxButton> boxes = new List<SOLRITRATextBoxButton>();
			foreach (Control control in ModalSteps.Find<Panel>(builder, "panelValor").Controls)
				if (control is SOLRITRATextBoxButton && control.Visible)
					boxes.Add((SOLRITRATextBoxButton)control);
			return boxes.ToArray();
		}

		private string[] Apply(SOLRITRAFilterItem item)
		{
			object[] values;
			string sql = item.Expression.GetSQLExpression(out values);
			DataSet view = new DataSet();
			_client.ReadView(view, SOLRITRAFilter.CreateFilter(sql, values), null);
			string[] codes = new string[view.Tables[0].Rows.Count];
			for (int i = 0; i < codes.Length; i++)
				codes[i] = (string)view.Tables[0].Rows[i]["CODPRODUTO"];
			// Sorted so the comparison does not depend on the order in which the server returns
			// rows.
			Array.Sort(codes);
			return codes;
		}

		/// <summary>O menu do botão Filtro, aberto como pelo usuário (refeito a cada abertura).</summary>
		private static ContextMenu PopupFilterMenu(SOLRITRAFormView view)
		{
			ContextMenu menu = (ContextMenu)FilterButton(view).DropDownMenu;
			// OnPopup is protected, so it is invoked by reflection. Tests call this before reading
			// the menu or the shortcut toolbar, so both show the filters now saved.
			typeof(ContextMenu).GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(menu, new object[] { EventArgs.Empty });
			return menu;
		}

		private static string[] Codes(SOLRITRAFormView view)
		{
			// Reads the rows held by the list's binding source, sorted, as the result of the
			// filter applied to the list.
			string[] codes = new string[view.bindingSource.Count];
			for (int i = 0; i < codes.Length; i++)
				codes[i] = (string)((DataRowView)view.bindingSource[i])["CODPRODUTO"];
			Array.Sort(codes);
			return codes;
		}

		[Fact]
		public void ListForm_AppliesTheFilterChosenInTheManager_AndTheOneChosenInTheToolbarMenu()
		{
			NewUser();
			Save("Ferragens", "CATEGORIA", SOLRITRAExpressionOperator.Equal, "Ferragem", null);
			Save("Entre P2 e P3", "CODPRODUTO", SOLRITRAExpressionOperator.Between, "P2", "P3");

			// A lista abre com o gerenciador (a action usa filtro): o usuário escolhe e executa.
			SOLRITRAFormView view = OpenList(manager =>
			{
				// The list's action uses a filter and this new user has no default, so the manager
				// opens first. Executar applies Ferragens, and the list gets P1 and P3.
				Select(ModalSteps.Find<ListView>(manager, "listFilters"), "Ferragens");
				ModalSteps.FindButton(manager, "Executar").PerformClick();
			}).FormView;
			try
			{
				Assert.Equal(new[] { "P1", "P3" }, Codes(view));
				Assert.Equal("[Filtro: Ferragens]", FilterButton(view).Text);

				// O menu do botão Filtro lista os filtros gravados.
				ContextMenu menu = PopupFilterMenu(view);
				MenuItem between = null;
				foreach (MenuItem item in menu.MenuItems)
					if (item.Text == "Entre P2 e P3")
						between = item;
				// Between P2 and P3 includes both ends, so the list changes to P2 and P3.
				between.PerformClick();

				Assert.Equal(new[] { "P2", "P3" }, Codes(view));
				Assert.Equal("[Filtro: Entre P2 e P3]", FilterButton(view).Text);
			}
			finally
			{
				view.Close();
			}
		}

		[Fact]
		public void ListForm_AFilterEditedInTheBuilderAndMadeDefault_IsAppliedWhenTheListOpensAgain()
		{
			NewUser();
			Save("Ferragens", "CATEGORIA", SOLRITRAExpressionOperator.Equal, "Ferragem", null);
			// The builder step runs inside the Alterar click, so by the listExp assertion the
			// condition already reads Ferramenta. Checking Default is what makes the list reopen
			// with this filter further down.
			SOLRITRAFormView view = OpenList(manager =>
			{
				Select(ModalSteps.Find<ListView>(manager, "listFilters"), "Ferragens");
				ModalSteps.Find<CheckBox>(manager, "checkBoxDefault").Checked = true;
				ModalSteps.FindButton(manager, "Alterar").PerformClick();
				Assert.Equal("CATEGORIA = Ferramenta", ModalSteps.Find<ListView>(manager, "listExp").Items[0].Text);
				ModalSteps.FindButton(manager, "Executar").PerformClick();
			}, builder =>
			{
				// A condição selecionada volta aos editores; o valor muda e a condição é alterada.
				TextBoxBase[] values = VisibleValues(builder);
				Assert.Equal("Ferragem", values[0].Text);
				values[0].Text = "Ferramenta";
				ModalSteps.FindButton(builder, "Alterar").PerformClick();
				ModalSteps.FindButton(builder, "OK").PerformClick();
			}).FormView;
			Assert.Equal(new[] { "P2" }, Codes(view));
			view.Close();

			// Reaberta, a lista já vem com o filtro padrão, sem o gerenciador.
			view = OpenList().FormView;
			try
			{
				// No steps were given, because with a default filter the list opens without the
				// manager. It applies Ferragens, whose condition now selects only P2.
				Assert.Equal(new[] { "P2" }, Codes(view));
				Assert.Equal("[Filtro: Ferragens]", FilterButton(view).Text);
			}
			finally
			{
				view.Close();
			}
		}

		[Fact]
		public void ListForm_AFilterWithAParameterChosenInTheMenu_AsksForIt_RefusesItEmpty_AndUsesIt()
		{
			NewUser();
			// Prices 5, 15 and 25 for P1, P2 and P3, so a minimum of 10 keeps P2 and P3.
			TestDatabase.Run("UPDATE EXPRODUTO SET PRECO = CASE CODPRODUTO WHEN 'P1' THEN 5 WHEN 'P2' THEN 15 ELSE 25 END");
			Save("Preço mínimo", "PRECO", SOLRITRAExpressionOperator.GreaterEqual, ":MINIMO", null);
			// The manager is closed without running a filter; the filter comes from the toolbar
			// menu below.
			SOLRITRAFormView view = OpenList(manager => ModalSteps.FindButton(manager, "Fechar").PerformClick()).FormView;
			try
			{
				MenuItem item = null;
				foreach (MenuItem menuItem in PopupFilterMenu(view).MenuItems)
					if (menuItem.Text == "Preço mínimo")
						item = menuItem;
				// First attempt: OK with an empty parameter shows an error box, closed by the next
				// step, and the click throws SOLRITRAApplicationException. The list holds no rows
				// afterwards.
				ModalSteps.Run(() => Assert.Throws<SOLRITRAApplicationException>(() => item.PerformClick()),
					parameters => ModalSteps.FindButton(parameters, "OK").PerformClick(),
					error => error.Close());
				Assert.Empty(Codes(view));

				ModalSteps.Run(() => item.PerformClick(), parameters =>
				{
					ModalSteps.Find<TextBox>(parameters).Text = "10";
					ModalSteps.FindButton(parameters, "OK").PerformClick();
				});
				Assert.Equal(new[] { "P2", "P3" }, Codes(view));
			}
			finally
			{
				view.Close();
			}
		}

		[Fact]
		public void Manager_ContextMenu_SharesTheFilter_AndPutsItOnTheToolbar_WhoseButtonAppliesIt()
		{
			// Compartilhar pede a permissão de filtros globais: o supervisor "mestre" a tem.
			Save("Ferragens", "CATEGORIA", SOLRITRAExpressionOperator.Equal, "Ferragem", null);
			SOLRITRAFormView view = OpenList(manager =>
			{
				ListView list = ModalSteps.Find<ListView>(manager, "listFilters");
				Select(list, "Ferragens");
				ContextMenuStrip menu = list.ContextMenuStrip;
				// OnOpening is invoked by reflection, as when the menu is opened, before the items
				// for the toolbar shortcut and for sharing are clicked.
				typeof(ToolStripDropDown).GetMethod("OnOpening", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(menu, new object[] { new System.ComponentModel.CancelEventArgs() });
				menu.Items["menuToolBar"].PerformClick();
				menu.Items["menuGlobal"].PerformClick();
				// No Linux os grupos são linhas de título: o filtro passa para baixo de "Globais".
				Assert.Equal("Ferragens", list.Items[1].Text);
				Assert.StartsWith("Globais", list.Items[0].Text);
				ModalSteps.FindButton(manager, "Fechar").PerformClick();
			}).FormView;
			try
			{
				// The manager was closed with Fechar and no filter was run, so the list has no
				// rows.
				Assert.Empty(Codes(view));
				PopupFilterMenu(view);
				ToolBar shortcuts = view.toolBar.CustomToolBar;
				Assert.True(view.toolBar.CustomToolBarVisible);
				Assert.Equal("Ferragens", shortcuts.Buttons[0].Text);
				// The shortcut is clicked through the protected OnButtonClick; it applies
				// Ferragens (P1, P3) and stays pushed.
				typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(shortcuts, new object[] { new ToolBarButtonClickEventArgs(shortcuts.Buttons[0]) });
				Assert.Equal(new[] { "P1", "P3" }, Codes(view));
				Assert.True(shortcuts.Buttons[0].Pushed);

				// Excluído o último filtro, o atalho sai da barra.
				ModalSteps.Run(() => PopupFilterMenu(view).MenuItems[0].PerformClick(), manager =>
				{
					// The first menu item opened the manager. Excluir asks for confirmation,
					// answered Yes by the last step, before Fechar runs.
					Select(ModalSteps.Find<ListView>(manager, "listFilters"), "Ferragens");
					ModalSteps.FindButton(manager, "Excluir").PerformClick();
					ModalSteps.FindButton(manager, "Fechar").PerformClick();
				}, delete => Answer(delete, "Yes"));
				// The popup rebuilds the menu and the shortcut toolbar from the filters left, here
				// none.
				PopupFilterMenu(view);
				Assert.Equal(0, shortcuts.Buttons.Count);
			}
			finally
			{
				view.Close();
			}
		}

		[Fact]
		public void Manager_RenamesCopiesToAnotherCompanyAndDeletesAFilter()
		{
			// Two coligadas, 1 and 2, for the copy dialog to offer.
			TestDatabase.Run("CREATE TABLE IF NOT EXISTS GCOLIGADA (CODCOLIGADA INTEGER PRIMARY KEY, NOME TEXT)");
			TestDatabase.Run("INSERT INTO GCOLIGADA (CODCOLIGADA, NOME) VALUES (1, 'Matriz'), (2, 'Filial')");
			Save("Ferragens", "CATEGORIA", SOLRITRAExpressionOperator.Equal, "Ferragem", null);
			Save("Martelos", "NOME", SOLRITRAExpressionOperator.Equal, "Martelo", null);
			GarroBexFilter filter = new GarroBexFilter(SOLRITRASession.Context, Table(), "X");
			string copied = null;
			// The steps after the manager answer, in turn: the refused rename, the accepted
			// rename, the question answered No, the coligada list, the confirmation, the done
			// message and the delete confirmation.
			ModalSteps.Run(() => filter.ShowManager(), manager =>
			{
				ListView list = ModalSteps.Find<ListView>(manager, "listFilters");
				Select(list, "Ferragens");
				// O nome de outro filtro é recusado, e o filtro fica com o seu.
				Assert.Throws<SOLRITRAException>(() => ModalSteps.FindButton(manager, "Renomear").PerformClick());
				Assert.True(Lists(list, "Ferragens"));
				ModalSteps.FindButton(manager, "Renomear").PerformClick();
				Assert.True(Lists(list, "Ferramentas de ferragem"));
				Assert.False(Lists(list, "Ferragens"));

				Select(list, "Ferramentas de ferragem");
				ModalSteps.FindButton(manager, "Copiar").PerformClick();

				Select(list, "Ferramentas de ferragem");
				ModalSteps.FindButton(manager, "Excluir").PerformClick();
				Assert.False(Lists(list, "Ferramentas de ferragem"));
				manager.Close();
			}, Name("Martelos"), Name("Ferramentas de ferragem"), otherCompanies => Answer(otherCompanies, "No"), companies =>
			{
				CheckedListBox list = ModalSteps.Find<CheckedListBox>(companies, "cklColigadas");
				// A single coligada is offered; it is checked and confirmed.
				Assert.Equal(1, list.Items.Count);
				list.SetItemChecked(0, true);
				ModalSteps.FindButton(companies, "OK").PerformClick();
			}, confirm => Answer(confirm, "Yes"), done =>
			{
				copied = ModalSteps.MessageOf(done);
				done.Close();
			}, delete => Answer(delete, "Yes"));

			// Afterwards only Martelos stays in the current coligada, while coligada 2 holds the
			// copy under its new name.
			Assert.Contains("coligada 2", copied);
			Assert.Equal("Martelos", new SOLRITRAFilter(SOLRITRASession.Context, Table(), "X").Items[0].Name);
			Assert.Single(new SOLRITRAFilter(SOLRITRASession.Context, Table(), "X").Items);
			SOLRITRASession.Context.CodColigada = 2;
			Assert.Equal("Ferramentas de ferragem", new SOLRITRAFilter(SOLRITRASession.Context, Table(), "X").Items[0].Name);
		}
		[Fact]
		public void Builder_BetweenTakesTwoValues_IsNullNone_AndAnEmptyFinalValueIsRefused()
		{
			GarroBexFilter filter = new GarroBexFilter(SOLRITRASession.Context, Table(), "X");
			string refused = null;
			ModalSteps.Run(() => filter.ShowManager(), manager =>
			{
				// Novo opens the builder, handled by the next steps, and then the name prompt.
				// This step resumes only once the filter is named, so it finds the filter listed.
				ModalSteps.FindButton(manager, "Novo").PerformClick();
				Assert.True(Lists(ModalSteps.Find<ListView>(manager, "listFilters"), "Entre P2 e P3"));
				Select(ModalSteps.Find<ListView>(manager, "listFilters"), "Entre P2 e P3");
				ModalSteps.FindButton(manager, "Executar").PerformClick();
			}, builder =>
			{
				Select(ModalSteps.Find<ListView>(builder, "lvCampos"), "CODPRODUTO");
				// Index 6 shows two value boxes and yields BETWEEN in the expression checked at
				// the end. The first Incluir, with only the initial value filled, is refused
				// through the message box step; the second Incluir adds the condition.
				ModalSteps.Find<ComboBox>(builder, "cbOper").SelectedIndex = 6;
				TextBoxBase[] values = VisibleValues(builder);
				Assert.Equal(2, values.Length);
				values[0].Text = "P2";
				ModalSteps.FindButton(builder, "Incluir").PerformClick();
				values[1].Text = "P3";
				ModalSteps.FindButton(builder, "Incluir").PerformClick();

				Select(ModalSteps.Find<ListView>(builder, "lvCampos"), "UF");
				// Index 13 hides every value box and yields IS NULL, so the condition is added
				// with no value.
				ModalSteps.Find<ComboBox>(builder, "cbOper").SelectedIndex = 13;
				Assert.Empty(VisibleValues(builder));
				ModalSteps.FindButton(builder, "Incluir").PerformClick();
				ModalSteps.FindButton(builder, "OK").PerformClick();
			}, messageBox =>
			{
				refused = ModalSteps.MessageOf(messageBox);
				messageBox.Close();
			}, Name("Entre P2 e P3"));

			Assert.Contains("Preencha o valor final.", refused);
			Assert.Equal("Entre P2 e P3", filter.SelectedFilter.Name);
			object[] values2;
			// Both conditions are joined with AND, and only the two Between values become
			// parameters.
			Assert.Equal("CODPRODUTO BETWEEN :FILTRO1 AND :FILTRO2 AND UF IS NULL", filter.GetExpression(out values2));
			Assert.Equal(new object[] { "P2", "P3" }, values2);
		}

		[Fact]
		public void Builder_TheCalendarsTodayAndTheChosenItems_FilterTheRows()
		{
			// P1 and P2 carry today at 10:00 and P3 yesterday, so $Hoje must match a value that
			// has a time of day. Combined with CATEGORIA in Ferragem, only P1 remains.
			DateTime today = DateTime.Today.AddHours(10);
			TestDatabase.Run("UPDATE EXPRODUTO SET DATACADASTRO = @hoje WHERE CODPRODUTO IN ('P1', 'P2')", "@hoje", today);
			TestDatabase.Run("UPDATE EXPRODUTO SET DATACADASTRO = @ontem WHERE CODPRODUTO = 'P3'", "@ontem", today.AddDays(-1));
			GarroBexFilter filter = new GarroBexFilter(SOLRITRASession.Context, Table(), "X");
			string refused = null;
			ModalSteps.Run(() => filter.ShowManager(), manager =>
			{
				ModalSteps.FindButton(manager, "Novo").PerformClick();
				manager.Close();
			}, builder =>
			{
				// A data: o botão do valor abre o calendário, que dá a variável "hoje".
				Select(ModalSteps.Find<ListView>(builder, "lvCampos"), "DATACADASTRO");
				ModalSteps.Find<ComboBox>(builder, "cbOper").SelectedIndex = 0;
				// The calendar is found among the open forms rather than through a step. Its today
				// label is clicked through the protected OnClick, which puts $Hoje in the value.
				ClickValueButton(builder, 0);
				SOLRITRAFormFilterCalendar calendar = null;
				foreach (Form form in Application.OpenForms)
					if (form is SOLRITRAFormFilterCalendar)
						calendar = (SOLRITRAFormFilterCalendar)form;
				typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(ModalSteps.Find<Label>(calendar, "labelHoje"), new object[] { EventArgs.Empty });
				ModalSteps.FindButton(builder, "Incluir").PerformClick();

				// A categoria "em": o botão abre a escolha de itens.
				Select(ModalSteps.Find<ListView>(builder, "lvCampos"), "CATEGORIA");
				ModalSteps.Find<ComboBox>(builder, "cbOper").SelectedIndex = 11;
				// Sem itens escolhidos, o valor (o texto de instrução) é recusado.
				ModalSteps.FindButton(builder, "Incluir").PerformClick();
				// The value button opens the item chooser, handled by the items step that follows
				// the message box step.
				ClickValueButton(builder, 0);
				ModalSteps.FindButton(builder, "Incluir").PerformClick();
				ModalSteps.FindButton(builder, "OK").PerformClick();
			}, messageBox =>
			{
				refused = ModalSteps.MessageOf(messageBox);
				messageBox.Close();
			}, items =>
			{
				Assert.Equal(0, ModalSteps.Find<ListBox>(items, "lstItems").Items.Count);
				TextBoxBase value = ModalSteps.Find<TextBoxBase>(items, "cValorText");
				value.Text = "Ferragem";
				// WriteValue pushes the typed text into the bound value before + adds it to the
				// list.
				value.DataBindings[0].WriteValue();
				ModalSteps.FindButton(items, "+").PerformClick();
				ModalSteps.FindButton(items, "OK").PerformClick();
			}, Name("Hoje"));

			Assert.Equal("Valor inválido para o campo CATEGORIA.", refused);
			// Read back from the server, the saved filter keeps both conditions and selects P1
			// alone.
			SOLRITRAFilterItem saved = new SOLRITRAFilter(SOLRITRASession.Context, Table(), "X").Items[0];
			Assert.Equal("DATACADASTRO = $Hoje E CATEGORIA em 'Ferragem'", saved.Expression.GetDisplayExpression());
			Assert.Equal(new[] { "P1" }, Apply(saved));
		}

		[Fact]
		public void ADateConditionReadBackFromTheFilterServer_StillFindsItsRows()
		{
			DateTime today = DateTime.Today;
			// P2 alone carries today at midnight; the filter read back from the server must still
			// match it.
			TestDatabase.Run("UPDATE EXPRODUTO SET DATACADASTRO = @hoje WHERE CODPRODUTO = 'P2'", "@hoje", today);
			// A data escolhida no calendário do construtor é um DateTime.
			Save("Hoje", "DATACADASTRO", SOLRITRAExpressionOperator.Equal, today, null);
			Assert.Equal(new[] { "P2" }, Apply(new SOLRITRAFilter(SOLRITRASession.Context, Table(), "X").Items[0]));
		}

		[Fact]
		public void FiltersScreen_ListsTheExampleLists_AndOpensTheManagerOfTheChosenOne()
		{
			Save("Ferragens", "CATEGORIA", SOLRITRAExpressionOperator.Equal, "Ferragem", null);
			DataSet categories = new DataSet();
			new SOLRITRADataClient("ExemploCategoriaServer").ReadSchema(categories, null);
			Save("Materiais", "DESCRICAO", SOLRITRAExpressionOperator.Equal, "Material", null, categories.Tables[0]);
			// The action is created by name through the broker, with the licence turned off as in
			// OpenList.
			SOLRITRAFilterAction action = (SOLRITRAFilterAction)SOLRITRABroker.CreateAction("ExemploFiltrosAction");
			action.MustConsumeLicence = false;
			action.ShowView(null);
			SOLRITRAFormView view = action.FormView;
			try
			{
				// Two lists, Produtos and Categorias; moving to row 1 and editing it opens the
				// manager for Categorias.
				Assert.Equal(2, view.bindingSource.Count);
				Assert.Equal("Produtos", view.bindingSource.Row["CAPTION"]);
				view.bindingSource.Position = 1;
				Assert.Equal("Categorias", view.bindingSource.Row["CAPTION"]);
				ModalSteps.Run(() => view.bindingSource.Edit(), manager =>
				{
					// Os filtros da lista escolhida, não os da outra.
					ListView filters = ModalSteps.Find<ListView>(manager, "listFilters");
					Assert.True(Lists(filters, "Materiais"));
					Assert.False(Lists(filters, "Ferragens"));
					// Só para cuidar dos filtros: não se executa daqui.
					Assert.False(ModalSteps.Find<Button>(manager, "buttonExec").Visible);
					manager.Close();
				});
			}
			finally
			{
				view.Close();
			}
		}
	}
}
