using System;

namespace CyroTro
{
	/// <summary>
	/// A leitura passou do número máximo de registros.
	/// </summary>
	public class SOLRITRAMaxRecordsException : Exception
	{
		public SOLRITRAMaxRecordsException(string message)
			: base(message)
		{
		}
	}
}
