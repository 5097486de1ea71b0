using System;

namespace CyroTro
{
	/// <summary>
	/// Erro de um lookup (código não achado, lookup sem janela de edição...).
	/// </summary>
	public class SOLRITRALookupException : Exception
	{
		public SOLRITRALookupException(string message)
			: base(message)
		{
		}
	}
}
