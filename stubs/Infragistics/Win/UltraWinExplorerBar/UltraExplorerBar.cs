// Stand-in for the Infragistics WinForms suite: only the members this project calls, built on standard Windows Forms.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinExplorerBar
{
    /// <summary>
    /// A bar of groups. The project only imports this namespace and calls none of its members, so
    /// the bar is a panel that stacks the controls put in it from the top.
    /// </summary>
    public class UltraExplorerBar : FlowLayoutPanel
    {
        public UltraExplorerBar()
        {
            FlowDirection = FlowDirection.TopDown;
            WrapContents = false;
            AutoScroll = true;
        }
    }
}
