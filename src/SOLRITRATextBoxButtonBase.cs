using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
    /// <summary>
    /// Controle de edição que exibe uma TextBox e um botão de ação
    /// </summary>
    [Designer(typeof(SOLRITRATextBoxButtonDesigner))]
    public abstract class SOLRITRATextBoxButtonBase : UserControl, IRMSControl, ISupportToolTip
    {
        /// <summary>
        /// Fixed height of the control. OnUpdateControls resets Height to this value on every
        /// resize, so any other height set in the designer or in code does not stick.
        /// </summary>
        private const int BaseHeight = 21;

        #region variáveis

        private IContainer components = null;
        private SOLRITRAButton btnAction;
        internal SOLRITRAMaskedTextBox innerEdit;

        protected System.Windows.Forms.ToolTip toolTip;

        private PropertyLabel _label = null;
        private bool _formatFromMetaData = true;
        private bool _buttonVisible = true;

        SOLRITRALinkedLabel _linkedLabel;

        #endregion

        #region Construtores

        /// <summary>
        /// Construtor default
        /// </summary>
        public SOLRITRATextBoxButtonBase()
        {
            // Must run first: everything below uses innerEdit and btnAction, which are created
            // here.
            InitializeComponent();

            _linkedLabel = new SOLRITRALinkedLabel(this);

            _label = new PropertyLabel(_linkedLabel);
            new SOLRITRAControlHelper(this, "Text", null, null);
            // Runs after InitializeComponent. It sets TabStop to true on innerEdit as well,
            // replacing the false the designer assigns to it.
            UpdateTabStop();
            // Lays out the children once at construction. Later layouts happen on Load and on
            // every resize.
            OnUpdateControls();
        }
        #endregion

        #region Propriedades

        /// <summary>
        /// Associa um label a este componete.
        /// </summary>
        /// <!-- desconsiderar esta propriedade na importação de documentação -->
        [Category("BrasaTix")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PropertyLabel Label
        {
            get { return _label; }
        }

        /// <summary>
        /// Retorna a coluna do DataTable que representa este controle
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataColumn MainColumn
        {
            get { return OnGetMainColumn(); }
        }

        /// <summary>
        /// Retorna o BindingSource que abriga o DataTable que contém a coluna representada
        /// por este controle.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SOLRITRABindingSource MainBindingSource
        {
            get { return OnGetBindingSource(); }
        }

        /// <summary>
        /// Retorna a largura default do componente.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int DefaultWidth
        {
            get { return 256; }
        }

        /// <summary>
        /// Retorna a altura default do componente.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int DefaultHeight
        {
            get { return SOLRITRATextBoxButtonBase.BaseHeight; }
        }

        /// <summary>
        /// Realiza a atualização do conteúdo do controle a partir do conteúdo dos meta-dados.
        /// </summary>
        public void UpdateFromMetaData()
        {
            DoUpdateFromMetaData();
        }

        /// <summary>
        /// Realiza a atualização do conteúdo do controle a partir do conteúdo dos meta-dados.
        /// </summary>
        public virtual void DoUpdateFromMetaData()
        {
            if (MainColumn != null)
                innerEdit.UpdateFromMetaData(MainColumn);
        }

        /// <summary>
        /// Determina o se o controle irá formatar os valores mostrados
        /// </summary>
        [Category("BrasaTix")]
        [DefaultValue(true)]
        public bool FormatFromMetaData
        {
            get { return _formatFromMetaData; }
            set { _formatFromMetaData = value; }
        }

        /// <summary>
        /// Determina se o o controle receberá foco no método UpdateTabStop.
        /// </summary>
        [Category("BrasaTix")]
        [DefaultValue(true)]
        public new bool TabStop
        {
            get { return base.TabStop; }
            set
            {
                // The value is pushed to both children, so one property controls whether the text
                // box and the button take focus by Tab.
                innerEdit.TabStop = value;
                btnAction.TabStop = value;
                base.TabStop = value;
            }
        }
        #endregion

        #region Eventos
        /// <summary>
        /// Evento gerado quando a caixa de edição fica inativa.
        /// </summary>
        public event EventHandler TextBoxLeave;

        /// <summary>
        /// Evento gerado quando a caixa de edição fica ativa.
        /// </summary>
        public event EventHandler TextBoxEnter;
        #endregion

        #region Métodos

        /// <summary>
        /// Faz a validação da caixa de edição.
        /// </summary>
        /// <param name="e">Argumentos da validação.</param>
        protected virtual void OnTextBoxValidating(CancelEventArgs e)
        {

        }

        /// <summary>
        /// Realiza a atualização dos controles.
        /// </summary>
        protected virtual void OnUpdateControls()
        {
            // caixa de edição principal (innerEdit) mantém a altura do próprio controle
            this.Height = BaseHeight;
            innerEdit.Font = this.Font;
            innerEdit.Left = 0;
            innerEdit.Top = 0;
            // The text box fills the full height. Its width is set below, depending on whether the
            // button is shown.
            innerEdit.Height = this.Height;

            // botão (btnAction) mantém largura igual à altura
            btnAction.Width = this.Height;
            btnAction.Height = this.Height;
            btnAction.Top = 0;
            // The button is anchored to the right edge. Example: Width 256 and Height 21 put the
            // button at Left 235 with width 21, and the text box gets 256 - (21 + 4) = 231.
            btnAction.Left = this.Width - btnAction.Width;

            btnAction.Visible = _buttonVisible;

            // Without the button, the text box takes the whole width and no margin is reserved.
            if (_buttonVisible)
                innerEdit.Width = this.Width - (btnAction.Width + 4); // 4 = margem direita em relação ao botão	
            else
                innerEdit.Width = this.Width;

        }

        /// <summary>
        /// Determina se a caixa de edição principal é somente leitura.
        /// </summary>
        protected bool TextBoxReadOnly
        {
            get { return innerEdit.ReadOnly; }
            set { innerEdit.ReadOnly = value; }
        }

        /// <summary>
        /// Determina se o botão está ativo.
        /// </summary>
        protected bool ButtonEnabled
        {
            get { return btnAction.Enabled; }
            set { btnAction.Enabled = value; }
        }

        /// <summary>
        /// Determina se o botão está visivel.
        /// </summary>
        protected bool ButtonVisible
        {
            get { return _buttonVisible; }
            set
            {
                _buttonVisible = value;
                // Re-layout right away, so the text box grows into or gives up the button's space.
                OnUpdateControls();
            }
        }

        /// <summary>
        /// Determina o estilo da máscara da caixa de edição.
        /// </summary>
        protected SOLRITRAMaskedTextBox.MaskTextBoxInputType InputType
        {
            get { return innerEdit.InputType; }
            set { innerEdit.InputType = value; }
        }

        /// <summary>
        /// Determina o estilo da borda da caixa de edição principal.
        /// </summary>
        protected BorderStyle TextBoxBorderStyle
        {
            get { return innerEdit.BorderStyle; }
            set { innerEdit.BorderStyle = value; }
        }

        /// <summary>
        /// Determina o texto da caixa de edição principal.
        /// </summary>
        protected string Text
        {
            // Reads and writes the inner text box's text, not the UserControl's own Text.
            get { return innerEdit.Text; }
            set { innerEdit.Text = value; }
        }

        /// <summary>
        /// Determina a máscara de parada da caixa de edição principal.
        /// </summary>
        protected string Mask
        {
            get { return innerEdit.Mask; }
            set { innerEdit.Mask = value; }
        }

        /// <summary>
        /// Determina se contém o foco a caixa de edição principal.
        /// </summary>
        internal bool TextBoxFocused
        {
            get { return innerEdit.Focused; }
        }

        /// <summary>
        /// Evento ativado quando o componente é redimensionado.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            // Recomputes the layout on every size change, which keeps the button at the right edge
            // and the height at BaseHeight.
            OnUpdateControls();
            base.OnResize(e);
        }

        /// <summary>
        /// Evento ativado quando o componente recebe foco.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Focus given to the composite is passed to the text box, so tabbing or focusing the
            // control lands on the editable part.
            innerEdit.Focus();
        }

        /// <summary>
        /// Evento ativado quando a fonte é alterada.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            innerEdit.Font = this.Font;
        }
        #endregion

        #region Eventos disparados

        private void innerEdit_HyperlinkClicked(object sender, EventArgs e)
        {
            OnHyperLinkClicked();
        }

        private void btnAction_Click(object sender, EventArgs e)
        {
            // Each user interaction with the inner controls resets SOLRITRAContextManager before it is
            // forwarded to subclasses.
            SOLRITRAContextManager.Reset();
            OnButtonClicked();
        }

        private void SOLRITRATextBoxButton_Load(object sender, EventArgs e)
        {
            SOLRITRAContextManager.Reset();
            OnUpdateControls();
        }

        private void innerEdit_Validating(object sender, CancelEventArgs e)
        {
            SOLRITRAContextManager.Reset();
            OnTextBoxValidating(e);
        }

        private void innerEdit_TextChanged(object sender, EventArgs e)
        {
            SOLRITRAContextManager.Reset();
            // The inner text box's events are raised again as this control's own events, so code
            // subscribed to the composite sees them.
            this.OnTextChanged(e);
        }

        private void innerEdit_KeyDown(object sender, KeyEventArgs e)
        {
            SOLRITRAContextManager.Reset();
            this.OnKeyDown(e);
        }

        private void innerEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
            SOLRITRAContextManager.Reset();
            this.OnKeyPress(e);
        }
        #endregion


        internal void UpdateFromMetaData(DataColumn column)
        {
            innerEdit.UpdateFromMetaData(column);
        }

        // Atualiza os tabstop's dos ctrls
        private void UpdateTabStop()
        {
            // Goes through the TabStop property, which also applies it to innerEdit and btnAction.
            TabStop = true;

            // Tab order inside the control: text box first, then button.
            innerEdit.TabIndex = 0;
            btnAction.TabIndex = 1;
        }

        #region Implementação IRMSControl

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsNull
        {
            get { return innerEdit.IsNull; }
        }

        #endregion

        #region ISupportToolTip Members

        public void SetToolTip(SOLRITRAToolTip toolTip, string toolTipText)
        {
            // The same tooltip is set on both children because together they cover the whole
            // surface of the control.
            toolTip.SetToolTip(this.innerEdit, toolTipText);
            toolTip.SetToolTip(this.btnAction, toolTipText);
        }

        #endregion

        #region Abstracts

        /// <summary>
        /// Evento ativado quando o hyperlink da caixa de edição é acionado.
        /// </summary>
        protected abstract void OnHyperLinkClicked();
        /// <summary>
        /// Evento ativado quando o botão da caixa de edição é acionado.
        /// </summary>
        protected abstract void OnButtonClicked();

        /// <summary>
        /// Método para retorno da coluna do datatable que representa o controle.
        /// </summary>
        /// <returns>Coluna da datasource.</returns>
        protected abstract DataColumn OnGetMainColumn();

        /// <summary>
        /// Método para retorno do objeto da datasource que representa o o controle.
        /// </summary>
        /// <returns>Objeto do datasource.</returns>
        protected abstract SOLRITRABindingSource OnGetBindingSource();

        private void innerEdit_Enter(object sender, EventArgs e)
        {
            // Raised with this control as sender and empty args, so handlers never receive the
            // inner text box.
            if (TextBoxEnter != null)
                TextBoxEnter(this, EventArgs.Empty);
        }

        private void innerEdit_Leave(object sender, EventArgs e)
        {
            if (TextBoxLeave != null)
                TextBoxLeave(this, EventArgs.Empty);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    // The tooltip is created with this container, so disposing components also
                    // disposes it.
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRATextBoxButtonBase));
            this.innerEdit = new CyroTro.WinForms.SOLRITRAMaskedTextBox();
            this.btnAction = new CyroTro.WinForms.SOLRITRAButton();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // innerEdit
            // 
            resources.ApplyResources(this.innerEdit, "innerEdit");
            this.innerEdit.ForeColor = System.Drawing.Color.Blue;
            this.innerEdit.InputType = CyroTro.WinForms.SOLRITRAMaskedTextBox.MaskTextBoxInputType.Hyperlink;
            this.innerEdit.Label.Caption = resources.GetString("innerEdit.Label.Caption");
            this.innerEdit.Label.Width = 10;
            this.innerEdit.Name = "innerEdit";
            this.innerEdit.TabStop = false;
            this.innerEdit.Validating += new System.ComponentModel.CancelEventHandler(this.innerEdit_Validating);
            this.innerEdit.Leave += new System.EventHandler(this.innerEdit_Leave);
            this.innerEdit.Enter += new System.EventHandler(this.innerEdit_Enter);
            this.innerEdit.HyperlinkClicked += new System.EventHandler(this.innerEdit_HyperlinkClicked);
            this.innerEdit.TextChanged += new System.EventHandler(this.innerEdit_TextChanged);
            this.innerEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.innerEdit_KeyDown);
            this.innerEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.innerEdit_KeyPress);
            // 
            // btnAction
            // 
            resources.ApplyResources(this.btnAction, "btnAction");
            this.btnAction.Name = "btnAction";
            this.btnAction.Click += new System.EventHandler(this.btnAction_Click);
            // 
            // toolTip
            // 
            this.toolTip.IsBalloon = true;
            this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.toolTip.ToolTipTitle = "Info";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.innerEdit);
            this.Controls.Add(this.btnAction);
            this.Name = "SOLRITRATextBoxButtonBase";
            this.Load += new System.EventHandler(this.SOLRITRATextBoxButton_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion        
    }
}
