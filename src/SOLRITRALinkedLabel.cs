/*
 * A label that follows an edit control. It takes the control's parent and enabled state, sits
 * above or to the left of it, and hides when the control is hidden, the caption is empty, or the
 * label is switched off. SOLRITRALinkedLabel redoes its layout on the control's parent, location,
 * visibility, enabled and handle-created events and on its own property changes, raising
 * PropertyChanged for caption, alignment, width and required. PropertyLabel forwards its
 * properties to one label, and LabelConverter has the property grid show them as an expandable
 * group.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
    public class LabelConverter : TypeConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Properties come from the PropertyLabel type rather than the value instance, filtered
            // by the grid's attributes.
            PropertyDescriptorCollection propertyDescriptorCollection =
                TypeDescriptor.GetProperties(typeof(PropertyLabel), attributes);
            return propertyDescriptorCollection;
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }

    [TypeConverter(typeof(LabelConverter))]
    public class PropertyLabel
    {
        private SOLRITRALinkedLabel _label;

        public PropertyLabel(SOLRITRALinkedLabel label)
        {
            _label = label;
        }

        [DefaultValue(CaptionAlign.Top)]
        public CaptionAlign Align
        {
            get
            {
                return _label.CaptionAlign;
            }
            set
            {
                _label.CaptionAlign = value;
            }
        }

        [Localizable(true)]
        [DefaultValue("Label")]
        public string Caption
        {
            get
            {
                return _label.Caption;
            }
            set
            {
                _label.Caption = value;
            }
        }

        [DefaultValue(false)]
        public bool Required
        {
            get
            {
                return _label.Required;
            }
            set
            {
                _label.Required = value;
            }
        }

        /// <summary>
        /// RefreshProperties.All makes the grid re-read every property after Width changes.
        /// </summary>
        [DefaultValue(100)]
        [RefreshProperties(RefreshProperties.All)]
        public int Width
        {
            get
            {
                return _label.CaptionWidth;
            }
            set
            {
                _label.CaptionWidth = value;
            }
        }

        [Description("Visibilidade corrente da label")]
        [DefaultValue(true)]
        public bool Visible
        {
            get
            {
                return _label.LabelVisible;
            }
            set
            {
                _label.LabelVisible = value;
            }
        }

        internal bool Active
        {
            get
            {
                return _label.Active;
            }
        }
    }

    [Description("SOLRITRALinkedLabel")]
    public class SOLRITRALinkedLabel : Label
    {
        private bool _active = true;
        private CaptionAlign _captionAlign = CaptionAlign.Top;
        private string _caption = "";
        private bool _required;
        private bool _labelVisible = true;
        private Control EditControl;
        private EventHandler PropertyChangedEvent;

        /// <summary>
        /// Subscribing before the first layout lets later moves, reparenting and visibility changes
        /// of the edit control reposition the label.
        /// </summary>
        public SOLRITRALinkedLabel(Control EditControl)
        {
            this.EditControl = EditControl;
            Text = "Label";
            AutoSize = true;
            TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            EditControl.ParentChanged += new EventHandler(DoControlChanged);
            EditControl.LocationChanged += new EventHandler(DoControlChanged);
            EditControl.VisibleChanged += new EventHandler(DoControlChanged);
            EditControl.EnabledChanged += new EventHandler(DoControlChanged);
            EditControl.HandleCreated += new EventHandler(DoControlChanged);
            UpdateControl();
        }

        /// <summary>
        /// Hiding or showing a parent changes the edit control's effective Visible, so the label's
        /// visibility is recomputed.
        /// </summary>
        protected override void OnParentVisibleChanged(EventArgs e)
        {
            base.OnParentVisibleChanged(e);
            SetLabelVisibility();
        }

        private void DoControlChanged(object sender, EventArgs e)
        {
            UpdateControl();
        }

        private void UpdateControl()
        {
            //Neste caso e preciso esperar o scroll ser calculado antes de setar a posicao da label
            if ((EditControl.Parent != null) && (EditControl.Parent is ScrollableControl))
            {
                ScrollableControl scrollableControl = (ScrollableControl)EditControl.Parent;
                if ((scrollableControl.VerticalScroll.Enabled) && (scrollableControl.VerticalScroll.Visible))
                    return;
            }
            Parent = EditControl.Parent;
            Enabled = EditControl.Enabled;
            SetLabelVisibility();
            // Top auto-sizes the label 2 px left of the control, ending 1 px above it: a control
            // at (100, 50) and a 13 px label give (98, 36). Left turns AutoSize off and ends the
            // label 1 px before the control: width 100 at x 120 gives Left 19. Right places it the
            // same way but keeps auto-sizing.
            if (Visible)
            {
                switch (_captionAlign)
                {
                    case CaptionAlign.Top:
                        AutoSize = true;
                        Left = EditControl.Left - 2;
                        Top = EditControl.Top - Height - 1;
                        break;
                    case CaptionAlign.Left:
                        AutoSize = false;
                        Left = EditControl.Left - Width - 1;
                        Top = EditControl.Top;
                        break;
                    case CaptionAlign.Right:
                        AutoSize = true;
                        Left = EditControl.Left - Width - 1;
                        Top = EditControl.Top;
                        break;
                }
            }
        }

        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                _active = value;
                UpdateControl();
            }
        }

        public CaptionAlign CaptionAlign
        {
            get
            {
                return _captionAlign;
            }
            set
            {
                _captionAlign = value;
                UpdateControl();
                DoPropertyChanged();
            }
        }

        public int CaptionWidth
        {
            get
            {
                return Width;
            }
            set
            {
                // The width holds only under CaptionAlign.Left; Top and Right turn AutoSize back
                // on when the label is laid out.
                Width = value;
                UpdateControl();
                DoPropertyChanged();
            }
        }

        public virtual string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                _caption = value;
                // A colon is added unless one is already there, so "Name" shows "Name:" and
                // "Name:" is not doubled; _caption keeps the value as given.
                Text = _caption + (value.EndsWith(":") ? "" : ":");
                UpdateControl();
                DoPropertyChanged();
            }
        }

        public bool Required
        {
            get
            {
                return _required;
            }
            set
            {
                // The font is rebuilt only on a real change, bold when required and regular
                // otherwise.
                if (_required != value)
                {
                    _required = value;
                    Font = new System.Drawing.Font(Font, value ? FontStyle.Bold : FontStyle.Regular);
                    UpdateControl();
                    DoPropertyChanged();
                }
            }
        }

        public bool LabelVisible
        {
            get
            {
                return _labelVisible;
            }
            set
            {
                // Stored only; the label's visibility follows at the next layout or parent
                // visibility change.
                _labelVisible = value;
            }
        }

        private void DoPropertyChanged()
        {
            if (PropertyChangedEvent != null)
                PropertyChangedEvent(this, EventArgs.Empty);
        }

        private void SetLabelVisibility()
        {
            // An empty caption hides the label even when the other conditions allow it.
            Visible = EditControl.Visible && LabelVisible && (_caption != "") && _active;
        }

        /// <summary>
        /// Explicit accessors keep the delegate in PropertyChangedEvent, which DoPropertyChanged
        /// invokes only when someone is subscribed.
        /// </summary>
        public event System.EventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEvent = (System.EventHandler)System.Delegate.Combine(PropertyChangedEvent, value);
            }
            remove
            {
                PropertyChangedEvent = (System.EventHandler)System.Delegate.Remove(PropertyChangedEvent, value);
            }
        }
    }
}
