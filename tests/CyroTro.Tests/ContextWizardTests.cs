/*
 * Drives the context wizard form against a test database holding one company (coligada 5) with two
 * branches, and checks what it writes into the shared session context. The constructor clears and
 * reseeds both tables, so every test starts from the same rows. The test first marks company and
 * branch as unloaded: the wizard fills the company itself, asks only for the branch, and records
 * the choice. With only the company unloaded, it finishes without asking anything.
 */
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
	public class ContextWizardTests
	{
		public ContextWizardTests()
		{
			TestDatabase.UseAlias("DIALOGOS");
			SOLRITRASession.Context.CodUsuario = "mestre";
			// Uma coligada só; duas filiais nela.
			SOLRITRASession.Context.ContextServer.GetPropertyOptions(SOLRITRASession.Context, "CodColigada", "T");
			TestDatabase.Run("DELETE FROM GCOLIGADA");
			TestDatabase.Run("DELETE FROM GFILIAL");
			TestDatabase.Run("INSERT INTO GCOLIGADA (CODCOLIGADA, NOME) VALUES (@c, @n)", "@c", 5, "@n", "Matriz");
			TestDatabase.Run("INSERT INTO GFILIAL (CODCOLIGADA, CODFILIAL, NOME) VALUES (5, 1, 'Centro'), (5, 2, 'Norte')");
		}

		[Fact]
		public void Wizard_FillsASingleOptionProperty_AsksForTheRest_AndWritesTheSessionContext()
		{
			SOLRITRASession.Context.SetUnloadedProperties("CodColigada;CodFilial", "T");
			string caption = null;
			object asked = null;

			ModalSteps.Run(() => new SOLRITRAFormContext("T").ShowDialog(), form =>
			{
				ModalSteps.Find<Button>(form, "bAvancar").PerformClick();
				ComboBox options = ModalSteps.Find<ComboBox>(form, "cmbAvailableOptions");
				caption = ModalSteps.Find<Label>(form, "lblStep1Msg1").Text;
				asked = options.Tag;
				// The choice is set as a long, 2L. The asserts below show that cancelling after
				// choosing still leaves company 5 and branch 2 in the context.
				options.SelectedValue = 2L;
				ModalSteps.Find<Button>(form, "bCancelar").PerformClick();
			});

			Assert.Equal("Filial", caption);
			Assert.Equal("CodFilial", asked);
			Assert.Equal(5, SOLRITRASession.Context.CodColigada);
			Assert.Equal(2, SOLRITRASession.Context.CodFilial);
			Assert.Equal("", SOLRITRASession.Context.GetUnloadedProperties("T"));
			Assert.Equal(2, SOLRITRASession.Context.GetLastContext().CodFilial);

			// Só falta a coligada, que tem uma opção: o assistente conclui sem perguntar nada.
			SOLRITRASession.Context.CodColigada = 0;
			SOLRITRASession.Context.SetUnloadedProperties("CodColigada", "T");
			// A null from CloseNext means the wizard opened no dialog box while it ran.
			Assert.Null(ModalDialogs.CloseNext(() => new SOLRITRAFormContext("T").ShowDialog()));
			Assert.Equal(5, SOLRITRASession.Context.CodColigada);
			Assert.Equal("", SOLRITRASession.Context.GetUnloadedProperties("T"));
		}
	}
}
