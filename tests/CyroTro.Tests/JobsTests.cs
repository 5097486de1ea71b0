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
	/// A mesma action, com agendamento permitido.
	/// </summary>
	public class TestAgendarCamposAction : TestAtivarCamposAction
	{
		public TestAgendarCamposAction()
		{
			AllowSchedule = true;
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
			row["DESCRICAO"] = "Campo " + field;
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

		[Fact]
		public void Wizard_WithSchedule_GoesFromParametersToRecurrence_AndTheJobRunsWhenDue()
		{
			DataRow selected = DeactivatedDefinition("CAMPO2");
			TestAgendarCamposAction action = new TestAgendarCamposAction();
			string first = null, second = null;
			ModalSteps.Run(() => action.Execute(new DataRow[] { selected }), wizard =>
			{
				first = ModalSteps.TextOf(wizard);
				ModalSteps.FindButton(wizard, "Avançar").PerformClick();
				second = ModalSteps.TextOf(wizard);
				ModalSteps.Find<CheckBox>(wizard, "chkScheduled").Checked = true;
				ModalSteps.Find<DateTimePicker>(wizard, "dtpStart").Value = DateTime.Now.AddSeconds(2);
				ModalSteps.Find<CheckBox>(wizard, "chkRepeat").Checked = true;
				ModalSteps.FindButton(wizard, "Executar").PerformClick();
			});

			Assert.DoesNotContain("Agendamento do processo", first);
			Assert.Contains("Agendamento do processo", second);
			Assert.DoesNotContain("Executando processo", second);
			Assert.Null(action.JobId);
			DataRow row = SOLRITRAJobServer.Read(_alias, "").Rows[0];
			SOLRITRAJobInfo job = new SOLRITRAJobInfo();
			job.LoadFromRow(row);
			Assert.Equal(SOLRITRAJobStatus.NotRunning, job.Status);
			Assert.Equal(RecurrenceUnit.Dias, SOLRITRAJobUtils.GetRecurrencePattern(job).Unit);
			DateTime scheduled = job.DataProgramada;
			Assert.False((bool)ReadDefinitions().Rows[0]["ATIVO"]);

			Assert.True(WaitFor(() => Job(job.JobID).IDExecucao == 1 && Job(job.JobID).Status != SOLRITRAJobStatus.Running, 15000));
			Assert.True((bool)ReadDefinitions().Rows[0]["ATIVO"]);
			SOLRITRAJobInfo ran = Job(job.JobID);
			Assert.Equal(SOLRITRAJobStatus.NotRunning, ran.Status);
			Assert.Equal(scheduled.AddDays(1), ran.DataProgramada);
			Assert.Equal("1 campo(s) complementar(es) ativado(s).", ran.MensagemStatus);
		}

		[Fact]
		public void WaitingJob_IsDisabledEnabledAndKilled_AndAFinishedOneRestarts()
		{
			DataRow selected = DeactivatedDefinition("CAMPO3");
			SOLRITRAParamsProc parameters = new SOLRITRAParamsProc();
			parameters.ServerName = "SOLRITRAUserFieldsAtivarProcServer";
			parameters.PrimaryKeyList.Add(new object[] { 1, "P", "PFUNC", "CAMPO3" });
			SOLRITRAJobID id = SOLRITRAJobClient.SubmitJob(parameters, DateTime.Now.AddHours(1), null);

			SOLRITRAJobClient.DisableJob(id);
			Assert.Equal(SOLRITRAJobStatus.Disabled, Job(id).Status);
			Assert.Throws<SOLRITRAException>(() => SOLRITRAJobClient.DisableJob(id));
			SOLRITRAJobClient.EnableJob(id);
			Assert.Equal(SOLRITRAJobStatus.NotRunning, Job(id).Status);
			SOLRITRAJobClient.KillJob(id);
			Assert.Equal(SOLRITRAJobStatus.Interrompido, Job(id).Status);
			Assert.False((bool)ReadDefinitions().Rows[0]["ATIVO"]);

			SOLRITRAJobClient.RestartJob(id);
			Assert.True(WaitFor(() => Job(id).Status == SOLRITRAJobStatus.Concluido, 10000));
			Assert.True((bool)ReadDefinitions().Rows[0]["ATIVO"]);
		}

		[Fact]
		public void Process_WithoutRows_EndsWithTheProcessError_InItsMessageAndLog()
		{
			SOLRITRAParamsProc parameters = new SOLRITRAParamsProc();
			parameters.ServerName = "SOLRITRAUserFieldsAtivarProcServer";
			SOLRITRAJobID id = SOLRITRAJobClient.ExecuteJob(parameters, false);
			using (SOLRITRAJobNotification notification = SOLRITRAJobNotification.GetNotification(id))
			{
				bool finished = false;
				notification.Finished += delegate { finished = true; };
				notification.Start();
				Assert.True(WaitFor(() => finished, 10000));
			}
			SOLRITRAJobInfo job = Job(id);
			Assert.Equal(SOLRITRAJobStatus.Erro, job.Status);
			Assert.Equal("Nenhum campo complementar foi selecionado.", job.MensagemStatus);
			Assert.Equal(new[] { "Erro" }, new SOLRITRAUserFieldsAtivarProcServer().GetLogList(job.Parametros));
		}

		[Fact]
		public void JobList_ShowsTheJobsWithTheirStatus_AndTheRecordShowsItsResult()
		{
			SOLRITRAParamsProc parameters = new SOLRITRAParamsProc();
			parameters.ServerName = "SOLRITRAUserFieldsAtivarProcServer";
			parameters.ProcessName = "Ativar campos";
			SOLRITRAJobID id = SOLRITRAJobClient.ExecuteJob(parameters, false);
			Assert.True(WaitFor(() => Job(id).Status == SOLRITRAJobStatus.Erro, 10000));

			SOLRITRAActionJob action = new SOLRITRAActionJob();
			action.MustConsumeLicence = false;
			action.UseFilter = false;
			action.ShowView(null);
			SOLRITRAFormJobView view = null;
			foreach (Form form in Application.OpenForms)
				if (form is SOLRITRAFormJobView)
					view = (SOLRITRAFormJobView)form;
			try
			{
				Assert.NotNull(view);
				Assert.True(WaitFor(() => view.bindingSource.Count == 1, 2000));
				DataRow row = view.bindingSource.Table.Rows[0];
				Assert.Equal("Ativar campos", row["Nome"]);
				Assert.Equal("Concluído com erro", SOLRITRAJobUtils.GetStatusName((SOLRITRAJobStatus)row["Status"]));

				string record = ModalDialogs.CloseNext(() => view.Action.Execute(new object[] { id.IDJob }));
				Assert.Contains("Resultado da execução", record);
				Assert.Contains("Nenhum campo complementar foi selecionado.", record);
			}
			finally
			{
				if (view != null)
					view.Close();
			}
		}
	}
}
