/*
 * Drives the complementary field definition edit form and the list opened by its action, with
 * ModalSteps answering each modal window from inside. The constructor points the session at the
 * DADOSUI alias and drops GCAMPOSCOMPL, creating it first if absent so the DROP cannot fail. Each
 * test therefore starts with no definitions. Seed saves one definition through the data client,
 * and ReadDefinition reads one back by key, returning null when none exists.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
	/// <summary>
	/// Definições de campos complementares pela edição e pela lista da action, com os diálogos
	/// respondidos pelos passos.
	/// </summary>
	public class DataFormsUiTests
	{
		private const string Server = "SOLRITRAUserFieldsDefComplServer";
		private const string Parameters = "PFUNC;CAMPO1;false;false;P;0;0;Campos da PFUNC";

		public DataFormsUiTests()
		{
			TestDatabase.UseAlias("DADOSUI");
			SOLRITRASession.Context.CodUsuario = "mestre";
			TestDatabase.Run("CREATE TABLE IF NOT EXISTS GCAMPOSCOMPL (CODCOLIGADA INTEGER)");
			TestDatabase.Run("DROP TABLE GCAMPOSCOMPL");
		}

		private static void Seed(string field)
		{
			SOLRITRADataClient client = new SOLRITRADataClient(Server);
			DataSet dataSet = new DataSet();
			client.ReadRecord(dataSet, null, "PFUNC");
			DataRow row = dataSet.Tables[0].NewRow();
			row["CODCOLIGADA"] = 1;
			row["APLICACAO"] = "P";
			row["NOMECOLUNA"] = field;
			row["DESCRICAO"] = "Campo " + field;
			dataSet.Tables[0].Rows.Add(row);
			client.SaveRecord(dataSet, null);
		}

		private static DataRow ReadDefinition(string field)
		{
			DataSet dataSet = new DataSet();
			new SOLRITRADataClient(Server).ReadRecord(dataSet, new object[] { 1, "P", "PFUNC", field }, null);
			return dataSet.Tables[0].Rows.Count > 0 ? dataSet.Tables[0].Rows[0] : null;
		}

		/// <summary>
		/// Como o usuário: entra no campo e escreve; o valor vai ao registro ao sair dele.
		/// </summary>
		internal static void Type(Form form, string name, string text)
		{
			TextBox box = ModalSteps.Find<TextBox>(form, name);
			box.Focus();
			box.Text = text;
		}

		private static SOLRITRAUserFieldsDefComplAction Action()
		{
			SOLRITRAUserFieldsDefComplAction action = new SOLRITRAUserFieldsDefComplAction();
			action.NomeTabela = "PFUNC";
			action.Sistema = "P";
			return action;
		}

		[Fact]
		public void EditForm_RefusesAnEmptyRequiredField_ThenSavesTheNewDefinition()
		{
			SOLRITRAUserFieldsForm form = new SOLRITRAUserFieldsForm();
			form.Action = Action();
			string refused = null;
			// With null keys the form opens on a new definition.
			ModalSteps.Run(() => form.Show(null, null), f =>
			{
				Button ok = ModalSteps.Find<Button>(f, "btnOK");
				try
				{
					// This first OK, with the field name still empty, throws an
					// ApplicationException whose message names the Nome do Campo field.
					ok.PerformClick();
				}
				catch (ApplicationException e)
				{
					refused = e.Message;
				}
				Type(f, "textNomeColuna", "CAMPO9");
				Type(f, "textDescricao", "Novo campo");
				// Focusing OK makes the description box lose focus, so its text reaches the record
				// before the click saves.
				ok.Focus();
				ok.PerformClick();
			});

			Assert.Contains("Nome do Campo", refused);
			DataRow saved = ReadDefinition("CAMPO9");
			Assert.Equal("Novo campo", saved["DESCRICAO"]);
			Assert.True((bool)saved["ATIVO"]);
		}

		[Fact]
		public void EditForm_ReadsTheDefinition_AndSavesAChange()
		{
			Seed("CAMPO1");
			// TIPO is set in the table directly, so the combo can be checked to show Inteiro for
			// the stored code I.
			TestDatabase.Run("UPDATE GCAMPOSCOMPL SET TIPO = 'I'");
			SOLRITRAUserFieldsForm form = new SOLRITRAUserFieldsForm();
			form.Action = Action();
			string read = null, tipo = null;
			ModalSteps.Run(() => form.Show(null, new object[] { 1, "P", "PFUNC", "CAMPO1" }), f =>
			{
				read = ModalSteps.Find<TextBox>(f, "textDescricao").Text;
				tipo = ModalSteps.Find<ComboBox>(f, "comboTipo").Text;
				Type(f, "textDescricao", "Alterado");
				Button ok = ModalSteps.Find<Button>(f, "btnOK");
				ok.Focus();
				ok.PerformClick();
			});

			Assert.Equal("Campo CAMPO1", read);
			Assert.Equal("Inteiro", tipo);
			Assert.Equal("Alterado", ReadDefinition("CAMPO1")["DESCRICAO"]);
			Assert.Equal("I", ReadDefinition("CAMPO1")["TIPO"]);
		}

		[Fact]
		public void ListForm_ShowsTheDefinitions_AndDeleteAsksThenDeactivates()
		{
			Seed("CAMPO1");
			Seed("CAMPO2");
			SOLRITRAUserFieldsDefComplAction action = new SOLRITRAUserFieldsDefComplAction();
			// The test begins behind the licence gate (the licence server always refuses).
			action.MustConsumeLicence = false;
			action.Execute(Parameters);
			SOLRITRAFormView view = action.FormView;
			try
			{
				Assert.Equal(2, view.bindingSource.Count);
				// Under Mono the list's grid does not build its columns yet (SOLRITRADataGridView),
				// so the action's row painting would fail: the list stays hidden while it deletes.
				view.Hide();
				((SOLRITRADataGridCheckList)view.toolBar.DataGridView).AddCheckedRow(view.bindingSource.Table.Rows[0]);
				string asked = null;
				// With CAMPO1's row checked, Delete asks for confirmation, and the step answers
				// Yes.
				ModalSteps.Run(() => view.bindingSource.Delete(), f =>
				{
					asked = ModalSteps.TextOf(f);
					f.DialogResult = DialogResult.Yes;
				});

				// The text of the question box includes its button captions, which appear as
				// Yes|No|.
				Assert.Contains("Yes|No|", asked);
				// Only the checked definition is deactivated, the other stays active, and the list
				// still holds both rows.
				Assert.False((bool)ReadDefinition("CAMPO1")["ATIVO"]);
				Assert.True((bool)ReadDefinition("CAMPO2")["ATIVO"]);
				Assert.Equal(2, view.bindingSource.Count);
			}
			finally
			{
				// The view is closed in finally, so a failed assert does not leave it open.
				view.Close();
			}
		}
	}
}
