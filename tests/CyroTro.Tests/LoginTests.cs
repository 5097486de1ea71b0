/*
 * Covers the login form and the alias manager against one SOLRITRALoginServer held by the test
 * instance. Each test first calls AddAlias, which makes sure the DbConfig table of the server's
 * alias data has a row named LOGIN. The first test logs in with a wrong password and then the
 * right one. The second test adds two aliases through the manager's navigator, tests the
 * connection and saves with OK. The third test empties the list and clicks Delete and Test with no
 * alias left.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CyroTro.Server;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
	public class LoginTests
	{
		/// <summary>
		/// xUnit builds a new instance of the class for each test, so each test gets its own server
		/// object.
		/// </summary>
		private readonly SOLRITRALoginServer server = new SOLRITRALoginServer();

		[Fact]
		public void Login_RefusesAWrongPassword_AndAcceptsTheFirstUserOfANewAlias()
		{
			// AddAlias adds nothing when the row already exists, so repeated runs keep a single
			// LOGIN row.
			AddAlias("LOGIN");
			using (SOLRITRAFormLogin form = new SOLRITRAFormLogin())
			{
				form.LoginServer = server;
				bool accepted = true;
				// accepted starts as true, so Assert.False only passes if Login really ran and
				// returned false. CloseNext closes the message box the refusal raises and returns
				// its text.
				string shown = ModalDialogs.CloseNext(() => accepted = form.Login("LOGIN", "mestre", "errada"));
				Assert.False(accepted);
				Assert.StartsWith("Erro", shown);

				// The same form accepts the second attempt, where the password equals the user
				// name.
				Assert.True(form.Login("LOGIN", "mestre", "mestre"));
				// A successful Login leaves the form's Principal with an authenticated identity
				// named after the user.
				Assert.Equal("mestre", form.Principal.Identity.Name);
				Assert.True(form.Principal.Identity.IsAuthenticated);
			}
		}

		/// <summary>
		/// Os aliases novos entram ao lado dos que já existiam, que o grid lista pelo nome e que
		/// guardam os seus nomes, também o digitado sem sair da caixa antes do "Adicionar novo".
		/// </summary>
		[Fact]
		public void AliasManager_AddsTestsAndSavesAliases_ThatTheLoginThenLists()
		{
			AddAlias("LOGIN");
			// Rows left by earlier runs are deleted and saved first, so the expected list always
			// starts from the same aliases. The LIKE pattern matches both NOVOALIAS and
			// NOVOALIAS2.
			DataSet data = server.LoadAliasData();
			foreach (DataRow row in data.Tables["DbConfig"].Select("Alias LIKE 'NOVOALIAS*'"))
				row.Delete();
			server.SaveAliasData(data);
			string[] added = { "NOVOALIAS", "NOVOALIAS2" };
			// Expected grid order: the aliases GetAlias already returns, followed by the two new
			// names in the order they are added.
			string[] after = server.GetAlias().Concat(added).ToArray();

			using (SOLRITRAFormAliasManager form = new SOLRITRAFormAliasManager())
			{
				form.LoginServer = server;
				form.Show();
				BindingNavigator navigator = (BindingNavigator)form.Controls.Find("dbNavigator", true)[0];
				foreach (string alias in added)
				{
					// Add New is clicked for the second alias while the first name is still being
					// typed in cAlias, without leaving the box.
					navigator.Items["bindingNavigatorAddNewItem"].PerformClick();
					form.Controls.Find("cAlias", true)[0].Text = alias;
				}
				// ValidateChildren pushes the last typed name into its row before the grid is
				// read.
				form.ValidateChildren();
				DataGridView grid = (DataGridView)form.Controls.Find("dgAlias", true)[0];
				// Compares the first cell of every grid row, as text, with the expected alias
				// list.
				Assert.Equal(after, grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[0].Value)).ToArray());

				// The Test button shows a message, and CloseNext returns its text.
				string shown = ModalDialogs.CloseNext(() => ((Button)form.Controls.Find("btnTestar", true)[0]).PerformClick());
				Assert.StartsWith("Teste de conexão", shown);

				((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
				Assert.Equal(DialogResult.OK, form.DialogResult);
			}
			// After the form is disposed, the server's own alias list matches, which shows that OK
			// saved both new rows.
			Assert.Equal(after, server.GetAlias());
		}

		[Fact]
		public void AliasManager_WithNoAliasLeft_NeitherDeletesNorTests()
		{
			AddAlias("LOGIN");
			using (SOLRITRAFormAliasManager form = new SOLRITRAFormAliasManager())
			{
				form.LoginServer = server;
				form.Show();
				BindingNavigator navigator = (BindingNavigator)form.Controls.Find("dbNavigator", true)[0];
				// RemoveCurrent is called until the binding source is empty, leaving no alias.
				while (navigator.BindingSource.Count > 0)
					navigator.BindingSource.RemoveCurrent();
				// With no rows, Delete must raise no dialog, so CloseNext returns null. The Test
				// button is then clicked with no dialog handler around it.
				Assert.Null(ModalDialogs.CloseNext(() => navigator.Items["bindingNavigatorDeleteItem"].PerformClick()));
				((Button)form.Controls.Find("btnTestar", true)[0]).PerformClick();
			}
		}

		/// <summary>
		/// Looks the alias up in DbConfig and, only if it is absent, adds a row of five values in
		/// the table's column order and saves the data back.
		/// </summary>
		private void AddAlias(string alias)
		{
			DataSet data = server.LoadAliasData();
			if (data.Tables["DbConfig"].Select("Alias = '" + alias + "'").Length == 0)
			{
				data.Tables["DbConfig"].Rows.Add(alias, "SqlServer", "SqlClient", "", alias);
				server.SaveAliasData(data);
			}
		}
	}
}
