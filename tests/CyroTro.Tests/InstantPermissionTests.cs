/*
 * Signs in through the instant permission dialog and checks three cases: a non-supervisor user
 * granted the permission pair 10, 20 succeeds, a wrong password can be retyped in the same dialog,
 * and a supervisor passes only when the supervisor check is asked for. The constructor seeds the
 * user and rebuilds the permission table with one row. Authorize drives the dialog, and any error
 * message, through ModalSteps.
 */
using System;
using System.Windows.Forms;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
	public class InstantPermissionTests
	{
		public InstantPermissionTests()
		{
			TestDatabase.UseAlias("DIALOGOS");
			// INSERT OR REPLACE keeps the seed repeatable on the shared alias.
			TestDatabase.Run("INSERT OR REPLACE INTO GUSUARIO (CODUSUARIO, SENHA, SUPERVISOR) VALUES (@user, @password, 0)", "@user", "joao", "@password", "123");
			// Created if absent and then emptied, so the table holds only the row inserted next.
			TestDatabase.Run("CREATE TABLE IF NOT EXISTS GPERMISSAO (CODUSUARIO TEXT, CODCOLIGADA INTEGER, CODSISTEMA TEXT, IDSEGURANCA INTEGER, IDEXECUCAO INTEGER)");
			TestDatabase.Run("DELETE FROM GPERMISSAO");
			TestDatabase.Run("INSERT INTO GPERMISSAO VALUES ('joao', 1, 'G', 10, 20)");
		}

		/// <summary>
		/// Preenche usuário e senha e clica OK; um erro, se vier (error não nulo), é fechado e o
		/// diálogo cancelado, ou, com retry, a senha é digitada de novo no mesmo diálogo.
		/// </summary>
		private static bool Authorize(string user, string password, bool supervisor, out string userName, out string error, string retry = null)
		{
			bool granted = false;
			string signed = null;
			string shown = null;
			Form dialog = null;
			Action<Form> signIn = form =>
			{
				dialog = form;
				ModalSteps.Find<TextBox>(form, "cUser").Text = user;
				ModalSteps.Find<TextBox>(form, "cPassword").Text = password;
				ModalSteps.Find<Button>(form, "btnOK").PerformClick();
			};
			Action<Form> closeError = form =>
			{
				shown = ModalSteps.MessageOf(form);
				form.Close();
				// Runs through BeginInvoke on the sign-in dialog after the message has closed,
				// then either retypes the password and confirms, or cancels.
				dialog.BeginInvoke((MethodInvoker)delegate
				{
					if (retry != null)
						ModalSteps.Find<TextBox>(dialog, "cPassword").Text = retry;
					ModalSteps.Find<Button>(dialog, retry != null ? "btnOK" : "btnCancel").PerformClick();
				});
			};
			try
			{
				// Both checks ask for permission 10, 20, matching the seeded row.
				ModalSteps.Run(() => granted = supervisor
					? SOLRITRAInstantPermission.CheckLoginPermisSuperv(10, 20, out signed)
					: SOLRITRAInstantPermission.CheckLoginPermis(10, 20, out signed), signIn, closeError);
			}
			catch (InvalidOperationException e)
			{
				// Sem erro mostrado só o primeiro passo corre.
				if (e.InnerException != null)
					throw;
			}
			userName = signed;
			error = shown;
			return granted;
		}

		[Fact]
		public void AcceptsAUserWithTheRight_AWrongPasswordAgainInTheSameDialog_AndASupervisorOnlyWhenAsked()
		{
			string user, error;
			Assert.True(Authorize("joao", "123", false, out user, out error));
			Assert.Equal("joao", user);
			Assert.Null(error);

			Assert.True(Authorize("joao", "errada", false, out user, out error, "123"));
			Assert.Contains("Senha inválida.", error);

			// The supervisor account fails the plain check but passes when the supervisor check is
			// asked for.
			Assert.False(Authorize("mestre", "mestre", false, out user, out error));
			Assert.NotNull(error);
			Assert.True(Authorize("mestre", "mestre", true, out user, out error));
			Assert.Equal("mestre", user);
		}
	}
}
