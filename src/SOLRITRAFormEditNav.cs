/*
 * Shows the pages of an inherited tab control one at a time inside a group box, with a navigation
 * bar supplied by derived classes. Load takes the tab control off the form and puts a group box
 * that fills panelClient in its place. Setting ActivePage moves the chosen page's child controls
 * into the group box and moves the previous page's controls back. Tab selection changes made
 * elsewhere are routed through ActivePage, and a flag stops the setter from re-entering itself.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win.UltraWinExplorerBar;
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace CyroTro.WinForms
{
    /// <summary>Classe de formulário de edição com controles para navegação do tipo lateral ou superior</summary>
    public abstract class SOLRITRAFormEditNav : SOLRITRAFormEdit
    {
        private TabPage _activePage = null;
        /// <summary>
        /// Created in Load, so it stays null in design mode and before Load.
        /// </summary>
        private GroupBox pnTabpage = null;
        /// <summary>
        /// True while the ActivePage setter runs, so the SelectedIndexChanged raised by setting
        /// tabControl.SelectedTab does not call the setter again.
        /// </summary>
        private bool _tabPageChanging = false;
        private bool _autoCreateDefaultItems = true;
        private System.Windows.Forms.Splitter splitter;
        public System.Windows.Forms.Panel panelLeft;
        private System.ComponentModel.IContainer components = null;

        /// <summary>Controi uma instância do objeto</summary>
        public SOLRITRAFormEditNav()
        {
            InitializeComponent();
        }
        [Category("Contoso Systems")]
        [Description("Define se os items padrões da edição devem ser criados automaticamente")]
        [DefaultValue(true)]
        public bool AutoCreateDefaultItems
        {
            get { return _autoCreateDefaultItems; }
            set { _autoCreateDefaultItems = value; }
        }
        /// <summary>Pagina ativa</summary>
        public TabPage ActivePage
        {
            get { return _activePage; }
            set
            {
                // In design mode the setter does nothing, not even store the value.
                if (DesignMode == false)
                {
                    pnTabpage.SuspendLayout();
                    {
                        try
                        {
                            _tabPageChanging = true;
                            // Setting Parent removes the control from pnTabpage.Controls, so
                            // taking index 0 until the count is zero moves every control; the
                            // 10-pixel shift undoes the one added below.
                            if (_activePage != null)                                                                
                                while(pnTabpage.Controls.Count > 0) 
                                {
                                    Control ctrl = pnTabpage.Controls[0];
                                    ctrl.Parent = _activePage; 
                                    ctrl.Top -= 10;
                                }
                            // value must not be null, since its Controls are read next.
                            _activePage = value;
                            while (_activePage.Controls.Count > 0) 
                            {
                                Control ctrl = _activePage.Controls[0];
                                // A control at Top 8 on the page sits at Top 18 in the group box,
                                // below its caption, and returns to 8 when another page is shown.
                                ctrl.Top += 10;
                                ctrl.Parent = pnTabpage;
                            }
                            pnTabpage.Text = _activePage.Text;
                            tabControl.SelectedTab = value;
                        }
                        finally
                        {
                            // Cleared in finally so an exception while moving controls does not
                            // leave later selection changes ignored.
                            _tabPageChanging = false;
                            pnTabpage.ResumeLayout();
                        }
                    }
                }
            }
        }
        private void SOLRITRAFormEditNav_Load(object sender, EventArgs e)
        {
            if (DesignMode == false)
            {
                // Detaching hides the tabs but keeps the pages and the selection, which ActivePage
                // and CreateDefaultItems still read.
                tabControl.Parent = null;
                pnTabpage = new GroupBox();
                panelClient.Controls.Add(pnTabpage);
                // Index 0 in the z-order is docked last, so the Fill group box takes only the
                // space left by the other docked controls.
                panelClient.Controls.SetChildIndex(pnTabpage, 0);
                pnTabpage.Dock = DockStyle.Fill;
                if (AutoCreateDefaultItems)
                {
                    CreateDefaultItems();
                    // With AutoCreateDefaultItems off, no item is created and the group box stays
                    // empty until ActivePage is set or the selection changes.
                    ActivePage = tabControl.SelectedTab;
                }
            }
        }
        private void CreateDefaultItems()
        {
            InsertGroup("g1", Properties.Resources.SLibGuias, null);
            // Items are numbered from 1 in tab order: three pages give i1, i2 and i3 in group g1,
            // each linked to its page.
            int i = 1;
            foreach (TabPage pg in tabControl.TabPages)
                InsertItem("g1", string.Format("i{0}", i++), pg.Text, null, pg);
        }
        /// <summary>
        /// Insere um item de navegação na barra
        /// </summary>
        /// <param name="groupName">Nome do grupo onde será inserido</param>
        /// <param name="name">Nome do item a ser inserido</param>
        /// <param name="caption">Caption do item</param>
        /// <param name="image">Imagem do item</param>
        /// <param name="tabPage">Pagina associada ao item de navegação</param>
        protected abstract void InsertItem(string groupName, string name, string caption, Image image, TabPage tabPage);
        /// <summary>
        /// Insere um grupo para icones de navegação
        /// </summary>
        /// <param name="name">Nome do grupo</param>
        /// <param name="caption">Caption do grupo</param>
        /// <param name="image">Imagem associada ao grupo</param>
        protected abstract void InsertGroup(string name, string caption, Image image);

        /// <summary>
        /// Remove o grupo de navegação
        /// </summary>
        /// <param name="name">Nome do grupo</param>
        protected abstract void RemoveGroup(string name);
        /// <summary>
        /// Remove o item de navegação
        /// </summary>
        /// <param name="groupName">Nome do grupo a ser removido</param>
        /// <param name="name">Nome do item</param>
        protected abstract void RemoveItem(string groupName, string name);
        /// <summary>
        /// Limpa a barra de navegação
        /// </summary>
        protected abstract void ClearItems();
        /// <summary>
        /// Keeps the group box in step when the tab selection is changed from elsewhere; before
        /// Load there is no group box yet (under Mono the tab control's EndInit, which removes and
        /// adds its pages again, already changes the selection).
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_tabPageChanging == false && pnTabpage != null)
                ActivePage = tabControl.SelectedTab;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormEditNav));
            this.panelLeft = new System.Windows.Forms.Panel();
            this.splitter = new System.Windows.Forms.Splitter();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.tabControl.SuspendLayout();
            this.panelClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // panelClient
            // 
            this.panelClient.Controls.Add(this.splitter);
            this.panelClient.Controls.Add(this.panelLeft);
            resources.ApplyResources(this.panelClient, "panelClient");
            this.panelClient.Controls.SetChildIndex(this.panelLeft, 0);
            this.panelClient.Controls.SetChildIndex(this.splitter, 0);
            this.panelClient.Controls.SetChildIndex(this.tabControl, 0);
            // 
            // pageMain
            // 
            resources.ApplyResources(this.pageMain, "pageMain");
            // 
            // toolBar
            // 
            this.toolBar.CustomToolBar.Appearance = ((System.Windows.Forms.ToolBarAppearance)(resources.GetObject("toolBar.CustomToolBar.Appearance")));
            this.toolBar.CustomToolBar.DropDownArrows = ((bool)(resources.GetObject("toolBar.CustomToolBar.DropDownArrows")));
            this.toolBar.CustomToolBar.Font = ((System.Drawing.Font)(resources.GetObject("toolBar.CustomToolBar.Font")));
            this.toolBar.CustomToolBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("toolBar.CustomToolBar.ImeMode")));
            this.toolBar.CustomToolBar.Location = ((System.Drawing.Point)(resources.GetObject("toolBar.CustomToolBar.Location")));
            this.toolBar.CustomToolBar.Name = "customToolBar";
            this.toolBar.CustomToolBar.ShowToolTips = ((bool)(resources.GetObject("toolBar.CustomToolBar.ShowToolTips")));
            this.toolBar.CustomToolBar.Size = ((System.Drawing.Size)(resources.GetObject("toolBar.CustomToolBar.Size")));
            this.toolBar.CustomToolBar.TabIndex = ((int)(resources.GetObject("toolBar.CustomToolBar.TabIndex")));
            this.toolBar.CustomToolBar.TextAlign = ((System.Windows.Forms.ToolBarTextAlign)(resources.GetObject("toolBar.CustomToolBar.TextAlign")));
            this.toolBar.CustomToolBar.Visible = ((bool)(resources.GetObject("toolBar.CustomToolBar.Visible")));
            this.toolBar.CustomToolBar.Wrappable = ((bool)(resources.GetObject("toolBar.CustomToolBar.Wrappable")));
            resources.ApplyResources(this.toolBar, "toolBar");
            // 
            // panelLeft
            // 
            resources.ApplyResources(this.panelLeft, "panelLeft");
            this.panelLeft.Name = "panelLeft";
            // 
            // splitter
            // 
            resources.ApplyResources(this.splitter, "splitter");
            this.splitter.Name = "splitter";
            this.splitter.TabStop = false;
            // 
            // SOLRITRAFormEditNav
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SOLRITRAFormEditNav";
            this.Load += new System.EventHandler(this.SOLRITRAFormEditNav_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.panelClient.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
