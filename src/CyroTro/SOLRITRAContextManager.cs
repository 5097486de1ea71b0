using System;
using System.Security.Principal;
using System.Threading;

namespace CyroTro
{
	/// <summary>
	/// Guarda o usuário autenticado e o ambiente em que a aplicação está hospedada.
	/// </summary>
	public static class SOLRITRAContextManager
	{
		/// <summary>
		/// Verdadeiro quando a aplicação roda dentro do hospedeiro do Office.
		/// </summary>
		public static bool IsOffice = false;

		private static IPrincipal _principal;

		/// <summary>
		/// Usuário autenticado pelo login; ao ser atribuído passa a valer para a thread atual.
		/// </summary>
		public static IPrincipal Principal
		{
			get { return _principal; }
			set
			{
				_principal = value;
				Reset();
			}
		}

		/// <summary>
		/// Devolve à thread atual o usuário autenticado, que um hospedeiro pode ter trocado.
		/// </summary>
		public static void Reset()
		{
			if (_principal != null && Thread.CurrentPrincipal != _principal)
				Thread.CurrentPrincipal = _principal;
		}
	}
}
