/*
 * Runs a step-by-step dialog whose steps are the pages of tbcWizard. On Load the tab control is
 * taken off the form, and each time PageIndex is set, the chosen page's controls are moved into
 * pnlWizard while those of the page being left go back to their own tab page. Back and Next step
 * the index over disabled pages. Assigning an index equal to PageCount calls Finish and closes
 * with OK. PageIndex starts at -1, so RefreshTabControl must run once (Load does it) before
 * navigation works; derived forms can override the virtual steps such as PageEnter, PageExit and
 * Finish.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CyroTro.Utils;

namespace CyroTro.WinForms {
    /// <summary>
    /// Form que implementa as características e comportamento de um wizard.
    /// </summary>
    public class SOLRITRAFormWizard : SOLRITRAForm {

        #region Componentes Wizard

        private IContainer components = null;

        /// <summary>
        /// After Load this control is never shown; its pages only store each step's controls and
        /// give the order and Enabled flags that navigation reads.
        /// </summary>
        protected SOLRITRATabControl tbcWizard;
        protected System.Windows.Forms.TabPage tabStep0;
        protected System.Windows.Forms.TabPage tabStep1;
        protected System.Windows.Forms.TabPage tabStepN;
        protected System.Windows.Forms.Button btnBack;
        protected System.Windows.Forms.Button btnNext;
        protected System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblSep;
        protected System.Windows.Forms.Panel pnlStepN;
        protected System.Windows.Forms.Label lblStepNMsg2;
        protected System.Windows.Forms.Label lblStepNMsg1;
        protected System.Windows.Forms.Panel pnlStep0;
        protected System.Windows.Forms.Label lblStep0Msg2;
        protected System.Windows.Forms.Label lblStep0Msg1;
        protected SOLRITRAPanelTopWizard pnlTop1;
        protected Panel pnlButtons;
        /// <summary>
        /// Visible host for the current step, holding only the controls moved in from the active
        /// tab page.
        /// </summary>
        protected Panel pnlWizard;
        protected Button btnOptions;
        #endregion

        /// <summary>
        /// True only inside RefreshTabControl. It makes the PageIndex setter run even when the
        /// index is unchanged and treat the move as forward, and it makes the SelectedIndexChanged
        /// handler ignore the echo.
        /// </summary>
        protected bool _refreshingTabControl = false;

        /// <summary>
        /// Construtor
        /// </summary>
        public SOLRITRAFormWizard() {
            InitializeComponent();
            // Must follow InitializeComponent, since it reads the labels' Parent colours.
            VerifyRemote();
        }

        #region Propriedades

        private bool _alwaysShowTabPages = false;
        [System.ComponentModel.Category("BrasaTix")]
        public bool AlwaysShowTabPages {
            get { return _alwaysShowTabPages; }
            set { _alwaysShowTabPages = value; }
        }

        private ContextMenuStrip _optionsMenu = null;
        [System.ComponentModel.Category("BrasaTix")]
        public ContextMenuStrip OptionsMenu {
            get { return _optionsMenu; }
            set {
                _optionsMenu = value;
                // A null menu hides the button, so there is nothing for btnOptions_Click to open.
                btnOptions.Visible = _optionsMenu != null;
            }
        }

        protected bool ShowOnlyOnePage {
            get { return _showOnlyOnePage; }
            set {
                _showOnlyOnePage = value;
                // Reapplied at once so the Enabled flags are in place before RefreshTabControl
                // sets PageIndex.
                SetupTabPages();
            }
        }

        #region Sub Métodos

        protected virtual void SetupTabPages() {
            tabStep0.Enabled = !ShowOnlyOnePage;
            // In one-page mode the first and last pages are disabled and skipped. With exactly two
            // tabs the last one is kept so a page remains. Example: the three default pages leave
            // only tabStep1.
            tabStepN.Enabled = !ShowOnlyOnePage || tbcWizard.TabCount == 2;
            btnBack.Visible = !ShowOnlyOnePage;
        }
        #endregion

        protected virtual int PageIndex {
            get { return _pageIndex; }
            set {

                // An index equal to PageCount means past the last page, so Finish runs, then
                // DialogResult is set and the form closes. Example: in one-page mode, Next from 1
                // skips the disabled page 2 and arrives at 3.
                if (value == PageCount) {
                    Finish();
                    this.DialogResult = DialogResult.OK;
                    Close();
                } else if (_pageIndex != value || _refreshingTabControl) {
                    bool forward = value > _pageIndex || _refreshingTabControl;
                    // PageExit and PageEnter fire only on forward moves or refreshes; going Back
                    // calls neither.
                    if (_pageIndex >= 0 && forward) PageExit();
                    // Limpa a página
                    while (pnlWizard.Controls.Count > 0 && _pageIndex != -1 && _pageIndex != value) pnlWizard.Controls[0].Parent = tbcWizard.TabPages[_pageIndex];
                    // The loop above needs the old _pageIndex to find the tab page to return
                    // controls to, so the index changes only now. During a refresh to the same
                    // index, nothing is returned.
                    _pageIndex = value;
                    // Se a página atual estiver desabilitada, passa para a próxima
                    while (!tbcWizard.TabPages[_pageIndex].Enabled && _pageIndex < PageCount) _pageIndex++;
                    // Copia tudo da página nova para o pnlWizard
                    while (tbcWizard.TabPages[_pageIndex].Controls.Count > 0) tbcWizard.TabPages[_pageIndex].Controls[0].Parent = pnlWizard;
                    // UpdateButtons reads PageIndex, which now holds the page actually shown after
                    // any skipping.
                    UpdateButtons();
                    // This raises SelectedIndexChanged, which sets PageIndex again with the same
                    // value unless a refresh is running. That second call does nothing.
                    tbcWizard.SelectedIndex = _pageIndex;
                    SetPageFocus();
                    if (forward) PageEnter();
                }
            }
        }

        protected int PageCount {
            get { return tbcWizard.TabPages.Count; }
        }

        protected TabPage ActivePage {
            get { return tbcWizard.SelectedTab; }
        }

        private bool _showMaximized = false;

        /// <summary>
        /// Representa uma propriedade do tipo booliana que define se o Form de processos pode ser maximizado ou não
        /// </summary>
        [System.ComponentModel.Description("Permite maximizar o Form de processos")]
        [System.ComponentModel.Category("BrasaTix")]
        public bool ShowMaximized {
            get { return _showMaximized; }
            set {
                _showMaximized = value; 
                if (!this.DesignMode) {                   
                    if (_showMaximized) {
                        // Setting false only stores the flag. Setting true moves the form to 0,0
                        // and sizes it to the working area of the screen that holds it.
                        System.Drawing.Rectangle r = Screen.GetWorkingArea(this);
                        this.Left = 0;
                        this.Top = 0;                    
                        this.Size = new System.Drawing.Size(r.Width, r.Height);
                    }
                }
            }
        }

        #endregion

        #region Sub Métodos
        protected virtual void UpdateButtons() {
            btnBack.Enabled = PageIndex > 0;
            // The finish caption shows on the last page and always in one-page mode, because the
            // next click there reaches PageCount.
            if (PageIndex == PageCount - 1 || ShowOnlyOnePage) btnNext.Text = Properties.Resources.SLibCaptionFormWizardConcluir;
            else btnNext.Text = Properties.Resources.SLibCaptionFormWizardAvancar;
        }

        protected virtual void SetPageFocus() {
            // Only top-level controls with TabIndex 0 are tried. For a GroupBox or a TabControl
            // the search goes one level down (into the selected tab for a TabControl), and that
            // inner break leaves the outer loop running, so a later match can still take the
            // focus.
            foreach (Control c in pnlWizard.Controls) {
                if (c.TabIndex == 0) {
                    if (c is GroupBox) {
                        foreach (Control c2 in c.Controls) {
                            if (c2.TabIndex == 0 && c2.TabStop) {
                                c2.Focus();
                                break;
                            }
                        }
                    } else if (c is TabControl) {
                        foreach (Control c2 in ((TabControl) c).SelectedTab.Controls) {
                            if (c2.TabIndex == 0 && c2.TabStop) {
                                c2.Focus();
                                break;
                            }
                        }
                    } else if (c.TabStop) {
                        c.Focus();
                        break;
                    }
                }
            }
        }

        protected virtual void Finish() {
        }

        private bool _showOnlyOnePage = false;
        private int _pageIndex = -1;

        protected virtual void PageEnter() {
        }

        protected virtual void PageExit() {
        }

        protected virtual void Cancel() {
            // Close runs before DialogResult is set to Cancel.
            this.Close();
            this.DialogResult = DialogResult.Cancel;
        }

        protected virtual void Back(ref int pageIndex) {
            bool skipPage;
            do {
                pageIndex = pageIndex - 1;
                // Index 0 is never skipped here even if disabled; the PageIndex setter then moves
                // forward past it.
                skipPage = (pageIndex > 0) && !(tbcWizard.TabPages[pageIndex].Enabled);
            } while (skipPage) ;
            PageIndex = pageIndex;
        }

        protected virtual void Next(ref int pageIndex) {
            bool skipPage;
            do {
                pageIndex = pageIndex + 1;
                // The loop stops at PageCount, so when only disabled pages follow, the wizard
                // ends.
                skipPage = (pageIndex < PageCount) && !(tbcWizard.TabPages[pageIndex].Enabled);
            } while (skipPage) ;
            // pageIndex is left holding the target index for the caller.
            PageIndex = pageIndex;
        }

        protected virtual void RefreshTabControl() {
            _refreshingTabControl = true;
            try {
                int enabledCount = 0;
                foreach (TabPage p in tbcWizard.TabPages) {
                    if (p.Enabled) enabledCount++;
                }
                // Three or fewer enabled pages, with AlwaysShowTabPages off, switch to one-page
                // mode. This is the only place that turns it on, and it is never turned back off.
                if (enabledCount <= 3 && !AlwaysShowTabPages) ShowOnlyOnePage = true;
                // With the refresh flag set, this shows the first enabled page and fires PageEnter
                // even when the index is already 0.
                PageIndex = 0;
            } finally {
                // The finally block clears the flag even if PageEnter or another hook throws.
                _refreshingTabControl = false;
            }
        }

        protected virtual void VerifyRemote() {
            // In a remote session both panels lose their background images. The four labels,
            // created with a Transparent back colour, take the solid colour of their parent panel.
            if (SOLRITRAUtils.IsRemoteSession) {
                this.pnlStep0.BackgroundImage = null;
                this.pnlStepN.BackgroundImage = null;
                this.lblStep0Msg1.BackColor = lblStep0Msg1.Parent.BackColor;
                this.lblStep0Msg2.BackColor = lblStep0Msg2.Parent.BackColor;
                this.lblStepNMsg1.BackColor = lblStepNMsg1.Parent.BackColor;
                this.lblStepNMsg2.BackColor = lblStepNMsg2.Parent.BackColor;
            }
        }
        #endregion

        #region Eventos
        private void SOLRITRAFormWizard_Load(object sender, System.EventArgs e) {
            if (!this.DesignMode) {               
                // Skipped in the designer so the layout saved there is not changed.
                this.Height -= 23;
                this.ControlBox = false;
                // Detaching the tab control hides its tab strip but keeps its pages in TabPages;
                // only controls moved into pnlWizard are seen.
                tbcWizard.Parent = null;
                RefreshTabControl();
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e) {
            Cancel();
        }

        private void btnBack_Click(object sender, System.EventArgs e) {
            int i = PageIndex;
            // The ref argument receives the target index, though it is not used here.
            Back(ref i);
        }

        private void btnNext_Click(object sender, System.EventArgs e) {
            int i = PageIndex;
            Next(ref i);
        }

        private void tbcWizard_SelectedIndexChanged(object sender, System.EventArgs e) {
            // PageIndex >= 0 ignores changes raised before RefreshTabControl has shown a page.
            if (!DesignMode && PageIndex >= 0 && !_refreshingTabControl) PageIndex = tbcWizard.SelectedIndex;
        }

        private void btnOptions_Click(object sender, System.EventArgs e) {
            // Opens the menu just below the button, aligned with its left edge.
            if (OptionsMenu != null) OptionsMenu.Show(btnOptions, 0, btnOptions.Height);
        }
        #endregion      

        #region Designer
      
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the three default step pages inside tbcWizard, which starts inside pnlWizard
        /// until Load detaches it.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormWizard));
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnOptions = new System.Windows.Forms.Button();
            this.lblSep = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.pnlWizard = new System.Windows.Forms.Panel();
            this.tbcWizard = new CyroTro.WinForms.SOLRITRATabControl();
            this.tabStep0 = new System.Windows.Forms.TabPage();
            this.pnlStep0 = new System.Windows.Forms.Panel();
            this.lblStep0Msg2 = new System.Windows.Forms.Label();
            this.lblStep0Msg1 = new System.Windows.Forms.Label();
            this.tabStep1 = new System.Windows.Forms.TabPage();
            this.pnlTop1 = new CyroTro.WinForms.SOLRITRAPanelTopWizard();
            this.tabStepN = new System.Windows.Forms.TabPage();
            this.pnlStepN = new System.Windows.Forms.Panel();
            this.lblStepNMsg2 = new System.Windows.Forms.Label();
            this.lblStepNMsg1 = new System.Windows.Forms.Label();
            this.pnlButtons.SuspendLayout();
            this.pnlWizard.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbcWizard)).BeginInit();
            this.tbcWizard.SuspendLayout();
            this.tabStep0.SuspendLayout();
            this.pnlStep0.SuspendLayout();
            this.tabStep1.SuspendLayout();
            this.tabStepN.SuspendLayout();
            this.pnlStepN.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnOptions);
            this.pnlButtons.Controls.Add(this.lblSep);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.btnNext);
            this.pnlButtons.Controls.Add(this.btnBack);
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Name = "pnlButtons";
            // 
            // btnOptions
            // 
            resources.ApplyResources(this.btnOptions, "btnOptions");
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.UseVisualStyleBackColor = true;
            this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
            // 
            // lblSep
            // 
            this.lblSep.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lblSep, "lblSep");
            this.lblSep.Name = "lblSep";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.Name = "btnBack";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // pnlWizard
            // 
            this.pnlWizard.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlWizard.Controls.Add(this.tbcWizard);
            resources.ApplyResources(this.pnlWizard, "pnlWizard");
            this.pnlWizard.Name = "pnlWizard";
            // 
            // tbcWizard
            // 
            resources.ApplyResources(this.tbcWizard, "tbcWizard");
            this.tbcWizard.Controls.Add(this.tabStep0);
            this.tbcWizard.Controls.Add(this.tabStep1);
            this.tbcWizard.Controls.Add(this.tabStepN);
            this.tbcWizard.Name = "tbcWizard";
            this.tbcWizard.SelectedIndex = 0;
            this.tbcWizard.SelectedIndexChanged += new System.EventHandler(this.tbcWizard_SelectedIndexChanged);
            // 
            // tabStep0
            // 
            this.tabStep0.Controls.Add(this.pnlStep0);
            resources.ApplyResources(this.tabStep0, "tabStep0");
            this.tabStep0.Name = "tabStep0";
            this.tabStep0.UseVisualStyleBackColor = true;
            // 
            // pnlStep0
            // 
            this.pnlStep0.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.pnlStep0, "pnlStep0");
            this.pnlStep0.Controls.Add(this.lblStep0Msg2);
            this.pnlStep0.Controls.Add(this.lblStep0Msg1);
            this.pnlStep0.Name = "pnlStep0";
            // 
            // lblStep0Msg2
            // 
            resources.ApplyResources(this.lblStep0Msg2, "lblStep0Msg2");
            this.lblStep0Msg2.BackColor = System.Drawing.Color.Transparent;
            this.lblStep0Msg2.Name = "lblStep0Msg2";
            // 
            // lblStep0Msg1
            // 
            resources.ApplyResources(this.lblStep0Msg1, "lblStep0Msg1");
            this.lblStep0Msg1.BackColor = System.Drawing.Color.Transparent;
            this.lblStep0Msg1.Name = "lblStep0Msg1";
            // 
            // tabStep1
            // 
            this.tabStep1.Controls.Add(this.pnlTop1);
            resources.ApplyResources(this.tabStep1, "tabStep1");
            this.tabStep1.Name = "tabStep1";
            this.tabStep1.UseVisualStyleBackColor = true;
            // 
            // pnlTop1
            // 
            resources.ApplyResources(this.pnlTop1, "pnlTop1");
            this.pnlTop1.Name = "pnlTop1";
            // 
            // tabStepN
            // 
            this.tabStepN.Controls.Add(this.pnlStepN);
            resources.ApplyResources(this.tabStepN, "tabStepN");
            this.tabStepN.Name = "tabStepN";
            this.tabStepN.UseVisualStyleBackColor = true;
            // 
            // pnlStepN
            // 
            this.pnlStepN.BackColor = System.Drawing.SystemColors.Control;
            this.pnlStepN.BackgroundImage = global::CyroTro.WinForms.Properties.Resources.solvevio_fundo_tela;
            resources.ApplyResources(this.pnlStepN, "pnlStepN");
            this.pnlStepN.Controls.Add(this.lblStepNMsg2);
            this.pnlStepN.Controls.Add(this.lblStepNMsg1);
            this.pnlStepN.Name = "pnlStepN";
            // 
            // lblStepNMsg2
            // 
            resources.ApplyResources(this.lblStepNMsg2, "lblStepNMsg2");
            this.lblStepNMsg2.BackColor = System.Drawing.Color.Transparent;
            this.lblStepNMsg2.Name = "lblStepNMsg2";
            // 
            // lblStepNMsg1
            // 
            resources.ApplyResources(this.lblStepNMsg1, "lblStepNMsg1");
            this.lblStepNMsg1.BackColor = System.Drawing.Color.Transparent;
            this.lblStepNMsg1.Name = "lblStepNMsg1";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlWizard);
            this.Controls.Add(this.pnlButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SOLRITRAFormWizard";
            this.Load += new System.EventHandler(this.SOLRITRAFormWizard_Load);
            this.pnlButtons.ResumeLayout(false);
            this.pnlWizard.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbcWizard)).EndInit();
            this.tbcWizard.ResumeLayout(false);
            this.tabStep0.ResumeLayout(false);
            this.pnlStep0.ResumeLayout(false);
            this.tabStep1.ResumeLayout(false);
            this.tabStepN.ResumeLayout(false);
            this.pnlStepN.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
