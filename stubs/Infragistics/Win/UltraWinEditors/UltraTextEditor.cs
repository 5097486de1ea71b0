// Stand-in for the Infragistics WinForms suite: only the members this project calls, built on standard Windows Forms.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>
    /// A text editor. The project only imports this namespace and calls none of its members, so
    /// the editor is the standard TextBox.
    /// </summary>
    public class UltraTextEditor : TextBox
    {
    }
}
