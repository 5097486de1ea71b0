using System;

namespace CyroTro.Jobs
{
	/// <summary>
	/// O que um servidor de processos oferece além da execução.
	/// </summary>
	[Flags]
	public enum SOLRITRAProcessSupport
	{
		None = 0,
		SendMail = 1
	}
}
