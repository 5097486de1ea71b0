/*
 * Postal-code (CEP) text box whose button opens an address search and which fills address columns
 * of a binding source. OnLoad asks a remote "RMSCEPServer" object whether lookups are available,
 * and uses the answer both to show or hide the button and to decide whether validation queries the
 * server. OnTextChanged marks the text as edited, so OnTextBoxValidating runs DoValidation only
 * after an edit. A lookup with exactly one match writes the result directly, while several matches
 * open the search form. Both paths end in UpdateBaseText and UpdateCEP, which write into the
 * BindingSource property using the column names held in the Field* properties.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using CyroTro;
using CyroTro.Client;

namespace CyroTro.WinForms
{
    /// <summary>
    /// Caixa de texto de CEP com botão para busca de endereço.
    /// </summary>
    public class RMSCEPTextBox : SOLRITRATextBoxButtonBase
    {
        #region fields

        /// <summary>
        /// Starts false and becomes true only when the server call in OnLoad returns true. While it
        /// is false, the button stays hidden and DoValidation accepts any text without querying.
        /// </summary>
        private bool isCEPAvailable = false;

        /// <summary>
        /// Set only while DoValidation has the search form open, so a validation that runs again
        /// during that time does not open a second form.
        /// </summary>
        private bool _searching = false;
        /// <summary>
        /// Set on every text change and cleared after every validating pass, so the server is
        /// queried only when the text was edited since the last validation.
        /// </summary>
        private bool _textChanged = false;

        /// <summary>
        /// Target of every address write. When it is null, UpdateBaseText and UpdateCEP write
        /// nothing and CEPValuesUpdated is not raised.
        /// </summary>
        private SOLRITRABindingSource _bindingSource = null;
        /// <summary>
        /// This and the following Field* strings are column names in BindingSource. An empty name
        /// means that part of the address is not written.
        /// </summary>
        private string _fieldUF = "";
        private string _fieldLogradouro = "";
        private string _fieldTipoLogradouro = "";
        private string _fieldComplLogradouro = "";
        private string _fieldLocalidade = "";
        private string _fieldCodLocalidade = "";
        private string _fieldCodMunicipio = "";
        private string _fieldDescTipoLocalidade = "";
        private string _fieldBairro = "";

        /// <summary>
        /// Hides the base event and is raised from OnTextChanged, after the base handling has run
        /// and the edited flag has been set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [Category("BrasaTix")]
        public new event EventHandler TextChanged;

        /// <summary>
        /// Raised only at the end of UpdateCEP, after all configured columns are written, and only
        /// when BindingSource is not null.
        /// </summary>
        [Browsable(true)]
        [Description("Ocorre ao se terminar de preencher os valores dos componentes com as informações do CEP")]
        [Category("BrasaTix")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event EventHandler CEPValuesUpdated;

        #endregion

        public RMSCEPTextBox()
            : base()
        {
            InputType = SOLRITRAMaskedTextBox.MaskTextBoxInputType.Default;

            // Registers BindingParse as the conversion handler for the Text property. The helper
            // instance is not kept in a field.
            new SOLRITRAControlHelper(this, "Text", null, new ConvertEventHandler(BindingParse));
        }

        /// <summary>
        /// Redeclared only to attach designer and binding attributes. Both accessors forward to the
        /// base property.
        /// </summary>
        [Category("BrasaTix")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Bindable(true)]
        [DefaultValue("")]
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

        [Category("BrasaTix")]
        [Description("Estilo da borda do controle.")]
        [DefaultValue(BorderStyle.Fixed3D)]
        public new BorderStyle TextBoxBorderStyle
        {
            get
            {
                return base.TextBoxBorderStyle;
            }
            set
            {
                base.TextBoxBorderStyle = value;
            }
        }

        [Category("BrasaTix")]
        [Description("Indica se o botão associado ao controle deverá ou não ficar visível.")]
        [DefaultValue(true)]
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

        /// <summary>
        /// Maps to the inner text box's read-only state.
        /// </summary>
        [Category("BrasaTix")]
        [Description("ReadOnly")]
        [DefaultValue(false)]
        public new bool ReadOnly
        {
            get
            {
                return base.TextBoxReadOnly;
            }
            set
            {
                base.TextBoxReadOnly = value;
                // Disables the button together with the text, so a read-only box cannot open the
                // search form. The getter does not read ButtonEnabled back.
                base.ButtonEnabled = !value;
            }
        }

        /// <summary>
        /// Holds the source that address values are written to. OnGetBindingSource returns it only
        /// when the Text binding's source is not a SOLRITRABindingSource.
        /// </summary>
        [Category("BrasaTix")]
        public SOLRITRABindingSource BindingSource
        {
            get
            {
                return _bindingSource;
            }
            set
            {
                _bindingSource = value;
            }
        }

        [Category("BrasaTix")]
        [DefaultValue("")]
        public string FieldUF
        {
            get
            {
                return _fieldUF;
            }
            set
            {
                _fieldUF = value;
            }
        }

        [Category("BrasaTix")]
        [DefaultValue("")]
        public string FieldLogradouro
        {
            get
            {
                return _fieldLogradouro;
            }
            set
            {
                _fieldLogradouro = value;
            }
        }

        [Category("BrasaTix")]
        [DefaultValue("")]
        public string FieldTipoLogradouro
        {
            get
            {
                return _fieldTipoLogradouro;
            }
            set
            {
                _fieldTipoLogradouro = value;
            }
        }

        [Category("BrasaTix")]
        [DefaultValue("")]
        public string FieldComplLogradouro
        {
            get
            {
                return _fieldComplLogradouro;
            }
            set
            {
                _fieldComplLogradouro = value;
            }
        }

        [Category("BrasaTix")]
        [DefaultValue("")]
        public string FieldLocalidade
        {
            get
            {
                return _fieldLocalidade;
            }
            set
            {
                _fieldLocalidade = value;
            }
        }

        [Category("BrasaTix")]
        [DefaultValue("")]
        public string FieldCodLocalidade
        {
            get
            {
                return _fieldCodLocalidade;
            }
            set
            {
                _fieldCodLocalidade = value;
            }
        }

        [Category("BrasaTix")]
        [DefaultValue("")]
        public string FieldCodMunicipio
        {
            get
            {
                return _fieldCodMunicipio;
            }
            set
            {
                _fieldCodMunicipio = value;
            }
        }

        [Category("BrasaTix")]
        [DefaultValue("")]
        public string FieldDescTipoLocalidade
        {
            get
            {
                return _fieldDescTipoLocalidade;
            }
            set
            {
                _fieldDescTipoLocalidade = value;
            }
        }

        [Category("BrasaTix")]
        [DefaultValue("")]
        public string FieldBairro
        {
            get
            {
                return _fieldBairro;
            }
            set
            {
                _fieldBairro = value;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // no modo de design não faz nada (para evitar bugs no framework)
            if (!ControlUtils.DesignMode(this))
            {
                // A new remote object is created on each load. The same lookup is repeated in
                // DoValidation.
                IRMSCEPServer server = (IRMSCEPServer)SOLRITRABroker.CreateRemoteObject(typeof(IRMSCEPServer), "RMSCEPServer");
		
                if (server != null)
                {
                    try
                    {
                        // Any exception leaves isCEPAvailable false, so a failing server behaves
                        // like an unavailable service.
                        isCEPAvailable = server.IsCEPAvailable();
                    }
                    catch
                    {
                    }
                }

                // Overrides whatever ButtonVisible was set to in the designer. In design mode this
                // line is skipped and the designer value stays.
                base.ButtonVisible = isCEPAvailable;
            }
        }

        /// <summary>
        /// Returns the column behind the Text binding. For example, a binding field "CEP" gives
        /// dataTable.Columns["CEP"], which is null if that column is absent. Without a binding or a
        /// table, the result is null.
        /// </summary>
        protected override DataColumn OnGetMainColumn()
        {
            Binding bind = DataBindings["Text"];
            if (bind != null)
            {
                DataTable dataTable = SOLRITRABindingUtils.GetDataTable(bind.DataSource, "");
                if (dataTable != null)
                    return dataTable.Columns[bind.BindingMemberInfo.BindingField];
            }

            return null;
        }

        /// <summary>
        /// A binding on Text whose source is an SOLRITRABindingSource wins over the BindingSource
        /// property. UpdateBaseText and UpdateCEP always write through the property.
        /// </summary>
        protected override SOLRITRABindingSource OnGetBindingSource()
        {
            Binding bind = DataBindings["Text"];
            if ((bind != null) && (bind.DataSource is SOLRITRABindingSource))
                return (SOLRITRABindingSource)bind.DataSource;
            else
                return BindingSource;
        }

        protected override void OnTextBoxValidating(CancelEventArgs e)
        {
            // e.Cancel follows DoValidation's result, so focus is held only when it returns false.
            if (_textChanged)
                e.Cancel = !DoValidation();

            // Cleared even when no validation ran, so an unchanged value is not looked up twice.
            _textChanged = false;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // The base handler runs first, then the flag is set, then the redeclared event fires.
            // Assigning Text in OpenCEPSearch also passes through here.
            base.OnTextChanged(e);

            _textChanged = true;

            if (TextChanged != null)
                TextChanged(this, e);
        }

        protected override void OnButtonClicked()
        {
            OpenCEPSearch();
        }

        protected override void OnHyperLinkClicked()
        {
        }

        
        /// <summary>
        /// Left and Top are relative to the control's parent, but the offsets are applied in
        /// ParentForm's client area. For example, Left 100 and Width 120 give x = 240. The
        /// placement lines up with the control only when its parent is the form itself.
        /// </summary>
        private void ShowToolTip(string texto, int tempoMs)
        {
            toolTip.Show(texto, ParentForm, Left + Width + 20, Top + Height + 40, tempoMs);
        }


        private void BindingParse(object sender, ConvertEventArgs e)
        {
            // Na Digitação do control CEP, esse passa a ser controlada pelo TextMask da classe base SOLRITRATextBoxButtonBase
            // Dessa forma o evento de Parse so será acionado na perca de focus do control, alterando
            // o Binding para o valor descomformatado (sem mascara)
            SOLRITRAMaskedTextBox.ParseBinding((Binding)sender, innerEdit, e);
        }

        private bool DoValidation()
        {
            if (ControlUtils.DesignMode(this))
                return true;

            if (!isCEPAvailable)
                return true;

            // An empty box skips the lookup and is accepted.
            if (!IsNull)
            {
                IRMSCEPServer server = (IRMSCEPServer)SOLRITRABroker.CreateRemoteObject(typeof(IRMSCEPServer), "RMSCEPServer");

                if (server != null)
                {
                    try
                    {
                        // The current Text is sent as typed, including any mask characters.
                        CEPInfoResponse cep = server.CEPSearchByCode(Text);
                        // When no record is found, a tooltip is shown for 3000 ms and the text is
                        // still accepted.
                        if (cep.AchouRegistro)
                        {
                            // Exactly one match is written directly. Two or more matches let the
                            // user pick one in the search form.
                            if (cep.RegCount == 1)                            
                            {
                                // Atualiza cep no bindsource principal
                                UpdateBaseText(Text);

                                // Atualiza restante do endereco no bindsource root
                                UpdateCEP(cep);
                            }
                            else
                            {
                                if (!_searching)
                                {
                                    // Abre busca de cep
                                    try
                                    {
                                        _searching = true;
                                        OpenCEPSearch();
                                    }
                                    finally
                                    {
                                        _searching = false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Mostra um balao de informacao
                            ShowToolTip(CyroTro.WinForms.Properties.Resources.SLibValidCEPNaoEncontrado, 3000);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Server errors are shown to the user, and validation does not block
                        // focus.
                        SOLRITRAMessage.ShowError(ex.Message);
                        return true;
                    }
                }
            }

            return true;
        }

        private void OpenCEPSearch()
        {
            if (ControlUtils.DesignMode(this))
                return;

            // Each call opens a fresh form. Text is passed by ref and holds the user's chosen code
            // when Execute returns true. When Execute returns false, nothing is written.
            SOLRITRAFormCEP cepSOLRITRAForm = new SOLRITRAFormCEP();
            string cep = Text;
            CEPInfoResponse cepInfo;
            if (cepSOLRITRAForm.Execute(ref cep, out cepInfo))
            {
                // Adds the hyphen after the fifth character, so "01310100" becomes "01310-100".
                // This needs at least five characters.
                if (!cep.Contains("-"))
                    cep = cep.Substring(0, 5) + "-" + cep.Substring(5);

                // Atualiza campo cep
                Text = cep;
                // Assigning Text does not by itself guarantee that the bound row is updated, so
                // the value is also written explicitly into BindingSource.
                UpdateBaseText(cep);

                // Atualiza restante do endereco no bindsource root.
                UpdateCEP(cepInfo);
            }
        }

        /// <summary>
        /// Writes the code into the column named by the Text binding's field. Every part checked
        /// here must be present, or nothing is written.
        /// </summary>
        private void UpdateBaseText(string cep)
        {
            if ((BindingSource != null) && (DataBindings != null) && 
                (DataBindings["Text"] != null) && (DataBindings["Text"].BindingMemberInfo.BindingField != null))
                BindingSource.SetFieldValue(DataBindings["Text"].BindingMemberInfo.BindingField, cep);
        }

        /// <summary>
        /// Each column whose name is set receives the matching response value with surrounding
        /// spaces trimmed. Columns with empty names are skipped.
        /// </summary>
        private void UpdateCEP(CEPInfoResponse cep)
        {
            if (BindingSource != null)
            {
                if (!string.IsNullOrEmpty(FieldUF))
                    BindingSource.SetFieldValue(FieldUF, cep.UF.Trim());

                if (!string.IsNullOrEmpty(FieldLocalidade))
                    BindingSource.SetFieldValue(FieldLocalidade, cep.Nome.Trim());
                
                if (!string.IsNullOrEmpty(FieldCodLocalidade))
                    BindingSource.SetFieldValue(FieldCodLocalidade, cep.CodLocalidade.Trim());

                if (!string.IsNullOrEmpty(FieldCodMunicipio))
                    BindingSource.SetFieldValue(FieldCodMunicipio, cep.CodMunicipio.Trim());

                if (!string.IsNullOrEmpty(FieldDescTipoLocalidade))
                    BindingSource.SetFieldValue(FieldDescTipoLocalidade, cep.DescTipoLocalidade.Trim());

                if (!string.IsNullOrEmpty(FieldBairro))
                    BindingSource.SetFieldValue(FieldBairro, cep.Bairro.Trim());

                if (!string.IsNullOrEmpty(FieldTipoLogradouro))
                    BindingSource.SetFieldValue(FieldTipoLogradouro, cep.TipoLogradouro.Trim());

                if (!string.IsNullOrEmpty(FieldLogradouro))
                {
                    // Without a separate type column, type and name are joined with a space, so
                    // "Rua" and "Augusta" become "Rua Augusta". With a type column set, only the
                    // name is written here.
                    if (string.IsNullOrEmpty(FieldTipoLogradouro)) // Se tipo e nome do logradouro são um campo só, concatena esse campo.
                        BindingSource.SetFieldValue(FieldLogradouro, cep.TipoLogradouro.Trim() + " " + cep.NomeLogradouro.Trim());
                    else
                        BindingSource.SetFieldValue(FieldLogradouro, cep.NomeLogradouro.Trim());
                }

                if (!string.IsNullOrEmpty(FieldComplLogradouro))
                    BindingSource.SetFieldValue(FieldComplLogradouro, cep.ComplLogradouro.Trim());

                // Raised after every configured column has been written, so handlers see the
                // complete address.
                if (CEPValuesUpdated != null)
                    CEPValuesUpdated(this, EventArgs.Empty);
            }
        }        
    }
}
