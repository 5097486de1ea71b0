using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.Server;
using CyroTro.WinForms;
using CyroTro.WinForms.Calendar;
using Xunit;

namespace CyroTro.Tests
{
	/// <summary>
	/// A lista de jobs do alias (tem colunas de data), já passada a licença.
	/// </summary>
	public class AgendaJobListAction : SOLRITRAActionGridView
	{
		public AgendaJobListAction()
		{
			MustConsumeLicence = false;
			DataServerName = "SOLRITRAJobData";
			UseFilter = false;
		}
	}

	/// <summary>
	/// The list that AListWithNoDateColumn_IsRefused expects the send action to refuse.
	/// </summary>
	public class AgendaDefinitionsAction : SOLRITRAActionGridView
	{
		public AgendaDefinitionsAction()
		{
			MustConsumeLicence = false;
			DataServerName = "SOLRITRAUserFieldsDefComplServer";
			UseFilter = false;
		}
	}

	public class AppointmentTests : IDisposable
	{
		/// <summary>
		/// "AGENDA" plus the first 8 of a GUID's 32 hex digits, so each test gets a new database
		/// file with no appointments from other tests.
		/// </summary>
		private readonly string _alias = "AGENDA" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public AppointmentTests()
		{
			SOLRITRASession.Context.Alias = _alias;
			SOLRITRASession.Context.CodColigada = 1;
			SOLRITRASession.Context.CodUsuario = "mestre";
			new SOLRITRAJobServer().StartServer();
		}

		public void Dispose()
		{
			new SOLRITRAJobServer().StopServer();
			// ToArray copies the matches first, since closing a form changes Application.OpenForms
			// during the loop.
			foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f is SOLRITRAFormGridView || f.Name == "AgendaHost").ToArray())
				form.Close();
			try
			{
				// An IOException, for example while the file is still held open, is ignored so
				// cleanup cannot fail a test.
				File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", _alias + ".db"));
			}
			catch (IOException)
			{
			}
		}

		/// <summary>
		/// Polls every 50 ms and pumps the message loop in between, so UI work and the job can move
		/// on; with 10000 ms that is about 200 polls before it returns false.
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

		private static SOLRITRAActionAppointmentProvider SendAction(SOLRITRAActionView view)
		{
			// Como o menu "Enviar para Agenda" da barra da lista, já passada a licença.
			SOLRITRAActionAppointmentProvider action = (SOLRITRAActionAppointmentProvider)SOLRITRABroker.CreateAction("SOLRITRAActionAppointmentProvider");
			action.MustConsumeLicence = false;
			// Ties the action to the list's form.
			action.OwnerData = view.FormView;
			return action;
		}

		/// <summary>
		/// O wizard envia as linhas da lista (o job do próprio envio está nela) para a agenda, na
		/// data da coluna escolhida; a agenda pede os compromissos do mês e os mostra.
		/// </summary>
		[Fact]
		public void TheRowsOfAList_BecomeAppointmentsOnTheirDates_InTheCalendar()
		{
			AgendaJobListAction list = new AgendaJobListAction();
			list.ShowView(null);
			Application.DoEvents();
			string result = null, processName = null;
			// An abort thrown out of Execute is swallowed so the assertions below still run.
			ModalSteps.Run(() => { try { SendAction(list).Execute(new DataRow[0]); } catch (CyroTro.SOLRITRAAbortException) { } }, wizard =>
			{
				// A descrição vista na última página e depois apagada não vai para o nome do processo.
				ModalSteps.Find<TextBox>(wizard, "txtStep0ProcDesc").Text = "lote";
				ComboBox dateColumn = null;
				// Each page walk stops after 3 clicks, so a missing control ends as a null
				// failure, not an endless loop.
				for (int page = 0; page < 3 && (dateColumn = ModalSteps.Find<ComboBox>(wizard, "cDataCompromisso")) == null; page++)
					ModalSteps.FindButton(wizard, "Avançar").PerformClick();
				dateColumn.SelectedValue = "DataCriacao";
				for (int page = 0; page < 3 && ModalSteps.FindButton(wizard, "Executar") == null; page++)
					ModalSteps.FindButton(wizard, "Avançar").PerformClick();
				// Goes back to the first page to clear the description that was typed there.
				for (int page = 0; page < 3 && ModalSteps.Find<TextBox>(wizard, "txtStep0ProcDesc") == null; page++)
					ModalSteps.FindButton(wizard, "< Voltar").PerformClick();
				ModalSteps.Find<TextBox>(wizard, "txtStep0ProcDesc").Text = "";
				for (int page = 0; page < 3 && ModalSteps.FindButton(wizard, "Executar") == null; page++)
					ModalSteps.FindButton(wizard, "Avançar").PerformClick();
				ModalSteps.FindButton(wizard, "Executar").PerformClick();
				processName = ((SOLRITRAFormParamsProc)wizard).Parameters.ProcessName;
				Button close = null;
				// Up to 10 s for the job to end, shown when "Fechar" and "Executar novamente" are
				// both visible.
				Assert.True(WaitFor(() => (close = ModalSteps.FindButton(wizard, "Fechar")) != null && close.Visible && ModalSteps.FindButton(wizard, "Executar novamente").Visible, 10000));
				result = ModalSteps.TextOf(wizard);
				close.PerformClick();
			});
			Assert.Contains("1 compromisso(s) enviado(s) para a agenda.", result);
			// With the description cleared, the process name must be the action's caption.
			Assert.Equal(SendAction(list).Caption, processName);

			// DataCriacao of the sent job is today, so its appointment starts today.
			DataTable appointments = SOLRITRAAppointmentClient.GetAppointments(DateTime.Today, DateTime.Today);
			Assert.Equal(1, appointments.Rows.Count);
			Assert.Equal(DateTime.Today, ((DateTime)appointments.Rows[0]["INICIO"]).Date);

			using (Form host = new Form())
			{
				host.Name = "AgendaHost";
				SOLRITRACalendarView calendar = new SOLRITRACalendarView();
				calendar.DateFieldStart = "INICIO";
				calendar.DateFieldEnd = "FIM";
				calendar.CaptionField = "ASSUNTO";
				NeedDataEventArgs asked = null;
				calendar.OnNeedData += (sender, e) => { asked = e; e.DataSource = SOLRITRAAppointmentClient.GetAppointments(e.Start, e.End); };
				host.Controls.Add(calendar);
				host.Show();
				calendar.SetDate(DateTime.Today);
				// The calendar asks for the whole month, from its first day.
				Assert.Equal(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), asked.Start);
				Assert.Equal(1, ((DataTable)calendar.DataSource).Rows.Count);
			}
		}

		[Fact]
		public void AListWithNoDateColumn_IsRefused()
		{
			AgendaDefinitionsAction list = new AgendaDefinitionsAction();
			list.ShowView(null);
			Application.DoEvents();
			string message = null;
			ModalSteps.Run(() => SendAction(list).Execute(new DataRow[0]), box =>
			{
				message = ModalSteps.MessageOf(box);
				box.Close();
			});
			Assert.Equal("A visão deve possuir ao menos uma coluna do tipo data para ser enviada para a agenda.", message);
		}

		/// <summary>
		/// Na aba do mês o passo vai ao mês vizinho, inclusive de um mês de 31 dias para trás.
		/// </summary>
		[Fact]
		public void TheMonthStep_MovesToTheAdjacentMonth()
		{
			using (Form host = new Form())
			{
				host.Name = "AgendaHost";
				SOLRITRACalendarView calendar = new SOLRITRACalendarView();
				host.Controls.Add(calendar);
				host.Show();
				// The step buttons are private fields, so they are read by reflection.
				Button previous = (Button)typeof(SOLRITRACalendarView).GetField("btnPreviousMonth", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(calendar);
				Button next = (Button)typeof(SOLRITRACalendarView).GetField("btnNextMonth", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(calendar);
				calendar.tabPages.SelectedTab = calendar.tabMonth;
				// The month tab moves the active day to the 1st: 20 May becomes 1 May, three steps
				// back reach 1 February, and one step forward gives 1 March.
				calendar.SetDate(new DateTime(2026, 5, 20));
				Assert.Equal(new DateTime(2026, 5, 1), calendar.CalendarInfo.ActiveDay.Date);
				previous.PerformClick();
				Assert.Equal(new DateTime(2026, 4, 1), calendar.CalendarInfo.ActiveDay.Date);
				previous.PerformClick();
				previous.PerformClick();
				Assert.Equal(new DateTime(2026, 2, 1), calendar.CalendarInfo.ActiveDay.Date);
				next.PerformClick();
				Assert.Equal(new DateTime(2026, 3, 1), calendar.CalendarInfo.ActiveDay.Date);
			}
		}
	}
}
