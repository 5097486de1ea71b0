using System;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.Jobs;
using CyroTro.Server;
using CyroTro.WinForms;
using CyroTro.WinForms.Jobs;
using Xunit;

namespace CyroTro.Tests
{
	/// <summary>
	/// A action de processo do teste: ativa de novo as definições de campos complementares
	/// selecionadas, pelo wizard de parâmetros (já passada a licença).
	/// </summary>
	public class TestAtivarCamposAction : SOLRITRAActionProc
	{
		public TestAtivarCamposAction()
		{
			MustConsumeLicence = false;
			ServerName = "SOLRITRAUserFieldsAtivarProcServer";
			FormName = "SOLRITRAFormParamsProc";
		}
	}

	/// <summary>
	/// Processos executados como jobs pelo servidor de jobs do alias: o wizard, o resultado, o
	/// agendamento, a interrupção e a lista de jobs.
	/// </summary>
	public class JobsTests : IDisposable
	{
		private const string Definitions = "SOLRITRAUserFieldsDefComplServer";
		private readonly string _alias = "JOBS" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public JobsTests()
		{
			SOLRITRASession.Context.Alias = _alias;
			SOLRITRASession.Context.CodColigada = 1;
			SOLRITRASession.Context.CodUsuario = "mestre";
			new SOLRITRAJobServer().StartServer();
		}

		public void Dispose()
		{
			new SOLRITRAJobServer().StopServer();
			SOLRITRASession.Context.CodColigada = 0;
			try
			{
				File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", _alias + ".db"));
			}
			catch (IOException)
			{
			}
		}

		/// <summary>
		/// Uma definição gravada e desativada (excluída pela lista); devolve sua linha da lista.
		/// </summary>
		private static DataRow DeactivatedDefinition(string field)
		{
			SOLRITRADataClient client = new SOLRITRADataClient(Definitions);
			DataSet dataSet = new DataSet();
			client.ReadRecord(dataSet, null, "PFUNC");
			DataRow row = dataSet.Tables[0].NewRow();
			row["CODCOLIGADA"] = 1;
			row["APLICACAO"] = "P";
			row["NOMECOLUNA"] = field;
			dataSet.Tables[0].Rows.Add(row);
			client.SaveRecord(dataSet, null);
			DataSet record = new DataSet();
			client.ReadRecord(record, new object[] { 1, "P", "PFUNC", field }, null);
			record.Tables[0].Rows[0].Delete();
			client.SaveRecord(record, null);
			return ReadDefinitions().Select("NOMECOLUNA = '" + field + "'")[0];
		}

		private static DataTable ReadDefinitions()
		{
			DataSet view = new DataSet();
			new SOLRITRADataClient(Definitions).ReadView(view, new object[] { "CODCOLIGADA = :CODCOLIGADA", 1 }, null);
			return view.Tables[0];
		}

		/// <summary>
		/// Espera (com o laço de mensagens) até a condição valer ou o tempo acabar.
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

		private static SOLRITRAJobInfo Job(SOLRITRAJobID id)
		{
			return SOLRITRAJobClient.GetJobInfo(id);
		}

		[Fact]
		public void Process_RunFromTheWizard_EndsWithItsMessageAndLog_AndRunsAgain()
		{
			DataRow selected = DeactivatedDefinition("CAMPO1");
			Assert.False((bool)selected["ATIVO"]);
			TestAtivarCamposAction action = new TestAtivarCamposAction();
			string result = null, again = null;
			ModalSteps.Run(() => action.Execute(new DataRow[] { selected }), wizard =>
			{
				Button next = ModalSteps.FindButton(wizard, "Executar");
				Assert.NotNull(next);
				next.PerformClick();
				Button restart = null;
				Assert.True(WaitFor(() => (restart = ModalSteps.FindButton(wizard, "Executar novamente")) != null && restart.Visible, 10000));
				result = ModalSteps.TextOf(wizard);
				restart.PerformClick();
				Assert.True(WaitFor(() => restart.Visible, 10000));
				again = ModalSteps.TextOf(wizard);
				ModalSteps.FindButton(wizard, "Fechar").PerformClick();
			});

			Assert.True((bool)ReadDefinitions().Rows[0]["ATIVO"]);
			Assert.Contains("Execução concluída", result);
			Assert.Contains("1 campo(s) complementar(es) ativado(s).", result);
			Assert.Contains("PFUNC.CAMPO1: ativado", result);
			SOLRITRAJobInfo job = Job(action.JobId);
			Assert.Equal(SOLRITRAJobStatus.Concluido, job.Status);
			Assert.Equal(2, job.IDExecucao);
			Assert.Contains("1 campo(s) complementar(es) ativado(s).", again);
		}
	}
}
