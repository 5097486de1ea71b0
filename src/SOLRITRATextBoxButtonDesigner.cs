/*
 * Designer that removes the top and bottom resize handles, so the control can be resized only in
 * width.
 */
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Drawing.Design;
using System.Windows.Forms;
using CyroTro.Designers;

namespace CyroTro.WinForms
{
	internal class SOLRITRATextBoxButtonDesigner : SOLRITRAExtendedControlDesigner
	{
		public override SelectionRules SelectionRules
		{
			get
			{
				return base.SelectionRules & ~(
					SelectionRules.BottomSizeable | 
					SelectionRules.TopSizeable);
			}
		}
	}
}
