using System;

namespace CyroTro
{
	/// <summary>
	/// Parâmetros de um processo, enviados ao servidor de processos.
	/// </summary>
	[Serializable]
	public class SOLRITRAParamsProc
	{
	}
}
