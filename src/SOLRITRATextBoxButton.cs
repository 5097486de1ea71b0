/*
 * A text box with a button, whose ReadOnly switch overrides the separate text-box and button
 * settings without losing them. The designer-visible flags are stored here, and the effective
 * values are pushed to the base whenever one of them or ReadOnly changes. Clicks, hyperlink
 * clicks, validation and text changes first reset SOLRITRAContextManager, then raise this class's
 * own events. The class also reports the DataColumn and binding source behind its Text binding.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;

namespace CyroTro.WinForms
{
    public class SOLRITRATextBoxButton : SOLRITRATextBoxButtonBase
    {
        /// <summary>
        /// Values as set by callers; the base receives only the combined values.
        /// </summary>
        private bool _textBoxReadOnly = false;
        private bool _buttonEnabled = true;
        private bool _readOnly = false;

        public SOLRITRATextBoxButton()
        {
        }

        /// <summary>
        /// The text box is read-only if either flag is set.
        /// </summary>
        private void UpdateTextBoxReadOnly()
        {
            base.TextBoxReadOnly = _textBoxReadOnly || _readOnly;
        }

        /// <summary>
        /// The button is enabled only when enabled on its own and ReadOnly is off: ButtonEnabled
        /// true with ReadOnly true leaves the base button disabled, and clearing ReadOnly enables
        /// it again.
        /// </summary>
        private void UpdateButtonEnabled()
        {
            base.ButtonEnabled = _buttonEnabled && !_readOnly;
        }

        [Category("GARMEREL Sistemas"),
         DefaultValue(false)]
        public new bool TextBoxReadOnly
        {
            get
            {
                // Returns the stored flag, not the effective state, which differs while ReadOnly
                // is set.
                return _textBoxReadOnly;
            }
            set
            {
                _textBoxReadOnly = value;
                this.UpdateTextBoxReadOnly();
            }
        }

        [DefaultValue(true),
         Category("GARMEREL Sistemas")]
        public new bool ButtonEnabled
        {
            get
            {
                return _buttonEnabled;
            }
            set
            {
                _buttonEnabled = value;
                this.UpdateButtonEnabled();
            }
        }

        /// <summary>
        /// Passes straight through; ReadOnly does not affect visibility.
        /// </summary>
        [DefaultValue(true),
         Category("GARMEREL Sistemas")]
        public new bool ButtonVisible
        {
            get
            {
                return base.ButtonVisible;
            }
            set
            {
                base.ButtonVisible = value;
            }
        }

        [Category("GARMEREL Sistemas"),
         DefaultValue(false)]
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                // Both effective values are recomputed, so the text box and the button follow the
                // new state.
                _readOnly = value;
                this.UpdateTextBoxReadOnly();
                this.UpdateButtonEnabled();
            }
        }

        [Category("GARMEREL Sistemas")]
        [DefaultValue(SOLRITRAMaskedTextBox.MaskTextBoxInputType.Hyperlink)]
        public new SOLRITRAMaskedTextBox.MaskTextBoxInputType InputType
        {
            get
            {
                return base.InputType;
            }
            set
            {
                base.InputType = value;
            }
        }


        [Category("GARMEREL Sistemas"), 
         DefaultValue(""),
         Browsable(true),
         EditorBrowsable(EditorBrowsableState.Always),         
         Bindable(true)]
        public new string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        [Category("GARMEREL Sistemas"),
        DefaultValue("")]
        public new string Mask
        {
            get
            {
                return base.Mask;
            }
            set
            {
                base.Mask = value;
            }
        }

        /// <summary>
        /// Hides the inherited Click; OnButtonClicked raises it when the button is pressed.
        /// </summary>
        [Category("GARMEREL Sistemas")]
        public event EventHandler Click;

        /// <summary>
        /// Hides the inherited TextChanged; on each change, handlers of the base event run first,
        /// then handlers of this one.
        /// </summary>
        [Category("GARMEREL Sistemas")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event EventHandler TextChanged;

        [Category("GARMEREL Sistemas")]
        public event EventHandler HyperLinkClicked;

        protected override void OnButtonClicked()
        {
            SOLRITRAContextManager.Reset();
            if (Click != null) Click(this, EventArgs.Empty);
        }

        protected override void OnHyperLinkClicked()
        {
            SOLRITRAContextManager.Reset();
            if (HyperLinkClicked != null) HyperLinkClicked(this, EventArgs.Empty);
        }

        protected override void OnTextBoxValidating(System.ComponentModel.CancelEventArgs e)
        {
            SOLRITRAContextManager.Reset();
            // Validation of the inner editor goes to this control's OnValidating with the same
            // args, so a Validating handler that cancels also cancels the inner validation.
            this.OnValidating(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            SOLRITRAContextManager.Reset();
            base.OnTextChanged(e);
            if (TextChanged != null) TextChanged(this, e);
        }

        /// <summary>
        /// Finds the column behind the Text binding; returns null when the control is unbound, when
        /// no table is found, or when the table has no column with the bound field name.
        /// </summary>
        protected override System.Data.DataColumn OnGetMainColumn()
        {
            System.Windows.Forms.Binding b = this.DataBindings["Text"];
            if (b != null)
            {
                System.Data.DataTable t = SOLRITRABindingUtils.GetDataTable(b.DataSource, "");
                if (t != null)
                    return t.Columns[b.BindingMemberInfo.BindingField];
            }
            return null;
        }

        protected override SOLRITRABindingSource OnGetBindingSource()
        {
            System.Windows.Forms.Binding b = this.DataBindings["Text"];
            // Only a SOLRITRABindingSource as data source counts; any other source gives null.
            if (b != null && b.DataSource is SOLRITRABindingSource)
                return (SOLRITRABindingSource)b.DataSource;
            else
                return null;
        }
    }
}
