/*
 * SetToolTip also hands the text to controls implementing ISupportToolTip, then applies it
 * normally.
 */
using System.Windows.Forms;

namespace CyroTro.WinForms
{
	public class SOLRITRAToolTip : ToolTip
	{
		public void SetToolTip(Control control, string toolTip)
		{
			if (control is ISupportToolTip)			
				((ISupportToolTip)control).SetToolTip(this, toolTip);

            base.SetToolTip(control, toolTip);
		}
	}
}
