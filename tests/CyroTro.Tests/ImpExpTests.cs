/*
 * Drives the example product list through its Processos toolbar menu to export marked products
 * into a file and import that file back, and checks a daily scheduled export run by the job
 * server. The constructor gives each test a new database alias and temporary folder, starts the
 * job server and seeds three products. Dispose stops the server, closes the opened list and
 * deletes the folder. Dialogs are driven by ModalSteps.Run, which takes the click plus step
 * delegates that act on the forms it opens. WaitFor pumps the message loop while a background job
 * finishes. OpenProducts must run before ProcessMenu or RunProcess, since both read the list view
 * it stores.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.Example;
using CyroTro.ImpExp;
using CyroTro.Jobs;
using CyroTro.Server;
using CyroTro.WinForms;
using CyroTro.WinForms.ImpExp;
using Xunit;

namespace CyroTro.Tests
{
	/// <summary>
	/// Os processos da lista de produtos do exemplo, pelo seu menu Processos (já passada a
	/// licença): a exportação dos produtos marcados para um arquivo, como job (agora ou agendada),
	/// e a importação desse arquivo pelo wizard.
	/// </summary>
	public class ImpExpTests : IDisposable
	{
		/// <summary>
		/// Menu captions that RunProcess matches exactly and that the first test expects in this
		/// order.
		/// </summary>
		private const string Exportar = "Exportar Produtos";
		private const string Importar = "Processo de Importação de Objetos";
		/// <summary>
		/// A random eight-character hex suffix gives each test instance its own alias.
		/// </summary>
		private readonly string _alias = "IMPEXP" + Guid.NewGuid().ToString("N").Substring(0, 8);
		/// <summary>
		/// Per-instance folder under the temp path; Dispose removes it recursively along with the
		/// exported files.
		/// </summary>
		private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Reads and saves products directly on the data server, without the UI, to set up the
		/// import and check its outcome.
		/// </summary>
		private readonly SOLRITRADataClient _client = new SOLRITRADataClient("ExemploProdutoServer");
		/// <summary>
		/// Set by OpenProducts; it stays null when a test never opens the list, which is why
		/// Dispose checks it.
		/// </summary>
		private SOLRITRAFormGridView _view;

		public ImpExpTests()
		{
			TestDatabase.UseAlias(_alias);
			SOLRITRASession.Context.CodUsuario = "mestre";
			Directory.CreateDirectory(_folder);
			// The server must be running before the wizard submits the export as a job.
			new SOLRITRAJobServer().StartServer();
			// Three products: the first two are exported and later restored by the import, and the
			// third is the scheduled one.
			TestDatabase.Save("ExemploProdutoServer",
				new object[] { "P1", "Parafuso", "Ferragem", 2.5, new DateTime(2026, 1, 2) },
				new object[] { "P2", "Martelo", "Ferramenta", 30.0, new DateTime(2026, 1, 3) },
				new object[] { "P3", "Prego", "Ferragem", 0.1, new DateTime(2026, 1, 4) });
		}

		public void Dispose()
		{
			new SOLRITRAJobServer().StopServer();
			if (_view != null)
				_view.Close();
			// Resets the company code on the shared session context.
			SOLRITRASession.Context.CodColigada = 0;
			Directory.Delete(_folder, true);
		}

		/// <summary>
		/// Polls the condition every 50 ms while pumping the message loop, so UI callbacks from the
		/// job can run. It returns false once the deadline passes without the condition holding;
		/// with 10000 ms that is roughly 200 polls.
		/// </summary>
		private static bool WaitFor(Func<bool> condition, int milliseconds)
		{
			DateTime limit = DateTime.Now.AddMilliseconds(milliseconds);
			while (!condition())
			{
				if (DateTime.Now > limit)
					return false;
				Application.DoEvents();
				Thread.Sleep(50);
			}
			return true;
		}

		/// <summary>
		/// A lista de produtos aberta com os produtos dos códigos marcados.
		/// </summary>
		private void OpenProducts(params string[] marked)
		{
			ExemploProdutoAction action = new ExemploProdutoAction();
			// Opens the list without consuming a licence and without the filter.
			action.MustConsumeLicence = false;
			action.UseFilter = false;
			action.ShowView(null);
			// Lets the form finish loading before its rows are read.
			Application.DoEvents();
			_view = (SOLRITRAFormGridView)action.FormView;
			// Marks the rows whose product code is among the given codes; a code with no row is
			// ignored.
			foreach (DataRow row in _view.bindingSource.Table.Rows)
				if (Array.IndexOf(marked, row["CODPRODUTO"]) >= 0)
					_view.dataGrid.AddCheckedRow(row);
		}

		private Menu.MenuItemCollection ProcessMenu()
		{
			// The process button is a private field of the toolbar, so it is read by reflection;
			// its drop-down menu holds the process items.
			ToolBarButton button = (ToolBarButton)typeof(SOLRITRAToolBar).GetField("btnProcess", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_view.toolBar);
			return button.DropDownMenu.MenuItems;
		}

		/// <summary>
		/// Clica o processo no menu; a action do item começa já passada a licença.
		/// </summary>
		private void RunProcess(string caption, params Action<Form>[] steps)
		{
			// Matches the caption exactly. The item's Tag is the process action, whose licence use
			// is turned off before the click.
			foreach (MenuItem item in ProcessMenu())
				if (item.Text == caption)
				{
					((SOLRITRAActionProc)item.Tag).MustConsumeLicence = false;
					// The click opens the wizard modally; the steps then act on it and on any
					// later dialog, such as the save dialog.
					ModalSteps.Run(item.PerformClick, steps);
					return;
				}
			// Reached only when no menu item has the caption.
			throw new InvalidOperationException("O menu não tem " + caption);
		}

		/// <summary>
		/// Clica Executar e espera o resultado; devolve o texto mostrado.
		/// </summary>
		private static string Execute(Form wizard)
		{
			// Execution runs in the background.
			ModalSteps.FindButton(wizard, "Executar").PerformClick();
			Button restart = null;
			// The result is ready once the Executar novamente button exists and is visible, so the
			// lambda both finds and stores it. The assertion fails after 10 seconds.
			Assert.True(WaitFor(() => (restart = ModalSteps.FindButton(wizard, "Executar novamente")) != null && restart.Visible, 10000));
			return ModalSteps.TextOf(wizard);
		}

		/// <summary>
		/// Abre a aba dos objetos exportados do resultado; devolve o título dela e os objetos.
		/// </summary>
		internal static string ExportedObjects(Control parent)
		{
			// The result viewer sits inside a tab page; the page is selected and messages are
			// pumped before its tree is read. The result is the tab title, a colon and the node
			// texts.
			TabPage page = (TabPage)ModalSteps.Find<SOLRITRAImpExpExportJobResultViewer>(parent).Parent;
			((TabControl)page.Parent).SelectedTab = page;
			Application.DoEvents();
			return page.Text + ":" + Nodes(page);
		}

		private static string Nodes(Control parent)
		{
			string text = "";
			// Only top-level nodes are listed, each followed by a semicolon: two nodes give "A;B;"
			// and no nodes give an empty string.
			foreach (TreeNode node in ModalSteps.Find<TreeView>(parent, "trImpExp").Nodes)
				text += node.Text + ";";
			return text;
		}

		/// <summary>Passo do diálogo "Abrir" do Mono: escreve o arquivo e abre.</summary>
		private static Action<Form> Open(string file)
		{
			return dialog =>
			{
				// Puts the path into every empty ComboBox in the dialog, then clicks Open; a combo
				// that already has text is left as it is.
				foreach (Control control in dialog.Controls)
					if (control is ComboBox && control.Text == "")
						control.Text = file;
				ModalSteps.FindButton(dialog, "Open").PerformClick();
			};
		}

		private DataRow Product(string code)
		{
			DataSet record = new DataSet();
			_client.ReadRecord(record, new object[] { code }, null);
			// Returns null when the code has no record, for example after P2 is deleted.
			return record.Tables[0].Rows.Count > 0 ? record.Tables[0].Rows[0] : null;
		}

		[Fact]
		public void TheMarkedProducts_ExportedToAFile_AreBroughtBackByItsImport()
		{
			// Only P1 and P2 are marked, so the export holds two objects and P3 stays out.
			OpenProducts("P1", "P2");
			List<string> captions = new List<string>();
			foreach (MenuItem item in ProcessMenu())
				captions.Add(item.Text);
			Assert.Equal(new[] { Exportar, Importar }, captions);

			string file = Path.Combine(_folder, "produtos.ValrelinProdutos");
			string first = null, result = null, listed = null, again = null;
			// Export wizard: read the first page, press Avançar, execute, read the result tab,
			// then run again to check that the second run gives the same result, save the file and
			// close. The SaveAs step answers the save dialog.
			RunProcess(Exportar, wizard =>
			{
				first = ModalSteps.TextOf(wizard);
				ModalSteps.FindButton(wizard, "Avançar").PerformClick();
				result = Execute(wizard);
				listed = ExportedObjects(wizard);
				ModalSteps.FindButton(wizard, "Executar novamente").PerformClick();
				Assert.True(WaitFor(() => ModalSteps.FindButton(wizard, "Executar novamente").Visible, 10000));
				again = ModalSteps.TextOf(wizard) + ExportedObjects(wizard);
				ModalSteps.FindButton(wizard, "Salvar Arquivo").PerformClick();
				ModalSteps.FindButton(wizard, "Fechar").PerformClick();
			}, ConsSQLTests.SaveAs(file));
			Assert.Contains("Exportação dos objetos selecionados", first);
			Assert.Contains("2 objeto(s) exportado(s).", result);
			Assert.Equal("Objetos exportados:P1 - Parafuso;P2 - Martelo;", listed);
			Assert.Contains("2 objeto(s) exportado(s).", again);
			Assert.EndsWith("|Objetos exportados:P1 - Parafuso;P2 - Martelo;", again);
			Assert.True(File.Exists(file));

			// After the export, P1 is changed and P2 is deleted on the server, so the import must
			// put back P1's exported name and price and recreate P2.
			DataRow changed = Product("P1");
			changed["NOME"] = "Parafuso sextavado";
			changed["PRECO"] = 9.9;
			_client.SaveRecord(changed.Table.DataSet, null);
			DataRow deleted = Product("P2");
			deleted.Delete();
			_client.SaveRecord(deleted.Table.DataSet, null);
			// Rereads the list so it reflects the deletion before the import.
			_view.bindingSource.Read();

			string loaded = null, imported = null;
			// Import wizard: Adicionar opens the file dialog that Open(file) answers, and the
			// loaded tree shows the file's two objects before Executar.
			RunProcess(Importar, wizard =>
			{
				ModalSteps.FindButton(wizard, "Adicionar").PerformClick();
				loaded = Nodes(wizard);
				imported = Execute(wizard);
				ModalSteps.FindButton(wizard, "Fechar").PerformClick();
			}, Open(file));
			Assert.Equal("P1 - Parafuso;P2 - Martelo;", loaded);
			Assert.Contains("2 objeto(s) importado(s).", imported);
			Assert.Equal("Parafuso", Product("P1")["NOME"]);
			Assert.Equal(2.5, Product("P1")["PRECO"]);
			// Only the first five columns are compared, since the record may hold more than the
			// seeded values.
			Assert.Equal(new object[] { "P2", "Martelo", "Ferramenta", 30.0, new DateTime(2026, 1, 3) }, Product("P2").ItemArray.Take(5));
			// Three rows again: the list includes the recreated P2 without the test reading it
			// again.
			Assert.Equal(3, _view.bindingSource.Count);
		}

		/// <summary>
		/// Agendada com recorrência diária, a exportação roda sozinha na hora e fica esperando o
		/// dia seguinte.
		/// </summary>
		[Fact]
		public void TheExport_ScheduledDaily_RunsWhenDue_AndKeepsItsNextDate()
		{
			// Only P3 is marked, so the scheduled run exports one object.
			OpenProducts("P3");
			string schedule = null;
			RunProcess(Exportar, wizard =>
			{
				ModalSteps.FindButton(wizard, "Avançar").PerformClick();
				schedule = ModalSteps.TextOf(wizard);
				ModalSteps.Find<CheckBox>(wizard, "chkScheduled").Checked = true;
				// Due two seconds from now and repeated daily, so the server runs it within the
				// 15-second wait below.
				ModalSteps.Find<DateTimePicker>(wizard, "dtpStart").Value = DateTime.Now.AddSeconds(2);
				ModalSteps.Find<CheckBox>(wizard, "chkRepeat").Checked = true;
				ModalSteps.FindButton(wizard, "Executar").PerformClick();
			});
			Assert.Contains("Agendamento do processo", schedule);
			SOLRITRAJobInfo job = new SOLRITRAJobInfo();
			// The alias belongs to this test only, so the first job row read for it is this job.
			job.LoadFromRow(SOLRITRAJobServer.Read(_alias, "").Rows[0]);
			Assert.Equal(SOLRITRAJobStatus.NotRunning, job.Status);
			Assert.Equal(RecurrenceUnit.Dias, SOLRITRAJobUtils.GetRecurrencePattern(job).Unit);

			// Waits until the execution id reaches 1 and the job is no longer running.
			Assert.True(WaitFor(() => SOLRITRAJobClient.GetJobInfo(job.JobID).IDExecucao == 1 && SOLRITRAJobClient.GetJobInfo(job.JobID).Status != SOLRITRAJobStatus.Running, 15000));
			SOLRITRAJobInfo ran = SOLRITRAJobClient.GetJobInfo(job.JobID);
			Assert.Equal(SOLRITRAJobStatus.NotRunning, ran.Status);
			// With a daily recurrence the next programmed date moves exactly one day, so 10:00:02
			// becomes 10:00:02 the following day.
			Assert.Equal(job.DataProgramada.AddDays(1), ran.DataProgramada);
			Assert.Equal("1 objeto(s) exportado(s). Salve o arquivo no resultado.", ran.MensagemStatus);
			// The job keeps its parameters; the first export item's data is a column-to-value
			// dictionary of the exported product.
			Assert.Equal("P3", ((Dictionary<string, object>)((SOLRITRAImpExpExportProcParam)ran.Parametros).ExportData.ImpExpItems[0].Data)["CODPRODUTO"]);
		}

		[Fact]
		public void Import_OfAFileOfAnotherKind_IsRefused()
		{
			string file = Path.Combine(_folder, "outro.Valrelin");
			// Plain text is written so that Import refuses the file.
			File.WriteAllText(file, "não é uma exportação");
			SOLRITRAException error = Assert.Throws<SOLRITRAException>(() => new SOLRITRAImpExpData().Import(file));
			Assert.Contains("não é um arquivo de exportação de objetos", error.Message);

			// A real export file whose item names ExemploProdutoImpExpProvider is refused when the
			// import asks for a different provider, and the message names the one requested.
			SOLRITRAImpExpData data = new SOLRITRAImpExpData();
			data.ImpExpItems.Add(new SOLRITRAImpExpDataItem("ExemploProdutoImpExpProvider", null));
			data.Export(file);
			error = Assert.Throws<SOLRITRAException>(() => new SOLRITRAImpExpData().Import(file, "OutroProvider"));
			Assert.Contains("não de OutroProvider", error.Message);
		}
	}
}
