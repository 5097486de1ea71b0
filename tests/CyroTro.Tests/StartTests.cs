/*
 * Tests how SOLRITRAApplication.Execute runs an action by its name, with or without parameters,
 * how it refuses actions the user has no permission for, and what is shown for unhandled thread
 * exceptions. The test actions record their runs in static fields. The tests also share the static
 * session context, so the assembly attribute turns off parallel test runs.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.WinForms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyroTro.Tests
{
	public class TesteStartAction : SOLRITRAAction
	{
		internal static string Executada;

		protected override void DoExecute()
		{
			Executada = "sem parâmetros";
		}

		protected override void DoExecuteWithParams(string parameters)
		{
			if (parameters == "cancelar")
				throw new SOLRITRAAbortException();
			Executada = parameters;
		}
	}

	/// <summary>
	/// The ActionInfo id is what the permission test controls: user comum, who is not a supervisor,
	/// is refused, and mestre is allowed.
	/// </summary>
	[ActionInfo("Ação com segurança", "G", 900001)]
	public class TesteSegurancaAction : SOLRITRAAction
	{
		internal static int Execucoes;

		protected override void DoExecute()
		{
			Execucoes++;
		}
	}

	public class StartTests
	{
		public StartTests()
		{
			// Already logged in: SOLRITRAApplication.Initialize asks for no login.
			Thread.CurrentPrincipal = new CorporePrincipal("mestre", "TESTE");
		}

		[Fact]
		public void Execute_RunsTheActionNamed_WithOrWithoutParameters_AndReportsAnUnknownName()
		{
			SOLRITRAApplication.Execute("TesteStartAction", "a=1");
			Assert.Equal("a=1", TesteStartAction.Executada);
			SOLRITRAApplication.Execute("TesteStartAction");
			Assert.Equal("sem parâmetros", TesteStartAction.Executada);
			// The action throws SOLRITRAAbortException for "cancelar", yet Execute returns
			// normally and Executada keeps its previous value.
			SOLRITRAApplication.Execute("TesteStartAction", "cancelar");

			SOLRITRAApplicationException e = Assert.Throws<SOLRITRAApplicationException>(() => SOLRITRAApplication.Execute("NaoExisteAction"));
			Assert.Contains("NaoExisteAction", e.Message);
		}

		[Fact]
		public void Execute_RefusesAnActionTheUserHasNoPermissionFor()
		{
			TestDatabase.UseAlias("PERMISSAO");
			// INSERT OR REPLACE lets the test run again when user comum already exists in this
			// alias.
			TestDatabase.Run("INSERT OR REPLACE INTO GUSUARIO (CODUSUARIO, SENHA, SUPERVISOR) VALUES ('comum', 'x', 0)");
			TesteSegurancaAction.Execucoes = 0;

			SOLRITRASession.Context.CodUsuario = "comum";
			SOLRITRAApplicationException e = Assert.Throws<SOLRITRAApplicationException>(() => SOLRITRAApplication.Execute("TesteSegurancaAction"));
			Assert.Contains("permissão", e.Message);
			Assert.Equal(0, TesteSegurancaAction.Execucoes);

			SOLRITRASession.Context.CodUsuario = "mestre";
			SOLRITRAApplication.Execute("TesteSegurancaAction");
			Assert.Equal(1, TesteSegurancaAction.Execucoes);
		}

		[Fact]
		public void UnhandledException_IsShownInTheErrorDialog_AndACancelIsSilent()
		{
			SOLRITRAApplication.Execute("TesteStartAction");

			// CloseNext closes the next new modal dialog and returns its caption followed by its
			// controls' texts, so both the outer and inner messages can be found there.
			string shown = ModalDialogs.CloseNext(() => Application.OnThreadException(new InvalidOperationException("Falha na ação", new Exception("Causa interna"))));
			Assert.Contains("Falha na ação", shown);
			Assert.Contains("Causa interna", shown);

			// CloseNext returns null when no dialog appeared, which shows that an abort displays
			// nothing.
			Assert.Null(ModalDialogs.CloseNext(() => Application.OnThreadException(new SOLRITRAAbortException())));
		}
	}
}
