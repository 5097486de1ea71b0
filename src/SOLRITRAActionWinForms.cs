namespace CyroTro.WinForms
{
	/// <summary>
	/// Base das actions que abrem formulários Windows Forms.
	/// </summary>
	public class SOLRITRAActionWinForms : SOLRITRAAction
	{
	}
}
