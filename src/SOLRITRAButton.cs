using System.Windows.Forms;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Botão dos controles compostos (o botão de ação da caixa de texto com botão).
	/// </summary>
	public class SOLRITRAButton : Button
	{
	}
}
