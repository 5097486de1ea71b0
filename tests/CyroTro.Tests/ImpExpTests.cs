using System;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.ImpExp;
using CyroTro.Jobs;
using CyroTro.Server;
using CyroTro.WinForms;
using CyroTro.WinForms.ImpExp;
using Xunit;

namespace CyroTro.Tests
{
	/// <summary>
	/// Exportação das definições de campos complementares selecionadas (já passada a licença).
	/// </summary>
	public class TestExportarCamposAction : SOLRITRAImpExpExportAction
	{
		public TestExportarCamposAction()
		{
			MustConsumeLicence = false;
			ProviderName = "SOLRITRAUserFieldsDefComplImpExpProvider";
			FileExtension = "Campos complementares|*.ValrelinCampos";
			FormName = "SOLRITRAFormParamsProc";
		}
	}

	public class TestImportarAction : SOLRITRAImpExpImportAction
	{
		public TestImportarAction()
		{
			MustConsumeLicence = false;
		}
	}

	/// <summary>
	/// Objetos exportados para um arquivo e importados dele pelo wizard, para as coligadas
	/// escolhidas.
	/// </summary>
	public class ImpExpTests : IDisposable
	{
		private const string Definitions = "SOLRITRAUserFieldsDefComplServer";
		private readonly string _alias = "IMPEXP" + Guid.NewGuid().ToString("N").Substring(0, 8);
		private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

		public ImpExpTests()
		{
			SOLRITRASession.Context.Alias = _alias;
			SOLRITRASession.Context.CodColigada = 1;
			SOLRITRASession.Context.CodUsuario = "mestre";
			Directory.CreateDirectory(_folder);
			new SOLRITRAJobServer().StartServer();
		}

		public void Dispose()
		{
			new SOLRITRAJobServer().StopServer();
			SOLRITRASession.Context.CodColigada = 0;
			Directory.Delete(_folder, true);
		}

		private static DataTable ReadDefinitions(int coligada)
		{
			DataSet view = new DataSet();
			new SOLRITRADataClient(Definitions).ReadView(view, new object[] { "CODCOLIGADA = :CODCOLIGADA", coligada }, null);
			return view.Tables[0];
		}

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
		/// Clica Executar no wizard e espera o resultado; devolve o texto mostrado.
		/// </summary>
		private static string RunWizard(Form wizard)
		{
			ModalSteps.FindButton(wizard, "Executar").PerformClick();
			Button restart = null;
			Assert.True(WaitFor(() => (restart = ModalSteps.FindButton(wizard, "Executar novamente")) != null && restart.Visible, 10000));
			string text = ModalSteps.TextOf(wizard);
			ModalSteps.FindButton(wizard, "Fechar").PerformClick();
			return text;
		}

		[Fact]
		public void Export_ThenImport_BringsTheRowsBack_ToTheChosenCompanies()
		{
			SOLRITRADataClient client = new SOLRITRADataClient(Definitions);
			DataSet dataSet = new DataSet();
			client.ReadRecord(dataSet, null, "PFUNC");
			foreach (string field in new[] { "CAMPO1", "CAMPO2" })
			{
				DataRow row = dataSet.Tables[0].NewRow();
				row["CODCOLIGADA"] = 1;
				row["APLICACAO"] = "P";
				row["NOMECOLUNA"] = field;
				row["DESCRICAO"] = "Campo " + field;
				dataSet.Tables[0].Rows.Add(row);
			}
			client.SaveRecord(dataSet, null);
			DataTable rows = ReadDefinitions(1);

			TestExportarCamposAction export = new TestExportarCamposAction();
			string exported = null;
			bool viewer = false;
			ModalSteps.Run(() => export.Execute(new DataRow[] { rows.Rows[0], rows.Rows[1] }), wizard =>
			{
				ModalSteps.FindButton(wizard, "Executar").PerformClick();
				Button restart = null;
				Assert.True(WaitFor(() => (restart = ModalSteps.FindButton(wizard, "Executar novamente")) != null && restart.Visible, 10000));
				exported = ModalSteps.TextOf(wizard);
				viewer = wizard.Controls.Find("btnSalvar", true).Length == 1;
				ModalSteps.FindButton(wizard, "Fechar").PerformClick();
			});
			Assert.Contains("2 objeto(s) exportado(s).", exported);
			Assert.True(viewer);
			SOLRITRAImpExpExportProcParam parameters = (SOLRITRAImpExpExportProcParam)SOLRITRAJobClient.GetJobInfo(export.JobId).Parametros;
			Assert.Equal("mestre", parameters.ExportUserName);
			Assert.Equal(2, parameters.ExportData.ImpExpItems.Count);
			string file = Path.Combine(_folder, "campos.ValrelinCampos");
			parameters.ExportData.Export(file);

			TestDatabase.Run("DELETE FROM GCAMPOSCOMPL");
			TestDatabase.Run("CREATE TABLE IF NOT EXISTS GCOLIGADA (CODCOLIGADA INTEGER PRIMARY KEY, NOME TEXT)");
			TestDatabase.Run("INSERT INTO GCOLIGADA (CODCOLIGADA, NOME) VALUES (1, 'Um'), (2, 'Dois')");
			Assert.Equal(0, ReadDefinitions(1).Rows.Count);

			// Sem contexto (pasta dada nos parâmetros), o destino padrão é "Todas" as coligadas.
			string imported = null;
			ModalSteps.Run(() => new TestImportarAction().Execute(_folder), wizard => imported = RunWizard(wizard));
			Assert.Contains("4 objeto(s) importado(s).", imported);
			Assert.Equal(new[] { "CAMPO1", "CAMPO2" }, new[] { (string)ReadDefinitions(1).Rows[0]["NOMECOLUNA"], (string)ReadDefinitions(1).Rows[1]["NOMECOLUNA"] });
			Assert.Equal(2, ReadDefinitions(2).Rows.Count);
			Assert.Equal("Campo CAMPO1", ReadDefinitions(2).Rows[0]["DESCRICAO"]);
		}

		[Fact]
		public void Import_OfAFileOfAnotherKind_IsRefused()
		{
			string file = Path.Combine(_folder, "outro.Valrelin");
			File.WriteAllText(file, "não é uma exportação");
			SOLRITRAException error = Assert.Throws<SOLRITRAException>(() => new SOLRITRAImpExpData().Import(file));
			Assert.Contains("não é um arquivo de exportação de objetos", error.Message);

			SOLRITRAImpExpData data = new SOLRITRAImpExpData();
			data.ImpExpItems.Add(new SOLRITRAImpExpDataItem("SOLRITRAUserFieldsDefComplImpExpProvider", null));
			data.Export(file);
			error = Assert.Throws<SOLRITRAException>(() => new SOLRITRAImpExpData().Import(file, "OutroProvider"));
			Assert.Contains("não de OutroProvider", error.Message);
		}
	}
}
