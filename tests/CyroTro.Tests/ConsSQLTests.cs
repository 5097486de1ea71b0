/*
 * Exercises stored SQL queries kept in GCONSSQL and its related tables. Each instance gets its own
 * alias and database file, prepared by the constructor with a PRODUTO table and two queries and
 * deleted by Dispose. Queries run through SOLRITRAFormConsSQLExec.ExecSQL, which shows a modal
 * form; ModalSteps.Run gets one step for that form and one for each dialog it opens in turn.
 * WithResult waits on a timer until the form has a result and is outside its load or execution,
 * runs a check, closes the form and rethrows any failure afterwards.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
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
		/// <summary>
		/// A random suffix gives each instance its own database file, so tests never see each
		/// other's stored queries.
		/// </summary>
		private readonly string _alias = "CONSSQL" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public ConsSQLTests()
		{
			TestDatabase.UseAlias(_alias);
			SOLRITRASession.Context.CodUsuario = "mestre";
			// No GCONSSQL table is created here; the inserts below rely on this schema read having
			// prepared the query tables.
			new CyroTro.Server.GlbConsSqlData().ReadSchema(SOLRITRASession.Context, null);
			TestDatabase.Run("CREATE TABLE PRODUTO (CODIGO INTEGER, NOME TEXT, PRECO NUMERIC)");
			TestDatabase.Run("INSERT INTO PRODUTO VALUES (1, 'Lápis', 2.5), (2, 'Caderno', 12), (3, 'Mochila', 80)");
			Store("TODOS", "Todos os produtos", "SELECT CODIGO, NOME FROM PRODUTO ORDER BY CODIGO");
			// Only MINIMO_N is expected as a parameter, typed decimal; ':NAO' sits inside a string
			// literal.
			Store("CAROS", "Produtos caros", "SELECT NOME FROM PRODUTO WHERE PRECO >= :MINIMO_N AND NOME <> ':NAO' ORDER BY CODIGO");
		}

		public void Dispose()
		{
			// Resets the shared session context so later tests do not run against this alias or
			// company.
			SOLRITRASession.Context.CodColigada = 0;
			SOLRITRASession.Context.Alias = "";
			File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", _alias + ".db"));
		}

		private static void Store(string code, string title, string sql)
		{
			// Every query is stored for company 1 and application 'G', the values the tests pass
			// to ExecSQL.
			TestDatabase.Run("INSERT INTO GCONSSQL (CODCOLIGADA, APLICACAO, CODSENTENCA, TITULO, SENTENCA) VALUES (1, 'G', @c, @t, @s)",
				"@c", code, "@t", title, "@s", sql);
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
				// A non-numeric value for the decimal parameter is expected to make execution
				// throw with the parameter's name in the message.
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
			// ExecSQL returns a DataSet whose first table is the very table the form shows.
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
			// The row supplies MINIMO_N by column name; with 50 only the product priced 80
			// qualifies, giving a one-row result.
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
					// Checking the box only when it is visible means a hidden box leaves the
					// record view off and the count check fails.
					showRecord.Checked = showRecord.Visible;
					SOLRITRARecordView record = ModalSteps.Find<SOLRITRARecordView>(form);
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
				// DoNotVerify returns the path even when the folder is missing, so it can be
				// created before saving.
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
						// Each sheet row becomes its cells each followed by ';', one line per row,
						// e.g. '1;Lápis;'.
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

		/// <summary>
		/// Enquanto a ação roda, a visualização de impressão que ela abre recebe o passo e fecha;
		/// o aviso do Mono de que não há impressora é fechado.
		/// </summary>
		internal static void Preview(Action action, Action<Form> step)
		{
			bool done = false;
			Exception failure = null;
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				// Primeiro o aviso, que a visualização abre por cima de si; depois a visualização.
				Form[] forms = Application.OpenForms.Cast<Form>().ToArray();
				Form warning = forms.FirstOrDefault(form => form.GetType().Name == "MessageBoxForm");
				Form preview = forms.FirstOrDefault(form => form is PrintPreviewDialog && form.Visible);
				if (warning != null)
					warning.Close();
				else if (preview != null)
				{
					// done keeps the step from running twice if the preview is still open on a
					// later tick; the preview is closed every time it is found.
					if (!done)
						try
						{
							step(preview);
						}
						catch (Exception e)
						{
							failure = e;
						}
					done = true;
					preview.Close();
				}
			};
			timer.Start();
			try
			{
				// action blocks while the preview is modal; the timer ticks inside that message
				// loop and closes the preview, which lets action return.
				action();
			}
			finally
			{
				timer.Stop();
				timer.Dispose();
			}
			// Fails when no preview was ever seen, e.g. when the action returned without opening
			// one.
			Assert.True(done);
			if (failure != null)
				throw new InvalidOperationException("Falha na visualização da impressão.", failure);
		}

		/// <summary>
		/// Desenha numa imagem a primeira página da visualização de impressão (sem impressora o
		/// Mono não a mostra).
		/// </summary>
		internal static Bitmap PrintPage(Form preview)
		{
			PrintDocument document = ((PrintPreviewDialog)preview).Document;
			// The graphics get the whole bitmap as page bounds and margins shrunk by 50 pixels on
			// each side, so content starts at (50, 50).
			Bitmap page = new Bitmap(850, 1100);
			using (Graphics graphics = Graphics.FromImage(page))
			{
				graphics.Clear(Color.White);
				Rectangle bounds = new Rectangle(0, 0, page.Width, page.Height);
				// Both handlers are protected, so they are raised by reflection, begin-print
				// before the page as in a print job.
				Raise(document, "OnBeginPrint", new PrintEventArgs());
				Raise(document, "OnPrintPage", new PrintPageEventArgs(graphics, Rectangle.Inflate(bounds, -50, -50), bounds, null));
			}
			return page;
		}

		private static void Raise(object owner, string method, EventArgs e)
		{
			owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, new object[] { e });
		}

		/// <summary>As faixas de texto da página, de cima para baixo.</summary>
		private static int TextLines(Bitmap page)
		{
			// Counts runs of consecutive pixel rows holding any pixel darker than half brightness;
			// a title, a gap and then a header give two.
			int lines = 0;
			bool inLine = false;
			for (int y = 0; y < page.Height; y++)
			{
				bool ink = false;
				for (int x = 0; x < page.Width && !ink; x++)
					ink = page.GetPixel(x, y).GetBrightness() < 0.5f;
				if (ink && !inLine)
					lines++;
				inLine = ink;
			}
			return lines;
		}

		private static object Field(object owner, string name)
		{
			return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		/// <summary>
		/// Se o formulário ainda está no Load ou numa execução: no Mono ambos passam mensagens
		/// (DoEvents), e o passo, que fecha o formulário, não pode rodar no meio deles.
		/// </summary>
		private static bool Running()
		{
			// Looks for a frame of either method on the current stack; the timer tick runs nested
			// inside their DoEvents while they are active.
			return new System.Diagnostics.StackTrace().GetFrames().Any(frame => frame.GetMethod().DeclaringType == typeof(SOLRITRAFormConsSQLExec) &&
				(frame.GetMethod().Name == "InternalExecSQL" || frame.GetMethod().Name == "SOLRITRAFormExecSQL_Load"));
		}

		/// <summary>
		/// Roda a consulta e, com o resultado na tela, o passo no formulário, que então fecha; uma
		/// falha do passo é lançada pela ação (Run).
		/// </summary>
		private static void WithResult(string codSentenca, Action<SOLRITRAFormConsSQLExec> step, params Action<Form>[] dialogs)
		{
			Exception failure = null;
			// The query form's own step goes first, followed by the dialogs in the order the check
			// is expected to open them.
			Action<Form>[] steps = new Action<Form>[dialogs.Length + 1];
			dialogs.CopyTo(steps, 1);
			steps[0] = form =>
			{
				SOLRITRAFormConsSQLExec exec = (SOLRITRAFormConsSQLExec)form;
				Timer timer = new Timer();
				timer.Interval = 50;
				timer.Tick += delegate
				{
					if (exec.Result == null || Running())
						return;
					timer.Stop();
					try
					{
						step(exec);
					}
					catch (Exception e)
					{
						failure = e;
					}
					// The form closes even when the check throws, so the modal ExecSQL call
					// returns and the failure is raised after it.
					form.Close();
				};
				timer.Start();
			};
			ModalSteps.Run(() => SOLRITRAFormConsSQLExec.ExecSQL(1, "G", codSentenca, true), steps);
			if (failure != null)
				throw new InvalidOperationException("Falha no formulário da consulta.", failure);
		}

		[Fact]
		public void TheQueryResult_IsPrinted_WithItsRows()
		{
			int lines = 0;
			WithResult("TODOS", exec =>
			{
				ToolBar bar = (ToolBar)Field(exec, "toolBar");
				// OnButtonClick is protected on ToolBar, so the print button's click is raised by
				// reflection inside Preview.
				Preview(() => typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(bar, new object[] { new ToolBarButtonClickEventArgs((ToolBarButton)Field(exec, "btnImprimir")) }), f =>
				{
					using (Bitmap page = PrintPage(f))
						lines = TextLines(page);
				});
			});
			// O título, o cabeçalho e os três produtos.
			Assert.Equal(5, lines);
		}

		[Fact]
		public void TheQueryResult_IsExportedToCsvXlsPdfAndXps_WithItsRows()
		{
			string name = Path.Combine(Path.GetTempPath(), "conssql-" + Guid.NewGuid().ToString("N"));
			// Each export is followed by a dialog, answered with No.
			Action<Form> no = f => f.DialogResult = DialogResult.No;
			// Exportar: CSV, XLS, PDF e XPS, na ordem do menu.
			WithResult("TODOS", exec =>
			{
				foreach (MenuItem item in ((ToolBarButton)Field(exec, "btnExport")).DropDownMenu.MenuItems)
					item.PerformClick();
			}, SaveAs(name + ".csv"), no, SaveAs(name + ".xls"), no, SaveAs(name + ".pdf"), no, SaveAs(name + ".xps"), no);

			string[] csv = ReadExported(name + ".csv").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			// Four lines: the header and the three products.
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
		public void ALinkedAction_OpensTheRecordOfTheActiveRow_AndAnActionThatIsNotAViewIsLeftOut()
		{
			SOLRITRADataClient client = new SOLRITRADataClient("ExemploProdutoServer");
			DataSet products = new DataSet();
			client.ReadSchema(products, null);
			foreach (string code in new[] { "P1", "P2" })
			{
				DataRow row = products.Tables[0].NewRow();
				row["CODPRODUTO"] = code;
				row["NOME"] = "Produto " + code;
				products.Tables[0].Rows.Add(row);
			}
			client.SaveRecord(products, null);
			Store("PRODUTOS", "Produtos do exemplo", "SELECT NOME, CODPRODUTO FROM EXPRODUTO ORDER BY CODPRODUTO");
			TestDatabase.Run("INSERT INTO GCONSSQLACTIONS (CODCOLIGADA, APLICACAO, CODSENTENCA, NOMEACTION, PADRAO) VALUES " +
				"(1, 'G', 'PRODUTOS', 'CyroTro.Example.ExemploProdutoAction', 1), (1, 'G', 'PRODUTOS', 'SOLRITRAActionAppointmentProvider', 0)");
			TestDatabase.Run("INSERT INTO GCONSSQLACTIONSKEY (CODCOLIGADA, APLICACAO, CODSENTENCA, NOMEACTION, ORDEM, COLUNA) VALUES " +
				"(1, 'G', 'PRODUTOS', 'CyroTro.Example.ExemploProdutoAction', 1, 'CODPRODUTO')");

			string menu = "";
			string opened = null;
			WithResult("PRODUTOS", exec =>
			{
				ToolStripItem run = null;
				foreach (ToolStripItem item in ((ContextMenuStrip)Field(exec, "contextMenuResult")).Items)
				{
					menu += item.Text + "|";
					if (item.Tag is SOLRITRAActionView)
						run = item;
				}
				// The test begins behind the licence gate (the licence server always refuses).
				((SOLRITRAAction)run.Tag).MustConsumeLicence = false;
				int index = 0;
				// The second grid row, index 1, is P2, which is activated so the action opens its
				// record.
				foreach (Infragistics.Win.UltraWinGrid.UltraGridRow row in ((Infragistics.Win.UltraWinGrid.UltraGrid)Field(exec, "gridResult")).Rows)
					if (index++ == 1)
						row.Activate();
				ModalSteps.Run(() => run.PerformClick(), f =>
				{
					opened = Convert.ToString(((SOLRITRAFormEdit)f).bindingSource.Row["NOME"]);
					f.Close();
				});
			});
			Assert.StartsWith("Produtos|", menu);
			Assert.DoesNotContain("Agenda", menu);
			Assert.Equal("Produto P2", opened);
		}

		[Fact]
		public void TheExamplesListToolBar_OpensTheBrowser_WithTheStoredQueries()
		{
			CyroTro.Example.ExemploProdutoAction action = new CyroTro.Example.ExemploProdutoAction();
			// The test begins behind the licence gate (the licence server always refuses).
			action.MustConsumeLicence = false;
			action.UseFilter = false;
			// A user filter of '1 = 1' matches every product.
			action.UserFilter = new object[] { "1 = 1" };
			action.ShowView(null);
			SOLRITRAFormView list = (SOLRITRAFormView)action.FormView;
			string queries = "";
			try
			{
				ToolBarButton sql = (ToolBarButton)Field(list.toolBar, "btnSQLView");
				Assert.True(sql.Visible);
				ModalSteps.Run(() => typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(Field(list.toolBar, "toolBar"), new object[] { new ToolBarButtonClickEventArgs(sql) }), browser =>
				{
					foreach (TreeNode query in ModalSteps.Find<SOLRITRATreeView>(browser).Nodes[0].Nodes)
						queries += query.Text + "|";
					browser.Close();
				});
			}
			finally
			{
				list.Close();
			}
			Assert.Equal("CAROS - Produtos caros|TODOS - Todos os produtos|", queries);
		}

		[Fact]
		public void TheBrowser_RunsAQueryOnDoubleClick_ButNotACompany()
		{
			string ran = "";
			Timer closer = new Timer();
			closer.Interval = 100;
			// The timer closes every query form it finds and collects its text, so a double-click
			// that opens one does not block.
			closer.Tick += delegate
			{
				foreach (Form exec in Application.OpenForms.OfType<SOLRITRAFormConsSQLExec>().ToArray())
				{
					ran += ModalSteps.TextOf(exec);
					exec.Close();
				}
			};
			closer.Start();
			string company = null;
			try
			{
				using (SOLRITRAFormConsSQLView browser = new SOLRITRAFormConsSQLView())
				{
					browser.Show();
					SOLRITRATreeView tree = ModalSteps.Find<SOLRITRATreeView>(browser);
					tree.SelectedNode = tree.Nodes[0];
					Raise(tree, "OnDoubleClick", EventArgs.Empty);
					// The root node is the company, so nothing should have run at this point.
					company = ran;
					tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(node => node.Text.StartsWith("TODOS"));
					Raise(tree, "OnDoubleClick", EventArgs.Empty);
				}
			}
			finally
			{
				closer.Dispose();
			}
			Assert.Equal("", company);
			Assert.Contains("Todos os produtos", ran);
		}

		[Fact]
		public void TheToolBar_KeepsAnSQLButtonTurnedOnInTheDesigner()
		{
			using (SOLRITRAToolBar bar = new SOLRITRAToolBar())
			{
				System.ComponentModel.PropertyDescriptor allow = System.ComponentModel.TypeDescriptor.GetProperties(bar)["AllowSQLView"];
				// AllowSQLView is expected to be serialized by the designer only once it differs
				// from its default, false.
				Assert.False(allow.ShouldSerializeValue(bar));
				bar.AllowSQLView = true;
				Assert.True(allow.ShouldSerializeValue(bar));
			}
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
				// Reading the data with an invalid value throws with the parameter name, as the
				// query form does.
				Assert.Contains("MINIMO_N", Assert.ThrowsAny<Exception>(() => picker.GetDataTable()).Message);
				parameters.Rows[0]["VALOR"] = "50";
				Assert.Equal("Mochila", picker.GetDataTable().Rows[0]["NOME"]);
				picker.Clear();
				// Clear also drops the parameter table, leaving null.
				Assert.Null(picker.GetParametersTable());
			}
		}

		/// <summary>A cor com que a grade do resultado pinta a célula da linha e da coluna.</summary>
		private static Color Painted(Infragistics.Win.UltraWinGrid.UltraGrid grid, int row, string column)
		{
			// The grid keeps a DataGridView in a private field named view, which is drawn to a
			// bitmap to read the real cell colour.
			DataGridView view = (DataGridView)typeof(Infragistics.Win.UltraWinGrid.UltraGrid).GetField("view", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(grid);
			int index = view.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == column || c.Name == column).Index;
			Rectangle cell = view.GetCellDisplayRectangle(index, row, false);
			using (Bitmap shot = new Bitmap(view.Width, view.Height))
			{
				view.DrawToBitmap(shot, new Rectangle(0, 0, view.Width, view.Height));
				// Sampled 3 pixels in from the cell's top-right corner, away from the border and
				// most text.
				return shot.GetPixel(cell.Right - 3, cell.Top + 3);
			}
		}

		[Fact]
		public void AColourRule_PaintsTheCellsOfTheMatchingRowOnly()
		{
			// A regra (coluna escrita em minúsculas) vale só para a Mochila, de preço 80.
			Store("PRECOS", "Preços", "SELECT CODIGO, NOME, PRECO FROM PRODUTO ORDER BY CODIGO");
			TestDatabase.Run("INSERT INTO GCONSSQLCAMPOSCONFIG (CODCOLIGADA, APLICACAO, CODSENTENCA, COLUNA, OPERADOR, VALOR, CORFUNDO, CORFONTE) " +
				"VALUES (1, 'G', 'PRECOS', 'preco', '>', '50', @fundo, @fonte)", "@fundo", Color.Red.ToArgb(), "@fonte", Color.White.ToArgb());
			string colours = "";
			WithResult("PRECOS", exec =>
			{
				Infragistics.Win.UltraWinGrid.UltraGrid grid = (Infragistics.Win.UltraWinGrid.UltraGrid)Field(exec, "gridResult");
				for (int row = 0; row < 3; row++)
					colours += Painted(grid, row, "PRECO").ToArgb() == Color.Red.ToArgb() ? "R" : "-";
			});
			Assert.Equal("--R", colours);
		}

		[Fact]
		public void AResultWithAnImageColumn_ShowsThePicture_WithItsTooltip()
		{
			byte[] png;
			// A 40 by 30 solid blue PNG gives a known size to compare with the shown image.
			using (Bitmap picture = new Bitmap(40, 30))
			using (MemoryStream stream = new MemoryStream())
			{
				using (Graphics graphics = Graphics.FromImage(picture))
					graphics.Clear(Color.Blue);
				picture.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
				png = stream.ToArray();
			}
			TestDatabase.Run("CREATE TABLE FOTO (CODIGO INTEGER, LEGENDA TEXT, IMAGEM BLOB)");
			TestDatabase.Run("INSERT INTO FOTO VALUES (1, 'Logotipo', @imagem)", "@imagem", png);
			Store("FOTO", "Foto", "SELECT LEGENDA, IMAGEM FROM FOTO WHERE CODIGO = 1");
			string shown = null;
			WithResult("FOTO", exec =>
			{
				PictureBox box = (PictureBox)Field(exec, "pictureBoxImage");
				// Joins image size, tooltip text, whether the box is shown and the grid width into
				// one string for a single assertion.
				shown = box.Image.Width + "x" + box.Image.Height + " " + ((ToolTip)Field(exec, "toolTip")).GetToolTip(box) + " " + (box.Width > 0 && box.Visible) + " " + ((Control)Field(exec, "gridResult")).Width;
			});
			// A imagem no lugar da grade, que fica sem largura.
			Assert.Equal("40x30 Logotipo True 0", shown);
		}
	}
}
