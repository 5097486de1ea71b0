/*
 * Tests a CEP text box bound to a one-row ENDERECO table: validating a typed CEP looks it up in
 * GCEP and copies UF, locality, district and street into the columns named by the Field
 * properties. TestCEPTextBox exposes the protected validation and button handlers and records when
 * its tooltip pops up, which is how an unknown CEP is detected. Several matches open a search
 * dialog, driven through ModalSteps.
 */
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
	public class TestCEPTextBox : RMSCEPTextBox
	{
		internal string Balloon;

		public TestCEPTextBox()
		{
			// Popup sets Balloon, so a test can tell the warning tooltip appeared without reading
			// its text.
			toolTip.Popup += delegate { Balloon = "mostrado"; };
		}

		internal void Validate(string cep)
		{
			Text = cep;
			// Calls the protected validating handler directly, as leaving the box would.
			OnTextBoxValidating(new CancelEventArgs());
		}

		internal void ClickButton()
		{
			OnButtonClicked();
		}
	}

	public class CEPTests
	{
		private Form form;
		private TestCEPTextBox cep;
		private DataTable endereco;

		public CEPTests()
		{
			TestDatabase.UseAlias("DIALOGOS");
			TestDatabase.Run("CREATE TABLE IF NOT EXISTS GCEP (CEP TEXT, UF TEXT, LOCALIDADE TEXT, BAIRRO TEXT, TIPOLOGRADOURO TEXT, LOGRADOURO TEXT, COMPLEMENTO TEXT, CODLOCALIDADE TEXT, CODMUNICIPIO TEXT, TIPOLOCALIDADE TEXT)");
			TestDatabase.Run("DELETE FROM GCEP");
			TestDatabase.Run("INSERT INTO GCEP (CEP, UF, LOCALIDADE, BAIRRO, TIPOLOGRADOURO, LOGRADOURO) VALUES ('01310100', 'SP', 'São Paulo', 'Bela Vista', 'Avenida', 'Paulista')");
			// The same CEP stored with and without the hyphen gives two matches for 30140-071,
			// which opens the search dialog.
			TestDatabase.Run("INSERT INTO GCEP (CEP, UF, LOCALIDADE, BAIRRO, TIPOLOGRADOURO, LOGRADOURO) VALUES ('30140-071', 'MG', 'Belo Horizonte', 'Funcionários', 'Rua', 'da Bahia'), ('30140071', 'MG', 'Belo Horizonte', 'Funcionários', 'Rua', 'Espírito Santo')");

			endereco = new DataTable("ENDERECO");
			foreach (string column in new[] { "CEP", "UF", "CIDADE", "BAIRRO", "RUA" })
				endereco.Columns.Add(column, typeof(string));
			endereco.Rows.Add();
			SOLRITRABindingSource binding = new SOLRITRABindingSource();
			binding.DataSource = endereco;
			form = new Form();
			cep = new TestCEPTextBox();
			cep.DataBindings.Add("Text", binding, "CEP");
			// Binding Text to CEP and setting BindingSource lets the control write the looked-up
			// fields into the same current row.
			cep.BindingSource = binding;
			cep.FieldUF = "UF";
			cep.FieldLocalidade = "CIDADE";
			cep.FieldBairro = "BAIRRO";
			cep.FieldLogradouro = "RUA";
			form.Controls.Add(cep);
			form.Show();
		}

		[Fact]
		public void ACEPTyped_FillsTheAddress_AndAnUnknownOneShowsTheBalloon()
		{
			using (form)
			{
				cep.Validate("01310-100");
				// The street column is expected to hold the street type and name joined by a
				// space.
				Assert.Equal(new object[] { "SP", "São Paulo", "Bela Vista", "Avenida Paulista" }, new[] { endereco.Rows[0]["UF"], endereco.Rows[0]["CIDADE"], endereco.Rows[0]["BAIRRO"], endereco.Rows[0]["RUA"] });
				Assert.Null(cep.Balloon);

				cep.Validate("99999-999");
				Assert.Equal("mostrado", cep.Balloon);
				// An unknown CEP leaves the address from the previous lookup in place.
				Assert.Equal("SP", endereco.Rows[0]["UF"]);
			}
		}

		[Fact]
		public void SeveralMatches_OpenTheSearch_WhereAnEmptySearchIsRefused()
		{
			using (form)
			{
				ModalSteps.Run(() => cep.Validate("30140-071"), search =>
				{
					DataGridView grid = ModalSteps.Find<DataGridView>(search, "dataGrid");
					Assert.Equal(2, grid.Rows.Count);
					grid.CurrentCell = grid.Rows[1].Cells[0];
					ModalSteps.Find<Button>(search, "buttonOk").PerformClick();
				});
				Assert.Equal("Rua Espírito Santo", endereco.Rows[0]["RUA"]);
				Assert.Equal("30140-071", cep.Text);

				Form dialog = null;
				bool refused = false;
				ModalSteps.Run(() => cep.ClickButton(), search =>
				{
					dialog = search;
					ModalSteps.Find<Button>(search, "buttonPesq").PerformClick();
				}, warning =>
				{
					refused = true;
					warning.Close();
					// The warning appears while the search dialog is still modal, so Cancel is
					// posted to the dialog with BeginInvoke to run after the warning closes.
					dialog.BeginInvoke((MethodInvoker)delegate { ModalSteps.Find<Button>(dialog, "buttonCancel").PerformClick(); });
				});
				Assert.True(refused);
			}
		}
	}
}
