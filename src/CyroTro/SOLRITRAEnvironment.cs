namespace CyroTro
{
	/// <summary>
	/// Hospedeiro da aplicação: Windows Forms ou um componente dentro de uma aplicação VCL.
	/// </summary>
	public enum SOLRITRAEnvironment
	{
		WinForms,
		VCL
	}
}
