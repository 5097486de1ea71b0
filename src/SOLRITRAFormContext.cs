/*
 * Runs a step-by-step dialog that asks the user to choose a value for each context property still
 * unloaded for one module, and then writes the chosen values back to the session context. When the
 * form is shown, a working copy (newcontext) is taken from the session context and every property
 * that has exactly one option is filled in without asking. Each Next click saves the combo box
 * selection into the working copy, moves the step counter and rebinds the combo box to the options
 * of the next property. The Cancel button doubles as the finish button: ReadyToFinish switches its
 * result to OK once no property is left, and its click handler then copies the working copy into
 * the session context.
 */
namespace CyroTro.WinForms
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using CyroTro.Client;
    using CyroTro.WinForms.Properties;
    using System.Data;

    public class SOLRITRAFormContext : SOLRITRAForm
    {
        /// <summary>
        /// Working copy that the wizard edits; the session context receives it only through the OK
        /// path of bCancelar_Click.
        /// </summary>
        private SOLRITRAContext newcontext = new SOLRITRAContext();
        /// <summary>
        /// Zero is the welcome screen; a value n above zero shows the property at
        /// _propertiesarray[n - 1].
        /// </summary>
        private int currentstep = 0;
        private String[] _propertiesarray;
        /// <summary>
        /// Property list saved by ReadyToFinish while properties remain, so Step1 can keep the
        /// earlier order and append newly reported names after it.
        /// </summary>
        private String[] _propertiesOld;
        /// <summary>
        /// Starts as the session context in Load and is replaced in Shown by the result of
        /// GetLastContext.
        /// </summary>
        private SOLRITRAContext context;
        private String module;
        /// <summary>
        /// Property summary view, filtered by PropertyId in Step1 to fetch each property's caption;
        /// it is assigned only when Shown does not finish the wizard at once.
        /// </summary>
        private DataView summaryview;

        private System.Windows.Forms.Label lblStep0Msg3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button bVoltar;
        private System.Windows.Forms.Button bAvancar;
        private System.Windows.Forms.Button bCancelar;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel pnlStep0;
        private System.Windows.Forms.Label lblStep0Msg4;
        private System.Windows.Forms.Label lblStep0Msg2;
        private System.Windows.Forms.Label lblStep0Msg1;
        private System.Windows.Forms.Panel pnlStep1;
        private System.Windows.Forms.ComboBox cmbAvailableOptions;
        private System.Windows.Forms.Label lblStep1Msg1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The module name chooses which unloaded properties are asked and is passed along with
        /// every options request.
        /// </summary>
        public SOLRITRAFormContext(String _module)
        {
            module = _module;
            InitializeComponent();
        }

        private void ChangeStep(Button sender)
        {
            // Stores the current selection before the counter moves, while the combo box is still
            // bound to the property being left.
            UpdateCtxValue();
            if (sender == bAvancar)
                currentstep++;
            else
                currentstep--;

            if (currentstep == 0 ) Step0();
            if (currentstep > 0 ) Step1();

        }

        private void UpdateCtxValue()
        {
            // Writes a value only while the combo box is bound (ValueMember is set) and its Tag
            // names the property for the current step, so a combo box that has been cleared or is
            // being rebound stores nothing.
            if (cmbAvailableOptions.ValueMember != "" && currentstep > 0 && cmbAvailableOptions.Tag == _propertiesarray[currentstep-1])
                SetContextValue(newcontext, _propertiesarray[currentstep-1], cmbAvailableOptions.SelectedValue);
        }

        private void ShowWelcomeScreen()
        {
            BackgroundImage = Resources.corporerm_fundo_tela;
            pnlStep0.Dock = DockStyle.Fill;
            pnlStep0.Visible = true;
            pnlStep1.Visible = false;
            pnlTop.Visible = false;
            bVoltar.Visible = false;
            bAvancar.Enabled = true;
        }

        private void HideWelcomeScreen()
        {
            pnlStep1.Dock = DockStyle.Fill;
            pnlStep0.Visible = false;
            pnlStep1.Visible = true;
            pnlTop.Visible = true;
            BackgroundImage = null;
            bVoltar.Visible = true;
        }

        private void Step1()
        {

            HideWelcomeScreen();
            // Unbinding first clears ValueMember, which keeps UpdateCtxValue from writing while
            // the new data source is attached.
            cmbAvailableOptions.DataSource = null;
            cmbAvailableOptions.ValueMember = "";
            cmbAvailableOptions.DisplayMember = "";

            _propertiesarray = context.GetUnloadedProperties(module).Split(';');

            // Merges the lists keeping the old order first, for example old {A, B} and new {B, C}
            // give {A, B, C}, so step numbers already passed still point at the same names.
            if (_propertiesOld != null && _propertiesOld.Length > 0)
            {
                List<String> newlist = new List<string>();
                newlist.AddRange(_propertiesOld);
                foreach (String s in _propertiesarray)
                {
                    if (!newlist.Contains(s))
                        newlist.Add(s);
                }
                _propertiesarray = newlist.ToArray();
            }

            // Split on an empty string yields one empty entry, so an empty first entry means
            // nothing is left to ask and the dialog finishes.
            if (String.IsNullOrEmpty(_propertiesarray[0]))
            {
                FinishOk();
            }
            else
            {
                // Options are requested against newcontext, so earlier choices in the wizard can
                // narrow the list for later properties.
                DataSet ds = context.ContextServer.GetPropertyOptions(newcontext, _propertiesarray[currentstep - 1], module);
                DataTable tabopt = ds.Tables["Options"];

                // Single quotes are doubled so a property id containing one cannot break the
                // RowFilter expression.
                summaryview.RowFilter = "PropertyId = '" + _propertiesarray[currentstep - 1].Replace("'", "''") + "'";
                lblStep1Msg1.Text = summaryview[0][0].ToString();

                cmbAvailableOptions.DataSource = tabopt;
                cmbAvailableOptions.DisplayMember = tabopt.Columns[1].ColumnName;
                cmbAvailableOptions.ValueMember = tabopt.Columns[0].ColumnName;
                cmbAvailableOptions.Tag = _propertiesarray[currentstep-1];

                // Next stays disabled on the last property or when the property has no options to
                // choose from.
                if ( (currentstep == _propertiesarray.Length) || (tabopt.Rows.Count == 0) )
                    bAvancar.Enabled = false;
                else
                    bAvancar.Enabled = true;
            }

        }

        private void Step0()
        {
            ShowWelcomeScreen();
        }

        /// <summary>
        /// Maps a property name to a typed field of the given context, converting numeric ids with
        /// Convert.ToInt32 and casting the rest to string; a name not listed here changes nothing.
        /// </summary>
        private void SetContextValue(SOLRITRAContext context, String propertyName, object value)
        {
            switch (propertyName)
            {
                case "CodColigada":
                    context.CodColigada = Convert.ToInt32(value);
                    break;
                case "CodLocPrt":
                    context.CodLocPrt = Convert.ToInt32(value);
                    break;
                case "CodUnidadeBib":
                    context.CodUnidadeBib = Convert.ToInt32(value);
                    break;
                case "CodTipoCurso":
                    context.CodTipoCurso = Convert.ToInt32(value);
                    break;
                case "IdPrj":
                    context.IdPrj = Convert.ToInt32(value);
                    break;
                case "CodFilial":
                    context.CodFilial = Convert.ToInt32(value);
                    break;
                case "EduTipoUsr":
                    context.EduTipoUsr = (String)value;
                    break;
                case "RhTipoUsr":
                    context.RhTipoUsr = (String)value;
                    break;
                case "ChapaFuncionario":
                    context.ChapaFuncionario = (String)value;
                    break;
                case "CodigoExterno":
                    context.CodigoExterno = (String)value;
                    break;
                case "ExercicioFiscal":
                    context.ExercicioFiscal = Convert.ToInt32(value);
                    break;
            }
        }

        private void bAvancar_Click(object sender, EventArgs e)
        {
            ChangeStep(bAvancar);
            // Runs after the step change so the finish check sees the selection just stored.
            ReadyToFinish();
        }

        private void bVoltar_Click(object sender, EventArgs e)
        {
            ChangeStep(bVoltar);
        }

        private void SOLRITRAFormContext_Load(object sender, EventArgs e)
        {
            lblStep0Msg1.Text = Resources.SLibContextWizardTitle;
            lblStep0Msg2.Text = Resources.SLibContextWizardDescription;
            lblStep0Msg4.Text = Resources.SLibContextWizardAvancar;
            Text = Resources.SLibCaptionFormContext;

            context = SOLRITRASession.Context;
            Step0();
        }

        private void cmbAvailableOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbAvailableOptions.Items.Count > 0)
            if (cmbAvailableOptions.SelectedIndex < 0 )
            {
            }
        }

        private void bCancelar_Click(object sender, EventArgs e)
        {
            UpdateCtxValue();
            // OK is set only by ReadyToFinish or FinishOk; a plain Cancel closes without touching
            // the session context.
            if (bCancelar.DialogResult == DialogResult.OK)
            {
                // The working copy is copied by round-tripping through its string form, then
                // stored on the server as the last context.
                SOLRITRASession.Context.FromString(newcontext.ToString());
                SOLRITRASession.Context.SetUnloadedProperties("", module);
                SOLRITRASession.Context.ContextServer.SetLastContext(newcontext);
            }
            Close();
        }

        private void ReadyToFinish()
        {
            UpdateCtxValue();
            // With nothing unloaded, the button becomes Conclude and the Enter key triggers it;
            // otherwise it reverts to Cancel on Escape.
            if (String.IsNullOrEmpty(newcontext.GetUnloadedProperties(module)))
            {
                bCancelar.Text = Resources.SLibCaptionFormWizardConcluir;
                CancelButton = null;
                AcceptButton = bCancelar;
                bCancelar.DialogResult = DialogResult.OK;
            }
            else
            {
                bCancelar.Text = Resources.SLibMsgBoxExCancel;
                AcceptButton = null;
                CancelButton = bCancelar;
                bCancelar.DialogResult = DialogResult.Cancel;
                _propertiesOld = _propertiesarray;
                // Copies the choices into context so the next GetUnloadedProperties call in Step1
                // reflects them.
                context.FromString(newcontext.ToString());
            }

        }


        private void FinishOk()
        {
            UpdateCtxValue();
            bCancelar.DialogResult = DialogResult.OK;
            // PerformClick routes through bCancelar_Click so the OK save path runs before the form
            // closes.
            bCancelar.PerformClick();
            Close();
        }

        private void SOLRITRAFormContext_Shown(object sender, EventArgs e)
        {
            // The working copy is taken before context is replaced, so it keeps the session's
            // current values and unloaded list.
            newcontext.FromString(context.ToString());
            context = context.GetLastContext();
            context.SetUnloadedProperties("", module);
            _propertiesarray = newcontext.GetUnloadedProperties(module).Split(';');
            bool defenderultimocontexto = true;

            foreach (String prop in _propertiesarray)
            {
                if (!String.IsNullOrEmpty(prop))
                {
                    DataSet ds = context.ContextServer.GetPropertyOptions(context, prop, module);
                    DataTable tabopt = ds.Tables["Options"];
                    // A property with a single option is set on both contexts; any property with
                    // zero or several options means the wizard must be shown.
                    if (tabopt.Rows.Count == 1)
                    {
                        SetContextValue(context, prop, tabopt.Rows[0][0]);
                        SetContextValue(newcontext, prop, tabopt.Rows[0][0]);
                    }
                    else
                        defenderultimocontexto = false;
                }
            }
            if (String.IsNullOrEmpty(context.GetUnloadedProperties(module)) && defenderultimocontexto)
            {
                FinishOk();
            }
            else
            {
                // Before building the summary, context is overwritten with the working copy,
                // including any values filled in automatically above.
                context.FromString(newcontext.ToString());
                DataSet ds = context.ContextServer.GetPropertiesSummary(context, "G");
                DataTable tabopt = ds.Tables[0];
                summaryview = tabopt.DefaultView;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pnlStep1 = new System.Windows.Forms.Panel();
            this.cmbAvailableOptions = new System.Windows.Forms.ComboBox();
            this.lblStep1Msg1 = new System.Windows.Forms.Label();
            this.pnlStep0 = new System.Windows.Forms.Panel();
            this.lblStep0Msg4 = new System.Windows.Forms.Label();
            this.lblStep0Msg2 = new System.Windows.Forms.Label();
            this.lblStep0Msg1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.bVoltar = new System.Windows.Forms.Button();
            this.bAvancar = new System.Windows.Forms.Button();
            this.bCancelar = new System.Windows.Forms.Button();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.pnlStep1.SuspendLayout();
            this.pnlStep0.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.pnlTop, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(498, 359);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.pnlStep1);
            this.panel2.Controls.Add(this.pnlStep0);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 50);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(498, 259);
            this.panel2.TabIndex = 2;
            // 
            // pnlStep1
            // 
            this.pnlStep1.Controls.Add(this.cmbAvailableOptions);
            this.pnlStep1.Controls.Add(this.lblStep1Msg1);
            this.pnlStep1.Location = new System.Drawing.Point(0, 0);
            this.pnlStep1.Margin = new System.Windows.Forms.Padding(0);
            this.pnlStep1.Name = "pnlStep1";
            this.pnlStep1.Size = new System.Drawing.Size(219, 259);
            this.pnlStep1.TabIndex = 4;
            // 
            // cmbAvailableOptions
            // 
            this.cmbAvailableOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAvailableOptions.FormattingEnabled = true;
            this.cmbAvailableOptions.Location = new System.Drawing.Point(145, 39);
            this.cmbAvailableOptions.Name = "cmbAvailableOptions";
            this.cmbAvailableOptions.Size = new System.Drawing.Size(315, 21);
            this.cmbAvailableOptions.TabIndex = 1;
            this.cmbAvailableOptions.SelectedIndexChanged += new System.EventHandler(this.cmbAvailableOptions_SelectedIndexChanged);
            // 
            // lblStep1Msg1
            // 
            this.lblStep1Msg1.AutoSize = true;
            this.lblStep1Msg1.Location = new System.Drawing.Point(142, 21);
            this.lblStep1Msg1.Name = "lblStep1Msg1";
            this.lblStep1Msg1.Size = new System.Drawing.Size(109, 13);
            this.lblStep1Msg1.TabIndex = 0;
            this.lblStep1Msg1.Text = "Título da Propriedade";
            // 
            // pnlStep0
            // 
            this.pnlStep0.Controls.Add(this.lblStep0Msg4);
            this.pnlStep0.Controls.Add(this.lblStep0Msg2);
            this.pnlStep0.Controls.Add(this.lblStep0Msg1);
            this.pnlStep0.Location = new System.Drawing.Point(271, 70);
            this.pnlStep0.Margin = new System.Windows.Forms.Padding(0);
            this.pnlStep0.Name = "pnlStep0";
            this.pnlStep0.Size = new System.Drawing.Size(227, 189);
            this.pnlStep0.TabIndex = 3;
            // 
            // lblStep0Msg4
            // 
            this.lblStep0Msg4.Location = new System.Drawing.Point(143, 175);
            this.lblStep0Msg4.Name = "lblStep0Msg4";
            this.lblStep0Msg4.Size = new System.Drawing.Size(259, 19);
            this.lblStep0Msg4.TabIndex = 2;
            this.lblStep0Msg4.Text = "Para continuar, clique em avançar";
            // 
            // lblStep0Msg2
            // 
            this.lblStep0Msg2.Location = new System.Drawing.Point(143, 63);
            this.lblStep0Msg2.Name = "lblStep0Msg2";
            this.lblStep0Msg2.Size = new System.Drawing.Size(334, 96);
            this.lblStep0Msg2.TabIndex = 1;
            this.lblStep0Msg2.Text = "Bem-vindo ao assistente de configuração de \r\ncontexto";
            // 
            // lblStep0Msg1
            // 
            this.lblStep0Msg1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblStep0Msg1.Location = new System.Drawing.Point(143, 0);
            this.lblStep0Msg1.Name = "lblStep0Msg1";
            this.lblStep0Msg1.Size = new System.Drawing.Size(334, 52);
            this.lblStep0Msg1.TabIndex = 0;
            this.lblStep0Msg1.Text = "Assistente para configuração de contexto";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.bVoltar);
            this.panel1.Controls.Add(this.bAvancar);
            this.panel1.Controls.Add(this.bCancelar);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 309);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(498, 50);
            this.panel1.TabIndex = 0;
            // 
            // bVoltar
            // 
            this.bVoltar.Location = new System.Drawing.Point(236, 15);
            this.bVoltar.Name = "bVoltar";
            this.bVoltar.Size = new System.Drawing.Size(75, 23);
            this.bVoltar.TabIndex = 2;
            this.bVoltar.Text = "< Voltar";
            this.bVoltar.UseVisualStyleBackColor = true;
            this.bVoltar.Visible = false;
            this.bVoltar.Click += new System.EventHandler(this.bVoltar_Click);
            // 
            // bAvancar
            // 
            this.bAvancar.Location = new System.Drawing.Point(317, 15);
            this.bAvancar.Name = "bAvancar";
            this.bAvancar.Size = new System.Drawing.Size(75, 23);
            this.bAvancar.TabIndex = 1;
            this.bAvancar.Text = "Avançar >";
            this.bAvancar.UseVisualStyleBackColor = true;
            this.bAvancar.Click += new System.EventHandler(this.bAvancar_Click);
            // 
            // bCancelar
            // 
            this.bCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancelar.Location = new System.Drawing.Point(411, 15);
            this.bCancelar.Name = "bCancelar";
            this.bCancelar.Size = new System.Drawing.Size(75, 23);
            this.bCancelar.TabIndex = 0;
            this.bCancelar.Text = "Cancelar";
            this.bCancelar.UseVisualStyleBackColor = true;
            this.bCancelar.Click += new System.EventHandler(this.bCancelar_Click);
            // 
            // pnlTop
            // 
            this.pnlTop.BackgroundImage = Resources.SOLRITRAPanelTop;
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Margin = new System.Windows.Forms.Padding(0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(498, 50);
            this.pnlTop.TabIndex = 1;
            this.pnlTop.Visible = false;
            // 
            // SOLRITRAFormContext
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = Resources.corporerm_fundo_tela;
            this.CancelButton = this.bCancelar;
            this.ClientSize = new System.Drawing.Size(498, 359);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SOLRITRAFormContext";
            this.ShowIcon = false;
            this.Text = "SOLRITRAFormContext";
            this.Load += new System.EventHandler(this.SOLRITRAFormContext_Load);
            this.Shown += new System.EventHandler(this.SOLRITRAFormContext_Shown);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.pnlStep1.ResumeLayout(false);
            this.pnlStep1.PerformLayout();
            this.pnlStep0.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
