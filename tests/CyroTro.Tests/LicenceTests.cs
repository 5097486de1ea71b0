/*
 * Runs licence-guarded paths against a licence server that refuses: an action stopped at the
 * licence dialog, a rejected start key and the saved usage log. The constructor sets the thread
 * principal, alias and session user that the licence calls use. TesteLicencaAction records in a
 * static flag whether its body ran. Modal dialogs are answered by ModalSteps steps, and each step
 * closes its own dialog or queues the close of the dialogs beneath it.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
	public class TesteLicencaAction : SOLRITRAAction
	{
		/// <summary>
		/// Static so the test can read it after SOLRITRAApplication.Execute creates the action by
		/// name; the test resets it before each run.
		/// </summary>
		internal static bool Executada;

		public TesteLicencaAction()
		{
			MustConsumeLicence = true;
		}

		protected override void DoExecute()
		{
			Executada = true;
		}
	}

	public class LicenceTests
	{
		public LicenceTests()
		{
			Thread.CurrentPrincipal = new CorporePrincipal("mestre", "LICENCA");
			TestDatabase.UseAlias("LICENCA");
			SOLRITRASession.Context.CodUsuario = "mestre";
		}

		[Fact]
		public void ARefusedLicence_StopsTheAction_AtTheDialog_WhereNoKeyNorGraceDayPasses()
		{
			string status = null, error = null, emergency = null;
			bool okEnabled = true;
			Form licence = null, emergencyForm = null;
			TesteLicencaAction.Executada = false;
			// Turned off in finally, so the server stops even when a step fails.
			SOLRITRALicence.TryTurnOnLicenceServer();
			try
			{
				ModalSteps.Run(() => SOLRITRAApplication.Execute("TesteLicencaAction"),
					f =>
					{
						licence = f;
						status = ModalSteps.Find<TextBox>(f, "tbStatusMsg").Text;
						okEnabled = ModalSteps.Find<Button>(f, "btnOK").Enabled;
						// The first step reads the status and the state of OK, then opens the
						// emergency key dialog.
						ModalSteps.Find<Button>(f, "btnEmergencyKey").PerformClick();
					},
					f =>
					{
						emergencyForm = f;
						ModalSteps.Find<Control>(f, "cEmergencyKey").Text = "12345678";
						ModalSteps.Find<Button>(f, "btnAplicar").PerformClick();
					},
					f =>
					{
						emergency = f.Text;
						f.Close();
						// After the message closes, closing the emergency dialog and cancelling
						// the licence dialog are queued with BeginInvoke, so they run once the
						// message's modal loop has ended.
						emergencyForm.BeginInvoke((MethodInvoker)emergencyForm.Close);
						licence.BeginInvoke((MethodInvoker)ModalSteps.Find<Button>(licence, "btnCanncel").PerformClick);
					},
					f =>
					{
						// The last dialog is the cancellation message.
						error = ModalSteps.TextOf(f);
						f.Close();
					});
			}
			finally
			{
				SOLRITRALicence.TryTurnOffLicenceServer();
			}

			Assert.False(TesteLicencaAction.Executada);
			Assert.Contains("-20", status);
			Assert.False(okEnabled);
			Assert.NotNull(emergency);
			// The refused dialog is disposed: left to the finalizer, it crashed the program at exit.
			Assert.True(emergencyForm.IsDisposed);
			Assert.Contains("cancelada", error);
			Assert.Equal(-1, SOLRITRALicenceMigrationKey.CheckMigrationDays());
		}

		[Fact]
		public void StartKey_IsRefusedByTheServer()
		{
			string cnpj, key;
			int days = 0, answer = 0;
			SOLRITRAFormInitialKey keyForm = null;
			ModalSteps.Run(() => days = SOLRITRAInitialKey.ValidateStartPsw(out cnpj, out key),
				f =>
				{
					keyForm = (SOLRITRAFormInitialKey)f;
					ModalSteps.Find<Control>(f, "cCGC").Text = "11222333000181";
					ModalSteps.Find<Control>(f, "cPsw").Text = "ABCDEFGHIJKLMNOPQRSTUVWXYZ12345";
					ModalSteps.Find<Button>(f, "btnAplicar").PerformClick();
				},
				f =>
				{
					// The server's answer is read from the key form before the forms close.
					answer = keyForm.GetNDias();
					f.Close();
					keyForm.BeginInvoke((MethodInvoker)keyForm.Close);
				});
			Assert.Equal(-4, answer);
			Assert.True(days < 0);
			Assert.True(keyForm.IsDisposed);
		}

		[Fact]
		public void UsageLog_IsSavedAsTheBase64OfTheRecordedRequests()
		{
			int code = 0;
			string message = "";
			// A licence request comes first, so the usage log holds a row for this user and
			// module.
			SOLRITRALicence.GetLicence(1, "G", "mestre", "WinForms", ref code, ref message);
			string file = Path.Combine(Path.GetTempPath(), "usolog-" + Guid.NewGuid().ToString("N") + ".inf");

			Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop, Environment.SpecialFolderOption.DoNotVerify));
			// A WinForms timer fires on the UI thread inside the info action's modal loop. It
			// looks for a form with a Save button, puts the path into its editable combo, saves,
			// and stops.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					Button save = ModalSteps.FindButton(form, "Save");
					if (save == null)
						continue;
					timer.Stop();
					foreach (Control control in form.Controls)
						if (control is ComboBox && ((ComboBox)control).DropDownStyle != ComboBoxStyle.DropDownList)
							control.Text = file;
					save.PerformClick();
					return;
				}
			};
			timer.Start();
			try
			{
				SOLRITRAApplication.Execute("SOLRITRAInfoValrelinAction");
			}
			finally
			{
				timer.Stop();
			}

			// The saved file is Base64 text of UTF-8 lines, with a header row first.
			string log = Encoding.UTF8.GetString(Convert.FromBase64String(File.ReadAllText(file)));
			File.Delete(file);
			Assert.StartsWith("DATA;CODUSUARIO;MODULO;CODIGO;MENSAGEM", log);
			Assert.Contains(";mestre;G;-20;", log);
		}
	}
}
