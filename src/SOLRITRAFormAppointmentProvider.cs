/*
 * A wizard form that sends a grid view's data to an appointment calendar. On load, it reads the
 * grid's columns into a shared table. It fills one picker with the date columns and another with
 * the string columns. Before the action runs, it copies the chosen description, colour, filter,
 * label column and date column into the appointment parameters. LoadColumns must run before the
 * two loaders that filter its table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
    public class SOLRITRAFormAppointmentProvider : SOLRITRAFormParamsProc
    {
        private SOLRITRAFormGridView formgridview;

        private SOLRITRAActionGridView action;

        private SOLRITRAParamsAppointmentProvider pars;

        /// <summary>
        /// One row per usable grid column, holding its name, caption and value type name; the
        /// combos and the label lookup in BeforeExecute all read it.
        /// </summary>
        private DataTable columns = new DataTable();

        private IContainer components = null;

        private SOLRITRAComboBox cDataCompromisso;

        private TabPage tabStep2;

        private SOLRITRATextBox tbDescricao;

        private DevExpress.XtraEditors.ColorEdit colorEdit1;

        private Label label1;

        private SOLRITRAComboBox cbDescricao;

        private SOLRITRAPanelTopWizard solritraPanelTopWizard1;


        public SOLRITRAFormAppointmentProvider()
        {
            InitializeComponent();
        }


        private void SOLRITRAFormAppointmentProvider_Load(object sender, EventArgs e)
        {
            // The owner action, its grid form and the typed parameters are captured here because
            // the BeforeExecute handler relies on all three.
            action = (SOLRITRAActionGridView)Action.OwnerData;
            formgridview = (SOLRITRAFormGridView)action.FormView;
            pars = (SOLRITRAParamsAppointmentProvider)Parameters;

            tbDescricao.Text = action.Caption;

            LoadColumns();
            LoadDateColumns();
            LoadStringColumns();
            
        }

        private void LoadColumns()
        {
            columns.Columns.Add("COLUMNNAME", typeof(string));
            columns.Columns.Add("COLUMNCAPTION", typeof(string));
            columns.Columns.Add("COLUMNTYPE", typeof(string));

            // Columns with no value type or an empty header are skipped, so hidden or helper
            // columns never reach the pickers.
            foreach (DataGridViewColumn column in formgridview.dataGrid.Columns)
            {
                if (column.ValueType == null || string.IsNullOrEmpty(column.HeaderText))
                    continue;
                columns.Rows.Add(column.Name, column.HeaderText, column.ValueType.ToString());
            }
        }

        private void LoadDateColumns()
        {
            var view = columns.DefaultView;
            // For example, a DateTime column is stored as "System.DateTime" and matches this
            // filter.
            view.RowFilter = "COLUMNTYPE = '" + typeof(DateTime).ToString() + "'";

            cDataCompromisso.DataSource = view;
            cDataCompromisso.DisplayMember = "COLUMNCAPTION";
            cDataCompromisso.ValueMember = "COLUMNNAME";

            // With exactly one date column there is nothing to choose, so the date step is dropped
            // and the column is fixed now.
            if (view.Count == 1)
            {
                tbcWizard.TabPages.Remove(tabStep1);

                pars.DateColumn = view[0]["COLUMNNAME"].ToString();
            }
        }

        private void LoadStringColumns()
        {
            // A copy is used because both pickers would otherwise share columns.DefaultView, and
            // this filter would replace the date filter.
            DataTable dt = columns.Copy();
            var view = dt.DefaultView;
            view.RowFilter = "COLUMNTYPE = '" + typeof(string).ToString() + "'";

            cbDescricao.DataSource = view;
            cbDescricao.ValueMember = "COLUMNNAME";
            cbDescricao.DisplayMember = "COLUMNCAPTION";
        }
        

        private void SOLRITRAFormAppointmentProvider_BeforeExecute(object sender, EventArgs e)
        {
            pars.Description = tbDescricao.Text;
            pars.Color = colorEdit1.Color;

            pars.Filter = string.Empty;
            if (formgridview.filter.SelectedFilter != null)
                pars.Filter = formgridview.filter.SelectedFilter.Expression.GetSQLExpression();
            else
            {
                object[] parameters = action.MasterFilter;
                // The first element is the filter expression and the rest are its parameters; for
                // a length of 3, Filter becomes element 0 and Parameters becomes elements 1 and 2.
                // A null array or a length of 1 leaves Filter empty.
                if (action.MasterFilter != null && action.MasterFilter.Length > 1)
                {
                    object[] filterParameters = new object[action.MasterFilter.Length - 1];
                    for (int i = 0; i < action.MasterFilter.Length - 1; i++)
                        filterParameters[i] = action.MasterFilter[i + 1];

                    this.pars.Filter = parameters[0].ToString();
                    this.pars.Parameters = filterParameters;
                }
            }


            // For "A.B.Send", the target name is "Send".
            string[] actionName = action.ToString().Split('.');
            pars.TargetActionName = actionName[actionName.Length - 1];

            // Quotes are doubled so the caption is valid in the Select expression; a typed caption
            // that matches no column is used as the label text itself.
            DataRow[] rows = columns.Select(string.Format("COLUMNCAPTION = '{0}'", (cbDescricao.Text ?? string.Empty).Replace("'", "''")));
            if (rows.Length == 0)
                pars.Label = cbDescricao.Text;
            else
                pars.Label = rows[0]["COLUMNNAME"].ToString();

            // Still empty when Load found zero or several date columns, so the user's choice from
            // the date step is used.
            if (string.IsNullOrEmpty(pars.DateColumn))
                pars.DateColumn = ((DataRowView)cDataCompromisso.SelectedItem)["COLUMNNAME"].ToString();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Código gerado pelo Windows Form Designer

        
        /// <summary>
        /// The SetChildIndex calls put the tabs in the order step0, step1, step2, stepN, which
        /// places the details step before the final step.
        /// </summary>
        private void InitializeComponent()
        {
            this.cDataCompromisso = new CyroTro.WinForms.SOLRITRAComboBox();
            this.tabStep2 = new System.Windows.Forms.TabPage();
            this.cbDescricao = new CyroTro.WinForms.SOLRITRAComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.colorEdit1 = new DevExpress.XtraEditors.ColorEdit();
            this.tbDescricao = new CyroTro.WinForms.SOLRITRATextBox();
            this.solritraPanelTopWizard1 = new CyroTro.WinForms.SOLRITRAPanelTopWizard();
            ((System.ComponentModel.ISupportInitialize)(this.tbcWizard)).BeginInit();
            this.tbcWizard.SuspendLayout();
            this.tabStep0.SuspendLayout();
            this.tabStep1.SuspendLayout();
            this.tabStepN.SuspendLayout();
            this.pnlStepN.SuspendLayout();
            this.pnlStep0.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.pnlWizard.SuspendLayout();
            this.tabStep2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.colorEdit1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tbcWizard
            // 
            this.tbcWizard.Controls.Add(this.tabStep2);
            this.tbcWizard.Controls.SetChildIndex(this.tabStepN, 0);
            this.tbcWizard.Controls.SetChildIndex(this.tabStep2, 0);
            this.tbcWizard.Controls.SetChildIndex(this.tabStep1, 0);
            this.tbcWizard.Controls.SetChildIndex(this.tabStep0, 0);
            // 
            // tabStep1
            // 
            this.tabStep1.Controls.Add(this.cDataCompromisso);
            this.tabStep1.Controls.SetChildIndex(this.cDataCompromisso, 0);
            this.tabStep1.Controls.SetChildIndex(this.pnlTop1, 0);
            // 
            // lblStep0Msg2
            // 
            this.lblStep0Msg2.Text = "Esse assistente vai ajudá-lo a publicar os dados da visão na agenda de compromissos" +
                ", respeitando as permissões e filtro utilizado na visão.\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n" +
                "Para continuar, clique em \'Avançar\'";
            // 
            // lblStep0Msg1
            // 
            this.lblStep0Msg1.Text = "Bem-vindo ao Assistente de Publicação de Dados na Agenda";
            // 
            // pnlTop1
            // 
            this.pnlTop1.StepMsg1 = "Data do Compromisso";
            this.pnlTop1.StepMsg2 = "Selecione a coluna de data que vai determinar a data e horário do compromisso";
            // 
            // cDataCompromisso
            // 
            this.cDataCompromisso.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cDataCompromisso.Label.Caption = "Data do Compromisso";
            this.cDataCompromisso.Label.Width = 115;
            this.cDataCompromisso.Location = new System.Drawing.Point(56, 118);
            this.cDataCompromisso.Name = "cDataCompromisso";
            this.cDataCompromisso.Size = new System.Drawing.Size(285, 21);
            this.cDataCompromisso.TabIndex = 1;
            // 
            // tabStep2
            // 
            this.tabStep2.Controls.Add(this.cbDescricao);
            this.tabStep2.Controls.Add(this.label1);
            this.tabStep2.Controls.Add(this.colorEdit1);
            this.tabStep2.Controls.Add(this.tbDescricao);
            this.tabStep2.Controls.Add(this.solritraPanelTopWizard1);
            this.tabStep2.Location = new System.Drawing.Point(4, 4);
            this.tabStep2.Name = "tabStep2";
            this.tabStep2.Size = new System.Drawing.Size(490, 307);
            this.tabStep2.TabIndex = 3;
            this.tabStep2.Text = "Step2";
            this.tabStep2.UseVisualStyleBackColor = true;
            // 
            // cbDescricao
            // 
            this.cbDescricao.Label.Caption = "Descrição do Compromisso";
            this.cbDescricao.Label.Width = 138;
            this.cbDescricao.Location = new System.Drawing.Point(50, 208);
            this.cbDescricao.Name = "cbDescricao";
            this.cbDescricao.Size = new System.Drawing.Size(327, 21);
            this.cbDescricao.TabIndex = 5;
            this.cbDescricao.Text = "solritraComboBox1";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(47, 158);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(122, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Cor da Fonte de Dados:";
            // 
            // colorEdit1
            // 
            this.colorEdit1.EditValue = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.colorEdit1.Location = new System.Drawing.Point(190, 155);
            this.colorEdit1.Name = "colorEdit1";
            this.colorEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.colorEdit1.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.colorEdit1.Properties.LookAndFeel.UseWindowsXPTheme = true;
            this.colorEdit1.Properties.StoreColorAsInteger = true;
            this.colorEdit1.Size = new System.Drawing.Size(187, 20);
            this.colorEdit1.TabIndex = 3;
            // 
            // tbDescricao
            // 
            this.tbDescricao.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbDescricao.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tbDescricao.Label.Caption = "Descrição da Fonte de Dados:";
            this.tbDescricao.Label.Width = 151;
            this.tbDescricao.Location = new System.Drawing.Point(50, 111);
            this.tbDescricao.Name = "tbDescricao";
            this.tbDescricao.Size = new System.Drawing.Size(327, 20);
            this.tbDescricao.TabIndex = 1;
            this.tbDescricao.Text = "solritraTextBox1";
            // 
            // solritraPanelTopWizard1
            // 
            this.solritraPanelTopWizard1.Dock = System.Windows.Forms.DockStyle.Top;
            this.solritraPanelTopWizard1.Location = new System.Drawing.Point(0, 0);
            this.solritraPanelTopWizard1.Name = "solritraPanelTopWizard1";
            this.solritraPanelTopWizard1.Size = new System.Drawing.Size(490, 67);
            this.solritraPanelTopWizard1.StepMsg1 = "Detalhes da Fonte de Dados";
            this.solritraPanelTopWizard1.StepMsg2 = "Selecione a cor, a descrição da fonte de dados e a descrição do compromisso";
            this.solritraPanelTopWizard1.TabIndex = 0;
            // 
            // SOLRITRAFormAppointmentProvider
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(498, 383);
            this.Name = "SOLRITRAFormAppointmentProvider";
            this.Text = "SOLRITRAFormAppointmentProvider";
            this.Load += new System.EventHandler(this.SOLRITRAFormAppointmentProvider_Load);
            this.BeforeExecute += new System.EventHandler(this.SOLRITRAFormAppointmentProvider_BeforeExecute);
            ((System.ComponentModel.ISupportInitialize)(this.tbcWizard)).EndInit();
            this.tbcWizard.ResumeLayout(false);
            this.tabStep0.ResumeLayout(false);
            this.tabStep1.ResumeLayout(false);
            this.tabStep1.PerformLayout();
            this.tabStepN.ResumeLayout(false);
            this.pnlStepN.ResumeLayout(false);
            this.pnlStep0.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.pnlWizard.ResumeLayout(false);
            this.tabStep2.ResumeLayout(false);
            this.tabStep2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.colorEdit1.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
