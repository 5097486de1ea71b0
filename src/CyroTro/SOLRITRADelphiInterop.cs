namespace CyroTro
{
	public enum SOLRITRAExecDelphiMethodKind
	{
		MK_EndComponent
	}

	/// <summary>
	/// Chamadas ao hospedeiro VCL; o hospedeiro registra o tratador ao carregar o componente.
	/// </summary>
	public static class SOLRITRADelphiInterop
	{
		public delegate void ExecDelphiMethodHandler(int kind, string argument);

		public static ExecDelphiMethodHandler Host;

		public static void ExecDelphiMethod(int kind, string argument)
		{
			if (Host != null)
				Host(kind, argument);
		}
	}
}
