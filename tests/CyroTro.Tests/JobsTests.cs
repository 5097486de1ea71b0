/*
 * Submits product export jobs to the job server for a new alias and checks three things: job
 * states, an export with no rows that fails, and the job list view with its result record. The
 * constructor sets the session's alias, company and user, starts the server and seeds one product.
 * Dispose stops the server, resets the company and deletes the database file, ignoring an
 * IOException. Export builds the process parameters, and Job and Exported read back a job's info
 * and its exported item count through the job client. WaitFor pumps the message loop while
 * polling.
 */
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
using CyroTro.WinForms.Jobs;
using Xunit;

namespace CyroTro.Tests
{
	/// <summary>
	/// Jobs da exportação dos produtos do exemplo no servidor de jobs do alias: o erro do processo,
	/// a interrupção e a lista de jobs.
	/// </summary>
	public class JobsTests : IDisposable
	{
		private readonly string _alias = "JOBS" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public JobsTests()
		{
			SOLRITRASession.Context.Alias = _alias;
			SOLRITRASession.Context.CodColigada = 1;
			SOLRITRASession.Context.CodUsuario = "mestre";
			// The server must be running before any job is submitted or executed.
			new SOLRITRAJobServer().StartServer();
			TestDatabase.Save("ExemploProdutoServer", new object[] { "P1", "Parafuso", "Ferragem", 2.5 });
		}

		public void Dispose()
		{
			new SOLRITRAJobServer().StopServer();
			SOLRITRASession.Context.CodColigada = 0;
			try
			{
				// An IOException while deleting is swallowed so that it does not fail the test.
				File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", _alias + ".db"));
			}
			catch (IOException)
			{
			}
		}

		/// <summary>
		/// Os parâmetros da exportação dos produtos do exemplo dos códigos dados.
		/// </summary>
		private static SOLRITRAImpExpExportProcParam Export(params string[] codes)
		{
			SOLRITRAImpExpExportProcParam parameters = new SOLRITRAImpExpExportProcParam();
			parameters.ServerName = "SOLRITRAImpExpExportProcServer";
			parameters.ProcessName = "Exportar Produtos";
			parameters.ProviderName = "ExemploProdutoImpExpProvider";
			foreach (string code in codes)
				parameters.PrimaryKeyList.Add(new object[] { code });
			return parameters;
		}

		private static int Exported(SOLRITRAJobID id)
		{
			// Counts the items in the export data kept in the job's parameters.
			return ((SOLRITRAImpExpExportProcParam)Job(id).Parametros).ExportData.ImpExpItems.Count;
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
		public void WaitingJob_IsDisabledEnabledAndKilled_AndAFinishedOneRestarts()
		{
			// Scheduled an hour ahead, so the job stays waiting while its status is changed.
			SOLRITRAJobID id = SOLRITRAJobClient.SubmitJob(Export("P1"), DateTime.Now.AddHours(1), null);

			SOLRITRAJobClient.DisableJob(id);
			Assert.Equal(SOLRITRAJobStatus.Disabled, Job(id).Status);
			// Disabling a job that is already disabled throws.
			Assert.Throws<SOLRITRAException>(() => SOLRITRAJobClient.DisableJob(id));
			SOLRITRAJobClient.EnableJob(id);
			Assert.Equal(SOLRITRAJobStatus.NotRunning, Job(id).Status);
			SOLRITRAJobClient.KillJob(id);
			Assert.Equal(SOLRITRAJobStatus.Interrompido, Job(id).Status);
			// Killed before it ran, the job has exported nothing.
			Assert.Equal(0, Exported(id));

			// Restarting runs the killed job, which then exports the one product.
			SOLRITRAJobClient.RestartJob(id);
			Assert.True(WaitFor(() => Job(id).Status == SOLRITRAJobStatus.Concluido, 10000));
			Assert.Equal(1, Exported(id));
		}

		[Fact]
		public void Process_WithoutRows_EndsWithTheProcessError_InItsMessageAndLog()
		{
			// No codes are given, so the export ends with the process error.
			SOLRITRAJobID id = SOLRITRAJobClient.ExecuteJob(Export(), false);
			// Finished is subscribed before Start so the end of the job is not missed; the using
			// disposes the notification.
			using (SOLRITRAJobNotification notification = SOLRITRAJobNotification.GetNotification(id))
			{
				bool finished = false;
				notification.Finished += delegate { finished = true; };
				notification.Start();
				Assert.True(WaitFor(() => finished, 10000));
			}
			SOLRITRAJobInfo job = Job(id);
			Assert.Equal(SOLRITRAJobStatus.Erro, job.Status);
			Assert.Equal("Nenhum registro foi selecionado para a exportação.", job.MensagemStatus);
			// The log list for the failed job holds only the Erro entry.
			Assert.Equal(new[] { "Erro" }, new SOLRITRAImpExpExportProcServer().GetLogList(job.Parametros));
		}

		/// <summary>
		/// O registro de um job de exportação mostra, no resultado, os objetos exportados.
		/// </summary>
		[Fact]
		public void JobList_ShowsTheJobsWithTheirStatus_AndTheRecordShowsItsResult()
		{
			SOLRITRAJobID id = SOLRITRAJobClient.ExecuteJob(Export("P1"), false);
			Assert.True(WaitFor(() => Job(id).Status == SOLRITRAJobStatus.Concluido, 10000));

			SOLRITRAActionJob action = new SOLRITRAActionJob();
			action.MustConsumeLicence = false;
			action.UseFilter = false;
			action.ShowView(null);
			SOLRITRAFormJobView view = null;
			// The job view is looked up among the open forms; if several match, the last one wins.
			foreach (Form form in Application.OpenForms)
				if (form is SOLRITRAFormJobView)
					view = (SOLRITRAFormJobView)form;
			try
			{
				Assert.NotNull(view);
				// The new alias has only this job, so the list reaches one row.
				Assert.True(WaitFor(() => view.bindingSource.Count == 1, 2000));
				DataRow row = view.bindingSource.Table.Rows[0];
				Assert.Equal("Exportar Produtos", row["Nome"]);
				Assert.Equal("Concluído", SOLRITRAJobUtils.GetStatusName((SOLRITRAJobStatus)row["Status"]));

				string record = null;
				// Executing the list's action with the job id opens the job record modally; the
				// step reads its text and its result tab through ImpExpTests.ExportedObjects.
				ModalSteps.Run(() => view.Action.Execute(new object[] { id.IDJob }), dialog =>
				{
					record = ModalSteps.TextOf(dialog) + ImpExpTests.ExportedObjects(dialog);
					dialog.Close();
				});
				Assert.Contains("Resultado da execução", record);
				Assert.Contains("1 objeto(s) exportado(s).", record);
				Assert.EndsWith("|Objetos exportados:P1 - Parafuso;", record);
			}
			finally
			{
				// Closed in finally so a failed assertion does not leave the view open.
				if (view != null)
					view.Close();
			}
		}
	}
}
