/*
 * A Windows Forms window that shows the user's parts on tabs. Execute asks the server to copy
 * older data, reads the parts dataset, sizes the form to the screen's working area and shows it.
 * Showing the form raises Load, which gives the dataset to a layout manager that builds the tab
 * pages. Later clicks and tab changes are passed to that manager, and the dataset is saved back
 * before export and on close. A full-screen mode hides the option panel, disables the buttons on
 * each part and can cycle the tabs on a timer.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using CyroTro.SOLRITRAParts;
using CyroTro.Client;
using System.Windows.Forms;

namespace CyroTro.WinForms.SOLRITRAParts
{
    /// <summary>
    /// Tela de atualização de Informações do Painel de Indicadores
    /// </summary>
    public class SOLRITRAPartsFormView : SOLRITRAForm
    {
        /// <summary>
        /// Read by LoadData and handed by ref to the layout manager. SaveData sends it back only
        /// when it holds changes.
        /// </summary>
        private SOLRITRAPartsDetail _parts;
        /// <summary>
        /// Set only after Execute shows the form. Resize can fire while the form's bounds are set,
        /// before Load has created _layout, so the flag keeps that early event from reaching a null
        /// layout.
        /// </summary>
        private bool _inicialized = false;
        
        /// <summary>
        /// Created in LoadIndicatorPanels and replaced by a new instance after an import.
        /// </summary>
        private SOLRITRAPartsLayoutManager _layout;
        private System.Windows.Forms.Panel pnOptions;
        private System.Windows.Forms.Button btnNovo;
        private System.Windows.Forms.Button btnRemoveTab;
        public System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.ToolTip toolTip1;
        public System.Windows.Forms.PictureBox picNovoIndicador;
        private System.Windows.Forms.Button btnEditarGuia;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnImport;
        
        private System.Windows.Forms.Button btnToggleFullScreen;
        
        private System.Windows.Forms.Panel pnFullScreen;
        private System.Windows.Forms.Label lbFullScreen;
        private System.Windows.Forms.Label lbAutoChangeSeg;
        private SOLRITRATextBox tbAutoChange;
        private SOLRITRACheckBox cbAutoChange;
        private System.Windows.Forms.Button btnFullScreenOK;
        private System.Windows.Forms.Label lbFullScreenAlert;
        public System.Windows.Forms.Panel pnlShowState;
        private System.Windows.Forms.Timer timerAutoChange;
        /// <summary>
        /// Used by ToggleFullScreen to maximize the form on entry and restore it on exit.
        /// </summary>
        private SOLRITRAFormState frmState = new SOLRITRAFormState();

        private IRMSDataServer _server = null;

        /// <summary>
        /// True while in full-screen mode. ToggleFullScreen flips it only after its other steps, so
        /// those steps read the old value.
        /// </summary>
        private bool _fullScreen = false;
        private System.ComponentModel.IContainer components=null;

        #region Construtores e Destruidores
        
        public SOLRITRAPartsFormView()
        {
            InitializeComponent();
            // The window icon is built from a bitmap resource through its icon handle.
            IntPtr h = CyroTro.WinForms.Properties.Resources.btnRMPartIco.GetHicon();
            this.Icon = Icon.FromHandle(h);
        }

        public void BitmapToIcon(string sourceFileName, string destFileName)
        {
            
        }


        /// <summary>
        /// Created on first use and then reused by LoadData and SaveData. MergeOldData asks the
        /// broker for its own typed server.
        /// </summary>
        private IRMSDataServer Server
        {
            get
            {
                if( _server == null )
                    _server = SOLRITRABroker.CreateDataServer("SOLRITRAPartsServer");
                return _server;
            }    
        }


        /// <summary>
        /// Old data is merged before the read so the read includes the copied records. LoadData
        /// must come before Show, because Show raises Load, and the Load handler needs _parts to
        /// build the panels.
        /// </summary>
        public void Execute()
        {
            MergeOldData();
            LoadData();
            Bounds = Screen.GetWorkingArea( this );
            base.Show();
            _inicialized = true;
        }

        private void LoadData()
        {
            _parts = (CyroTro.SOLRITRAParts.SOLRITRAPartsDetail)Server.ReadRecord(SOLRITRASession.Context, null, null);
        }

     

        private void MergeOldData(){
           // Copies data for the company and user codes of the current session context.
           IRMSPartsServer srv = SOLRITRABroker.CreateServer<IRMSPartsServer>("SOLRITRAPartsServer");
           srv.CopyOldData(SOLRITRASession.Context.CodColigada, SOLRITRASession.Context.CodUsuario);
        }


        private void SaveData()
        {
            DataSet data = _parts;
            // With no pending changes the server is not called at all.
            if( data.HasChanges() )
            {
                this.Server.SaveRecord( SOLRITRASession.Context, ref data, null );
                // Marks every row as unchanged, so a later SaveData with no new edits does
                // nothing.
                _parts.AcceptChanges();
            }
        }

        private void LoadIndicatorPanels()
        {
            // A new layout manager is built on each call, so an import rebuilds the whole view
            // from the reloaded dataset.
            _layout = new SOLRITRAPartsLayoutManager(this);
            _layout.Initialize(ref _parts);
        }

        #endregion 


        #region Eventos_Form


        private void GlbPainelIndicadoresManager_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Only direct children of each tab page are checked. Controls other than
            // SOLRITRALayoutLinPanel, or panels without a part control, are skipped before the
            // final save.
            foreach( TabPage pgTab in tabControl.TabPages)
            {
                for( int i=0; i < pgTab.Controls.Count; i++)
                {
                    //Correção de bug em que parts que não eram apagadas da memória causa comportamento erratico no resto da aplicação
                    if( pgTab.Controls[i] is SOLRITRALayoutLinPanel && ((SOLRITRALayoutLinPanel)pgTab.Controls[i]).Control != null && ((SOLRITRALayoutLinPanel)pgTab.Controls[i]).Control != null)
                        ((SOLRITRALayoutLinPanel)pgTab.Controls[i]).Control.DoClose();
                }
            }
            SaveData();
        }


        private void GlbPainelIndicadoresManager_Load(object sender, System.EventArgs e)
        {
            WindowState = FormWindowState.Maximized;
            LoadIndicatorPanels();
        }

        #endregion

        #region Eventos_Components

        private void btnNovo_Click(object sender, System.EventArgs e)
        {
            _layout.AddItem();
        }

        #endregion

        private void SOLRITRAPartsFormView_Resize(object sender, System.EventArgs e)
        {
            if( _inicialized )
                _layout.Update();
        }


        /// <summary>
        /// The last tab works as the entry for adding a new tab. With 3 tabs, selecting index 2
        /// opens the name dialog instead of focusing that page. This check is skipped in full
        /// screen.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //Se não estiver inicializando a tela
            if (!(_layout.Initializing))
            {
                //Caso a aba não seja em fullscreen e seja 'Adicionar Nova Guia'..
                if (!_fullScreen && (tabControl.TabPages.Count - 1) == tabControl.SelectedIndex)
                {
                    using (SOLRITRAPartsFormNewGuia _formNewGuia = new SOLRITRAPartsFormNewGuia())
                    {
                        // When only the add-tab entry exists, Cancel is disabled so the user must
                        // create a real tab.
                        if (tabControl.TabPages.Count == 1)
                            _formNewGuia.btnCancel.Enabled = false;
                        
                        if (_formNewGuia.ShowDialog() == DialogResult.OK)
                            _layout.NewTabPage(_formNewGuia.NomeGuia);
                        else
                            _layout.FocusTabPage(true);
                    }
                }
                else
                {
                    // SelectedTab is null when no tab is selected; otherwise it is cast to the
                    // layout's tab page type.
                    if (tabControl.SelectedTab != null)
                        _layout.FocusTabPage((SOLRITRALayoutTabPage)tabControl.SelectedTab);
                }
            }
        }

        private void btnRemoveTab_Click(object sender, System.EventArgs e)
        {
            if( SOLRITRAMessage.ConfirmYES("Deseja realmente remover esta Guia? Todos os RMParts serão perdidos") )
                _layout.RemoveTab();
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void btnEditarGuia_Click(object sender, System.EventArgs e)
        {
            // The dialog starts with the current tab name, and the name changes only when the user
            // presses OK.
            using (SOLRITRAPartsFormNewGuia _formNewGuia = new SOLRITRAPartsFormNewGuia())
            {
                _formNewGuia.NomeGuia=_layout.GetTabPageName();
                if (_formNewGuia.ShowDialog() == DialogResult.OK)
                    _layout.SetTabPageName(_formNewGuia.NomeGuia);
            }
        }

        private void btnExport_Click(object sender, System.EventArgs e)
        {
            // Pending changes are stored on the server before the export action runs.
            SaveData();
            SOLRITRAAction act = SOLRITRABroker.CreateAction("GlbActionProcExpCenario");
            // An abort is treated as a cancel and ignored. Any other exception propagates.
            try {
                act.Execute();
            } catch (CyroTro.SOLRITRAAbortException ) {}
        }

        private void btnImport_Click(object sender, System.EventArgs e)
        {
            SOLRITRAAction act = SOLRITRABroker.CreateAction("GlbActionProcImpCenario");
            try{
                // The data is reloaded and the panels rebuilt only when the import action finishes
                // without aborting.
                act.Execute();
                LoadData();
                LoadIndicatorPanels();
            }catch( CyroTro.SOLRITRAAbortException ){}
        }

        private void btnToggleFullScreen_Click(object sender, System.EventArgs e)
        {
            // This only shows or hides the options panel; full screen starts when OK is pressed in
            // that panel.
            pnFullScreen.Visible = !pnFullScreen.Visible;
        }

        /// <summary>
        /// Alterna entre dois modos o FullScreen e Normal
        /// </summary>
        private void ToggleFullScreen()
        {
            //Caso seja modo normal ir para o fullscreen
            if (!_fullScreen)
            {
                
                //Make PAL Invisible in FullScreenMode
                pnOptions.Visible = false;
                _layout.ToggleFullScreen(true);

                frmState.Maximize(this);
                


            }
            else
            {
                

                // Leaving full screen also stops automatic tab cycling.
                frmState.Restore(this);
                //Stop Timer
                timerAutoChange.Enabled = false;

                //Make PAL visible in NormalMode
                pnOptions.Visible = true;
                _layout.ToggleFullScreen(false);
            }
            _layout.Update();
            _layout.UpdateInterface();

            // Passes the old flag: entering full screen (false) disables the part buttons, and
            // leaving (true) enables them again.
            EnableBtn(_fullScreen);

            _fullScreen = !_fullScreen;
        }

        /// <summary>
        /// Sets the same Enabled value on six buttons of every part control found directly on the
        /// tab pages.
        /// </summary>
        private void EnableBtn(bool enabled)
        {
            foreach (TabPage pgTab in tabControl.TabPages)
            {
                for (int i = 0; i < pgTab.Controls.Count; i++)
                {
                    if (pgTab.Controls[i] is SOLRITRALayoutLinPanel && ((SOLRITRALayoutLinPanel)pgTab.Controls[i]).Control != null && ((SOLRITRALayoutLinPanel)pgTab.Controls[i]).Control != null)
                    {
                        SOLRITRAPartControl ctrl = ((SOLRITRALayoutLinPanel)pgTab.Controls[i]).Control;
                        ctrl.btnShowState.Enabled = ctrl.btnRefresh.Enabled = ctrl.btnMinimize.Enabled = ctrl.btnConfig.Enabled = ctrl.btnClose.Enabled = ctrl.btnAppearance.Enabled = enabled;
                    }
                }
            }
        }



        private void btnFullScreenOK_Click(object sender, System.EventArgs e)
        {
            int seconds;
            // Seconds must be 1 to int.MaxValue/1000 so that multiplying by 1000 cannot overflow.
            // For example, "30" gives 30000 ms, while empty or invalid text keeps the previous
            // interval (10000 at start).
            if (int.TryParse(tbAutoChange.Text, out seconds) && seconds > 0 && seconds <= int.MaxValue / 1000)
                timerAutoChange.Interval = (seconds * 1000);
            timerAutoChange.Enabled = cbAutoChange.Checked;
            pnFullScreen.Visible = false;
            ToggleFullScreen();
        }

        /// <summary>
        /// Wraps from the last tab back to the first. With 4 tabs, index 3 goes to 0. The add-tab
        /// entry is part of the cycle, but its dialog is not shown in full screen.
        /// </summary>
        private void timerAutoChange_Tick(object sender, System.EventArgs e)
        {
            if (tabControl.TabPages.Count > 0)
            {
                if (tabControl.SelectedIndex == tabControl.TabPages.Count - 1)
                    tabControl.SelectedIndex = 0;    
                else
                    tabControl.SelectedIndex++;
            }
        }

        private void SOLRITRAPartsFormView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {

            // && binds tighter than ||, so Escape works only in full screen, while F11 toggles the
            // mode at any time. KeyPreview lets the form see these keys before child controls.
            if (_fullScreen && (e.KeyCode == Keys.Escape) || (e.KeyCode == Keys.F11))
            {
                pnFullScreen.Visible = false;
                ToggleFullScreen();
            }

        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Disposes the components container, which holds the tooltip and the timer.
            if( disposing )
            {
                if (components != null) 
                {
					components.Dispose();
				}
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Control texts and layout come from the form's resources. This method also connects every
        /// event handler used above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAPartsFormView));
            this.pnOptions = new System.Windows.Forms.Panel();
            this.btnToggleFullScreen = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnEditarGuia = new System.Windows.Forms.Button();
            this.btnRemoveTab = new System.Windows.Forms.Button();
            this.btnNovo = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.picNovoIndicador = new System.Windows.Forms.PictureBox();
            this.pnFullScreen = new System.Windows.Forms.Panel();
            this.btnFullScreenOK = new System.Windows.Forms.Button();
            this.lbFullScreenAlert = new System.Windows.Forms.Label();
            this.lbAutoChangeSeg = new System.Windows.Forms.Label();
            this.tbAutoChange = new CyroTro.WinForms.SOLRITRATextBox();
            this.cbAutoChange = new CyroTro.WinForms.SOLRITRACheckBox();
            this.lbFullScreen = new System.Windows.Forms.Label();
            this.timerAutoChange = new System.Windows.Forms.Timer(this.components);
            this.pnlShowState = new System.Windows.Forms.Panel();
            this.pnOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picNovoIndicador)).BeginInit();
            this.pnFullScreen.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnOptions
            // 
            resources.ApplyResources(this.pnOptions, "pnOptions");
            this.pnOptions.BackColor = System.Drawing.Color.Transparent;
            this.pnOptions.Controls.Add(this.btnToggleFullScreen);
            this.pnOptions.Controls.Add(this.btnExport);
            this.pnOptions.Controls.Add(this.btnImport);
            this.pnOptions.Controls.Add(this.btnEditarGuia);
            this.pnOptions.Controls.Add(this.btnRemoveTab);
            this.pnOptions.Controls.Add(this.btnNovo);
            this.pnOptions.Name = "pnOptions";
            // 
            // btnToggleFullScreen
            // 
            this.btnToggleFullScreen.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnToggleFullScreen, "btnToggleFullScreen");
            this.btnToggleFullScreen.Image = global::CyroTro.WinForms.Properties.Resources.application_FullScreen;
            this.btnToggleFullScreen.Name = "btnToggleFullScreen";
            this.toolTip1.SetToolTip(this.btnToggleFullScreen, resources.GetString("btnToggleFullScreen.ToolTip"));
            this.btnToggleFullScreen.UseVisualStyleBackColor = true;
            this.btnToggleFullScreen.Click += new System.EventHandler(this.btnToggleFullScreen_Click);
            // 
            // btnExport
            // 
            this.btnExport.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Image = global::CyroTro.WinForms.Properties.Resources.rmpart_export;
            this.btnExport.Name = "btnExport";
            this.toolTip1.SetToolTip(this.btnExport, resources.GetString("btnExport.ToolTip"));
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnImport
            // 
            this.btnImport.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Image = global::CyroTro.WinForms.Properties.Resources.rmpart_import;
            this.btnImport.Name = "btnImport";
            this.toolTip1.SetToolTip(this.btnImport, resources.GetString("btnImport.ToolTip"));
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnEditarGuia
            // 
            this.btnEditarGuia.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnEditarGuia, "btnEditarGuia");
            this.btnEditarGuia.Image = global::CyroTro.WinForms.Properties.Resources.Editar;
            this.btnEditarGuia.Name = "btnEditarGuia";
            this.toolTip1.SetToolTip(this.btnEditarGuia, resources.GetString("btnEditarGuia.ToolTip"));
            this.btnEditarGuia.UseVisualStyleBackColor = true;
            this.btnEditarGuia.Click += new System.EventHandler(this.btnEditarGuia_Click);
            // 
            // btnRemoveTab
            // 
            this.btnRemoveTab.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnRemoveTab, "btnRemoveTab");
            this.btnRemoveTab.Image = global::CyroTro.WinForms.Properties.Resources.btnDelete;
            this.btnRemoveTab.Name = "btnRemoveTab";
            this.toolTip1.SetToolTip(this.btnRemoveTab, resources.GetString("btnRemoveTab.ToolTip"));
            this.btnRemoveTab.UseVisualStyleBackColor = true;
            this.btnRemoveTab.Click += new System.EventHandler(this.btnRemoveTab_Click);
            // 
            // btnNovo
            // 
            this.btnNovo.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnNovo, "btnNovo");
            this.btnNovo.Image = global::CyroTro.WinForms.Properties.Resources.btnNovoPartIcoNovo;
            this.btnNovo.Name = "btnNovo";
            this.toolTip1.SetToolTip(this.btnNovo, resources.GetString("btnNovo.ToolTip"));
            this.btnNovo.UseVisualStyleBackColor = true;
            this.btnNovo.Click += new System.EventHandler(this.btnNovo_Click);
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // picNovoIndicador
            // 
            resources.ApplyResources(this.picNovoIndicador, "picNovoIndicador");
            this.picNovoIndicador.Image = global::CyroTro.WinForms.Properties.Resources.NovoRMPart;
            this.picNovoIndicador.Name = "picNovoIndicador";
            this.picNovoIndicador.TabStop = false;
            // 
            // pnFullScreen
            // 
            resources.ApplyResources(this.pnFullScreen, "pnFullScreen");
            this.pnFullScreen.BackColor = System.Drawing.Color.Transparent;
            this.pnFullScreen.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnFullScreen.Controls.Add(this.btnFullScreenOK);
            this.pnFullScreen.Controls.Add(this.lbFullScreenAlert);
            this.pnFullScreen.Controls.Add(this.lbAutoChangeSeg);
            this.pnFullScreen.Controls.Add(this.tbAutoChange);
            this.pnFullScreen.Controls.Add(this.cbAutoChange);
            this.pnFullScreen.Controls.Add(this.lbFullScreen);
            this.pnFullScreen.Name = "pnFullScreen";
            // 
            // btnFullScreenOK
            // 
            resources.ApplyResources(this.btnFullScreenOK, "btnFullScreenOK");
            this.btnFullScreenOK.Name = "btnFullScreenOK";
            this.btnFullScreenOK.UseVisualStyleBackColor = true;
            this.btnFullScreenOK.Click += new System.EventHandler(this.btnFullScreenOK_Click);
            // 
            // lbFullScreenAlert
            // 
            resources.ApplyResources(this.lbFullScreenAlert, "lbFullScreenAlert");
            this.lbFullScreenAlert.ForeColor = System.Drawing.Color.Brown;
            this.lbFullScreenAlert.Name = "lbFullScreenAlert";
            // 
            // lbAutoChangeSeg
            // 
            resources.ApplyResources(this.lbAutoChangeSeg, "lbAutoChangeSeg");
            this.lbAutoChangeSeg.Name = "lbAutoChangeSeg";
            // 
            // tbAutoChange
            // 
            resources.ApplyResources(this.tbAutoChange, "tbAutoChange");
            this.tbAutoChange.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tbAutoChange.Label.Caption = resources.GetString("tbAutoChange.Label.Caption");
            this.tbAutoChange.Label.Width = 11;
            this.tbAutoChange.Name = "tbAutoChange";
            // 
            // cbAutoChange
            // 
            resources.ApplyResources(this.cbAutoChange, "cbAutoChange");
            this.cbAutoChange.Checked = true;
            this.cbAutoChange.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbAutoChange.Name = "cbAutoChange";
            this.cbAutoChange.Value = "1";
            this.cbAutoChange.ValueChecked = "1";
            this.cbAutoChange.ValueUnchecked = "0";
            // 
            // lbFullScreen
            // 
            resources.ApplyResources(this.lbFullScreen, "lbFullScreen");
            this.lbFullScreen.Name = "lbFullScreen";
            // 
            // timerAutoChange
            // 
            this.timerAutoChange.Interval = 10000;
            this.timerAutoChange.Tick += new System.EventHandler(this.timerAutoChange_Tick);
            // 
            // pnlShowState
            // 
            this.pnlShowState.BackColor = System.Drawing.Color.Transparent;
            this.pnlShowState.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pnlShowState, "pnlShowState");
            this.pnlShowState.Name = "pnlShowState";
            // 
            // SOLRITRAPartsFormView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.pnlShowState);
            this.Controls.Add(this.pnFullScreen);
            this.Controls.Add(this.picNovoIndicador);
            this.Controls.Add(this.pnOptions);
            this.Controls.Add(this.tabControl);
            this.DoubleBuffered = true;
            this.helpProvider.SetHelpKeyword(this, "826000001");
            this.KeyPreview = true;
            this.Name = "SOLRITRAPartsFormView";
            this.Load += new System.EventHandler(this.GlbPainelIndicadoresManager_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GlbPainelIndicadoresManager_FormClosing);
            this.Resize += new System.EventHandler(this.SOLRITRAPartsFormView_Resize);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SOLRITRAPartsFormView_KeyDown);
            this.pnOptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picNovoIndicador)).EndInit();
            this.pnFullScreen.ResumeLayout(false);
            this.pnFullScreen.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

     
    }

    
}
