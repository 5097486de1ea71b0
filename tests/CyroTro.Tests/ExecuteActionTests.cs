/*
 * Runs the action-execution window on a parameter string whose first word names an action. The
 * named test action stores the rest of the string in a static field, which the first test checks.
 * An unknown name makes the window show a message box, whose text the second test reads before
 * closing it.
 */
using System.Linq;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.WinForms;
using CyroTro.WinForms.ActionExecution;
using Xunit;

namespace CyroTro.Tests
{
	public class ExecuteActionTestAction : SOLRITRAAction
	{
		/// <summary>
		/// Static, so it keeps the last value received across tests; only the first test reads it.
		/// </summary>
		internal static string Received;

		protected override void DoExecuteWithParams(string parameters)
		{
			Received = parameters;
		}
	}

	public class ExecuteActionTests
	{
		public ExecuteActionTests()
		{
			TestDatabase.UseAlias("DIALOGOS");
			SOLRITRASession.Context.CodUsuario = "mestre";
		}

		private static ExecuteActionForm Open(string parameters)
		{
			new SOLRITRAActionExecutionAction().Execute(parameters);
			return Application.OpenForms.OfType<ExecuteActionForm>().Last();
		}

		[Fact]
		public void TheWindow_RunsTheNamedActionWithItsParameters()
		{
			ExecuteActionForm form = Open("ExecuteActionTestAction ABC 123");
			try
			{
				form.ExecuteAction();
				Assert.Equal("ABC 123", ExecuteActionTestAction.Received);
			}
			finally
			{
				form.Close();
			}
		}

		[Fact]
		public void AnUnknownName_IsReported()
		{
			ExecuteActionForm form = Open("NaoExisteAction");
			try
			{
				string message = null;
				ModalSteps.Run(form.ExecuteAction, box =>
				{
					message = ModalSteps.MessageOf(box);
					box.Close();
				});
				Assert.Equal("Não foi localizada a action NaoExisteAction.", message);
			}
			finally
			{
				form.Close();
			}
		}
	}
}
