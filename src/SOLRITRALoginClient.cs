using System;
using CyroTro.Client;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Abre o diálogo de login e guarda na sessão o usuário e o alias autenticados.
	/// </summary>
	public static class SOLRITRALoginClient
	{
		/// <summary>
		/// Permite abrir o gerenciador de aliases a partir do login.
		/// </summary>
		public static bool CanEditAlias = true;

		/// <summary>
		/// Um login cancelado lança SOLRITRAAbortException.
		/// </summary>
		public static void Login()
		{
			IRMSLoginServer server = SOLRITRABroker.CreateServerLogin();
			if (server == null)
				throw new SOLRITRAApplicationException("O servidor de login não está disponível.");

			IRMSFormLogin form = (IRMSFormLogin)SOLRITRABroker.CreateLocalObject("SOLRITRAFormLogin");
			try
			{
				form.LoginServer = server;
				if (!form.Execute())
					throw new SOLRITRAAbortException();

				SOLRITRASession.Context.CodUsuario = form.Principal.Identity.Name;
				SOLRITRASession.Context.Alias = form.Principal.Alias;
				SOLRITRAContextManager.Principal = form.Principal;
			}
			finally
			{
				((IDisposable)form).Dispose();
			}
		}
	}
}
