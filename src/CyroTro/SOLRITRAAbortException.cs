using System;

namespace CyroTro
{
	/// <summary>
	/// Cancelamento deliberado de uma operação; não é exibido ao usuário.
	/// </summary>
	public class SOLRITRAAbortException : Exception
	{
		public SOLRITRAAbortException()
			: base("Operação cancelada.")
		{
		}
	}
}
