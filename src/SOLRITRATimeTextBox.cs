/*
 * A masked text box for entering hours and minutes in one of three modes chosen by TimeType: a
 * time of day up to 23:59, a time of day that also allows 24:00, or an amount of hours. The mode
 * picks the edit mask, unless a mask from the bound column's metadata overrides it. The mode also
 * sets the range checks that OnValidating runs. The static FormatBinding and ParseBinding convert
 * between the "HH:mm" text and the bound value: numbers count minutes, DateTime values keep only
 * their hour and minute, and strings pass through, while unsupported types or unparseable text
 * show a warning and then throw. IsNull treats text made only of mask literals and prompts as
 * empty, and both validation and parsing rely on that.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using CyroTro.Utils;
using CyroTro.WinForms;
using CyroTro.Designers;
using CyroTro.Report;

namespace CyroTro.WinForms {
    /// <summary>
    /// Controles TextBox usado para carregar horas
    /// </summary>
    [Designer(typeof(SOLRITRAExtendedControlDesigner))]
    [Description("SOLRITRATimeTextBox")]
    public class SOLRITRATimeTextBox : System.Windows.Forms.MaskedTextBox, IRMSControl {

        #region Fields

        /// <summary>
        /// Created with this box as its target and wrapped by _label, which the Label property
        /// exposes.
        /// </summary>
        private SOLRITRALinkedLabel _linkedLabel;
        /// <summary>
        /// Mask last chosen by ChangeMaskDistincaoTipo or the Mask setter, and UpdateMask copies it
        /// into base.Mask. In the default, '9' is an optional digit and '0' a required one, so it
        /// takes one or two hour digits and exactly two minute digits.
        /// </summary>
        private string _mask = "90:00";
        /// <summary>
        /// Mask from the bound column's metadata; when not empty it overrides the mask picked from
        /// TimeType. Only UpdateFromMetaData sets it, and an empty metadata mask leaves an earlier
        /// one in place.
        /// </summary>
        private string _userMask = "";
        /// <summary>
        /// Backs TimeType; TimeOfDay gives the "90:00" mask and the 0 to 23 hour check.
        /// </summary>
        private TypeTime _tipoDistincaoHora = TypeTime.TimeOfDay;
        private bool _formatFromMetaData = true;
        private PropertyLabel _label = null;

        #endregion

        #region Constructors

        /// <summary>
        /// 
        /// </summary>
        public SOLRITRATimeTextBox() {
            _linkedLabel = new SOLRITRALinkedLabel(this);
            _label = new PropertyLabel(_linkedLabel);
            // Applies the mask for the default TimeOfDay type, so a new box starts with "90:00" in
            // base.Mask.
            ChangeMaskDistincaoTipo();
            // Hands BindingFormat and BindingParse to the helper together with the name of the
            // Text property; the helper instance is not kept in a field.
            new SOLRITRAControlHelper(this, "Text", new ConvertEventHandler(BindingFormat), new ConvertEventHandler(BindingParse));
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Checks run only for a box that holds typed text and is editable; an empty or read-only
        /// box goes straight to the base validation. Any failed check shows a single warning,
        /// however many checks set Cancel.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e) {

            //Valida o controle sempre que não for nulo e acessível
            if (!IsNull && !ReadOnly) {
                // A required mask position left blank cancels validation before any range check.
                if (!MaskCompleted) e.Cancel = true;
                // With ValidatingType set, ValidateText returning null means the text could not be
                // converted to that type.
                if (!e.Cancel && ValidatingType != null && ValidateText() == null) e.Cancel = true;

                if (!string.IsNullOrEmpty(Text)) {
                    try {
                        // The text is split on ':'; text with no ':' has no second part, so
                        // reading it throws and the catch cancels. Leading spaces from the
                        // HoursAmount padding are accepted by Convert.ToInt32.
                        string[] saux = Text.Split(':');
                        int horas = Convert.ToInt32(saux[0]);
                        int mins = Convert.ToInt32(saux[1]);
                        // Each type sets its own hour and minute bounds; a check may set Cancel
                        // but none clears it.
                        switch (TimeType) {
                            // TimeOfDay24h allows hour 24 only with zero minutes: "24:00" passes,
                            // "24:01" cancels.
                            case TypeTime.TimeOfDay24h:
                                if (horas > 24 || horas < 0 || (horas == 24 && mins != 0)) {
                                    e.Cancel = true;
                                }
                                if (mins > 59 || mins < 0) {
                                    e.Cancel = true;
                                }
                                break;
                            // TimeOfDay caps hours at 23, so "24:00" cancels here.
                            case TypeTime.TimeOfDay:
                                if (horas > 23 || horas < 0) {
                                    e.Cancel = true;
                                }
                                if (mins > 59 || mins < 0) {
                                    e.Cancel = true;
                                }
                                break;
                            // HoursAmount puts no bound on hours; only the minutes must be 0 to
                            // 59, so "150:45" passes.
                            case TypeTime.HoursAmount:
                                if (mins > 59 || mins < 0) {
                                    e.Cancel = true;
                                }
                                break;
                        }
                    } catch {
                        // A part that does not parse, or a missing minute part, cancels too.
                        e.Cancel = true;
                    }
                }

                //mostro o erro de validação, caso tenha ocorrido
                string logErrDesc = "";
                if (e.Cancel) {
                    if (!string.IsNullOrEmpty(logErrDesc))
                        SOLRITRAMessage.ShowWarning(logErrDesc);
                    else {
                        // The warning names the field by the caption SOLRITRAControls.GetCaption
                        // gives for this box.
                        string caption = SOLRITRAControls.GetCaption(this);
                        SOLRITRAMessage.ShowWarning(string.Format(CyroTro.WinForms.Properties.Resources.SLibValidValorInvalidoParaCampo, caption));
                    }
                    // Returning here skips base.OnValidating, so on a failed check the Validating
                    // event is not raised for this box.
                    return;
                }
            }

            //Se formatou certo ou o campo esta nulo, deixa a rotina padrao tentar validar
            base.OnValidating(e);
        }

        #endregion Public Methods

        #region Properties

        /// <summary>
        /// Mascara que deve ser aplicada ao campo de acordo com o tipo de hora
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Category("GARMEREL Sistemas")]
        [Browsable(false)]
        [DefaultValue("90:00")]
        public string Mask {
            /// <summary>
            /// Captura a mascara que deve ser aplicada.
            /// </summary>
            /// <returns>retorna a mascara atualmente aplicada</returns>
            get {
                // Reading Mask re-derives it from TimeType and _userMask through the setter, so a
                // value assigned directly to Mask lasts only until the next read or type change.
                ChangeMaskDistincaoTipo();
                return _mask;
            }

            /// <summary>
            /// Sets mascara que deve ser aplicada.
            /// </summary>
            set {
                _mask = value;
                UpdateMask();
            }
        }

        /// <summary>
        /// Writes base.Mask only when it differs, because the getter runs the setter on every read
        /// and would otherwise reassign the same mask each time.
        /// </summary>
        private void UpdateMask() {
            string newMask = _mask;
            if (string.Compare(base.Mask, newMask) != 0) {
                base.Mask = newMask;
            }
        }

        /// <summary>
        /// Tipo da distinção de exibição das horas. Mascaras e formação.
        /// </summary>
        [Category("GARMEREL Sistemas")]
        [DefaultValue(TypeTime.TimeOfDay)]
        [Description("Tipo da distinção de exibição das horas.")]
        public TypeTime TimeType {
            get {
                return _tipoDistincaoHora;
            }
            set {
                // Changing the type re-applies the mask at once, but a metadata mask in _userMask
                // still wins.
                _tipoDistincaoHora = value;
                ChangeMaskDistincaoTipo();
            }
        }

        #endregion Properties

        /// <summary>
        /// TimeOfDay24h accepts 00:00 to 24:00, TimeOfDay accepts 00:00 to 23:59, and HoursAmount
        /// has no hour limit in OnValidating and uses the wider "####0:00" mask.
        /// </summary>
        public enum TypeTime {
            TimeOfDay24h,
            TimeOfDay,
            HoursAmount
        }

        /// <summary>
        /// Picks the mask from TimeType, then lets a non-empty _userMask replace it; each
        /// assignment goes through the Mask setter, so base.Mask follows.
        /// </summary>
        private void ChangeMaskDistincaoTipo() {
            if (TimeType == TypeTime.TimeOfDay || TimeType == TypeTime.TimeOfDay24h) {
                Mask = "90:00";
            } else if (TimeType == TypeTime.HoursAmount) {
                // '#' takes a digit, space or sign, so up to five hour digits, or a leading minus,
                // fit before the minutes.
                Mask = "####0:00";
            }
            if (!string.IsNullOrEmpty(_userMask)) {
                Mask = _userMask;
            }
        }

        #region Tratamentos de Formatos de exibição

        /// <summary>
        /// Format handler given to the helper in the constructor; it forwards to the static
        /// FormatBinding with this box.
        /// </summary>
        private void BindingFormat(Object sender, ConvertEventArgs e) {
            FormatBinding(this, e);
        }

        /// <summary>
        /// Formata o texto a ser apresentado
        /// </summary>
        /// <param name="textBox">controlo de texto a formatar</param>
        /// <param name="e"></param>
        public static void FormatBinding(SOLRITRATimeTextBox textBox, ConvertEventArgs e) {
            // e.Value must not be null, since GetType is called on it. Numbers are formatted as
            // minutes, strings and DateTime values by their own formatters, and DBNull is passed
            // through unchanged.
            Type type = e.Value.GetType();

            if (type == typeof(short) || type == typeof(int) || type == typeof(long) ||
                type == typeof(double) || type == typeof(decimal)) {
                DoBindFormartInt(textBox, e);
                return;
            } else if (type == typeof(string)) {
                DoBindFormartString(textBox, e);
                return;
            } else if (type == typeof(System.DateTime)) {
                // A DateTime cannot be shown as an hour amount, so HoursAmount refuses it with a
                // warning and an exception before any formatting.
                if (textBox.TimeType == TypeTime.HoursAmount) {
                    SOLRITRAMessage.ShowWarning(CyroTro.WinForms.Properties.Resources.SLibValidManipularDateTimeHousAmount);
                    throw new Exception(CyroTro.WinForms.Properties.Resources.SLibValidManipularDateTimeHousAmount);
                }
                DoBindFormartDateTime(textBox, e);
                return;
            } else if (type == typeof(DBNull)) {
                return;
            } else {
                // Any other value type shows the warning and then throws, so the binding gets an
                // exception as well as the user seeing the message.
                SOLRITRAMessage.ShowWarning(CyroTro.WinForms.Properties.Resources.SLibValidTipoDadoAFormatarInvalido);
                throw new Exception(CyroTro.WinForms.Properties.Resources.SLibValidTipoDadoAFormatarInvalido);
            }
        }

        /// <summary>
        /// Treats the number as a count of minutes: 135 gives 2 hours and 15 minutes, shown as
        /// "02:15", or "   02:15" under the HoursAmount mask. Convert.ToInt32 rounds a double or
        /// decimal to a whole number of minutes.
        /// </summary>
        private static void DoBindFormartInt(SOLRITRATimeTextBox textBox, ConvertEventArgs e) {
            if (!string.IsNullOrEmpty(Convert.ToString(e.Value))) {
                int hora = Convert.ToInt32(e.Value);
                int horaInFormat = hora / 60;
                int minInFormat = hora % 60;
                // The C# remainder keeps the sign of the dividend, so the minutes are made
                // positive and the sign stays on the hours: -90 gives -1 and 30, shown as
                // "-01:30".
                if (minInFormat < 0) minInFormat *= -1;
                // Mask.Length sets the padding width for HoursAmount; reading Mask here also
                // re-applies the mask.
                e.Value = BindFormatByTypeTime(textBox.TimeType, textBox.Mask.Length, horaInFormat, minInFormat);
                // From -59 to -1 minutes the hours are 0 and carry no sign, so it is put in front: "-00:30".
                if (hora < 0 && horaInFormat == 0)
                    e.Value = ("-" + ((string)e.Value).TrimStart()).PadLeft(((string)e.Value).Length);
            }
        }

        /// <summary>
        /// Only text containing ':' is reformatted; text without it, such as "0930", is left as it
        /// came.
        /// </summary>
        private static void DoBindFormartString(SOLRITRATimeTextBox textBox, ConvertEventArgs e) {
            string txtRef = e.Value.ToString();
            if (!string.IsNullOrEmpty(txtRef)) {
                if (txtRef.Contains(":")) {
                    try {
                        string[] saux = txtRef.Split(':');
                        int horas = Convert.ToInt32(saux[0]);
                        int mins = Convert.ToInt32(saux[1]);
                        // Pads each part to two digits, so "7:5" becomes "07:05"; anything after a
                        // second ':', such as seconds, is dropped.
                        e.Value = BindFormatByTypeTime(textBox.TimeType, textBox.Mask.Length, horas, mins);
                    } catch {
                        SOLRITRAMessage.ShowWarning(CyroTro.WinForms.Properties.Resources.SLibValidErroFormatHoraString);
                        throw new Exception(CyroTro.WinForms.Properties.Resources.SLibValidErroFormatHoraString);
                    }
                }
            }
        }

        private static void DoBindFormartDateTime(SOLRITRATimeTextBox textBox, ConvertEventArgs e) {
            try {
                DateTime dt = Convert.ToDateTime(e.Value);
                // The date and the seconds are dropped, so 14:05:59 on any day shows as "14:05".
                e.Value = BindFormatByTypeTime(textBox.TimeType, textBox.Mask.Length, dt.Hour, dt.Minute);
            } catch {
                SOLRITRAMessage.ShowWarning(CyroTro.WinForms.Properties.Resources.SLibValidErroFormatHoraData);
                throw new Exception(CyroTro.WinForms.Properties.Resources.SLibValidErroFormatHoraData);
            }
        }

        /// <summary>
        /// TimeOfDay types give "HH:mm" with at least two hour digits. HoursAmount right-aligns the
        /// same text with spaces to maskLenth, so "02:15" becomes "   02:15" for the 8-character
        /// mask. Text longer than maskLenth makes the space count negative, which throws
        /// ArgumentOutOfRangeException; 6,000,000 minutes gives "100000:00", nine characters. Any
        /// other type value returns an empty string.
        /// </summary>
        private static string BindFormatByTypeTime(TypeTime type, int maskLenth, int hora, int mins) {
            if (type == TypeTime.TimeOfDay || type == TypeTime.TimeOfDay24h) {
                return string.Format("{0:D2}:{1:D2}", hora, mins);

            } else if (type == TypeTime.HoursAmount) {
                string retorno = string.Format("{0:D2}:{1:D2}", hora, mins);
                return new string(' ', maskLenth - retorno.Length) + retorno;
            }
            return "";
        }

        #endregion Tratamentos de Formatos de exibição

        #region Tratamentos dos Formatos de quando Altera a propriedade do banco

        /// <summary>
        /// The sender is cast to Binding because ParseBinding reads its data source and binding
        /// path.
        /// </summary>
        private void BindingParse(Object sender, ConvertEventArgs e) {
            ParseBinding((Binding)sender, this, e);
        }

        /// <summary>
        /// Parse texto alterado no controle colocando no formato do banco
        /// </summary>
        /// <param name="binding"></param>
        /// <param name="textBox"></param>
        /// <param name="e"></param>
        public static void ParseBinding(Binding binding, SOLRITRATimeTextBox textBox, ConvertEventArgs e) {

            // Quando o campo é null e está associado a uma DataRow d um SOLRITRABindingSource (i.e. linkado com um datarow),
            // deve enviar null à propriedade, de forma a permitir switar o campo para null
            if (textBox.IsNull && SOLRITRABindingUtils.IsDataAware(binding.DataSource, binding.BindingMemberInfo.BindingPath)) e.Value = DBNull.Value;
            else {
                // A null or empty value is left as it is and no converter runs. Otherwise
                // DesiredType, the type the bound property wants, picks the converter.
                if (!string.IsNullOrEmpty(Convert.ToString(e.Value))) {
                    if (e.DesiredType == typeof(short) || e.DesiredType == typeof(int) || e.DesiredType == typeof(long) ||
                        e.DesiredType == typeof(double) || e.DesiredType == typeof(decimal)) {
                        DoBindParseInt(textBox, e);
                    } else if (e.DesiredType == typeof(string)) {
                        DoBindParseString(textBox, e);
                    } else if (e.DesiredType == typeof(System.DateTime)) {
                        // As in formatting, an hour amount cannot be stored as a DateTime, so
                        // HoursAmount refuses it.
                        if (textBox.TimeType == TypeTime.HoursAmount) {
                            SOLRITRAMessage.ShowWarning(CyroTro.WinForms.Properties.Resources.SLibValidErroParseHoraAmountDateTime);
                            throw new Exception(CyroTro.WinForms.Properties.Resources.SLibValidErroParseHoraAmountDateTime);
                        }
                        DoBindParseDateTime(textBox, e);
                    } else {
                        SOLRITRAMessage.ShowWarning(CyroTro.WinForms.Properties.Resources.SLibValidTipoAFormatarInvalido);
                        throw new Exception(CyroTro.WinForms.Properties.Resources.SLibValidTipoAFormatarInvalido);
                    }
                }
            }
        }

        /// <summary>
        /// Reverses DoBindFormartInt into minutes. "02:15" gives 2*60+15 = 135, "-01:30" gives
        /// -60-30 = -90, and "-00:30" gives 0-30 = -30, since the '-' is looked for in the text and
        /// not in the parsed hours. Padding spaces before the hours parse fine, and the result is
        /// an int whatever numeric type was wanted.
        /// </summary>
        private static void DoBindParseInt(SOLRITRATimeTextBox textBox, ConvertEventArgs e) {
            string txtRef = e.Value.ToString();
            // Text with no ':' is rejected with the same warning and exception as a parse failure.
            if (txtRef.Contains(":")) {
                try {
                    string[] saux = txtRef.Split(':');
                    int horas = Convert.ToInt32(saux[0]);
                    int mins = Convert.ToInt32(saux[1]);
                    //Neste caso o minuto deve ser negativo
                    if (!saux[0].Contains("-"))
                        e.Value = horas * 60 + mins;
                    else
                        e.Value = horas * 60 - mins;
                } catch {
                    SOLRITRAMessage.ShowWarning(CyroTro.WinForms.Properties.Resources.SLibValidHoraFormatoInvalido);
                    throw new Exception(CyroTro.WinForms.Properties.Resources.SLibValidHoraFormatoInvalido);
                }
            } else {
                SOLRITRAMessage.ShowWarning(CyroTro.WinForms.Properties.Resources.SLibValidHoraFormatoInvalido);
                throw new Exception(CyroTro.WinForms.Properties.Resources.SLibValidHoraFormatoInvalido);
            }
        }

        private static void DoBindParseString(SOLRITRATimeTextBox textBox, ConvertEventArgs e) {
            // The masked text is passed on as it is, including the ':' and any padding spaces.
            e.Value = e.Value.ToString();
        }

        private static void DoBindParseDateTime(SOLRITRATimeTextBox textBox, ConvertEventArgs e) {
            string txtRef = e.Value.ToString();
            if (txtRef.Contains(":")) {
                try {
                    string[] saux = txtRef.Split(':');
                    int horas = Convert.ToInt32(saux[0]);
                    int mins = Convert.ToInt32(saux[1]);
                    //Neste caso o minuto deve ser negativo
                    if (saux[0].Contains("-"))
                        mins *= -1;

                    // Starts from the default DateTime, midnight at the start of year 1, so
                    // "09:30" gives 09:30 on that day and "25:00" rolls over to 01:00 on the next
                    // day.
                    DateTime dt = new DateTime();
                    // A negative time falls before DateTime.MinValue, so AddHours or AddMinutes
                    // throws and the catch reports the format warning.
                    dt = dt.AddHours(horas);
                    dt = dt.AddMinutes(mins);
                    e.Value = dt;

                } catch {
                    SOLRITRAMessage.ShowWarning(CyroTro.WinForms.Properties.Resources.SLibValidHoraFormatoInvalido);
                    throw new Exception(CyroTro.WinForms.Properties.Resources.SLibValidHoraFormatoInvalido);
                }
            } else {
                SOLRITRAMessage.ShowWarning(CyroTro.WinForms.Properties.Resources.SLibValidHoraFormatoInvalido);
                throw new Exception(CyroTro.WinForms.Properties.Resources.SLibValidHoraFormatoInvalido);
            }
        }

        #endregion Tratamentos dos Formatos de salvar a propriedade dos banco

        #region IRMSControlData

        /// <summary>
        /// Em caso positivo, indica q o controle está vago
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsNull {
            // OnValidating uses this to skip its checks, and ParseBinding uses it to send DBNull
            // to a data-aware source.
            get {
                // Empty text counts as null straight away, without building a mask provider.
                if (string.IsNullOrEmpty(this.Text)) {
                    return true;
                } else {
                    // IncludePromptAndLiterals -> Texto é null, se não tiver digitado nenhum caracter
                    System.ComponentModel.MaskedTextProvider mtp = GetMaskProvider();
                    if (mtp == null)
                        return string.IsNullOrEmpty(this.Text); // Sem máscara, IsNull é exatamente o mesmo que texto
                    else {
                        // Limpa total dos prompts e literais
                        mtp.Set("");

                        // Set("") leaves every edit position unassigned, so the provider's text
                        // holds only what an untouched box would show; equal text means nothing
                        // was typed.
                        return (string.Compare(mtp.ToString(), Convert.ToString(this.Text)) == 0); // Se uma string em branco for passada, supõe-se que é para continuar em branco, não para ser convertida para data
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new provider from base.Mask on each call, so IsNull never alters the control's
        /// own text. Its literal and prompt settings copy TextMaskFormat so that its output has the
        /// same form as Text.
        /// </summary>
        private System.ComponentModel.MaskedTextProvider GetMaskProvider() {
            if (string.IsNullOrEmpty(base.Mask)) return null;
            System.ComponentModel.MaskedTextProvider mtp = new System.ComponentModel.MaskedTextProvider(base.Mask);
            if (mtp != null) {
                mtp.IncludeLiterals = (this.TextMaskFormat == MaskFormat.IncludeLiterals || this.TextMaskFormat == MaskFormat.IncludePromptAndLiterals);
                mtp.IncludePrompt = (this.TextMaskFormat == MaskFormat.IncludePrompt || this.TextMaskFormat == MaskFormat.IncludePromptAndLiterals);
            }
            return mtp;
        }

        #endregion IRMSControlData

        #region IRMSControlData Membros

        /// <summary>
        /// Implements IRMSControlData.OnGetMainColumn
        /// </summary>
        /// <returns></returns>
        protected virtual System.Data.DataColumn OnGetMainColumn() {
            // Finding the column is left to SOLRITRAControls.GetDataColumn.
            return SOLRITRAControls.GetDataColumn(this);
        }

        /// <summary>
        /// Implements IRMSControlData.OnGetMainBindingSource
        /// </summary>
        /// <returns></returns>
        protected virtual SOLRITRABindingSource OnGetMainBindingSource() {
            // Only a binding on Text whose source is an SOLRITRABindingSource counts; any other source
            // gives null.
            Binding b = this.DataBindings["Text"];
            if (b != null && b.DataSource is SOLRITRABindingSource) 
                return (SOLRITRABindingSource)b.DataSource;
            else 
                return null;
        }

        /// <summary>
        /// Coluna a qual o container de dados está ligada.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Data.DataColumn MainColumn {
            get {
                // Goes through the virtual OnGetMainColumn, so a subclass can change where the
                // column comes from; MainBindingSource does the same through
                // OnGetMainBindingSource.
                return OnGetMainColumn();
            }
        }

        /// <summary>
        /// Propriedade para acessar o SOLRITRABindingSource associado ao container
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SOLRITRABindingSource MainBindingSource {
            get {
                return OnGetMainBindingSource();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int DefaultWidth {
            get {
                // Width and height both come from ControlUtils, measured for this box's text.
                return ControlUtils.GetTextWidth(this);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int DefaultHeight {
            get {
                return ControlUtils.GetTextHeight(this);
            }
        }

        #endregion

        #region MetaData

        /// <summary>
        /// Atualizar as propriedades de acordo com DataProps?
        /// </summary>
        [Description("Atualizar propriedades de acordo com DataProps?")]
        [DefaultValue(true)]
        [Category("GARMEREL Sistemas")]
        public bool FormatFromMetaData {
            get {
                return _formatFromMetaData;
            }
            set {
                _formatFromMetaData = value;
            }
        }

        /// <summary>
        /// Does nothing when no column is found for this box.
        /// </summary>
        public void UpdateFromMetaData() {
            if (this.MainColumn != null)
                UpdateFromMetaData(this.MainColumn);
        }
        /// <summary>
        /// Reads the control type and mask from the column's DataProps. Only an RMSTIMEPROV column
        /// changes TimeType, mapping the library's Amount, TimeOfDay and TimeOfDay24h onto this
        /// class's own enum; any other value keeps the current type.
        /// </summary>
        public void UpdateFromMetaData(System.Data.DataColumn col) {


            CyroTro.ControlType controlType = (CyroTro.ControlType)DataProps.GetProps(col, CyroTro.ColProps.ControlType);

            if (controlType == CyroTro.ControlType.RMSTIMEPROV) {

                //Caso o tipo seja Amount, mudo a mascara
                CyroTro.TypeTime tempoControle = (CyroTro.TypeTime)DataProps.GetProps(col, CyroTro.ColProps.TYPE_TIME);
                if (tempoControle == CyroTro.TypeTime.Amount)
                    TimeType = SOLRITRATimeTextBox.TypeTime.HoursAmount;
                else if (tempoControle == CyroTro.TypeTime.TimeOfDay)
                    TimeType = SOLRITRATimeTextBox.TypeTime.TimeOfDay;
                else if (tempoControle == CyroTro.TypeTime.TimeOfDay24h)
                    TimeType = SOLRITRATimeTextBox.TypeTime.TimeOfDay24h;
            }

            //atualiza a mascara de acordo com o inputType
            string newUserMask = (string)DataProps.GetProps(col, CyroTro.ColProps.Mask);
            // A non-empty metadata mask is kept in _userMask and re-applied, and from then on it
            // overrides the type masks on every type change or Mask read; an empty one keeps
            // whatever mask was already there.
            if (!string.IsNullOrEmpty(newUserMask)) {
                _userMask = newUserMask;
                ChangeMaskDistincaoTipo();
            }
        }

        #endregion

        #region IRMSControl

        /// <summary>
        /// O controle mantém a relação do controle Label que aponta para si
        /// </summary>
        [Category("GARMEREL Sistemas")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        public PropertyLabel Label {
            // Returns the PropertyLabel built in the constructor; Content serialization lets the
            // designer save its inner properties instead of replacing the object.
            get {
                return _label;
            }
        }

        #endregion
    }
}
