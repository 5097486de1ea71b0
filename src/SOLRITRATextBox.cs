using System;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using CyroTro.Utils;
using System.ComponentModel;
using CyroTro.Designers;
using CyroTro.WinForms.Properties;
using System.Drawing;

namespace CyroTro.WinForms
{
    /// <summary>
    /// Textbox Que incorpora recursos de metadados
    /// </summary>
    [Description("SOLRITRATextBox")]
    [Designer(typeof(SOLRITRAExtendedControlDesigner))]
    public class SOLRITRATextBox : TextBox, IRMSControl
    {
        #region Private fields
        private const int WM_PAINT = 0x000F;
        private SOLRITRALinkedLabel _linkedLabel;
        private bool disableTextChanged = false;
        private bool textValidated = true;
        private PropertyLabel _label = null;
        private bool _formatFromMetaData = true;
        private TextBoxInputType _inputType = TextBoxInputType.Default;
        #endregion

        #region Constructor
        public SOLRITRATextBox()
        {
            _linkedLabel = new SOLRITRALinkedLabel(this);
            _label = new PropertyLabel(_linkedLabel);

            // Called here so a new control starts with the font and colour of the Default type.
            UpdateInputType();

            // The helper gets BindingParse so empty input on the Text binding is turned into a
            // null value.
            var ch = new SOLRITRAControlHelper(this, "Text", null, BindingParse);
        }
        #endregion

        #region Helper functions
        /// <summary>
        /// Valida se o tipo foi definido e se o dado e valido para o tipo, senao cancela a acao
        /// </summary>
        /// <param name="textBox"></param>
        /// <param name="e"></param>
        /// <param name="dataType"></param>
        public static void ValidateKeyPress(TextBoxBase textBox, KeyPressEventArgs e, Type dataType)
        {
            SOLRITRAControls.ValidateKeyPress(textBox, e, dataType);
        }
        #endregion

        #region BindingParse, OnGetMainColumn and OnGetMainBindingSource
        /// <summary>
        /// Garante que o valor passado pelo formulario e DBNull caso data source seja SOLRITRASource, e sede nulo, força nulo.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void BindingParse(object sender, ConvertEventArgs e)
        {
            // Both null and empty input end up here, because Convert.ToString(null) returns an
            // empty string.
            if (string.IsNullOrEmpty(Convert.ToString(e.Value)))
            {
                Binding b = (Binding)sender;
                // Data-aware sources receive DBNull so the column is stored as a database null;
                // other sources receive plain null.
                if (SOLRITRABindingUtils.IsDataAware(b.DataSource, b.BindingMemberInfo.BindingPath))
                    e.Value = DBNull.Value;
                else
                    e.Value = null;
            }
        }

        /// <summary>
        /// Metodo responsável por preencher o valor da propriedade MainColumn
        /// </summary>
        /// <returns></returns>
        protected virtual DataColumn OnGetMainColumn()
        {
            return SOLRITRAControls.GetDataColumn(this);
        }
        /// <summary>
        /// Metodo responsável por preencher o valor da propriedade MainBindingSource
        /// </summary>
        /// <returns></returns>
        protected virtual SOLRITRABindingSource OnGetMainBindingSource()
        {
            Binding b = DataBindings["Text"];
            if (b != null && b.DataSource is SOLRITRABindingSource)
                return (SOLRITRABindingSource)b.DataSource;
            return null;
        }       
        #endregion

        #region Public properties

        /// <summary>
        /// Estende a propriedade da label linkada ao componente para a janela de propridades
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("GARMEREL Sistemas")]
        public PropertyLabel Label
        {
            get
            {
                return _label;
            }
        }

        /// <summary>
        /// Retorna a coluna Principal do Componente
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataColumn MainColumn
        {
            get
            {
                return OnGetMainColumn();
            }
        }

        /// <summary>
        /// Retorna o BindingSource Principal do Componente
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SOLRITRABindingSource MainBindingSource
        {
            get
            {
                return OnGetMainBindingSource();
            }
        }

        /// <summary>
        /// Retorna a largura minima recomendada para a textbox para exibir todo o texto
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int DefaultWidth
        {
            get
            {
                return ControlUtils.GetTextWidth(this);
            }
        }

        /// <summary>
        /// Retorna a altura minima recomendada para a textbox para exibir todo o texto
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int DefaultHeight
        {
            get
            {
                return ControlUtils.GetTextHeight(this);
            }
        }
        #endregion

        #region UpdateFromMetaData
        /// <summary>
        /// Atualiza caracteristicas do componente de acordo com o dicionario de dados
        /// </summary>
        public virtual void UpdateFromMetaData()
        {
            if (MainColumn != null)
            {
                // The binding format is applied only at run time, so no format string is written
                // into the designer.
                if (!ControlUtils.DesignMode(this))
                {
                    string format = DataProps.GetFormat(MainColumn);
                    if (!string.IsNullOrEmpty(format))
                    {
                        Binding b = this.DataBindings["Text"];
                        // The binding is only touched when the format string differs, avoiding a
                        // needless reformat of the bound value.
                        if ((b != null) && (string.Compare(b.FormatString, format) != 0))
                        {
                            b.FormatString = format;
                            b.FormattingEnabled = true;
                        }
                    }
                }

                // A maximum string size of zero or less leaves MaxLength unchanged, so a column
                // without a size limit keeps the current limit.
                int lenghtString = (int)DataProps.GetProps(MainColumn, ColProps.Length);
                if ((lenghtString > 0) && (this.MaxLength != lenghtString))
                    this.MaxLength = lenghtString;

                // Skype mode is switched on only when the column asks for it and Skype is
                // installed; otherwise the input type is left as it is.
                if ((bool)DataProps.GetProps(MainColumn, ColProps.SkypeLink) && SOLRITRASkypeUtils.IsSkypeInstalled())
                {
                    this.InputType = TextBoxInputType.SkypeLink;
                    SOLRITRASkypeUtils.CreateSkypeLogo(this);
                }
            }
        }
        #endregion

        #region Controle de formatacao em relacao a propriedade FomatFromMetaData
        /// <summary>
        /// Determina se o componente formata a partir do Metadados
        /// </summary>
        [Category("GARMEREL Sistemas")]
        [DefaultValue(true)]
        public bool FormatFromMetaData
        {
            get
            {
                return _formatFromMetaData;
            }
            set
            {
                _formatFromMetaData = value;
            }
        }
        #endregion

        #region Implementacao de links, emails e afins
        /// <summary>
        /// Adiciona um event de clique no componente quando o mesmo for definido como URl ou eMail
        /// </summary>
        public event EventHandler HyperlinkClicked;

        /// <summary>
        /// Determina o tipo de campo que sera utilizado pela entrada de dados
        /// </summary>
        [Category("GARMEREL Sistemas")]
        [DefaultValue(TextBoxInputType.Default)]
        public TextBoxInputType InputType
        {
            get { return _inputType; }
            set
            {
                _inputType = value;
                UpdateInputType();
            }
        }

        /// <summary>
        /// Formata o campo de acordo com o tipo informado
        /// </summary>
        private void UpdateInputType()
        {
            if(_inputType == TextBoxInputType.eMail ||
                _inputType == TextBoxInputType.URL ||
                _inputType == TextBoxInputType.Hyperlink ||
                _inputType == TextBoxInputType.SkypeLink)
            {
                // A new Font is built because Font is immutable; switching back creates a regular
                // font from the current one.
                Font = new Font(Font, FontStyle.Underline);
                ForeColor = Color.Blue;
                
            }
            else
            {
                Font = new Font(Font, FontStyle.Regular);
                ForeColor = SystemColors.ControlText;
                
            }
        }

        /// <summary>
        /// Determina se o mouse esta em cima do texto localizado ate a ultima letra
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        private bool IsMouseAtHyperlink(Point pt)
        {
            if (!string.IsNullOrEmpty(Text))
            {
                // The link area runs from the left edge to 8 pixels past the start of the last
                // character, so clicks in the empty area to the right of the text do not open the
                // link; empty text never counts as a link.
                var point = GetPositionFromCharIndex(Text.Length - 1);
                if ((pt.X >= 0) && (pt.X <= point.X + 8))
                    return true;
            }
            return false;
        }      

        /// <summary>
        /// Adiciona o hand no mouse caso o mesmo esteja em cima do texto URL e eMail
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_inputType == TextBoxInputType.eMail ||
                _inputType == TextBoxInputType.URL ||
                _inputType == TextBoxInputType.Hyperlink ||
                _inputType == TextBoxInputType.SkypeLink)
            {
                if (IsMouseAtHyperlink(e.Location))
                    Cursor = Cursors.Hand;
                else
                    Cursor = Cursors.Default; 
            }
        }
        
        /// <summary>
        /// Dispara eventos de click do mouse
        /// </summary>
        /// <param name="mevent"></param>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);

            if (_inputType == TextBoxInputType.eMail ||
                _inputType == TextBoxInputType.URL || 
                _inputType == TextBoxInputType.Hyperlink ||
                _inputType == TextBoxInputType.SkypeLink)
            {
                if (this.IsMouseAtHyperlink(mevent.Location))
                    OnLinkClick();
            }
        }   

        /// <summary>
        /// Dispara eventos de click do mouse
        /// </summary>
        protected void OnLinkClick()
        {
            // The text is selected while the link is launched and the selection is always cleared
            // in the finally, even when Process.Start throws.
            SelectAll();
            try
            {
                if (_inputType == TextBoxInputType.eMail)
                    System.Diagnostics.Process.Start(string.Format("mailto:{0}", Text));
                else if (_inputType == TextBoxInputType.URL)
                    System.Diagnostics.Process.Start(string.Format("{0}{1}", (Text.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || Text.StartsWith("https://", StringComparison.OrdinalIgnoreCase) ? "" : "http://"), Text));
                else if (_inputType == TextBoxInputType.SkypeLink)
                    System.Diagnostics.Process.Start(string.Format("skype:{0}?call", Text));
                else if (HyperlinkClicked != null)
                    HyperlinkClicked(this, EventArgs.Empty);
            }
            finally
            {
                SelectionLength = 0;
                ScrollToCaret();
            }
        }

        /// <summary>
        /// Faz a troca de mensagens WndProc
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // The default paint runs first and the custom drawing is laid over it, so the
            // read-only link text shows in the underlined link font and colour instead of the
            // native read-only look.
            base.WndProc(ref m);
            // Caso o control tenha o readonly true e tipo diferente de vazio e o text esteja preenchido redesenha o final do texto
            if(m.Msg == WM_PAINT && ReadOnly && InputType != TextBoxInputType.Default &&
                !string.IsNullOrEmpty(Text))
            {
                using (Graphics g = CreateGraphics())
                using (Brush textBrush = new SolidBrush(ForeColor))
                using (Brush backBrush = new SolidBrush(BackColor))
                using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip))
                {

                // The index is taken one character left of the glyph under x = 5 so a partly
                // scrolled-out first character is still repainted; it is clamped to 0 because
                // GetCharIndexFromPosition can return 0 and the subtraction would give -1, which
                // Substring rejects.
                var initialPos = GetCharIndexFromPosition(new Point(5, 0)) - 1;
                if(initialPos < 0)
                    initialPos = 0;
                // Only the text from the first visible character onward is redrawn, so a field
                // scrolled to the right paints its tail instead of restarting at the first
                // character.
                string lastCharaters = Text.Substring(initialPos);

                // Para evitar scroll vertical quando estiver readyonly
                RectangleF r = new RectangleF((float)(-1), (float)1, (float)(Width + 9), (float)Height);

                // Preenchendo com a cor do fundo para evitar blur do texto
                g.FillRectangle(backBrush, r);
                // NoWrap and NoClip keep the text on one line even though the rectangle is 9
                // pixels wider than the control and starts at x = -1.
                g.DrawString(lastCharaters, Font, textBrush, r, format);
                }
            }           
        }

        /// <summary>
        /// Caso esteja com formatacao perde o resultado e volta a formatacao
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Caso o control tenha o readonly true e tipo diferente de vazio redesenha o controle
            if(ReadOnly && InputType != TextBoxInputType.Default)
                Refresh();
        }
        #endregion

        #region OnKeyPress, OnValidating, OnEnter, OnValidated, OnTextChanged and OnKeyDown
        /// <summary>
        /// Restringe o campo a validacao da maskara caso tenha
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Control characters such as Backspace are never filtered, so editing keys always
            // reach the base control.
            if(!Char.IsControl(e.KeyChar))
            {
                DataColumn column = SOLRITRAControls.GetDataColumn(this);
                if(column != null)
                {
                    SOLRITRADataFormat format = SOLRITRADataFormat.GetDataFormat(column);
                    if(format == null)
                        SOLRITRAControls.ValidateKeyPress(this, e);
                    else
                    {
                        char c = e.KeyChar;
                        // The format may rewrite the character through c; a rejected key is
                        // swallowed by setting Handled.
                        if(!format.ValidateKeyPress(Text, ref c, SelectionStart))
                            e.Handled = true;
                        else
                            e.KeyChar = c;
                    }
                }
            }
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Validando String para data, hora, inteiro e outros
        /// </summary>
        /// <param name="e"></param>
        protected override void OnValidating(CancelEventArgs e)
        {
            // Validation runs only after a key was pressed since entry, and never on empty text,
            // so clearing a field is always accepted here.
            if(!this.textValidated && !string.IsNullOrEmpty(Text))
            {
                string errorMessage = "";
                if(!e.Cancel)
                {
                    DataColumn column = SOLRITRAControls.GetDataColumn(this);
                    // With no data column the value cannot be checked, so focus is held; the
                    // fallback below may still release it.
                    if(column == null)
                        e.Cancel = true;
                    else
                    {
                        // Format personalizado pelo script de customizacao
                        SOLRITRADataFormat format = SOLRITRADataFormat.GetDataFormat(column);
                        if(format != null)
                            e.Cancel = !format.Validate(Text, ref errorMessage);

                        // Valida se o valor e valido para o tipo passado pelo dominio
                        if(!e.Cancel)
                            e.Cancel = !SOLRITRAControls.ValidateValueForType(column.DataType, this.Text);
                    }
                }
                // When a custom format gave a message it is shown and the cancel stays; otherwise
                // the type from GetDataType gets the final say and a null type or a valid value
                // releases focus.
                if(e.Cancel)
                {
                    if(!string.IsNullOrEmpty(errorMessage))
                        // Mensagem informada pela script de customizacao
                        SOLRITRAMessage.ShowWarning(errorMessage);
                    else
                    {
                        Type DataType = SOLRITRAControls.GetDataType(this);
                        // O tipo String sempre e valido
                        if(DataType == null || SOLRITRAControls.ValidateValueForType(DataType, this.Text))
                            e.Cancel = false;
                        else
                        {
                            string errorValidation = SOLRITRAControls.GetCaption(this);

                            SOLRITRAMessage.ShowWarning(string.Format(Resources.SLibValidValorInvalidoParaCampo,
                                errorValidation));
                        }
                    }
                }
            }
            base.OnValidating(e);
        }

        private void SetFormattingEnabled(bool formatingEnabled)
        {
            // Filtrando apenas edicoes, normal formatar campos em alterarRegistro
            if(!this.ReadOnly && this.Enabled)
            {
                Binding b = DataBindings["Text"];
                if(b != null && !string.IsNullOrEmpty(b.FormatString))
                {
                    if(b.FormattingEnabled != formatingEnabled)
                    {
                        // The flag stays set only while FormattingEnabled is switched, so the text
                        // rewrite caused by toggling formatting raises no TextChanged; the finally
                        // clears it even if the binding throws.
                        disableTextChanged = true;
                        try { b.FormattingEnabled = formatingEnabled; } finally { disableTextChanged = false; }
                    }
                }
            }
        }
        /// <summary>
        /// Ao entrar com o focu da foco a formatação
        /// </summary>
        /// <param name="e"></param>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Formatting is turned off on entry so the user edits the raw value, not the formatted
            // string, and it comes back in OnValidated.
            this.SetFormattingEnabled(false);
            // Entering the field counts as validated until a key is pressed, so tabbing through
            // without typing skips validation.
            this.textValidated = true;
        }
        /// <summary>
        /// Ao desistir do focu retorna a formatacao
        /// </summary>
        /// <param name="e"></param>
        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
            this.SetFormattingEnabled(true);
            this.textValidated = true;
        }
        /// <summary>
        /// Filtra alterações no text quando a formatação esta ligada
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(EventArgs e)
        {
            // Text changes raised while formatting is being switched are suppressed so subscribers
            // see only user edits.
            if(!this.disableTextChanged)
                base.OnTextChanged(e);
        }

        /// <summary>
        /// Controle de modificação da caixa de text
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Any key press, even navigation keys, marks the text as needing validation on the
            // next Validating.
            this.textValidated = false;
        }
        #endregion

        #region Enumerator helper - TextBoxInputType
        /// <summary>
        /// Determina o tipo das entradas de dados
        /// </summary>
        public enum TextBoxInputType
        {
            /// <summary>
            /// Para campos normais
            /// </summary>
            Default,
            /// <summary>
            /// Deve ser escrito um email de acordo com a regra
            /// </summary>
            eMail,
            /// <summary>
            /// Para hyperlinks eh adicionada a regra http:// caso nao seja definida
            /// </summary>
            URL,
            /// <summary>
            /// Para hyperlinks que nao pode ser adicionado a regra http:// (i.e. ftp)
            /// </summary>
            Hyperlink,
            /// <summary>
            /// Para links do software Skype
            /// </summary>
            SkypeLink
        }
        #endregion
    }
}
