/*
 * Runs a process as a wizard dialog: it gathers the parameters, then either runs the job through
 * SOLRITRAJobClient or, when scheduling is allowed and a recurrence is chosen, submits it with a
 * start date and pattern. OnLoad inserts a recurrence page before the last tab and appends a
 * progress page at the end. Next, Finish and UpdateButtons route around these pages using the
 * wait-for-execution menu item and the recurrence frame. When the run is waited on, the progress
 * control's Finished event swaps in a result viewer and offers a restart. Action and ProcessServer
 * must be set before the form loads, because OnLoad dereferences both.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using CyroTro.Jobs;
using CyroTro.WinForms.Jobs;
using CyroTro.WinForms.Controls;
using System.Reflection;

namespace CyroTro.WinForms
{
    /// <summary>
    /// Description résumée de SOLRITRAFormParamsProc.
    /// </summary>
    public class SOLRITRAFormParamsProc : SOLRITRAFormWizard, IRMSFormParamsProc, IRMSForm
    {
        private System.Windows.Forms.ContextMenuStrip contextMenuOptions;
        /// <summary>
        /// Starts checked. When checked, ExecuteJob is called synchronously and the progress page
        /// is enabled; when unchecked, the job runs without waiting and UpdateButtons disables the
        /// progress page.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem menuItemWaitExec;
        private System.Windows.Forms.Label lblStep0Msg3;
        private System.Windows.Forms.TextBox txtStep0ProcDesc;
        /// <summary>
        /// Editable copy of the description on the final step. Its TextChanged handler writes back
        /// into txtStep0ProcDesc, and Finish appends its trimmed text to the process name.
        /// </summary>
        private System.Windows.Forms.TextBox txtStep0ProcDescFinish;
        private System.Windows.Forms.Label lblStepNMsg3;
        private System.Windows.Forms.Panel pnlDescription0;
        private System.Windows.Forms.Panel pnlDescriptionN;
        private System.Windows.Forms.ToolStripMenuItem menuItemSendMail;
        private DataRow[] _selectedRows;
        private IRMSProcess _processServer;
        private SOLRITRAActionProc _action;
        /// <summary>
        /// Created on the first job completion and only hidden or shown after that.
        /// </summary>
        private System.Windows.Forms.Button restartButton;
        /// <summary>
        /// Read once per instance. It picks the description box colors and whether the final step's
        /// background image is swapped.
        /// </summary>
        private bool isRemote = SOLRITRAUtils.IsRemoteSession;
        /// <summary>
        /// Only stored and returned by the obsolete CheckAsyncExecuteVisible property.
        /// </summary>
        private bool _checkAsyncExecute = false;
        [Category("GARMEREL Sistemas")]
        public event EventHandler BeforeExecute;
        /// <summary>
        /// Raised only from DoOnJobFinished, so a scheduled submission or a run that is not waited
        /// on does not raise it from this form.
        /// </summary>
        [Category("GARMEREL Sistemas")]
        public event EventHandler AfterExecute;

        //
        // Páginas personalizadas[0]...[n]
        //
        private System.Windows.Forms.TabPage pageRecurrence = null;
        /// <summary>
        /// Stays null unless Action.AllowSchedule is true, so every read of it is guarded by that
        /// flag or a null check.
        /// </summary>
        private CyroTro.WinForms.Jobs.SOLRITRAFrameRecurrence frameRecurrence = null;

        /// <summary>
        /// These four are created together by CreateProgressPage, so a non-null pageProgress
        /// implies the others exist.
        /// </summary>
        private System.Windows.Forms.TabPage pageProgress = null;
        private SOLRITRAPanelTopWizard panelProgress = null;
        private CyroTro.WinForms.Jobs.SOLRITRAJobProgress controlProgress = null;
        private CyroTro.WinForms.Jobs.SOLRITRAJobResultViewer resultProgress = null;

        public SOLRITRAFormParamsProc()
        {
            //
            // Requis pour la prise en charge du Concepteur Windows Form
            //
            InitializeComponent();

            // Outside a remote session the box gets a fixed RGB color. In one, it takes its
            // grandparent's background so it blends in. txtStep0ProcDescFinish_Leave repeats this
            // choice.
            if (!isRemote)
                txtStep0ProcDescFinish.BackColor = System.Drawing.Color.FromArgb(183,236,182);
            else
                txtStep0ProcDescFinish.BackColor = txtStep0ProcDescFinish.Parent.Parent.BackColor;

            VerifyRemote();
        }


        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormParamsProc));
            this.contextMenuOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemWaitExec = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSendMail = new System.Windows.Forms.ToolStripMenuItem();
            this.lblStep0Msg3 = new System.Windows.Forms.Label();
            this.txtStep0ProcDesc = new System.Windows.Forms.TextBox();
            this.txtStep0ProcDescFinish = new System.Windows.Forms.TextBox();
            this.lblStepNMsg3 = new System.Windows.Forms.Label();
            this.pnlDescription0 = new System.Windows.Forms.Panel();
            this.pnlDescriptionN = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.tbcWizard)).BeginInit();
            this.tbcWizard.SuspendLayout();
            this.tabStep0.SuspendLayout();
            this.tabStep1.SuspendLayout();
            this.tabStepN.SuspendLayout();
            this.pnlStepN.SuspendLayout();
            this.pnlStep0.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.pnlWizard.SuspendLayout();
            this.contextMenuOptions.SuspendLayout();
            this.pnlDescription0.SuspendLayout();
            this.pnlDescriptionN.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbcWizard
            // 
            this.tbcWizard.SelectedIndexChanged += new System.EventHandler(this.tbcWizard_SelectedIndexChanged);
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            // 
            // pnlStepN
            // 
            this.pnlStepN.BackgroundImage = global::CyroTro.WinForms.Properties.Resources.ValrelinFundoTelaWizard;
            this.pnlStepN.Controls.Add(this.pnlDescriptionN);
            this.pnlStepN.Click += new System.EventHandler(this.pnlStepN_Click);
            this.pnlStepN.Controls.SetChildIndex(this.lblStepNMsg1, 0);
            this.pnlStepN.Controls.SetChildIndex(this.lblStepNMsg2, 0);
            this.pnlStepN.Controls.SetChildIndex(this.pnlDescriptionN, 0);
            // 
            // lblStepNMsg2
            // 
            resources.ApplyResources(this.lblStepNMsg2, "lblStepNMsg2");
            this.lblStepNMsg2.Click += new System.EventHandler(this.pnlStepN_Click);
            // 
            // lblStepNMsg1
            // 
            this.lblStepNMsg1.Click += new System.EventHandler(this.pnlStepN_Click);
            // 
            // pnlStep0
            // 
            this.pnlStep0.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.pnlStep0, "pnlStep0");
            this.pnlStep0.Controls.Add(this.pnlDescription0);
            this.pnlStep0.Controls.SetChildIndex(this.lblStep0Msg2, 0);
            this.pnlStep0.Controls.SetChildIndex(this.pnlDescription0, 0);
            this.pnlStep0.Controls.SetChildIndex(this.lblStep0Msg1, 0);
            // 
            // lblStep0Msg2
            // 
            resources.ApplyResources(this.lblStep0Msg2, "lblStep0Msg2");
            // 
            // pnlButtons
            // 
            this.pnlButtons.Click += new System.EventHandler(this.pnlStepN_Click);
            // 
            // contextMenuOptions
            // 
            this.contextMenuOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemWaitExec,
            this.menuItemSendMail});
            this.contextMenuOptions.Name = "contextMenuOptions";
            resources.ApplyResources(this.contextMenuOptions, "contextMenuOptions");
            // 
            // menuItemWaitExec
            // 
            this.menuItemWaitExec.Checked = true;
            this.menuItemWaitExec.CheckOnClick = true;
            this.menuItemWaitExec.CheckState = System.Windows.Forms.CheckState.Checked;
            this.menuItemWaitExec.Name = "menuItemWaitExec";
            resources.ApplyResources(this.menuItemWaitExec, "menuItemWaitExec");
            this.menuItemWaitExec.Click += new System.EventHandler(this.menuItemWaitExec_Click);
            // 
            // menuItemSendMail
            // 
            this.menuItemSendMail.CheckOnClick = true;
            this.menuItemSendMail.Name = "menuItemSendMail";
            resources.ApplyResources(this.menuItemSendMail, "menuItemSendMail");
            // 
            // lblStep0Msg3
            // 
            resources.ApplyResources(this.lblStep0Msg3, "lblStep0Msg3");
            this.lblStep0Msg3.BackColor = System.Drawing.Color.Transparent;
            this.lblStep0Msg3.Name = "lblStep0Msg3";
            // 
            // txtStep0ProcDesc
            // 
            resources.ApplyResources(this.txtStep0ProcDesc, "txtStep0ProcDesc");
            this.txtStep0ProcDesc.Name = "txtStep0ProcDesc";
            // 
            // txtStep0ProcDescFinish
            // 
            resources.ApplyResources(this.txtStep0ProcDescFinish, "txtStep0ProcDescFinish");
            this.txtStep0ProcDescFinish.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtStep0ProcDescFinish.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.txtStep0ProcDescFinish.Name = "txtStep0ProcDescFinish";
            this.txtStep0ProcDescFinish.TabStop = false;
            this.txtStep0ProcDescFinish.TextChanged += new System.EventHandler(this.txtStep0ProcDescFinish_TextChanged);
            this.txtStep0ProcDescFinish.Enter += new System.EventHandler(this.txtStep0ProcDescFinish_Enter);
            this.txtStep0ProcDescFinish.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtStep0ProcDescFinish_KeyDown);
            this.txtStep0ProcDescFinish.Leave += new System.EventHandler(this.txtStep0ProcDescFinish_Leave);
            this.txtStep0ProcDescFinish.MouseLeave += new System.EventHandler(this.txtStep0ProcDescFinish_MouseLeave);
            this.txtStep0ProcDescFinish.MouseMove += new System.Windows.Forms.MouseEventHandler(this.txtStep0ProcDescFinish_MouseMove);
            // 
            // lblStepNMsg3
            // 
            resources.ApplyResources(this.lblStepNMsg3, "lblStepNMsg3");
            this.lblStepNMsg3.BackColor = System.Drawing.Color.Transparent;
            this.lblStepNMsg3.Name = "lblStepNMsg3";
            // 
            // pnlDescription0
            // 
            this.pnlDescription0.BackColor = System.Drawing.Color.Transparent;
            this.pnlDescription0.Controls.Add(this.lblStep0Msg3);
            this.pnlDescription0.Controls.Add(this.txtStep0ProcDesc);
            resources.ApplyResources(this.pnlDescription0, "pnlDescription0");
            this.pnlDescription0.Name = "pnlDescription0";
            // 
            // pnlDescriptionN
            // 
            this.pnlDescriptionN.BackColor = System.Drawing.Color.Transparent;
            this.pnlDescriptionN.Controls.Add(this.lblStepNMsg3);
            this.pnlDescriptionN.Controls.Add(this.txtStep0ProcDescFinish);
            resources.ApplyResources(this.pnlDescriptionN, "pnlDescriptionN");
            this.pnlDescriptionN.Name = "pnlDescriptionN";
            this.pnlDescriptionN.Click += new System.EventHandler(this.pnlStepN_Click);
            // 
            // SOLRITRAFormParamsProc
            // 
            resources.ApplyResources(this, "$this");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SOLRITRAFormParamsProc";
            this.OptionsMenu = this.contextMenuOptions;
            this.Controls.SetChildIndex(this.pnlButtons, 0);
            this.Controls.SetChildIndex(this.pnlWizard, 0);
            ((System.ComponentModel.ISupportInitialize)(this.tbcWizard)).EndInit();
            this.tbcWizard.ResumeLayout(false);
            this.tabStep0.ResumeLayout(false);
            this.tabStep1.ResumeLayout(false);
            this.tabStepN.ResumeLayout(false);
            this.pnlStepN.ResumeLayout(false);
            this.pnlStep0.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.pnlWizard.ResumeLayout(false);
            this.contextMenuOptions.ResumeLayout(false);
            this.pnlDescription0.ResumeLayout(false);
            this.pnlDescription0.PerformLayout();
            this.pnlDescriptionN.ResumeLayout(false);
            this.pnlDescriptionN.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Shows the wizard modally and turns a Cancel result into SOLRITRAAbortException. Cancel
        /// closes with OK once a waited-on run has finished, so that case does not throw.
        /// </summary>
        public virtual void Execute()
        {
            if (ShowDialog() == DialogResult.Cancel)
                throw new SOLRITRAAbortException();
        }

        [Browsable(false)]
        public DataRow[] SelectedRows
        {
            get { return _selectedRows; }
            set { _selectedRows = value; }
        }

        [Browsable(false)]
        public SOLRITRAParamsProc Parameters
        {
            // Proxies Action.Params. It reads as null while Action is null, and setting it then
            // has no effect.
            get
            {
                if (Action != null)
                    return Action.Params;
                return null;
            }
            set
            {
                if (Action != null)
                    Action.Params = value;
            }
        }

        [Browsable(false)]
        public IRMSProcess ProcessServer
        {
            get { return _processServer; }
            set { _processServer = value; }
        }

        [Browsable(false)]
        public SOLRITRAActionProc Action
        {
            get { return _action; }
            set { _action = value; }
        }

        internal bool IsAsyncExecute
        {
            // A scheduled recurrence counts as asynchronous whatever the menu says. The &&
            // short-circuits, so frameRecurrence is read only when AllowSchedule is true, which is
            // the case where OnLoad creates it.
            get
            {
                if (Action.AllowSchedule && frameRecurrence.IsScheduled)
                    return true;
                return !menuItemWaitExec.Checked;
            }
        }
        [Obsolete("Não utilizar. Será removida no futuro.")]
        public bool CheckAsyncExecuteVisible
        {
            get { return _checkAsyncExecute; }
            set { _checkAsyncExecute = value; }
        }

        /// <summary>
        /// Set by ExecuteProcess and by a restart, and cleared in OnShown.
        /// </summary>
        internal SOLRITRAJobID JobID { get; set; }

        protected override void SetupTabPages()
        {
            // In single-page mode the first step is disabled. The final step stays enabled only
            // when the tab control holds exactly two tabs.
            tabStep0.Enabled = !ShowOnlyOnePage;
            tabStepN.Enabled = !ShowOnlyOnePage || tbcWizard.TabCount == 2;
            // Back stays visible in single-page mode when scheduling is allowed, so the recurrence
            // page can still be left.
            btnBack.Visible = !ShowOnlyOnePage || Action.AllowSchedule;
        }

        /// <summary>
        /// Switches to single-page mode when few pages are enabled. With scheduling the limit is 5,
        /// otherwise 4; the extra page is the recurrence page. Example: 5 enabled tabs with
        /// AllowSchedule sets ShowOnlyOnePage, and 5 without it does not. This method never sets
        /// the mode back to false.
        /// </summary>
        protected override void RefreshTabControl()
        {
            _refreshingTabControl = true;
            try
            {
                int count = 0;

                foreach (TabPage page in tbcWizard.TabPages)
                    if (page.Enabled) count++;

                if ( ((   count <= 5 && Action.AllowSchedule) ||
                     (   count <= 4 && !Action.AllowSchedule)) && !AlwaysShowTabPages)

                    ShowOnlyOnePage = true;

                PageIndex = 0;
            }
            finally
            {
                // Cleared in finally, so an exception while counting cannot leave the refreshing
                // flag set.
                _refreshingTabControl = false;
            }
        }
    
        protected override void UpdateButtons()
        {
            // On page 1, Back is enabled only when tabStep0 is enabled, because in single-page
            // mode there is no earlier page to return to.
            btnBack.Enabled = PageIndex > 0 && (PageIndex > 1 || tabStep0.Enabled);

            // && binds tighter than ||, so this reads "second-to-last page, or third-to-last page
            // in single-page mode". Example: with PageCount 5, index 3 always shows the execute
            // caption, and index 2 shows it only when ShowOnlyOnePage is set.
            if (PageIndex == PageCount - 2 || PageIndex == PageCount - 3 && ShowOnlyOnePage)
                btnNext.Text = Properties.Resources.SLibCaptionFormParamsExecutar;
            else
                btnNext.Text = Properties.Resources.SLibCaptionFormWizardAvancar;

            if (pageProgress != null)
                pageProgress.Enabled = menuItemWaitExec.Checked;
        }

        protected override void OnLoad(EventArgs e)
        {
            if (DesignMode)
                return;

            int insertIndex;
            // The recurrence page goes before whatever tab is last at this point, before the
            // progress page exists.
            if (Action.AllowSchedule && pageRecurrence == null)
            {
                CreateRecurrencePage();
                insertIndex = tbcWizard.TabPages.Count - 1;
                tbcWizard.TabPages.Insert(insertIndex, pageRecurrence);
            }

            //Adiciona Página de Progresso - INÍCIO
            if (pageProgress == null)
            {
                // The progress page is appended last. RefreshTabControl then runs again so its
                // page count includes the new pages.
                CreateProgressPage();
                insertIndex = tbcWizard.TabPages.Count;
                tbcWizard.TabPages.Insert(insertIndex, pageProgress);
                RefreshTabControl();
            }
            //Adiciona Página de Progresso - FIM

            SOLRITRAProcessSupport support = ProcessServer.GetProcessSupport();
            // Without server SendMail support, the item is also unchecked so that ExecuteProcess
            // sends false in Parameters.SendMail.
            if (!((support & SOLRITRAProcessSupport.SendMail) == SOLRITRAProcessSupport.SendMail))
            {
                menuItemSendMail.Visible = false;
                menuItemSendMail.Checked = false;
                menuItemSendMail.Enabled = false;
            }
            menuItemWaitExec.Enabled = SOLRITRAJobClient.IsThreeTier();
            // The Options button is hidden when neither menu item can be used.
            btnOptions.Visible = menuItemSendMail.Enabled || menuItemWaitExec.Enabled;

            base.OnLoad(e);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            JobID = null; // Zera o JobID para relançar o trabalho, se for o caso.
        }

        /// <summary>
        /// Returns the first enabled tab after the start index, or start + 1 when none is enabled,
        /// even if that lies past the end. Example: tabs 0–4 with tab 3 disabled, starting at 2,
        /// returns 4.
        /// </summary>
        private int GetNextEnabledPageIndex(int startingPageIndex)
        {
            for (int i = startingPageIndex + 1; i < tbcWizard.TabPages.Count; i++)
            {
                if (tbcWizard.TabPages[i].Enabled)
                    return i;
            }
            return startingPageIndex + 1;
        }

        protected override void Next(ref int pageIndex)
        {
            // When the next page is the progress page: if the run is not waited on or is
            // scheduled, pageIndex is moved onto that page's index. Otherwise Finish starts the
            // job first. In both cases base.Next then runs.
            if (this.GetNextEnabledPageIndex(pageIndex) == tbcWizard.TabPages.IndexOf(pageProgress))
            {
                //Evita ir para página de progresso ou finalizar
                if (!menuItemWaitExec.Checked || 
                    frameRecurrence != null && frameRecurrence.IsScheduled)
                        pageIndex = this.GetNextEnabledPageIndex(pageIndex);
                else
                {
                    Finish();
                }
            } 
            base.Next(ref pageIndex);
        }

        protected override void Finish()
        {
            // Skipped on the progress page so that reaching it cannot start the job a second time.
            if (this.ActivePage != pageProgress)
            {
                if(txtStep0ProcDescFinish.Text.Trim() != "")
                    Parameters.ProcessName = string.Format("{0} [{1}]", Parameters.ProcessName, txtStep0ProcDescFinish.Text.Trim());

                if (Action.AllowSchedule && frameRecurrence.IsScheduled)
                    this.SubmitJob();
                else
                    this.ExecuteProcess();
            }
        }

        /// <summary>
        /// Looks up a public instance property by name and uses the DisplayName of its first
        /// ParamsProcAttribute, inherited ones included, otherwise the property name. An unknown
        /// name leaves the label unchanged.
        /// </summary>
        protected void SetDisplayLabel(Label lbl, SOLRITRAParamsProc parameters, string propName)
        {
            PropertyInfo info = parameters.GetType().GetProperty(propName, BindingFlags.Instance | BindingFlags.Public);
            if (info != null)
            {
                object[] atts = info.GetCustomAttributes(typeof(ParamsProcAttribute), true);
                if (atts.Length == 0)
                    lbl.Text = info.Name;
                else
                    lbl.Text = ((ParamsProcAttribute)atts[0]).DisplayName;
            }
        }

        protected override void Cancel()
        {
            // While a run is in progress, Cancel asks first. Yes cancels the job; No sets
            // DialogResult to None so the form stays open.
            if ((this.ActivePage == this.pageProgress) && (!controlProgress.IsCanceling) && (!controlProgress.IsFinished))
            {
                if (MessageBox.Show("Deseja cancelar a execução deste processo?", "Cancelar", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)  	
			    {
                    controlProgress.Cancel();
                }
                else
                {
                    this.DialogResult = DialogResult.None;
                }
            }
            else
            {
                // Once the job has finished, Cancel (captioned "Fechar") closes with OK rather
                // than cancelling, so Execute does not throw SOLRITRAAbortException after a completed
                // run.
                if (controlProgress == null || !controlProgress.IsFinished)
                    base.Cancel();
                else
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// On the progress page only Cancel stays visible, so the user cannot step away from a
        /// running job.
        /// </summary>
        protected override void PageEnter()
        {
            base.PageEnter ();
            if (this.ActivePage == this.pageProgress)
            {
                this.btnBack.Visible = false;
                this.btnNext.Visible = false;
                this.btnOptions.Visible = false;
            }
        }

        #region métodos de criação dos controles
        private void CreateRecurrencePage()
        {
            pageRecurrence = new TabPage("Recorrência");

            SOLRITRAPanelTopWizard panelTop = new SOLRITRAPanelTopWizard();
            panelTop.Parent = pageRecurrence;
            panelTop.Dock = DockStyle.Top;
            panelTop.StepMsg1 = "Agendamento do processo";
            panelTop.StepMsg2 = "Informe o padrão de execução e/ou repetição do processo";

            frameRecurrence = new CyroTro.WinForms.Jobs.SOLRITRAFrameRecurrence();
            frameRecurrence.Parent = pageRecurrence;
            frameRecurrence.Dock = DockStyle.Fill;
            frameRecurrence.BringToFront();

            // Grows the form by however much the frame's preferred size exceeds the top panel.
            // Example: preferred height 300 against a panel 60 high adds 240 to the form height.
            Size pageSize = frameRecurrence.GetPreferredSize(panelTop.ClientSize);
            if (pageSize.Height > panelTop.Height)
                this.Height += pageSize.Height - panelTop.Height;
            if (pageSize.Width > panelTop.Width)
                this.Width += pageSize.Width - panelTop.Width;
        }

        /// <summary>
        /// The result viewer starts hidden behind the progress control. Finished is subscribed once
        /// here, so a restarted run reuses the same handler.
        /// </summary>
        private void CreateProgressPage()
        {
            pageProgress = new TabPage("Executando");

            panelProgress = new SOLRITRAPanelTopWizard();
            panelProgress.Parent = pageProgress;
            panelProgress.Dock = DockStyle.Top;
            panelProgress.StepMsg1 = "Executando processo";
            panelProgress.StepMsg2 = "O processo está sendo executado";

            controlProgress = new CyroTro.WinForms.Jobs.SOLRITRAJobProgress();
            controlProgress.Parent = pageProgress;
            controlProgress.Dock = DockStyle.Fill;
            controlProgress.Finished += OnJobFinished;
            controlProgress.BringToFront();
            resultProgress = new CyroTro.WinForms.Jobs.SOLRITRAJobResultViewer();
            resultProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            resultProgress.Parent = this.pageProgress;
            resultProgress.Visible = false;
            controlProgress.BringToFront();
        }

        #endregion

        private void OnBeforeExecute()
        {
            if (BeforeExecute != null)
                BeforeExecute(this, new EventArgs());
        }

        private void OnAfterExecute()
		{
			if (AfterExecute != null)
				AfterExecute(this, new EventArgs());
		}

        /// <summary>
        /// Order matters: Initialize and Validate run first, so a validation exception stops
        /// anything from being sent. BeforeExecute handlers then run and can add parameters before
        /// the job is sent.
        /// </summary>
        public void ExecuteProcess()
        {
            Parameters.Initialize();
            Parameters.Validate();
            //
            // eventos customizados devem pegar suas propriedades
            // de parâmetros pelo atributo Parameters e adicioná-los
            // à coleção ao invés de passá-los diretamente pelo
            // construtor
            //
            this.OnBeforeExecute();
            Parameters.SendMail = menuItemSendMail.Checked;

            // Passes asynchronous = true when the run is not waited on. The returned ID is also
            // copied to Action.
            JobID = SOLRITRAJobClient.ExecuteJob(Parameters, !menuItemWaitExec.Checked);

            if (Action != null)
                Action.JobId = JobID;

            if (menuItemWaitExec.Checked)
            {
                int minWidth = 504;
                int minHeight = 409;
                // The form is raised to at least 504 by 409 and never shrunk. Example: 480 by 420
                // becomes 504 by 420.
                int newWidth = (minWidth > this.Size.Width ? minWidth : Size.Width);
                int newheight = (minHeight > this.Size.Height ? minHeight : Size.Height);
                if (Size.Width != newWidth || Size.Height != newheight)
                {
                    Size = new Size(newWidth, newheight);
                }

                resultProgress.Visible = false;
                controlProgress.Visible = true;
                controlProgress.BringToFront();

                controlProgress.JobID = JobID;
                controlProgress.Start();
            }
        }

        /// <summary>
        /// Finished may arrive off the UI thread. Invoke marshals the handler onto the UI thread
        /// and blocks until it has run.
        /// </summary>
        private void OnJobFinished(Object sender, EventArgs e)
        {
            if (this.InvokeRequired)
                this.Invoke(new DoOnJobFinishedDelegate(DoOnJobFinished));
            else
                DoOnJobFinished();
        }

        private delegate void DoOnJobFinishedDelegate();

        /// <summary>
        /// Swaps the progress control for the result viewer bound to the same JobID. The header
        /// shows the trimmed description in brackets, or nothing.
        /// </summary>
        private void DoOnJobFinished()
        {
             controlProgress.Visible = false;
             resultProgress.JobID = JobID;
             resultProgress.Visible = true;
             resultProgress.BringToFront();
             
             this.panelProgress.StepMsg1 = "Execução concluída";
             this.panelProgress.StepMsg2 = "";
             if(this.txtStep0ProcDescFinish.Text.Trim() != "")
                this.panelProgress.StepMsg2 = string.Format("[{0}]", this.txtStep0ProcDescFinish.Text.Trim());

             // After this, Cancel closes with OK instead of aborting.
             btnCancel.Text = "Fechar";

             if (restartButton == null)
             {
                 restartButton = new Button();
                 restartButton.Parent = btnNext.Parent;
                 // Widened by 50 and moved left by 50, so its right edge lines up with Next's: (X
                 // − 50) + (W + 50) = X + W.
                 restartButton.Size = new Size(btnNext.Width + 50, btnNext.Height);
                 restartButton.Location = new Point(btnNext.Location.X - 50, btnNext.Location.Y);
                 restartButton.Text = "Executar novamente";
                 restartButton.Click += new EventHandler(restartButton_Click);
             }
             else
                 restartButton.Visible = true;

             OnAfterExecute();
        }

        /// <summary>
        /// Restores the running view and restarts the job. The new ID returned by RestartJob
        /// replaces JobID in the form, the progress control and Action.
        /// </summary>
        void restartButton_Click(object sender, EventArgs e)
        {
            restartButton.Visible = false;
            panelProgress.StepMsg1 = "Executando processo";
            panelProgress.StepMsg2 = "O processo está sendo executado";
            resultProgress.Visible = false;
            controlProgress.Visible = true;
            controlProgress.BringToFront();

            // Faz o restart na execução e atualiza a tela de progresso com
            // os novos dados.
            controlProgress.JobID = JobID = SOLRITRAJobClient.RestartJob(this.JobID);
            if (Action != null)
                Action.JobId = JobID;
            controlProgress.Start();
        }

        /// <summary>
        /// Uses the same Initialize, Validate and BeforeExecute order as ExecuteProcess, then hands
        /// off the recurrence start date and pattern. No JobID is kept and no progress is shown.
        /// </summary>
        private void SubmitJob()
        {
            Parameters.Initialize();
            Parameters.Validate();
            //
            // eventos customizados devem pegar suas propriedades
            // de parâmetros pelo atributo Parameters e adicioná-los
            // à coleção ao invés de passá-los diretamente pelo
            // construtor
            //
            this.OnBeforeExecute();
            DateTime startDate;
            RecurrencePattern pattern;
            frameRecurrence.GetPattern(out startDate, out pattern);
            SOLRITRAJobClient.SubmitJob(Parameters, startDate, pattern);
        }

        private void menuItemWaitExec_Click(object sender, EventArgs e)
        {
            // Refreshes the Next caption and the progress page's enabled state after the menu item
            // toggles.
            UpdateButtons();
        }

        private void txtStep0ProcDescFinish_Enter(object sender, EventArgs e)
        {
            
            // While focused, the box looks like a normal edit field. Leave restores the flat look.
            txtStep0ProcDescFinish.BackColor = SystemColors.Window;
            txtStep0ProcDescFinish.BorderStyle = BorderStyle.Fixed3D;
        }

        private void txtStep0ProcDescFinish_Leave(object sender, EventArgs e)
        {
            if (!isRemote)
                txtStep0ProcDescFinish.BackColor = System.Drawing.Color.FromArgb(183,236,182);
            else
                txtStep0ProcDescFinish.BackColor = txtStep0ProcDescFinish.Parent.Parent.BackColor;

            txtStep0ProcDescFinish.BorderStyle = BorderStyle.None;
        }

        private void tbcWizard_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.tbcWizard.SelectedTab == this.tabStepN)
            {
                // The final-step box and its label appear only when the first step's description
                // is not blank.
                txtStep0ProcDescFinish.Visible = txtStep0ProcDesc.Text.Trim() != string.Empty;
                
                lblStepNMsg3.Visible = txtStep0ProcDescFinish.Visible;

                // Setting this text fires TextChanged, which writes the trimmed text back into
                // txtStep0ProcDesc. A cleared description clears the hidden box too, since Finish
                // reads it.
                txtStep0ProcDescFinish.Text = txtStep0ProcDesc.Text.Trim();

                if (txtStep0ProcDescFinish.Visible)
                {
                    // Background images change only outside a remote session.
                    if (!isRemote)
                        pnlStepN.BackgroundImage = CyroTro.WinForms.Properties.Resources.corporerm_fundo_tela_detalhe;
                }
                else if (!isRemote)
                    pnlStepN.BackgroundImage = CyroTro.WinForms.Properties.Resources.corporerm_fundo_tela;
            }
        }

        private void txtStep0ProcDescFinish_MouseMove(object sender, MouseEventArgs e)
        {
            // In its flat state the box acts like a link, with a hand cursor and blue text. While
            // it is being edited it shows an I-beam.
            if (txtStep0ProcDescFinish.BorderStyle == BorderStyle.None)
            {
                txtStep0ProcDescFinish.Cursor = Cursors.Hand;
                txtStep0ProcDescFinish.ForeColor = Color.Blue;
            }
            else if (txtStep0ProcDescFinish.BorderStyle == BorderStyle.Fixed3D)
            {
                txtStep0ProcDescFinish.Cursor = Cursors.IBeam;
                txtStep0ProcDescFinish.ForeColor = SystemColors.WindowText;
            }
        }

        private void txtStep0ProcDescFinish_MouseLeave(object sender, EventArgs e)
        {
            txtStep0ProcDescFinish.ForeColor = SystemColors.WindowText;
        }

        private void txtStep0ProcDescFinish_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape moves focus to Next, which fires Leave and restores the flat style.
            if (e.KeyCode == (Keys.Escape))
                btnNext.Focus();
        }

        private void txtStep0ProcDescFinish_TextChanged(object sender, EventArgs e)
        {
            txtStep0ProcDesc.Text = txtStep0ProcDescFinish.Text;
        }

        private void pnlStepN_Click(object sender, EventArgs e)
        {
            // Clicking the panel, its labels or the button bar while editing moves focus to Next,
            // which ends the edit.
            if (txtStep0ProcDescFinish.Focused)
                btnNext.Focus();
        }
    }
}
