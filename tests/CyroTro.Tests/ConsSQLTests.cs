using System;
using System.Data;
using System.IO;
using System.IO.Packaging;
using System.Text;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.WinForms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace CyroTro.Tests
{
	/// <summary>
	/// Consultas SQL guardadas no alias: parâmetros lidos do texto e tipados, a execução com os
	/// valores e o resultado de uma linha mostrado como registro.
	/// </summary>
	public class ConsSQLTests : IDisposable
	{
		private readonly string _alias = "CONSSQL" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public ConsSQLTests()
		{
			TestDatabase.UseAlias(_alias);
			SOLRITRASession.Context.CodUsuario = "mestre";
			new CyroTro.Server.GlbConsSqlData().ReadSchema(SOLRITRASession.Context, null);
			TestDatabase.Run("CREATE TABLE PRODUTO (CODIGO INTEGER, NOME TEXT, PRECO NUMERIC)");
			TestDatabase.Run("INSERT INTO PRODUTO VALUES (1, 'Lápis', 2.5), (2, 'Caderno', 12), (3, 'Mochila', 80)");
			Store("TODOS", "Todos os produtos", "SELECT CODIGO, NOME FROM PRODUTO ORDER BY CODIGO");
			Store("CAROS", "Produtos caros", "SELECT NOME FROM PRODUTO WHERE PRECO >= :MINIMO_N AND NOME <> ':NAO' ORDER BY CODIGO");
		}

		public void Dispose()
		{
			SOLRITRASession.Context.CodColigada = 0;
			SOLRITRASession.Context.Alias = "";
			File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", _alias + ".db"));
		}

		private static void Store(string code, string title, string sql)
		{
			TestDatabase.Run("INSERT INTO GCONSSQL (CODCOLIGADA, APLICACAO, CODSENTENCA, TITULO, SENTENCA) VALUES (1, 'G', @c, @t, @s)",
				"@c", code, "@t", title, "@s", sql);
		}

		private static T Find<T>(Control parent) where T : Control
		{
			foreach (Control child in parent.Controls)
			{
				T found = child as T ?? Find<T>(child);
				if (found != null)
					return found;
			}
			return null;
		}

		[Fact]
		public void AQueryWithAParameter_AsksForIt_RefusesAWrongType_AndReturnsTheMatchingRows()
		{
			Exception refused = null;
			DataTable result = null;
			DataSet returned = null;
			ModalSteps.Run(() => returned = SOLRITRAFormConsSQLExec.ExecSQL(1, "G", "CAROS", true), form =>
			{
				SOLRITRAFormConsSQLExec exec = (SOLRITRAFormConsSQLExec)form;
				DataGridView parameters = (DataGridView)ModalSteps.Find<Control>(form, "gridParamsUsr");
				Assert.Equal(1, parameters.Rows.Count);
				DataRowView parameter = (DataRowView)parameters.Rows[0].DataBoundItem;
				Assert.Equal("MINIMO_N", parameter["Nome"]);
				Assert.Equal(typeof(decimal), parameter["Tipo"]);
				parameters.Rows[0].Cells["Valor"].Value = "caro";
				refused = Record.Exception(() => exec.InternalExecSQL());
				parameters.Rows[0].Cells["Valor"].Value = "10";
				exec.InternalExecSQL();
				result = exec.Result;
				form.Close();
			});
			Assert.Contains("MINIMO_N", refused.Message);
			Assert.Equal(2, result.Rows.Count);
			Assert.Equal("Caderno", result.Rows[0]["NOME"]);
			Assert.Same(result, returned.Tables[0]);
		}

		[Fact]
		public void TheBrowser_ListsTheStoredQueries_AndAOneRowResultShowsAsARecord()
		{
			DataSet view = new DataSet();
			new SOLRITRADataClient("GlbConsSqlData").ReadView(view, SOLRITRAFilter.CreateFilter(
				"(GCONSSQL.CODCOLIGADA = 0 OR GCONSSQL.CODCOLIGADA = :CODCOLIGADA) AND APLICACAO = :APLICACAO", 1, "G"), null);
			Assert.Equal(2, view.Tables[0].Rows.Count);

			DataTable parameters = new DataTable();
			parameters.Columns.Add("MINIMO_N", typeof(decimal));
			DataRow row = parameters.Rows.Add(50m);
			string shown = null;
			ModalSteps.Run(() => SOLRITRAFormConsSQLExec.ExecSQL(1, "G", "CAROS", row, true), form =>
			{
				// The form runs the query at the end of Load: the checks wait for its result.
				SOLRITRAFormConsSQLExec exec = (SOLRITRAFormConsSQLExec)form;
				Timer timer = new Timer();
				timer.Interval = 50;
				timer.Tick += delegate
				{
					if (exec.Result == null)
						return;
					timer.Stop();
					CheckBox showRecord = (CheckBox)ModalSteps.Find<Control>(form, "checkShowRecord");
					showRecord.Checked = showRecord.Visible;
					SOLRITRARecordView record = Find<SOLRITRARecordView>(form);
					shown = record.Items.Count + " " + exec.Result.Rows[0]["NOME"];
					form.Close();
				};
				timer.Start();
			});
			Assert.Equal("1 Mochila", shown);
		}

		/// <summary>
		/// Passo do diálogo "Salvar" do Mono: escreve o arquivo e salva. O diálogo recusa salvar
		/// quando a pasta em que abriu não existe (a Área de Trabalho, numa máquina sem ela).
		/// </summary>
		internal static Action<Form> SaveAs(string file)
		{
			return f =>
			{
				Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop, Environment.SpecialFolderOption.DoNotVerify));
				foreach (Control control in f.Controls)
					if (control is ComboBox && control.Text == "")
						control.Text = file;
				ModalSteps.FindButton(f, "Save").PerformClick();
			};
		}

		/// <summary>Lê de volta cada arquivo exportado: a planilha, o PDF e a página do XPS.</summary>
		internal static string ReadExported(string file)
		{
			string text;
			if (file.EndsWith(".xls"))
			{
				StringBuilder cells = new StringBuilder();
				using (FileStream stream = File.OpenRead(file))
				{
					ISheet sheet = new HSSFWorkbook(stream).GetSheetAt(0);
					for (int i = 0; i <= sheet.LastRowNum; i++)
					{
						foreach (ICell cell in sheet.GetRow(i).Cells)
							cells.Append(cell.ToString()).Append(';');
						cells.Append('\n');
					}
				}
				text = cells.ToString();
			}
			else if (file.EndsWith(".xps"))
				using (Package package = Package.Open(file, FileMode.Open, FileAccess.Read))
				using (StreamReader page = new StreamReader(package.GetPart(new Uri("/Documents/1/Pages/1.fpage", UriKind.Relative)).GetStream()))
					text = page.ReadToEnd();
			else
				text = Encoding.GetEncoding(1252).GetString(File.ReadAllBytes(file));
			File.Delete(file);
			return text;
		}

		[Fact]
		public void TheQueryResult_IsExportedToCsvXlsPdfAndXps_WithItsRows()
		{
			string name = Path.Combine(Path.GetTempPath(), "conssql-" + Guid.NewGuid().ToString("N"));
			Action<Form> no = f => f.DialogResult = DialogResult.No;
			ModalSteps.Run(() => SOLRITRAFormConsSQLExec.ExecSQL(1, "G", "TODOS", true), form =>
			{
				SOLRITRAFormConsSQLExec exec = (SOLRITRAFormConsSQLExec)form;
				Timer timer = new Timer();
				timer.Interval = 50;
				timer.Tick += delegate
				{
					if (exec.Result == null)
						return;
					timer.Stop();
					// Exportar: CSV, XLS, PDF e XPS, na ordem do menu.
					ToolBarButton export = (ToolBarButton)typeof(SOLRITRAFormConsSQLExec).GetField("btnExport",
						System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(exec);
					foreach (MenuItem item in export.DropDownMenu.MenuItems)
						item.PerformClick();
					form.Close();
				};
				timer.Start();
			}, SaveAs(name + ".csv"), no, SaveAs(name + ".xls"), no, SaveAs(name + ".pdf"), no, SaveAs(name + ".xps"), no);

			string[] csv = ReadExported(name + ".csv").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			Assert.Equal(4, csv.Length);
			Assert.Contains("Mochila", csv[3]);
			string[] xls = ReadExported(name + ".xls").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			Assert.Equal(new[] { "CODIGO;NOME;", "1;Lápis;", "2;Caderno;", "3;Mochila;" }, xls);
			string pdf = ReadExported(name + ".pdf");
			Assert.StartsWith("%PDF", pdf);
			Assert.Contains("(Lápis) Tj", pdf);
			Assert.Contains("UnicodeString=\"Mochila\"", ReadExported(name + ".xps"));
		}

		[Fact]
		public void ThePickerControl_SelectsAQuery_AndRunsItWithItsParameter()
		{
			using (Form host = new Form())
			{
				SOLRITRALookupConsSQL picker = new SOLRITRALookupConsSQL();
				host.Controls.Add(picker);
				host.Show();
				picker.SetLookupValues(1, "G", "CAROS");
				Assert.Equal("CAROS", picker.CodSentenca);
				DataTable parameters = picker.GetParametersTable();
				Assert.Equal("MINIMO_N", parameters.Rows[0]["NOME"]);
				parameters.Rows[0]["VALOR"] = "abc";
				Assert.Contains("MINIMO_N", Assert.ThrowsAny<Exception>(() => picker.GetDataTable()).Message);
				parameters.Rows[0]["VALOR"] = "50";
				Assert.Equal("Mochila", picker.GetDataTable().Rows[0]["NOME"]);
				picker.Clear();
				Assert.Null(picker.GetParametersTable());
			}
		}
	}
}
