using System;
using System.Windows.Forms;
using CyroTro;
using CyroTro.WinForms;

namespace CyroTro.App
{
	/// <summary>
	/// Início do programa: app ACTION [PARAMS] executa a action pelo nome e mantém o laço de
	/// mensagens até o último formulário aberto ser fechado.
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static int Main(string[] args)
		{
			Application.EnableVisualStyles();
			if (args.Length == 0)
			{
				SOLRITRAMessage.ShowWarning("Uso: app ACTION [PARAMS]");
				return 1;
			}
			try
			{
				if (args.Length > 1)
					SOLRITRAApplication.Execute(args[0], args[1]);
				else
					SOLRITRAApplication.Execute(args[0]);
			}
			catch (SOLRITRAAbortException)
			{
				return 0;
			}
			catch (Exception e)
			{
				SOLRITRAFormError.Show(e);
				return 1;
			}
			if (Application.OpenForms.Count > 0)
				Application.Run(new OpenFormsContext());
			return 0;
		}

		/// <summary>
		/// Encerra o laço de mensagens quando não resta formulário aberto.
		/// </summary>
		private class OpenFormsContext : ApplicationContext
		{
			public OpenFormsContext()
			{
				Application.Idle += new EventHandler(Application_Idle);
			}

			private void Application_Idle(object sender, EventArgs e)
			{
				if (Application.OpenForms.Count == 0)
				{
					Application.Idle -= new EventHandler(Application_Idle);
					ExitThread();
				}
			}
		}
	}
}
