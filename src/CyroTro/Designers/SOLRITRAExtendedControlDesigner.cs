/*
 * Designer for the extended controls that moves the top snap line below a caption drawn above the
 * control. When the control is an IRMSControl whose active label sits on top, the first 12 pixels
 * count as caption, so top alignment and the top margin line both start under it.
 */
using System;
using System.Design;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Drawing.Design;
using System.Collections;

namespace CyroTro.Designers
{
	public class SOLRITRAExtendedControlDesigner : ControlDesigner, IRMSControlDesigner
	{
		/// <summary>
		/// The props object receives this designer as its argument and is not kept here.
		/// </summary>
		public SOLRITRAExtendedControlDesigner()
		{
			new SOLRITRAControlProps(this);
		}

		/// <summary>
		/// Typed wrapper over the designer's service lookup; gives null when no selection service
		/// is offered.
		/// </summary>
		public ISelectionService GetService()
		{
			return (ISelectionService)GetService(typeof(ISelectionService));
		}
		
		private int GetTopOffSet()
		{
			Padding margin = this.Control.Margin;
			if (this.Control is CyroTro.WinForms.IRMSControl)
			{
				WinForms.IRMSControl solritraControl = (WinForms.IRMSControl)this.Control;
				if (solritraControl.Label.Active && solritraControl.Label.Align == WinForms.CaptionAlign.Top)
					return 12;
			}
			return 0;
		}

      /// <summary>
      /// Four edge lines plus four margin lines, the margin lines placed outside the bounds at the
      /// margin distances.
      /// </summary>
      public override IList SnapLines
      {
         get
         {
            int width = this.Control.Width;
            int height = this.Control.Height;
          	int topOffset = this.GetTopOffSet();
			
          	Padding margin = Control.Margin;
			// Shifts the top margin line along with the caption: Margin.Top 3 and offset 12 give
			// -9, so the line sits at 9, three pixels above the shifted top edge at 12.
			margin.Top -= topOffset;
			
            String marginRight = "Margin.Right";
            String marginLeft = "Margin.Left";
            String marginTop = "Margin.Top";
            String marginBottom = "Margin.Bottom";

            ArrayList snapAry = new ArrayList(8);
          	snapAry.Add(new SnapLine(SnapLineType.Top, topOffset,  SnapLinePriority.Low));
          	// Bottom and right lines sit on the last pixel row and column, hence the minus one.
          	snapAry.Add(new SnapLine(SnapLineType.Bottom, height - 1, SnapLinePriority.Low));
          	snapAry.Add(new SnapLine(SnapLineType.Left, 0, SnapLinePriority.Low));
          	snapAry.Add(new SnapLine(SnapLineType.Right, width - 1, SnapLinePriority.Low));
          	snapAry.Add(new SnapLine(SnapLineType.Horizontal, -margin.Top, marginTop, SnapLinePriority.Always));
            snapAry.Add(new SnapLine(SnapLineType.Horizontal, margin.Bottom + height, marginBottom, SnapLinePriority.Always));
            snapAry.Add(new SnapLine(SnapLineType.Vertical, -margin.Left, marginLeft, SnapLinePriority.Always));
            snapAry.Add(new SnapLine(SnapLineType.Vertical, margin.Right + width, marginRight, SnapLinePriority.Always));
            return snapAry;
		}
		}
		
        private const int LabelHeight = 13;
	}
}
