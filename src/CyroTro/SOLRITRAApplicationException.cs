using System;

namespace CyroTro
{
	/// <summary>
	/// Erro de regra da aplicação, exibido ao usuário com a sua mensagem.
	/// </summary>
	public class SOLRITRAApplicationException : ApplicationException
	{
		public SOLRITRAApplicationException(string message)
			: base(message)
		{
		}

		public SOLRITRAApplicationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
