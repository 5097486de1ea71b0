/*
 * Drives the alert editor and the alert view as a user would, reaching their private controls by
 * reflection, against a CLIENTE table seeded in the ALERTAS test database. Alerts are typed into
 * the editor and saved, then read back by the view, which is expected to list only the session
 * user's alerts whose SQL returns rows. Double-clicking a detail row should run the alert's action
 * with that row's key, which AlertsTestRecordAction keeps in a static field. Dispose closes any
 * alert forms left open.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
	/// <summary>
	/// Action de visão que o duplo clique de um alerta abre; guarda a chave recebida.
	/// </summary>
	public class AlertsTestRecordAction : SOLRITRAActionGridView
	{
		/// <summary>
		/// Static so the key can be read after the view creates and runs its own instance of the
		/// action; it keeps the last key across tests.
		/// </summary>
		internal static object[] OpenedKey;

		public AlertsTestRecordAction()
		{
			MustConsumeLicence = false;
		}

		protected override void DoExecute(object[] pk)
		{
			OpenedKey = pk;
		}
	}

	public class AlertsTests : IDisposable
	{
		public AlertsTests()
		{
			TestDatabase.UseAlias("ALERTAS");
			SOLRITRASession.Context.CodUsuario = "mestre";
			CyroTro.SOLRITRAContextManager.Principal = new GenericPrincipal(new GenericIdentity("mestre"), new string[0]);
			TestDatabase.Run("CREATE TABLE IF NOT EXISTS CLIENTE (CODCLIENTE INTEGER, NOME TEXT, ATRASO INTEGER)");
			TestDatabase.Run("DELETE FROM CLIENTE");
			// Codes 2 and 3 have ATRASO above 10 and no row is above 100, which the first and
			// third alerts of the listing test rely on.
			TestDatabase.Run("INSERT INTO CLIENTE (CODCLIENTE, NOME, ATRASO) VALUES (1, 'Ana', 0), (2, 'Bruno', 12), (3, 'Carla', 40)");
		}

		public void Dispose()
		{
			// Copied to an array first because closing a form removes it from
			// Application.OpenForms during the loop.
			foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
				if (form is SOLRITRAFormAlertsView || form is SOLRITRAFormAlertsEdit)
					form.Close();
		}

		private static T Field<T>(object owner, string name)
		{
			// Reads a private instance field by name; a wrong name makes GetField return null and
			// the call then throws.
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		private static T OpenForm<T>(SOLRITRAAction action) where T : Form
		{
			action.Execute();
			// DoEvents lets the shown form finish loading before it is looked up; Last takes the
			// newest form of that type.
			Application.DoEvents();
			return Application.OpenForms.OfType<T>().Last();
		}

		private static SOLRITRAFormAlertsEdit OpenEmptyEditor()
		{
			// Clearing and saving the stored alerts first gives every test an editor with no
			// earlier alerts.
			DataSet saved = SOLRITRAAlertClient.ReadAlerts();
			saved.Clear();
			SOLRITRAAlertClient.SaveAlerts(saved);
			return OpenForm<SOLRITRAFormAlertsEdit>(new SOLRITRAActionAlertsEdit());
		}

		/// <summary>
		/// Como o usuário: o botão inclui a linha, e o texto é digitado na célula ou na caixa.
		/// </summary>
		private static void AddRow(SOLRITRAFormAlertsEdit editor, string button, string grid, params string[] cells)
		{
			Field<Button>(editor, button).PerformClick();
			DataGridView rows = Field<DataGridView>(editor, grid);
			// cells holds column-name and text pairs, so the loop steps by two, typing each value
			// through the editing control so the grid commits it as user input.
			for (int i = 0; i < cells.Length; i += 2)
			{
				rows.CurrentCell = rows.CurrentRow.Cells[cells[i]];
				rows.BeginEdit(true);
				rows.EditingControl.Text = cells[i + 1];
				rows.EndEdit();
			}
		}

		private static void AddAlert(SOLRITRAFormAlertsEdit editor, string description, string sql, string user)
		{
			AddRow(editor, "btnNewAlert", "gridAlerts", "DESCRICAO", description, "ACAO", "AlertsTestRecordAction", "CHAVEPRIMARIA", "CODCLIENTE");
			Field<TextBox>(editor, "txtSQL").Text = sql;
			// Validating the form commits the typed SQL to the selected alert before the user row
			// is added.
			editor.ValidateChildren();
			AddRow(editor, "btnNewUser", "gridUsers", "CODUSUARIO", user);
		}

		/// <summary>
		/// Alertas incluídos e gravados no editor: o do usuário cuja sentença traz linhas aparece
		/// com elas; o de outro usuário e o que não traz linhas, não.
		/// </summary>
		[Fact]
		public void AlertsSavedInTheEditor_AreListedWithTheirRows_AndARowOpensItsRecord()
		{
			SOLRITRAFormAlertsEdit editor = OpenEmptyEditor();
			AddAlert(editor, "Clientes em atraso", "SELECT CODCLIENTE, NOME FROM CLIENTE WHERE ATRASO > 10 ORDER BY CODCLIENTE", "mestre");
			AddAlert(editor, "Atraso de outro usuário", "SELECT * FROM CLIENTE", "outro");
			AddAlert(editor, "Sem linhas", "SELECT * FROM CLIENTE WHERE ATRASO > 100", "mestre");
			editor.Save();
			editor.Close();

			SOLRITRAFormAlertsView view = OpenForm<SOLRITRAFormAlertsView>(new SOLRITRAActionAlertsView());
			DataGridView gridAlerts = Field<DataGridView>(view, "gridAlerts");
			DataGridView gridDetails = Field<DataGridView>(view, "gridDetails");
			Assert.Equal(1, gridAlerts.Rows.Count);
			Assert.Equal("Clientes em atraso", gridAlerts.Rows[0].Cells["Descricao"].Value);
			Assert.Equal(new[] { "Bruno", "Carla" }, gridDetails.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["NOME"].Value).ToArray());

			// Position 1 is the second detail row, CODCLIENTE 3; OnDoubleClick is protected, so it
			// is invoked by reflection to act as the user.
			Field<BindingSource>(view, "bindingSourceDetails").Position = 1;
			typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(gridDetails, new object[] { EventArgs.Empty });
			// The key value arrives as a 64-bit integer, hence 3L.
			Assert.Equal(new object[] { 3L }, AlertsTestRecordAction.OpenedKey);
		}

		/// <summary>
		/// Ao voltar de um alerta com mais usuários, com o último selecionado, para um com menos:
		/// a sentença e os usuários são os do alerta escolhido, e Salvar e Fechar funcionam.
		/// </summary>
		[Fact]
		public void MovingToAnAlertWithFewerUsers_ShowsItsOwnSqlAndUsers()
		{
			SOLRITRAFormAlertsEdit editor = OpenEmptyEditor();
			AddAlert(editor, "Um usuário", "SELECT 1", "mestre");
			AddAlert(editor, "Dois usuários", "SELECT 2", "mestre");
			AddRow(editor, "btnNewUser", "gridUsers", "CODUSUARIO", "outro");
			DataGridView gridAlerts = Field<DataGridView>(editor, "gridAlerts");
			DataGridView gridUsers = Field<DataGridView>(editor, "gridUsers");
			// Selecting the second user row sets up a current row index that does not exist in the
			// alert switched to next.
			gridUsers.CurrentCell = gridUsers.Rows[1].Cells[0];

			gridAlerts.CurrentCell = gridAlerts.Rows[0].Cells["DESCRICAO"];
			Assert.Equal("SELECT 1", Field<TextBox>(editor, "txtSQL").Text);
			Assert.Equal(new[] { "mestre" }, gridUsers.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray());
			editor.Save();
			editor.Close();
			Assert.True(editor.IsDisposed);
			// Three user rows in total: one for each alert plus the extra 'outro' row.
			Assert.Equal(3, SOLRITRAAlertClient.ReadAlerts().Tables["GALERTAUSUARIO"].Rows.Count);
		}

		[Fact]
		public void NoFiredAlert_LeavesTheListEmpty()
		{
			DataSet alerts = SOLRITRAAlertClient.ReadAlerts();
			// Clearing only the user links leaves alerts that no user receives, so the view is
			// expected to bind nothing.
			alerts.Tables["GALERTAUSUARIO"].Clear();
			SOLRITRAAlertClient.SaveAlerts(alerts);
			SOLRITRAFormAlertsView view = OpenForm<SOLRITRAFormAlertsView>(new SOLRITRAActionAlertsView());
			Assert.Equal(0, Field<BindingSource>(view, "bindingSourceAlerts").Count);
		}
	}
}
