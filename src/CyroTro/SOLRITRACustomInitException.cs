using System;

namespace CyroTro
{
	/// <summary>
	/// Falha ao carregar ou inicializar a DLL de customização.
	/// </summary>
	public class SOLRITRACustomInitException : Exception
	{
		public SOLRITRACustomInitException(string message)
			: base(message)
		{
		}
	}
}
