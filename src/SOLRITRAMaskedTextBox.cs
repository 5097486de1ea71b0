/*
 * A masked text box that keeps the mask it is asked for apart from the mask the base control
 * applies. When text does not fit the wanted mask, the base mask is dropped so the raw text stays
 * visible and an error mark is set; the wanted mask returns once the text fits again. Mask, format
 * and validating type can come from a SOLRITRADataFormat type or from a bound DataColumn's
 * metadata. Binding values pass through FormatBinding and ParseBinding, keystrokes through
 * OnKeyPress, and leaving the box through OnValidating, which can refuse focus loss and show a
 * warning. Link input types make the text clickable, and a drop-down editor lists the data format
 * types for the designer.
 */
namespace CyroTro.WinForms 
{
    #region Usings

    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using CyroTro.Designers;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Data;
    using System.Drawing;
    using System.Diagnostics;
    using System.Reflection;

    #endregion

    [Designer(typeof(SOLRITRAExtendedControlDesigner))]
    [Description("SOLRITRAMaskedTextBox")]
    public class SOLRITRAMaskedTextBox : MaskedTextBox, IRMSControl
    {
        #region properties & atributes
        /// <summary>
        /// True only while the DataFormat setter assigns Mask and Format, so those setters and
        /// OnMaskChanged do not clear the data format being applied.
        /// </summary>
        private bool IsSettingDataFormat = false;
        private SOLRITRALinkedLabel _linkedLabel;
        private PropertyLabel _label = null;
        private Type _dataFormat = null;
        private bool _autoFillNumber = false;
        private bool _formatFromMetaData = true;
        private MaskTextBoxInputType _inputType = MaskTextBoxInputType.Default;
        private int _maxLength = 0;
        /// <summary>
        /// Display format string handed to IFormattable.ToString when a bound value is shown and,
        /// for data formats, when text is normalised on exit.
        /// </summary>
        private string _format = "";
        /// <summary>
        /// The mask the caller wants. base.Mask holds it only while the text fits; otherwise
        /// updateMask sets base.Mask to empty.
        /// </summary>
        private string _mask = "";
        private SOLRITRAErrorProvider _errorProvider;
        /// <summary>
        /// False while the current text does not fit _mask; updateMask then keeps the base mask off
        /// and sets the error mark.
        /// </summary>
        private bool _textValid = true;
        /// <summary>
        /// Re-entry counter for updateMask. While above zero, nested updateMask calls return at
        /// once and OnMaskChanged keeps _dataFormat.
        /// </summary>
        private int _updatingMask = 0;
        /// <summary>
        /// When false, OnValidating no longer refuses text only because it does not fit the mask.
        /// </summary>
        private bool _validateOnExit = true;
        #endregion

        #region constructors & inializations
        // **************************** Construtor ***********************************
        public SOLRITRAMaskedTextBox()
        {
            // The linked label is wrapped by the PropertyLabel exposed as Label, so both refer to
            // the same linked label.
            _linkedLabel = new SOLRITRALinkedLabel(this);
            _label = new PropertyLabel(_linkedLabel);
            this._errorProvider = new SOLRITRAErrorProvider(this);
            // BindingFormat and BindingParse are passed to the helper as conversion handlers for
            // the Text property, which is how FormatBinding and ParseBinding are reached.
            SOLRITRAControlHelper controlHelper = new SOLRITRAControlHelper(this, "Text",
                    new ConvertEventHandler(BindingFormat),
                    new ConvertEventHandler(BindingParse));
        }
        /// <summary>
        /// Virtual so a subclass can pick its bound column some other way; MainColumn and
        /// UpdateFromMetaData read it through here.
        /// </summary>
        protected virtual DataColumn OnGetMainColumn()
        {
            return SOLRITRAControls.GetDataColumn(this);
        }

        protected virtual SOLRITRABindingSource OnGetMainBindingSource()
        {
            // Only the Text binding counts; a binding whose source is not a SOLRITRABindingSource
            // gives null.
            Binding b = this.DataBindings["Text"];
            if (b != null && b.DataSource is SOLRITRABindingSource)
                return (SOLRITRABindingSource)b.DataSource;
            else
                return null;
        }

        #endregion

        #region properties
        [Category("GARMEREL Sistemas")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PropertyLabel Label
        {
            get
            {
                return _label;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataColumn MainColumn
        {
            get
            {
                return OnGetMainColumn();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SOLRITRABindingSource MainBindingSource
        {
            get
            {
                return OnGetMainBindingSource();
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int DefaultWidth
        {
            get
            {
                return ControlUtils.GetTextWidth(this);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int DefaultHeight
        {
            get
            {
                return ControlUtils.GetTextHeight(this);
            }
        }

        /// <summary>
        /// Outside design mode, a data format from the column wins over the column's own mask and
        /// format. Mask and format are only assigned when non-empty and different, so unchanged
        /// metadata does not clear _dataFormat or re-run updateMask. Length and the Skype flag are
        /// applied in design mode too.
        /// </summary>
        public void UpdateFromMetaData(DataColumn col)
        {
            if(col!=null)
            {
                if (!ControlUtils.DesignMode(this))
                {
                    object dataFormat = DataProps.GetProps(col, ColProps.DataFormat);
                    if (dataFormat != null)
                        DataFormat = (Type)dataFormat;
                    else
                    {
                        string sCol = Convert.ToString(DataProps.GetProps(col, ColProps.Mask));
                        // Mask is assigned before Format, and each setter clears _dataFormat
                        // because IsSettingDataFormat is false here.
                        if (!String.IsNullOrEmpty(sCol) && String.Compare(this.Mask, sCol) != 0)
                            this.Mask = sCol;
                        sCol = Convert.ToString(DataProps.GetProps(col, ColProps.Format));
                        if (!String.IsNullOrEmpty(sCol) && String.Compare(this.Format, sCol) != 0)
                            this.Format = sCol;
                    }
                }
                // A length of 0 or less leaves MaxLength as it is. For example, a column length of
                // 20 sets MaxLength to 20, which OnKeyPress enforces only while there is no mask.
                int iCol = (int)DataProps.GetProps(col, ColProps.Length);
                if (iCol > 0 && MaxLength != iCol)
                    this.MaxLength = iCol;

                #region MetaData Skype Link
                
                // Switching to SkypeLink also underlines the text and turns it blue through
                // updateInputType.
                if ((bool)DataProps.GetProps(col, ColProps.SkypeLink) && SOLRITRASkypeUtils.IsSkypeInstalled())
                {
                    this.InputType = MaskTextBoxInputType.SkypeLink;
                    SOLRITRASkypeUtils.CreateSkypeLogo(this);
                }
                
                #endregion
            }
        }

        public void UpdateFromMetaData()
        {
            if (MainColumn != null)
                UpdateFromMetaData(MainColumn);
        }

        [Category("GARMEREL Sistemas")]
        [Editor(typeof(SOLRITRADataFormatEditor), typeof(UITypeEditor))]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(null)]
        public Type DataFormat
        {
            get
            {
                return _dataFormat;
            }
            // Types that are not SOLRITRADataFormat subclasses are ignored, and the previous value
            // stays. In design mode the mask and format are cleared rather than taken from the
            // format, so they are not serialized into the form.
            set
            {
                // A value that passes is stored even in design mode; only the mask and format it
                // would bring are skipped there.
                if (value == null || value.IsSubclassOf(typeof(SOLRITRADataFormat)))
                    _dataFormat = value;
                if (_dataFormat != null)
                {
                    // Set before assigning Mask and Format and reset in finally, so an exception
                    // from GetDataFormat or the setters does not leave later Mask and Format
                    // changes unable to clear the data format.
                    IsSettingDataFormat = true;
                    try
                    {
                        if (!ControlUtils.DesignMode(this))
                        {
                            SOLRITRADataFormat fmt = SOLRITRADataFormat.GetDataFormat(_dataFormat);
                            if (fmt != null)
                            {
                                this.Mask = fmt.Mask;
                                this.Format = fmt.Format;
                                // ValidatingType is only replaced when the format supplies one, so
                                // an earlier validating type stays otherwise.
                                if (fmt.ValidatingType != null)
                                    this.ValidatingType = fmt.ValidatingType;
                            }
                        }
                        else
                        {
                            this.Mask = "";
                            this.Format = "";
                        }
                    }
                    finally
                    {
                        IsSettingDataFormat = false;
                    }
                }
            }
        }

        [Category("GARMEREL Sistemas")]
        [DefaultValue(false)]
        [Description("Preencher números com 0 a esquerda automaticamete?")]
        public bool AutoFillNumber
        {
            get
            {
                return _autoFillNumber;
            }
            set
            {
                // Read only in OnValidating, where it zero-fills the text through CompleteMask
                // before the completeness check.
                _autoFillNumber = value;
            }
        }

        [Category("GARMEREL Sistemas")]
        [DefaultValue(true)]
        [Description("Atualizar propriedades de acordo com DataProps?")]
        public bool FormatFromMetaData
        {
            get
            {
                return _formatFromMetaData;
            }
            set
            {
                // Only stored and returned by this property.
                _formatFromMetaData = value;
            }
        }

        #endregion

        #region HyperlinkClicked Event
        private EventHandler m_onHyperlinkClicked;
        public event EventHandler HyperlinkClicked
        {
            add
            {
                // Lock-free add: reads the delegate, builds the combined one and swaps it in only
                // if no other thread changed the field meanwhile, retrying until the swap
                // succeeds.
                EventHandler d = this.m_onHyperlinkClicked;
                EventHandler comparand;
                do
                {
                    comparand = d;
                    d = System.Threading.Interlocked.CompareExchange<EventHandler>(ref m_onHyperlinkClicked, (EventHandler)Delegate.Combine(comparand, value), comparand);
                }
                while (d != comparand);
            }
            remove
            {
                // Same retry loop as add, with Delegate.Remove; removing a handler that is not
                // attached leaves the list unchanged.
                EventHandler d = this.m_onHyperlinkClicked;
                EventHandler comparand;
                do
                {
                    comparand = d;
                    d = System.Threading.Interlocked.CompareExchange<EventHandler>(ref m_onHyperlinkClicked, (EventHandler)Delegate.Remove(comparand, value), comparand);
                }
                while (d != comparand);
            }
        }
        #endregion

        #region InputType - E-mail e URL
        /// <summary>
        /// Tipos de entrada no componente, adaptando o texto para entrada de URL e E-Mail
        /// </summary>
        public enum MaskTextBoxInputType
        { 
            Default,
            eMail,
            URL,
            Hyperlink,
            SkypeLink
        }

        [Category("GARMEREL Sistemas")]
        [DefaultValue(MaskTextBoxInputType.Default)]
        public MaskTextBoxInputType InputType
        {
            get
            {
                return _inputType;
            }
            set
            {
                // Every assignment restyles the font and colour, even when the value has not
                // changed.
                _inputType = value;
                updateInputType();
            }
        }
        #endregion

        #region MaxLength - Tamanho máximo - Replace do TextBox
        /// <summary>
        /// Tamanho máximo de entrada no TextBox
        /// </summary>
        [Category("GARMEREL Sistemas")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(0)]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public int MaxLength
        {
            // Hides the base MaxLength; the base control's own limit is not set from here, and the
            // value is enforced only by OnKeyPress while Mask is empty.
            get
            {
                return _maxLength;
            }
            set
            {
                _maxLength = value;
            }
        }

        #endregion

        #region updateInputType
        private void updateInputType()
        {
            // Each link type gets the same underline and blue colour. Default goes back to a
            // regular style, which also drops any bold or italic the font had.
            if (_inputType == MaskTextBoxInputType.eMail || _inputType == MaskTextBoxInputType.URL
                    || _inputType == MaskTextBoxInputType.Hyperlink || _inputType == MaskTextBoxInputType.SkypeLink)
            {
                this.Font = new Font(this.Font, FontStyle.Underline);
                this.ForeColor = Color.Blue;
            }
            else
            {
                this.Font = new Font(this.Font, FontStyle.Regular);
                this.ForeColor = SystemColors.ControlText;
            }
        }
        #endregion

        #region Trata evento MouseMove
        private bool IsMouseAtHyperlink(Point pt)
        {
            if (!String.IsNullOrEmpty(this.Text))
            {
                // Hit test by X only: a point counts as on the link from the left edge up to the
                // last character's left position plus 8 pixels, roughly one character width. Empty
                // text never counts.
                Point lastCharPos = GetPositionFromCharIndex(this.Text.Length - 1);
                if (pt.X >= 0 && pt.X <= lastCharPos.X + 8)
                    return true;
            }
            return false;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (_inputType == MaskTextBoxInputType.eMail || _inputType == MaskTextBoxInputType.URL
                || _inputType == MaskTextBoxInputType.Hyperlink || _inputType == MaskTextBoxInputType.SkypeLink)
            {
                // The hand cursor is shown only over the text; past its end the default cursor
                // returns.
                if (IsMouseAtHyperlink(e.Location))
                    this.Cursor = Cursors.Hand;
                else
                    this.Cursor = Cursors.Default;
            }
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            if (_inputType == MaskTextBoxInputType.eMail || _inputType == MaskTextBoxInputType.URL
                || _inputType == MaskTextBoxInputType.Hyperlink || _inputType == MaskTextBoxInputType.SkypeLink)
            {
                if (IsMouseAtHyperlink(mevent.Location))
                {
                    OnLinkClick();
                }
            }
        }

        protected void OnLinkClick()
        {
            this.SelectAll();
            try
            {
                if (_inputType == MaskTextBoxInputType.eMail)
                    Process.Start(String.Format("mailto:{0}", this.Text));
                else if (_inputType == MaskTextBoxInputType.URL)
                    Process.Start(String.Format("{0}{1}",(this.Text.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || this.Text.StartsWith("https://", StringComparison.OrdinalIgnoreCase) ? "" : "http://") , this.Text));
                else if (_inputType == MaskTextBoxInputType.SkypeLink)
                    Process.Start(String.Format("skype:{0}?call", this.Text));
                else if (m_onHyperlinkClicked != null)
                    m_onHyperlinkClicked(this, EventArgs.Empty);
            }
            finally
            {
                this.SelectionLength = 0;
                this.ScrollToCaret();
            }
        }
        #endregion

        #region Trata evento OnPaint - Apenas para chamar o Paint.Off
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            if (m.Msg == 0x000F)  //  WM_PAINT
            {
                // Only read-only boxes with a link type and some text are repainted, because only
                // these are drawn over after the base paint.
                if (this.ReadOnly && InputType != MaskTextBoxInputType.Default && !String.IsNullOrEmpty(this.Text))
                {
                    using (System.Drawing.Graphics g = this.CreateGraphics())
                    using (System.Drawing.Brush blackBrush = new System.Drawing.SolidBrush(this.ForeColor))
                    using (System.Drawing.Brush whiteBrush = new System.Drawing.SolidBrush(this.BackColor))
                    using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap
                                                                    | StringFormatFlags.NoClip))
                    {
                    // A digitação com fundo preto fica com uma linha no final da string;
                    // Aumentando o tamanho do retangulo, para nao limitar o fundo branco
                    // e escrever o texto de novo sobre a string.
                    System.Drawing.RectangleF rect = new System.Drawing.RectangleF(-1f, 1f, this.Width + 9, (float)this.Height);
                    // The rectangle is wider than the control and starts at -1, so the fill also
                    // covers the end of the text; the text is then drawn again in the current
                    // ForeColor, which updateInputType sets to blue for link types.
                    g.FillRectangle(whiteBrush, rect);
                    g.DrawString(this.Text, this.Font, blackBrush, rect, sf); 
                    }
                }
           }
        }
        #endregion

        #region Trata evento OnLostFocus
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            // Refresh forces a new paint, so the overlay drawn in WndProc replaces what the base
            // control drew on losing focus.
            if (this.ReadOnly && this.InputType != MaskTextBoxInputType.Default)
                this.Refresh();
        }
        #endregion

        #region FormatMaskBinding - static
        /// <summary>
        /// Values that turn into an empty string, such as null, are left unchanged. A non-empty
        /// Format wins for any IFormattable value and uses the current culture. A DateTime without
        /// a Format is shaped by the mask: if the mask contains both the system date and time
        /// separators, the full date-time format is used; if it has only one of them, the date or
        /// the time format is used; with neither, the value passes through unchanged.
        /// </summary>
        public static void FormatBinding(SOLRITRAMaskedTextBox textBox, ConvertEventArgs e)
        {
            if (!String.IsNullOrEmpty(Convert.ToString(e.Value)))
            {
                if (!String.IsNullOrEmpty(textBox.Format) && e.Value is IFormattable)
                    e.Value = (e.Value as IFormattable).ToString(textBox.Format, null);
                else if (e.Value is DateTime)
                {
                    if (textBox.Mask.Contains(SOLRITRACulture.GetSysDateSeparator()) && textBox.Mask.Contains(SOLRITRACulture.GetSysTimeSeparator()))
                        e.Value = ((DateTime)e.Value).ToString(SOLRITRACulture.GetSysDateTimeFormat());
                    else if (textBox.Mask.Contains(SOLRITRACulture.GetSysDateSeparator()))
                        e.Value = ((DateTime)e.Value).ToString(SOLRITRACulture.GetSysDateFormat());
                    else if (textBox.Mask.Contains(SOLRITRACulture.GetSysTimeSeparator()))
                        e.Value = ((DateTime)e.Value).ToString(SOLRITRACulture.GetSysTimeFormat());
                }
            }
        }
        #endregion

        #region OnParse - static
        public static void ParseBinding(Binding binding, SOLRITRAMaskedTextBox textBox, ConvertEventArgs e)
        {
            // A box that shows nothing writes DBNull back, but only to data-aware sources for that
            // binding path; otherwise the parsed value is left as the binding produced it.
            if (textBox.IsNull)
            {
                if (SOLRITRABindingUtils.IsDataAware(binding.DataSource, binding.BindingMemberInfo.BindingPath))
                    e.Value = DBNull.Value;
            }
        }
        #endregion

        #region Mask
        /// <summary>
        /// Base mask changes made by updateMask or the DataFormat setter keep the data format; any
        /// other change to the base mask clears it.
        /// </summary>
        protected override void OnMaskChanged(EventArgs e)
        {
            base.OnMaskChanged(e);
            if (!IsSettingDataFormat && _updatingMask == 0)
                _dataFormat = null;
        }

        [Category("GARMEREL Sistemas")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue("")]
        public string Format
        {
            get
            {
                return _format;
            }
            set
            {
                // Assigning a format by hand detaches the box from its data format.
                _format = value;
                if (!IsSettingDataFormat)
                    _dataFormat = null;
            }
        }

        [Category("GARMEREL Sistemas")]
        [DefaultValue("")]
        public string Mask
        {
            get
            {
                return _mask;
            }
            set
            {
                // Assigning the same mask again keeps the data format, but updateMask still runs.
                if (!IsSettingDataFormat && String.Compare(_mask, value) != 0)
                    _dataFormat = null;
                _mask = value;
                updateMask();
            }
        }

        private bool TextValid
        {
            get
            {
                return _textValid;
            }
            set
            {
                _textValid = value;
                // Every assignment re-runs updateMask; inside updateMask the nested call returns
                // at once because the counter is already above zero.
                updateMask();
            }
        }

        private MaskedTextProvider GetMaskProvider()
        {
            return GetMaskProvider(this.Mask);
        }

        private MaskedTextProvider GetMaskProvider(string prvMask)
        {
            if (String.IsNullOrEmpty(prvMask))
                return null;
            else
            {
                MaskedTextProvider provider = new MaskedTextProvider(prvMask);
                if (provider != null)
                {
                    // The provider's include flags mirror TextMaskFormat, so its ToString output
                    // has the same shape as base.Text and can be compared with it as a string.
                    provider.IncludeLiterals = TextMaskFormat == MaskFormat.IncludeLiterals || TextMaskFormat == MaskFormat.IncludePromptAndLiterals;
                    provider.IncludePrompt = TextMaskFormat == MaskFormat.IncludePrompt || TextMaskFormat == MaskFormat.IncludePromptAndLiterals;
                }
                return provider;
            }
        }

        /// <summary>
        /// Returns true for empty text, for an empty wanted mask, and for text equal to the mask's
        /// empty rendering. Otherwise the text must complete the mask, must not be longer than the
        /// display string, and, when literals are included, must match the display string's start
        /// ignoring case. For example, mask 000 with text 12 leaves the mask incomplete and returns
        /// false.
        /// </summary>
        private bool IsMaskValid(string text)
        {
            if (!String.IsNullOrEmpty(text) && !String.IsNullOrEmpty(_mask))
            {
                MaskedTextProvider provider = GetMaskProvider();
                if (provider != null)
                {
                    provider.Set("");
                    if (String.Compare(provider.ToString(), text) != 0)
                    {
                        provider.Set(text);
                        if (!provider.MaskCompleted)
                            return false;
                        if (text.Length > provider.ToDisplayString().Length)
                            return false;
                        if (provider.IncludeLiterals && String.Compare(text, provider.ToDisplayString().Substring(0, text.Length), true) != 0)
                            return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Treats the text as empty when it is empty or equals what the given mask renders with no
        /// input. With no usable mask only truly empty text counts.
        /// </summary>
        private bool IsTextNullUsingMask(string mask)
        {
            if (String.IsNullOrEmpty(Text))
                return true;
            else
            {
                MaskedTextProvider provider = GetMaskProvider(mask);
                if (provider == null)
                    return String.IsNullOrEmpty(Text);
                else
                {
                    provider.Set("");
                    return String.Compare(provider.ToString(), Convert.ToString(Text)) == 0;
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Clearing the text while the base mask is off because of bad text restores the wanted
            // mask, since empty text always fits.
            if (String.IsNullOrEmpty(base.Text) && String.IsNullOrEmpty(base.Mask) && !String.IsNullOrEmpty(_mask))
                TextValid = true;
        }

        [Category("GARMEREL Sistemas")]
        [DefaultValue("")]
        [Bindable(true)]
        public string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Setting the same text does nothing, so neither the mask nor the error mark is
                // re-evaluated.
                if (String.Compare(base.Text, value) != 0)
                {
                    if (!IsMaskValid(value))
                    {
                        // For text that does not fit, TextValid is cleared first so updateMask
                        // drops the base mask before the text is assigned; otherwise the base mask
                        // would reshape or reject the raw text.
                        TextValid = false;
                        base.Text = value;
                    }
                    else
                    {
                        // For text that fits, the text goes in first and TextValid then brings the
                        // wanted mask back and clears the error mark.
                        base.Text = value;
                        TextValid = true;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the base mask to use: the wanted mask while the text fits, otherwise empty. The
        /// counter keeps TextValid's nested call from re-entering, and the finally keeps it
        /// balanced if something throws.
        /// </summary>
        private void updateMask()
        {
            if (_updatingMask == 0)
            {
                try
                {
                    _updatingMask++;
                    string localMask = "";
                    if (_textValid)
                    {
                        // When the base mask differs and the current text is empty under it, the
                        // wanted mask can be applied without checking the text against it.
                        if (String.Compare(base.Mask, _mask) != 0 && IsTextNullUsingMask(base.Mask))
                            localMask = _mask;
                        else
                        {
                            if (IsMaskValid(Text))
                                localMask = _mask;
                            else
                                TextValid = false;
                        }
                    }
                    if (!this.DesignMode)
                    {
                        // Only editable, enabled boxes get the error mark; read-only or disabled
                        // ones have it cleared even when the text is invalid.
                        if (!ReadOnly && this.Enabled && !TextValid)
                            _errorProvider.SetError(Properties.Resources.SLibValidValorNaoCorrespondeMascara);
                        else
                            _errorProvider.Clear();
                    }
                    if (String.Compare(base.Mask, localMask) != 0)
                        base.Mask = localMask;
                }
                finally
                {
                    _updatingMask--;
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool ValidateOnExit
        {
            get
            {
                return _validateOnExit;
            }
            set
            {
                _validateOnExit = value;
            }
        }
        #endregion

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsNull
        {
            get
            {
                // Uses the wanted mask, not the base mask, so text kept unmasked is compared with
                // the wanted mask's empty rendering.
                return IsTextNullUsingMask(this.Mask);
            }
        }

        #region OnKeyPress
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Control characters such as backspace skip every check here.
            if (!Char.IsControl(e.KeyChar))
            {
                // The length limit applies only without a mask. Example: MaxLength 5 and 5
                // characters with nothing selected gives 5 + 1 - 0 = 6, so the key is refused;
                // with 2 characters selected it gives 4 and the key is allowed.
                if (String.IsNullOrEmpty(Mask) && _maxLength > 0 && Text.Length + 1 - SelectionLength > _maxLength)
                    e.Handled = true;
                else
                {
                    if (_dataFormat != null)
                    {
                        SOLRITRADataFormat dataFormat = SOLRITRADataFormat.GetDataFormat(_dataFormat);
                        if (dataFormat != null)
                        {
                            char c = e.KeyChar;
                            // The data format may reject the key or swap it for another character
                            // through the ref parameter.
                            if (!dataFormat.ValidateKeyPress(Text, ref c, this.SelectionStart))
                                e.Handled = true;
                            else
                                e.KeyChar = c;
                        }
                    }
                    else
                    {
                        Type dataType = SOLRITRAControls.GetDataType(this);
                        if (dataType != null)
                            SOLRITRAControls.ValidateKeyPress(this, e, dataType);
                    }
                }
            }
            // The base handler always runs, whether or not the key was refused above.
            base.OnKeyPress(e);
        }
        #endregion

        #region Bind Functions
        private void BindingFormat(object sender, ConvertEventArgs e)
        {
            FormatBinding(this, e);
        }

        private void BindingParse(object sender, ConvertEventArgs e)
        {
            // The sender is cast to Binding, which ParseBinding reads for the data source and
            // binding path.
            ParseBinding((Binding)sender, this, e);
        }
        #endregion
 
        /// <summary>
        /// Nothing is checked for null or read-only values. Zero-fill runs before the completeness
        /// check, so a short number can still be completed. Each later check only runs while
        /// nothing has failed yet. On failure the base handler is skipped and a warning is shown:
        /// the format's own message if it gave one, otherwise a generic message using the caption.
        /// </summary>
        /// <summary>
        /// ValidateText, or the text converted to ValidatingType where the runtime (Mono) does not
        /// implement it; null when it does not convert.
        /// </summary>
        private object ValidateTypedText()
        {
            // On Mono, ValidateText throws NotImplementedException, so the text is converted to
            // ValidatingType directly.
            try { return ValidateText(); }
            catch (NotImplementedException)
            {
                try { return Convert.ChangeType(Text, ValidatingType); }
                catch (Exception) { return null; }
            }
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            // Empty and read-only boxes skip all checks and go straight to the base handler.
            if (!IsNull && !ReadOnly)
            {
                if (AutoFillNumber)
                {
                    string newText = SOLRITRAControls.CompleteMask(this.Mask, Text, false);
                    // Compared ignoring case, so a fill that only changes letter case does not
                    // reassign Text.
                    if (String.Compare(newText, Text, true) != 0)
                        Text = newText;
                }

                // Text kept without the mask because it does not fit it is refused on exit.
                if (!MaskCompleted || (ValidateOnExit && !TextValid))
                    e.Cancel = true;
                if (!e.Cancel && ValidatingType != null && ValidateTypedText() == null)
                    e.Cancel = true;
                if (!e.Cancel)
                {
                    Type dataType = SOLRITRAControls.GetDataType(this);
                    if (dataType != null && !SOLRITRAControls.ValidateValueForType(dataType, Text))
                        e.Cancel = true;
                }
                string msgError = "";
                if (!e.Cancel && _dataFormat != null)
                {
                    SOLRITRADataFormat dataFormat = SOLRITRADataFormat.GetDataFormat(_dataFormat);
                    if (dataFormat != null)
                    {
                        // Returns the format's verdict and may fill msgError, which then becomes
                        // the warning text.
                        e.Cancel = !dataFormat.Validate(Text, ref msgError);
                        // Only unbound boxes have their text rewritten to the format's standard
                        // form. The text is converted to the validating type with the current
                        // culture and formatted back, so for a decimal type and format N2, text 5
                        // becomes 5.00 where the decimal separator is a point.
                        if (!e.Cancel && MainColumn == null && !String.IsNullOrEmpty(dataFormat.Format) && dataFormat.ValidatingType != null)
                        {
                            object o = Convert.ChangeType(Text, dataFormat.ValidatingType, null);
                            if (o is IFormattable)
                            {
                                string newText = (o as IFormattable).ToString(dataFormat.Format, null);
                                if (String.Compare(newText, Text) != 0)
                                    Text = newText;
                            }
                        }
                    }
                }
                if (e.Cancel)
                {                    
                    if (!String.IsNullOrEmpty(msgError))
                        SOLRITRAMessage.ShowWarning(msgError);
                    else
                    {
                        string s = SOLRITRAControls.GetCaption(this);
                        // With no caption of its own, this box may sit inside an
                        // SOLRITRADateTimePicker. In that case the picker's column caption, or its
                        // column name, is used in the message.
                        if (String.IsNullOrEmpty(s) && Parent != null && Parent is SOLRITRADateTimePicker)
                        {
                            DataColumn col = ((SOLRITRADateTimePicker)Parent).MainColumn;
                            if (col != null)
                                s = String.IsNullOrEmpty(col.Caption) ? col.ColumnName : col.Caption;
                        }
                        SOLRITRAMessage.ShowWarning(String.Format(Properties.Resources.SLibValidValorInvalidoParaCampo, s));
                    }
                    // Returning skips base.OnValidating, so Validating event handlers are not
                    // raised for refused text.
                    return;
                }
            }
            base.OnValidating(e);
        }
    }
    #region SOLRITRADataFormat
    /// <summary>
    /// Design-time drop-down editor for DataFormat.
    /// </summary>
    public class SOLRITRADataFormatEditor : UITypeEditor
    {
        /// <summary>
        /// Kept in a field so SelectedIndexChanged can close the drop-down that EditValue opened.
        /// </summary>
        private IWindowsFormsEditorService edsvc = null;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Lists every loaded SOLRITRADataFormat subclass. Choosing one closes the drop-down, and the
        /// chosen type, or null, becomes the value.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a context instance, provider or editor service the current value is returned
            // unchanged.
            if (context != null && context.Instance != null && provider != null)
            {
                edsvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (edsvc != null)
                {
                    ListBox listBox = new ListBox();
                    Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

                    foreach (Assembly a in assemblies)
                    {
                        // Scans every type of every assembly loaded in the current domain, so
                        // formats in assemblies not yet loaded do not appear.
                        Type[] types = a.GetTypes();
                        foreach (Type type in types)
                            if (type.IsSubclassOf(typeof(SOLRITRADataFormat)))
                                listBox.Items.Add(type);
                    }
                    // The current value is selected before the handler is attached, so the
                    // preselection does not close the drop-down at once.
                    listBox.SelectedItem = value;
                    listBox.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);
                    // Blocks until the drop-down closes, either through SelectedIndexChanged or by
                    // dismissal; whatever the list then has selected is returned.
                    edsvc.DropDownControl(listBox);
                    return listBox.SelectedItem;
                }
            }
            return value;
        }

        private void SelectedIndexChanged(object sender, EventArgs e)
        {
            if (edsvc != null)
            {
                // Closing on the first selection change means a single click picks the format.
                edsvc.CloseDropDown();
            }
        }
    }

    #endregion
}
