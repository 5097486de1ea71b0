/*
 * Shows one field of the record chosen in an attached lookup server in a text box, and adds a
 * designer drop-down that lists the server's result field names. Assigning LookupServer unhooks
 * the old server, hooks LookupChanged on the new one and refreshes at once through OnLookup.
 * OnLookup picks the input style, rewrites the text through UpdateLookupText and raises
 * LookupTextChanged. The button opens the server's lookup view and the hyperlink shows the record.
 * Key and text events from the inner box reach the public events through the base class overrides.
 * Server wiring is skipped at design time.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
    /// <summary>
    /// Text, InputType and ButtonEnabled come from the base class and act on its inner edit and
    /// button, so every property here ends up reading or writing those inner controls.
    /// </summary>
    public class SOLRITRALookupEdit : SOLRITRATextBoxButtonBase
    {
        #region variáveis

        /// <summary>
        /// Null means no lookup: the text is kept empty, the button does nothing and the hyperlink
        /// only raises HyperlinkClicked.
        /// </summary>
        private SOLRITRALookupServer _lookupServer;
        /// <summary>
        /// Name of the server result field shown as text; it is also the search field when
        /// LookupSearchField is empty.
        /// </summary>
        private string _lookupField;
        private string _lookupSearchField;
        /// <summary>
        /// True only while OnLookup runs, so readers of TextBoxUpdating can tell a server refresh
        /// from user typing.
        /// </summary>
        private bool _textBoxUpdating = false;
        private bool _enableHyperLink = true;

        #endregion

        #region Construtores

        /// <summary>
        /// Construtor default
        /// </summary>
        public SOLRITRALookupEdit()
        {
            // Starts in hyperlink style to match the EnableHyperLink default of true; OnLookup may
            // later switch to plain style.
            InputType = SOLRITRAMaskedTextBox.MaskTextBoxInputType.Hyperlink;

            // Watches binding changes so the designer can warn when this control is bound
            // directly.
            this.DataBindings.CollectionChanged += new CollectionChangeEventHandler(DataBindings_CollectionChanged);
        }
        #endregion

        #region Métodos implementados

        /// <summary>
        /// Returns null without a server, which makes the base MainColumn property null too.
        /// </summary>
        protected override DataColumn OnGetMainColumn()
        {
            if (LookupServer != null)
                return LookupServer.GetDataColumn();
            else
                return null;
        }

        protected override SOLRITRABindingSource OnGetBindingSource()
        {
            if (LookupServer != null)
                return LookupServer.BindingSource;
            else
                return null;
        }

        /// <summary>
        /// The base class calls this from the inner edit's TextChanged handler after resetting the
        /// context manager, so subscribers see the inner box's new text.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            if (TextChanged != null)
                TextChanged(this, System.EventArgs.Empty);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (TextKeyDown != null)
                TextKeyDown(this, e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            if (TextKeyPress != null)
                TextKeyPress(this, e);
        }
        #endregion

        #region Propriedades

        /// <summary>
        /// Determina se o texto é somente leitura.
        /// </summary>
        internal bool TextBoxReadOnly
        {
            // Re-exposes the base's protected read-only switch inside the assembly; it is separate
            // from ReadOnly, which only toggles the button.
            get { return base.TextBoxReadOnly; }
            set { base.TextBoxReadOnly = value; }
        }

        internal bool TextBoxUpdating
        {
            get { return _textBoxUpdating; }
        }

        /// <summary>
        /// Determina o servidor de lookup associado com o componente.
        /// </summary>
        [Category("BrasaTix")]
        [Description("Servidor de Lookup associado ao controle.")]
        public SOLRITRALookupServer LookupServer
        {
            get { return _lookupServer; }
            set
            {
                // The equality check skips a needless refresh when the same server is assigned
                // again. Unwire must run before the field changes, because it detaches from the
                // server still held in _lookupServer.
                if (_lookupServer != value)
                {
                    UnWireLookupServer();

                    _lookupServer = value;

                    WireLookupServer();
                }
            }
        }

        /// <summary>
        /// Determina o estilo de borda do componente.
        /// </summary>
        [Category("BrasaTix")]
        [Description("Estilo da borda do controle.")]
        [DefaultValue(BorderStyle.Fixed3D)]
        public new BorderStyle TextBoxBorderStyle
        {
            get { return base.TextBoxBorderStyle; }
            set { base.TextBoxBorderStyle = value; }
        }

        /// <summary>
        /// Determina se o botão está ativo.
        /// </summary>
        [Category("BrasaTix")]
        [Description("Indica se o botão associado ao controle deverá ou não ficar visível.")]
        [DefaultValue(true)]
        public new bool ButtonVisible
        {
            get { return base.ButtonVisible; }
            set { base.ButtonVisible = value; }
        }

        /// <summary>
        /// Determina o que será retornado e apresentado na caixa de edição.
        /// </summary>
        [Category("BrasaTix")]
        [Description("Campo que será retornado do servidor de Lookup e exibido no controle.")]
        [Editor(typeof(LookupFieldsEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string LookupField
        {
            get { return _lookupField; }
            set
            {
                _lookupField = value;
            }
        }

        [Category("BrasaTix")]
        [Description("Campo pelo qual será feita o filtro padrão na janela de visão do Lookup.")]
        [Editor(typeof(LookupFieldsEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string LookupSearchField
        {
            get { return _lookupSearchField; }
            set
            {
                _lookupSearchField = value;
            }
        }

        /// <summary>
        /// Determina se o controle é somente leitura.
        /// </summary>
        [Category("BrasaTix")]
        [Description("ReadOnly")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            // ReadOnly is the inverse of the button's Enabled state; the text box's own read-only
            // flag is untouched.
            get { return !ButtonEnabled; }
            set { ButtonEnabled = !value; }
        }

        /// <summary>
        ///  Indica se o hyperlink da caixa de edição deverá ficar ativo ou não.
        /// </summary>
        [Category("BrasaTix")]
        [Description("Habilita o HyperLink para chamar a Action de edição.")]
        [DefaultValue(true)]
        public bool EnableHyperLink
        {
            get { return _enableHyperLink; }
            set
            {
                _enableHyperLink = value;

                // The style changes at once, but the next OnLookup recomputes it and may still
                // choose plain style.
                if (_enableHyperLink)
                    InputType = SOLRITRAMaskedTextBox.MaskTextBoxInputType.Hyperlink;
                else
                    InputType = SOLRITRAMaskedTextBox.MaskTextBoxInputType.Default;
            }
        }

        /// <summary>
        /// Obtém a cor de fundo da caixa de edição.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color EditBackColor
        {
            get { return innerEdit.BackColor; }
            set { innerEdit.BackColor = value; }
        }

        /// <summary>
        /// Retorna o último valor digitado na caixa de edição.
        /// </summary>
        [Browsable(false)]
        public string LookupText
        {
            get { return Text; }
        }
        #endregion

        #region Eventos

        public event EventHandler TextChanged;

        public event EventHandler LookupTextChanged;

        public event KeyEventHandler TextKeyDown;

        public event KeyPressEventHandler TextKeyPress;

        public event EventHandler HyperlinkClicked;
        #endregion

        #region Métodos Lookup

        /// <summary>
        /// Replaces the base behaviour, so no column metadata is pushed into the inner edit.
        /// </summary>
        public override void DoUpdateFromMetaData()
        {
            //Por enquanto não faz nada
        }

        private void UnWireLookupServer()
        {
            // Clearing DataBindings drops any binding on this control along with the server link.
            if ((_lookupServer != null) && (ControlUtils.DesignMode(this) == false))
            {
                _lookupServer.LookupChanged -= new EventHandler(OnLookup);
                DataBindings.Clear();
            }
        }

        private void WireLookupServer()
        {
            if (ControlUtils.DesignMode(this) == false)
            {
                if (_lookupServer != null)
                    _lookupServer.LookupChanged += new EventHandler(OnLookup);

                // Runs even with a null server, so the text is cleared without waiting for a
                // LookupChanged.
                OnLookup(null, EventArgs.Empty);
            }
        }

        protected override void OnButtonClicked()
        {
            if (_lookupServer != null)
            {
                // Example: with LookupSearchField empty and LookupField "Name", the call is
                // GetLookupView("Name").
                string lookupSearchField = String.IsNullOrEmpty(_lookupSearchField) ? _lookupField : _lookupSearchField;

                _lookupServer.GetLookupView(lookupSearchField);
            }
        }

        protected override void OnHyperLinkClicked()
        {
            // A server takes precedence, so HyperlinkClicked subscribers are notified only when
            // none is attached.
            if (_lookupServer != null)
                _lookupServer.ShowRecord();
            else if (HyperlinkClicked != null)
                HyperlinkClicked(this, EventArgs.Empty);
        }

        private void OnLookup(object sender, System.EventArgs e)
        {
            // The flag is reset in finally, so an exception from the server or a handler cannot
            // leave it true.
            _textBoxUpdating = true;
            try
            {
                // Hyperlink style needs three things: the option enabled, a server, and a click
                // target, which is either a server dialog or a HyperlinkClicked subscriber.
                if (_enableHyperLink && _lookupServer != null && (_lookupServer.HasDialog() || HyperlinkClicked != null))
                {
                    InputType = SOLRITRAMaskedTextBox.MaskTextBoxInputType.Hyperlink;
                }
                else
                {
                    InputType = SOLRITRAMaskedTextBox.MaskTextBoxInputType.Default;
                }
                UpdateLookupText();

                // Raised once per refresh, even when the text did not change.
                if (LookupTextChanged != null)
                    LookupTextChanged(this, System.EventArgs.Empty);
            }
            finally
            {
                _textBoxUpdating = false;
            }
        }

        internal void UpdateLookupText()
        {
            string textValue = "";

            // Convert.ToString turns a null or DBNull result into an empty string.
            if (_lookupServer != null && !String.IsNullOrEmpty(_lookupField))
                textValue = Convert.ToString(_lookupServer.GetLookupResultData(_lookupField));

            //Atualiza o valor somente se o valor exibido atualmente for diferente
            if (String.Compare(this.Text, textValue) != 0)
                this.Text = textValue;

            // An empty text with a non-null key means the key has no display value. In that case a
            // bracketed invalid-value message from the resources is shown in plain style.
            if (String.IsNullOrEmpty(Text) && _lookupServer != null && !String.IsNullOrEmpty(_lookupServer.KeyFields))
            {
                // Only the last key field is checked: "Company;Code" splits into two names, and
                // the current value of "Code" decides.
                String[] keyFields = _lookupServer.KeyFields.Split(";".ToCharArray());
                object currentKey = _lookupServer.GetCurrentValue(keyFields[keyFields.Length - 1]);
                if (_lookupServer.IsNullOrDbNull(currentKey) == false)
                {
                    InputType = SOLRITRAMaskedTextBox.MaskTextBoxInputType.Default;
                    Text = "(" + Properties.Resources.SLibSOLRITRALookupValorInvalido + ")";
                }
            }
        }

        private void DataBindings_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // At run time any binding is accepted silently; only the designer warns.
            if (this.DesignMode && this.DataBindings.Count > 0)
            {
                System.Windows.Forms.MessageBox.Show("Nos componentes de lookup não deve ser feito bind em suas" +
                    " propriedades.\nO bind para a atualização de dados é feito automaticamente pelo LookupServer" +
                    " quando é preenchida a propriedade KeyFields.\n\nFavor remover qualquer bind deste componente de lookup.",
                    "SOLRITRALookup", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        #endregion
    }

    /// <summary>
    /// Designer drop-down editor that lists the result field names of the edited control and
    /// returns the chosen one.
    /// </summary>
    public class LookupFieldsEditor : System.Drawing.Design.UITypeEditor
    {
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Kept in a field so the SelectedIndexChanged handler can close the drop-down opened in
        /// EditValue.
        /// </summary>
        private System.Windows.Forms.Design.IWindowsFormsEditorService edsvc = null;

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                edsvc = (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
                if (edsvc != null)
                {
                    String[] resultFields = null;
                    // A lookup edit without a server gets no list, and the value is returned
                    // unchanged.
                    if (context.Instance is SOLRITRALookupBase)
                        resultFields = ((SOLRITRALookupBase)context.Instance).LookupResultFields.Split(';');
                    else if (context.Instance is SOLRITRALookupEdit)
                    {
                        if (((SOLRITRALookupEdit)context.Instance).LookupServer != null)
                            resultFields = ((SOLRITRALookupEdit)context.Instance).LookupServer.LookupResultFields.Split(';');
                    }
                    else if (context.Instance is SOLRITRALookupMultiRecords)
                        resultFields = ((SOLRITRALookupMultiRecords)context.Instance).ResultFields.Split(';');

                    if (resultFields != null)
                    {
                        ListBox listBox = new ListBox();
                        foreach (String resultField in resultFields)
                            listBox.Items.Add(resultField);

                        // IndexOf gives -1 for a value not in the list, which leaves nothing
                        // selected.
                        if (!String.IsNullOrEmpty(Convert.ToString(value)))
                            listBox.SelectedIndex = listBox.Items.IndexOf(Convert.ToString(value));

                        // Attached after the preselection so that setting the initial index does
                        // not close the drop-down; DropDownControl then waits until a pick closes
                        // it.
                        listBox.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);
                        edsvc.DropDownControl(listBox);
                        return listBox.Text;
                    }
                }
            }
            return value;
        }

        private void SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any selection ends the drop-down, so one click both chooses and confirms.
            if (edsvc != null)
                edsvc.CloseDropDown();
        }
    }
}
