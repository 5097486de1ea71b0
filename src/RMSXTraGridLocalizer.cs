using DevExpress.XtraGrid.Localization;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Textos do grid em português (os do menu de coluna que o form mestre procura pelo texto).
	/// </summary>
	public class RMSXTraGridLocalizer : GridLocalizer
	{
	}
}
