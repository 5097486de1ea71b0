using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
	/// <summary>
	/// A lista de definições de campos complementares pelos botões da barra de ferramentas.
	/// </summary>
	public class ListFormTests : IDisposable
	{
		private const string Parameters = "PFUNC;CAMPO1;false;false;P;0;0;Campos da PFUNC";

		public ListFormTests()
		{
			TestDatabase.UseAlias("DADOSLISTA");
			// Um usuário novo: as preferências começam vazias.
			SOLRITRASession.Context.CodUsuario = "lista" + Guid.NewGuid().ToString("N").Substring(0, 8);
			TestDatabase.Run("CREATE TABLE IF NOT EXISTS GCAMPOSCOMPL (CODCOLIGADA INTEGER)");
			TestDatabase.Run("DROP TABLE GCAMPOSCOMPL");
		}

		public void Dispose()
		{
			foreach (string file in Directory.GetFiles(StorageAppData.Folder, "Prefs-" + SOLRITRASession.Context.CodUsuario + "-*"))
				File.Delete(file);
		}

		private static void Seed(params string[] fields)
		{
			SOLRITRADataClient client = new SOLRITRADataClient("SOLRITRAUserFieldsDefComplServer");
			DataSet dataSet = new DataSet();
			client.ReadRecord(dataSet, null, "PFUNC");
			foreach (string field in fields)
			{
				DataRow row = dataSet.Tables[0].NewRow();
				row["CODCOLIGADA"] = 1;
				row["APLICACAO"] = "P";
				row["NOMECOLUNA"] = field;
				row["DESCRICAO"] = "Campo " + field;
				dataSet.Tables[0].Rows.Add(row);
			}
			client.SaveRecord(dataSet, null);
		}

		private static object Field(object owner, string name)
		{
			return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
		}

		/// <summary>Como o usuário: clica o botão da barra.</summary>
		internal static void Click(SOLRITRAFormData view, string button)
		{
			ToolBar bar = (ToolBar)Field(view.toolBar, "toolBar");
			typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(bar, new object[] { new ToolBarButtonClickEventArgs((ToolBarButton)Field(view.toolBar, button)) });
		}

		private static SOLRITRAFormView Open()
		{
			SOLRITRAUserFieldsDefComplAction action = new SOLRITRAUserFieldsDefComplAction();
			// The test begins behind the licence gate (the licence server always refuses).
			action.MustConsumeLicence = false;
			action.Execute(Parameters);
			return action.FormView;
		}

		private static object Find(CheckedListBox list, string text)
		{
			foreach (object item in list.Items)
				if (item.ToString() == text)
					return item;
			return null;
		}

		private static string Current(SOLRITRAFormView view)
		{
			return (string)view.bindingSource.Row["NOMECOLUNA"];
		}

		[Fact]
		public void ListForm_MovesSearchesHidesAColumnExportsAndPaintsInactiveRows()
		{
			Seed("CAMPO1", "CAMPO2", "CAMPO3");
			TestDatabase.Run("UPDATE GCAMPOSCOMPL SET ATIVO = 0, TIPO = 'D' WHERE NOMECOLUNA = 'CAMPO2'");
			SOLRITRAFormView view = Open();
			try
			{
				Assert.Equal(3, view.bindingSource.Count);
				Click(view, "btnLast");
				Assert.Equal("CAMPO3", Current(view));
				Click(view, "btnPrior");
				Assert.Equal("CAMPO2", Current(view));
				Click(view, "btnFirst");
				Assert.Equal("CAMPO1", Current(view));
				Click(view, "btnNext");
				Assert.Equal("CAMPO2", Current(view));

				// A barra de busca: o campo escolhido e o texto digitado levam à linha.
				Click(view, "btnSearchBar");
				view.toolBar.SearchField = "NOMECOLUNA";
				Assert.Equal("Nome do Campo", ((ComboBox)Field(view.toolBar, "cbxSearch")).Text);
				((TextBox)Field(view.toolBar, "tbxSearch")).Text = "CAMPO3";
				Assert.Equal("CAMPO3", Current(view));

				// Linhas inativas em vermelho; a coluna de lista mostra os textos dos valores.
				SOLRITRADataGridView grid = view.toolBar.DataGridView;
				grid.Refresh();
				Assert.Equal(new object[] { "Texto", "Data" }, new[] { grid.Rows[0].Cells["TIPO"].FormattedValue, grid.Rows[1].Cells["TIPO"].FormattedValue });
				Assert.Equal(Color.Red, grid.Rows[1].DefaultCellStyle.ForeColor);
				Assert.NotEqual(Color.Red, grid.Rows[0].DefaultCellStyle.ForeColor);

				// O seletor de colunas esconde a descrição.
				ModalSteps.Run(() => Click(view, "btnConfigColumns"), f =>
				{
					CheckedListBox list = ModalSteps.Find<CheckedListBox>(f, "listCampos");
					list.SetItemChecked(list.Items.IndexOf(Find(list, "Descrição")), false);
					ModalSteps.Find<Button>(f, "buttonOK").PerformClick();
				});
				Assert.False(grid.Columns["DESCRICAO"].Visible);

				// Exportar para CSV, pelo menu do botão de exportação: as colunas visíveis.
				string csv = Path.Combine(Path.GetTempPath(), "lista-" + Guid.NewGuid().ToString("N") + ".csv");
				ToolBarButton export = (ToolBarButton)Field(view.toolBar, "btnExportCsv");
				ModalSteps.Run(() => export.DropDownMenu.MenuItems[0].PerformClick(), ConsSQLTests.SaveAs(csv), f => f.DialogResult = DialogResult.No);
				string[] lines = File.ReadAllLines(csv);
				File.Delete(csv);
				Assert.Equal(4, lines.Length);
				Assert.Contains("Nome do Campo", lines[0]);
				Assert.DoesNotContain("Descrição", lines[0]);
				Assert.Contains("CAMPO3", lines[3]);

				// XLS, PDF e XPS: as colunas visíveis e as linhas; a lista continua à vista.
				int controls = grid.Parent.Controls.Count;
				foreach (string ext in new[] { ".xls", ".pdf", ".xps" })
				{
					string file = Path.ChangeExtension(csv, ext);
					ModalSteps.Run(() => export.DropDownMenu.MenuItems[Array.IndexOf(new[] { "", ".xls", ".pdf", ".xps" }, ext)].PerformClick(),
						ConsSQLTests.SaveAs(file), f => f.DialogResult = DialogResult.No);
					string text = ConsSQLTests.ReadExported(file);
					Assert.Contains("CAMPO3", text);
					Assert.DoesNotContain("Campo CAMPO3", text);
				}
				Assert.Equal(controls, grid.Parent.Controls.Count);
			}
			finally
			{
				view.Close();
			}

			// O leiaute fica nas preferências do usuário e volta ao reabrir.
			view = Open();
			try
			{
				Assert.False(view.toolBar.DataGridView.Columns["DESCRICAO"].Visible);
				Assert.True(view.toolBar.DataGridView.Columns["NOMECOLUNA"].Visible);
			}
			finally
			{
				view.Close();
			}
		}

		[Fact]
		public void Print_ListsTheVisibleColumnsAndRows_InThePreview()
		{
			Seed("CAMPO1", "CAMPO2");
			SOLRITRAFormView view = Open();
			try
			{
				string[] report = null;
				System.Collections.Generic.List<int> printed = new System.Collections.Generic.List<int>();
				ConsSQLTests.Preview(() => Click(view, "btnPrintDocument"), f =>
				{
					report = (string[])Field(view.toolBar, "report");
					((CyroTro.Report.SOLRITRAPrint)Field(view.toolBar, "solritraPrint")).PrintingLine += (sender, e) => printed.Add(e.CurrentLineIndex);
					ConsSQLTests.PrintPage(f).Dispose();
				});
				// Cada coluna visível com a sua largura (o título cortado nela); a caixa de marcar fica fora.
				Assert.Equal(5, report.Length);
				Assert.StartsWith("Coligada Aplicaçã Tabela   Nome do ", report[2]);
				Assert.Contains(" PFUNC    CAMPO1 ", report[3]);
				Assert.Contains(" PFUNC    CAMPO2 ", report[4]);
				Assert.Equal(new[] { 0, 1, 2, 3, 4 }, printed);
			}
			finally
			{
				view.Close();
			}
		}

		/// <summary>
		/// Três inclusões seguidas pela lista: cada definição gravada entra na lista, e a navegação
		/// passa por todas.
		/// </summary>
		[Fact]
		public void Insert_ThreeTimesFromTheList_ListsEachNewDefinition()
		{
			SOLRITRAFormView view = Open();
			try
			{
				foreach (string field in new[] { "CAMPO1", "CAMPO2", "CAMPO3" })
					ModalSteps.Run(() => Click(view, "btnInsert"), f =>
					{
						DataFormsUiTests.Type(f, "textNomeColuna", field);
						DataFormsUiTests.Type(f, "textDescricao", "Campo " + field);
						Button ok = ModalSteps.Find<Button>(f, "btnOK");
						ok.Focus();
						ok.PerformClick();
					});
				Assert.Equal(3, view.bindingSource.Count);
				Assert.Equal("CAMPO3", Current(view));
				Click(view, "btnPrior");
				Assert.Equal("CAMPO2", Current(view));
				Click(view, "btnFirst");
				Assert.Equal("CAMPO1", Current(view));
			}
			finally
			{
				view.Close();
			}
		}
	}
}
