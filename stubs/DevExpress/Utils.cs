// Stand-in for the DevExpress WinForms suite: only the members this project calls, built on standard Windows Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>How a <see cref="FormatInfo"/> formats values.</summary>
    public enum FormatType
    {
        None,
        Custom
    }

    /// <summary>Display format of a column or editor: a .NET format string such as "n2" or "{0:dd/MM/yyyy}".</summary>
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }

        public string FormatString { get; set; }

        internal bool IsSet
        {
            get { return FormatType != FormatType.None && !string.IsNullOrEmpty(FormatString); }
        }

        internal string Format(object value)
        {
            if (FormatString.Contains("{0"))
                return string.Format(CultureInfo.CurrentCulture, FormatString, value);
            IFormattable formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(FormatString, CultureInfo.CurrentCulture) : Convert.ToString(value);
        }
    }

    public enum HorzAlignment
    {
        Default,
        Center
    }

    /// <summary>Colours applied to grid cells.</summary>
    public class AppearanceObject
    {
        public Color BackColor { get; set; }
    }

    /// <summary>What a tooltip shows: the object it belongs to and its text.</summary>
    public class ToolTipControlInfo
    {
        public ToolTipControlInfo(object obj, string text)
        {
            Object = obj;
            Text = text;
        }

        internal object Object { get; private set; }

        internal string Text { get; private set; }
    }

    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control selectedControl, Point controlMousePosition)
        {
            SelectedControl = selectedControl;
            ControlMousePosition = controlMousePosition;
        }

        /// <summary>Set by a handler to show a tooltip; null shows none.</summary>
        public ToolTipControlInfo Info { get; set; }

        public Control SelectedControl { get; private set; }

        /// <summary>Mouse position in the client coordinates of <see cref="SelectedControl"/>.</summary>
        public Point ControlMousePosition { get; private set; }
    }

    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    /// <summary>
    /// Asks its handlers what to show under the mouse of a control that uses it, and shows the
    /// answer in a standard tooltip.
    /// </summary>
    public class ToolTipController : Component
    {
        private readonly ToolTip _toolTip = new ToolTip();
        private ToolTipControlInfo _shown;

        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

        /// <summary>Called by a control as the mouse moves over <paramref name="surface"/>, one of its parts.</summary>
        internal void ProcessMouseMove(Control control, Control surface, Point surfacePoint)
        {
            Point controlPoint = control.PointToClient(surface.PointToScreen(surfacePoint));
            ToolTipControllerGetActiveObjectInfoEventArgs e = new ToolTipControllerGetActiveObjectInfoEventArgs(control, controlPoint);
            if (GetActiveObjectInfo != null)
                GetActiveObjectInfo(this, e);
            if (e.Info == null || string.IsNullOrEmpty(e.Info.Text))
            {
                HideHint(surface);
                return;
            }
            if (_shown != null && _shown.Text == e.Info.Text && Equals(_shown.Object, e.Info.Object))
                return;
            _shown = e.Info;
            _toolTip.Show(e.Info.Text, surface, surfacePoint.X + 12, surfacePoint.Y + 20, 5000);
        }

        internal void HideHint(Control surface)
        {
            if (_shown == null)
                return;
            _shown = null;
            _toolTip.Hide(surface);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}

namespace DevExpress.Utils.Menu
{
    /// <summary>One command of a <see cref="DXPopupMenu"/>.</summary>
    public class DXMenuItem
    {
        private readonly EventHandler _click;

        internal DXMenuItem(string caption, EventHandler click)
        {
            Caption = caption;
            Visible = true;
            _click = click;
        }

        public string Caption { get; set; }

        public bool Visible { get; set; }

        internal void PerformClick()
        {
            if (_click != null)
                _click(this, EventArgs.Empty);
        }
    }

    /// <summary>A pop-up menu; shown as a standard context menu strip of its visible items.</summary>
    public class DXPopupMenu
    {
        private readonly List<DXMenuItem> _items = new List<DXMenuItem>();

        public List<DXMenuItem> Items
        {
            get { return _items; }
        }

        internal void Show(Control control, Point location)
        {
            ContextMenuStrip strip = new ContextMenuStrip();
            foreach (DXMenuItem item in _items)
            {
                if (!item.Visible)
                    continue;
                DXMenuItem menuItem = item;
                strip.Items.Add(item.Caption, null, delegate { menuItem.PerformClick(); });
            }
            if (strip.Items.Count == 0)
            {
                strip.Dispose();
                return;
            }
            // The strip is disposed once it closes and its click has run.
            strip.Closed += delegate { control.BeginInvoke(new MethodInvoker(strip.Dispose)); };
            strip.Show(control, location);
        }
    }
}

namespace DevExpress.LookAndFeel
{
    /// <summary>Look-and-feel switches of an editor; every editor here is drawn by standard Windows Forms.</summary>
    public class UserLookAndFeel
    {
        public bool UseDefaultLookAndFeel { get; set; }

        public bool UseWindowsXPTheme { get; set; }
    }
}
