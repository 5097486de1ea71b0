// Stand-in for the DevExpress WinForms suite: only the members this project calls, built on standard Windows Forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A check box whose checked state is reported through its repository item.</summary>
    public class CheckEdit : CheckBox
    {
        private readonly RepositoryItemCheckEdit _properties;
        private bool _silent;

        internal CheckEdit(RepositoryItemCheckEdit properties)
        {
            _properties = properties;
        }

        public RepositoryItemCheckEdit Properties
        {
            get { return _properties; }
        }

        /// <summary>Sets the state without raising CheckedChanged; the grid raises it itself.</summary>
        internal void SetChecked(bool value)
        {
            _silent = true;
            try { Checked = value; }
            finally { _silent = false; }
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            if (!_silent)
                _properties.RaiseCheckedChanged(this, e);
        }
    }

    /// <summary>
    /// A colour box with the buttons of its <see cref="RepositoryItemColorEdit"/>; a button opens the
    /// standard colour dialog.
    /// </summary>
    public class ColorEdit : Control
    {
        private readonly RepositoryItemColorEdit _properties = new RepositoryItemColorEdit();
        private readonly Panel _swatch = new Panel();
        private object _editValue;

        public ColorEdit()
        {
            _swatch.BorderStyle = BorderStyle.FixedSingle;
            _swatch.Dock = DockStyle.Fill;
            _swatch.Click += delegate { ChooseColor(); };
            Controls.Add(_swatch);
            _properties.Buttons.Changed += delegate { CreateButtons(); };
        }

        public RepositoryItemColorEdit Properties
        {
            get { return _properties; }
        }

        /// <summary>A Color, or its ARGB value as an int when StoreColorAsInteger is set.</summary>
        public object EditValue
        {
            get { return _editValue; }
            set
            {
                _editValue = value;
                _swatch.BackColor = Color.IsEmpty ? SystemColors.Window : Color;
            }
        }

        public Color Color
        {
            get
            {
                if (_editValue is Color)
                    return (Color)_editValue;
                if (_editValue is int)
                    return Color.FromArgb((int)_editValue);
                return Color.Empty;
            }
        }

        private void CreateButtons()
        {
            foreach (Control control in new List<Control>(ControlsOf<Button>()))
            {
                Controls.Remove(control);
                control.Dispose();
            }
            foreach (EditorButton editorButton in _properties.Buttons)
            {
                Button button = new Button();
                button.Text = editorButton.Kind == ButtonPredefines.Combo ? "\u25BC" : "...";
                button.Width = 20;
                button.Dock = DockStyle.Right;
                button.Click += delegate { ChooseColor(); };
                Controls.Add(button);
            }
        }

        private IEnumerable<Control> ControlsOf<T>() where T : Control
        {
            foreach (Control control in Controls)
                if (control is T)
                    yield return control;
        }

        private void ChooseColor()
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = Color;
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                if (_properties.StoreColorAsInteger)
                    EditValue = dialog.Color.ToArgb();
                else
                    EditValue = dialog.Color;
            }
        }
    }

    /// <summary>Holds the control that a <see cref="RepositoryItemPopupContainerEdit"/> drops down.</summary>
    public class PopupContainerControl : Panel
    {
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Combo
    }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        internal ButtonPredefines Kind { get; private set; }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        internal event EventHandler Changed;

        public void AddRange(EditorButton[] buttons)
        {
            foreach (EditorButton button in buttons)
                Items.Add(button);
            OnChanged();
        }

        protected override void InsertItem(int index, EditorButton item)
        {
            base.InsertItem(index, item);
            OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnChanged();
        }

        private void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }

    /// <summary>Value of an image combo box and the index of the image that shows it.</summary>
    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(object value, int imageIndex)
        {
            Value = value;
            ImageIndex = imageIndex;
        }

        internal object Value { get; private set; }

        internal int ImageIndex { get; private set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of an editor, shared by the cells of the grid column that uses it.</summary>
    public class RepositoryItem : ISupportInitialize
    {
        private readonly FormatInfo _displayFormat = new FormatInfo();

        public object Tag { get; set; }

        /// <summary>Text shown for an empty (null) value.</summary>
        public string NullText { get; set; }

        public FormatInfo DisplayFormat
        {
            get { return _displayFormat; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class MaskProperties
    {
        /// <summary>Kept with the editor; masks are not enforced by the stand-in's text cells.</summary>
        public string EditMask { get; set; }
    }

    /// <summary>Text editing; the grid shows it as a standard text box cell.</summary>
    public class RepositoryItemTextEdit : RepositoryItem
    {
        private readonly MaskProperties _mask = new MaskProperties();

        public MaskProperties Mask
        {
            get { return _mask; }
        }
    }

    /// <summary>Date editing in a text cell; the typed text is parsed to the column's date type.</summary>
    public class RepositoryItemDateEdit : RepositoryItemTextEdit
    {
    }

    /// <summary>Number editing in a text cell; the typed text is parsed to the column's number type.</summary>
    public class RepositoryItemCalcEdit : RepositoryItemTextEdit
    {
    }

    /// <summary>Whole-number editing in a text cell; the typed text is parsed to the column's number type.</summary>
    public class RepositoryItemSpinEdit : RepositoryItemTextEdit
    {
    }

    /// <summary>A check box that stores <see cref="ValueChecked"/> or <see cref="ValueUnchecked"/> in the field.</summary>
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public RepositoryItemCheckEdit()
        {
            ValueChecked = true;
            ValueUnchecked = false;
        }

        public object ValueChecked { get; set; }

        public object ValueUnchecked { get; set; }

        /// <summary>Raised with the <see cref="CheckEdit"/> whose state changed as sender.</summary>
        public event EventHandler CheckedChanged;

        internal void RaiseCheckedChanged(object sender, EventArgs e)
        {
            if (CheckedChanged != null)
                CheckedChanged(sender, e);
        }
    }

    /// <summary>Picks a value from a list; shown by the grid as a combo box cell.</summary>
    public class RepositoryItemGridLookUpEdit : RepositoryItemTextEdit
    {
        public object DataSource { get; set; }

        public string DisplayMember { get; set; }

        public string ValueMember { get; set; }

        /// <summary>Text of the DisplayMember of the list item whose ValueMember equals <paramref name="value"/>, or null.</summary>
        internal string GetDisplayText(object value)
        {
            IList list = DataSource != null ? ListBindingHelper.GetList(DataSource) as IList : null;
            if (list == null)
                return null;
            PropertyDescriptorCollection properties = ListBindingHelper.GetListItemProperties(list);
            PropertyDescriptor valueProperty = properties.Find(ValueMember ?? "", true);
            PropertyDescriptor displayProperty = properties.Find(DisplayMember ?? "", true);
            if (valueProperty == null || displayProperty == null)
                return null;
            foreach (object item in list)
                if (DevExpress.XtraGrid.StyleFormatCondition.ValuesEqual(valueProperty.GetValue(item), value))
                    return Convert.ToString(displayProperty.GetValue(item));
            return null;
        }
    }

    /// <summary>Shows the image of the item whose value equals the field's value.</summary>
    public class RepositoryItemImageComboBox : RepositoryItemTextEdit
    {
        private readonly List<ImageComboBoxItem> _items = new List<ImageComboBoxItem>();

        public List<ImageComboBoxItem> Items
        {
            get { return _items; }
        }

        public HorzAlignment GlyphAlignment { get; set; }

        public ImageList SmallImages { get; set; }

        internal Image GetImage(object value)
        {
            if (SmallImages == null)
                return null;
            foreach (ImageComboBoxItem item in _items)
                if (Equals(item.Value, value) && item.ImageIndex >= 0 && item.ImageIndex < SmallImages.Images.Count)
                    return SmallImages.Images[item.ImageIndex];
            return null;
        }
    }

    /// <summary>Drops down its <see cref="PopupControl"/> below the cell being edited.</summary>
    public class RepositoryItemPopupContainerEdit : RepositoryItemTextEdit
    {
        private ToolStripDropDown _dropDown;
        private PopupContainerControl _popupControl;

        public PopupContainerControl PopupControl
        {
            get { return _popupControl; }
            set
            {
                if (_dropDown != null)
                {
                    _dropDown.Items.Clear();
                    _dropDown.Dispose();
                    _dropDown = null;
                }
                _popupControl = value;
            }
        }

        public bool PopupSizeable { get; set; }

        public bool ShowPopupCloseButton { get; set; }

        /// <summary>Raised, with the control the popup drops from as sender, before the popup opens.</summary>
        public event EventHandler Enter;

        /// <summary>Opens the popup under <paramref name="cellBounds"/> (client coordinates of <paramref name="owner"/>); <paramref name="closed"/> runs when it closes.</summary>
        internal void ShowPopup(Control owner, Rectangle cellBounds, EventHandler closed)
        {
            if (_popupControl == null)
                return;
            if (Enter != null)
                Enter(owner, EventArgs.Empty);
            if (_dropDown == null)
            {
                _dropDown = new ToolStripDropDown();
                _dropDown.Padding = Padding.Empty;
                ToolStripControlHost host = new ToolStripControlHost(_popupControl);
                host.Margin = Padding.Empty;
                host.AutoSize = false;
                host.Size = _popupControl.Size;
                _dropDown.Items.Add(host);
            }
            ToolStripDropDownClosedEventHandler onClosed = null;
            onClosed = delegate
            {
                _dropDown.Closed -= onClosed;
                if (closed != null)
                    closed(owner, EventArgs.Empty);
            };
            _dropDown.Closed += onClosed;
            _dropDown.Show(owner, new Point(cellBounds.Left, cellBounds.Bottom));
        }
    }

    public class RepositoryItemColorEdit : RepositoryItemTextEdit
    {
        private readonly EditorButtonCollection _buttons = new EditorButtonCollection();
        private readonly UserLookAndFeel _lookAndFeel = new UserLookAndFeel();

        public EditorButtonCollection Buttons
        {
            get { return _buttons; }
        }

        public UserLookAndFeel LookAndFeel
        {
            get { return _lookAndFeel; }
        }

        /// <summary>When set, a chosen colour is stored in EditValue as its ARGB int.</summary>
        public bool StoreColorAsInteger { get; set; }
    }
}
