/*
 * Checks that loading action information reads detail-action rows from GACTIONDETAIL into the
 * action's DetailActions. It also checks that the loader reports auto-load detail actions and
 * required detail actions as strings, with only the row expected for the session user taking part.
 */
using CyroTro.Client;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
	public class ActionInfTests
	{
		[Fact]
		public void DetailActionsConfiguredInTheDatabase_JoinTheAction_WithTheirAutoLoadPreference()
		{
			TestDatabase.UseAlias("ACTIONINF");
			SOLRITRASession.Context.CodUsuario = "mestre";
			TestDatabase.Run("CREATE TABLE IF NOT EXISTS GACTIONDETAIL (IDACTION TEXT, IDDETAILACTION TEXT, DETAILTYPE TEXT, MASTERFIELDS TEXT, DETAILFIELDS TEXT, ENTRYPARAMETERS TEXT, GROUPINDEX INTEGER, GROUPNAME TEXT, NIVEL INTEGER, REQUIRED TEXT, AUTOLOAD TEXT, CODCOLIGADA INTEGER, CODSISTEMA TEXT, CODUSUARIO TEXT)");
			// Emptying the table before inserting keeps rows from an earlier run on the same alias
			// out of the lookup.
			TestDatabase.Run("DELETE FROM GACTIONDETAIL");
			TestDatabase.Run("INSERT INTO GACTIONDETAIL (IDACTION, IDDETAILACTION, DETAILTYPE, MASTERFIELDS, DETAILFIELDS, ENTRYPARAMETERS, GROUPINDEX, GROUPNAME, NIVEL, REQUIRED, AUTOLOAD, CODUSUARIO) VALUES " +
				"('SOLRITRAUserFieldsDefComplAction', 'ExemploProdutoAction', 'I', 'CODCOLIGADA', 'CODCOLIGADA', '', 0, 'Outros', 1, 'F', 'T', 'mestre'), " +
				"('SOLRITRAUserFieldsDefComplAction', 'OutraAction', 'I', '', '', '', 0, '', 1, 'F', 'T', 'outro')");

			SOLRITRAUserFieldsDefComplAction action = new SOLRITRAUserFieldsDefComplAction();
			SOLRITRAActionInfLoader loader = new SOLRITRAActionInfLoader(action);
			loader.Load();

			// The second row belongs to user 'outro' while the session user is 'mestre', so only
			// the first row is expected to join the action.
			Assert.NotNull(action.DetailActions.Find("ExemploProdutoAction", ""));
			Assert.Null(action.DetailActions.Find("OutraAction", ""));
			// The first row has AUTOLOAD 'T' and REQUIRED 'F', so it is expected in the auto-load
			// list and the required list is expected to be empty.
			Assert.Equal("ExemploProdutoAction", loader.GetAutoLoadDetailActions());
			Assert.Equal("", loader.GetDetailRequiredActions());
		}
	}
}
