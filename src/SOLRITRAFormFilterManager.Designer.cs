namespace CyroTro.WinForms
{
    partial class SOLRITRAFormFilterManager
    {
        private System.ComponentModel.IContainer components;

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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormFilterManager));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonCopy = new System.Windows.Forms.Button();
            this.buttonRename = new System.Windows.Forms.Button();
            this.checkBoxDefault = new System.Windows.Forms.CheckBox();
            this.buttonExcluir = new System.Windows.Forms.Button();
            this.buttonAlterar = new System.Windows.Forms.Button();
            this.buttonNovo = new System.Windows.Forms.Button();
            this.listFilters = new System.Windows.Forms.ListView();
            this.columnFilter = new System.Windows.Forms.ColumnHeader();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuNovo = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAlterar = new System.Windows.Forms.ToolStripMenuItem();
            this.menuExcluir = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRename = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuUsuario = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGlobal = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuToolBar = new System.Windows.Forms.ToolStripMenuItem();
            this.panelFilters = new System.Windows.Forms.Panel();
            this.labelFilters = new System.Windows.Forms.Label();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.listExp = new System.Windows.Forms.ListView();
            this.columnExpression = new System.Windows.Forms.ColumnHeader();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonExec = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.contextMenu.SuspendLayout();
            this.panelFilters.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonCopy);
            this.groupBox1.Controls.Add(this.buttonRename);
            this.groupBox1.Controls.Add(this.checkBoxDefault);
            this.groupBox1.Controls.Add(this.buttonExcluir);
            this.groupBox1.Controls.Add(this.buttonAlterar);
            this.groupBox1.Controls.Add(this.buttonNovo);
            this.groupBox1.Controls.Add(this.listFilters);
            this.groupBox1.Controls.Add(this.panelFilters);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonCopy
            // 
            resources.ApplyResources(this.buttonCopy, "buttonCopy");
            this.buttonCopy.Name = "buttonCopy";
            this.buttonCopy.Click += new System.EventHandler(this.buttonCopy_Click);
            // 
            // buttonRename
            // 
            resources.ApplyResources(this.buttonRename, "buttonRename");
            this.buttonRename.Name = "buttonRename";
            this.buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
            // 
            // checkBoxDefault
            // 
            resources.ApplyResources(this.checkBoxDefault, "checkBoxDefault");
            this.checkBoxDefault.Name = "checkBoxDefault";
            this.checkBoxDefault.UseVisualStyleBackColor = true;
            this.checkBoxDefault.CheckedChanged += new System.EventHandler(this.checkBoxDefault_CheckedChanged);
            // 
            // buttonExcluir
            // 
            resources.ApplyResources(this.buttonExcluir, "buttonExcluir");
            this.buttonExcluir.Name = "buttonExcluir";
            this.buttonExcluir.Click += new System.EventHandler(this.buttonExcluir_Click);
            // 
            // buttonAlterar
            // 
            resources.ApplyResources(this.buttonAlterar, "buttonAlterar");
            this.buttonAlterar.Name = "buttonAlterar";
            this.buttonAlterar.Click += new System.EventHandler(this.buttonAlterar_Click);
            // 
            // buttonNovo
            // 
            resources.ApplyResources(this.buttonNovo, "buttonNovo");
            this.buttonNovo.Name = "buttonNovo";
            this.buttonNovo.Click += new System.EventHandler(this.buttonNovo_Click);
            // 
            // listFilters
            // 
            this.listFilters.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnFilter});
            this.listFilters.ContextMenuStrip = this.contextMenu;
            this.listFilters.FullRowSelect = true;
            this.listFilters.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            ((System.Windows.Forms.ListViewGroup)(resources.GetObject("listFilters.Groups"))),
            ((System.Windows.Forms.ListViewGroup)(resources.GetObject("listFilters.Groups1"))),
            ((System.Windows.Forms.ListViewGroup)(resources.GetObject("listFilters.Groups2")))});
            this.listFilters.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listFilters.HideSelection = false;
            resources.ApplyResources(this.listFilters, "listFilters");
            this.listFilters.MultiSelect = false;
            this.listFilters.Name = "listFilters";
            this.listFilters.ShowItemToolTips = true;
            this.listFilters.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listFilters.UseCompatibleStateImageBehavior = false;
            this.listFilters.View = System.Windows.Forms.View.Details;
            this.listFilters.SelectedIndexChanged += new System.EventHandler(this.listFilters_SelectedIndexChanged);
            this.listFilters.DoubleClick += new System.EventHandler(this.listFilters_DoubleClick);
            // 
            // columnFilter
            // 
            resources.ApplyResources(this.columnFilter, "columnFilter");
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNovo,
            this.menuAlterar,
            this.menuExcluir,
            this.menuRename,
            this.menuCopy,
            this.toolStripSeparator1,
            this.menuUsuario,
            this.menuGlobal,
            this.toolStripSeparator2,
            this.menuToolBar});
            this.contextMenu.Name = "contextMenu";
            resources.ApplyResources(this.contextMenu, "contextMenu");
            this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
            // 
            // menuNovo
            // 
            this.menuNovo.Name = "menuNovo";
            resources.ApplyResources(this.menuNovo, "menuNovo");
            this.menuNovo.Click += new System.EventHandler(this.buttonNovo_Click);
            // 
            // menuAlterar
            // 
            this.menuAlterar.Name = "menuAlterar";
            resources.ApplyResources(this.menuAlterar, "menuAlterar");
            this.menuAlterar.Click += new System.EventHandler(this.buttonAlterar_Click);
            // 
            // menuExcluir
            // 
            this.menuExcluir.Name = "menuExcluir";
            resources.ApplyResources(this.menuExcluir, "menuExcluir");
            this.menuExcluir.Click += new System.EventHandler(this.buttonExcluir_Click);
            // 
            // menuRename
            // 
            this.menuRename.Name = "menuRename";
            resources.ApplyResources(this.menuRename, "menuRename");
            this.menuRename.Click += new System.EventHandler(this.buttonRename_Click);
            // 
            // menuCopy
            // 
            this.menuCopy.Name = "menuCopy";
            resources.ApplyResources(this.menuCopy, "menuCopy");
            this.menuCopy.Click += new System.EventHandler(this.buttonCopy_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // menuUsuario
            // 
            this.menuUsuario.Name = "menuUsuario";
            resources.ApplyResources(this.menuUsuario, "menuUsuario");
            this.menuUsuario.Click += new System.EventHandler(this.menuFilterAcessTypeClick);
            // 
            // menuGlobal
            // 
            this.menuGlobal.Name = "menuGlobal";
            resources.ApplyResources(this.menuGlobal, "menuGlobal");
            this.menuGlobal.Click += new System.EventHandler(this.menuFilterAcessTypeClick);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // menuToolBar
            // 
            this.menuToolBar.Name = "menuToolBar";
            resources.ApplyResources(this.menuToolBar, "menuToolBar");
            this.menuToolBar.Click += new System.EventHandler(this.menuToolBar_Click);
            // 
            // panelFilters
            // 
            this.panelFilters.BackColor = System.Drawing.SystemColors.Window;
            this.panelFilters.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelFilters.Controls.Add(this.labelFilters);
            resources.ApplyResources(this.panelFilters, "panelFilters");
            this.panelFilters.Name = "panelFilters";
            // 
            // labelFilters
            // 
            resources.ApplyResources(this.labelFilters, "labelFilters");
            this.labelFilters.Name = "labelFilters";
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.listExp);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // listExp
            // 
            this.listExp.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnExpression});
            resources.ApplyResources(this.listExp, "listExp");
            this.listExp.FullRowSelect = true;
            this.listExp.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listExp.MultiSelect = false;
            this.listExp.Name = "listExp";
            this.listExp.ShowItemToolTips = true;
            this.listExp.SmallImageList = this.imageList;
            this.listExp.UseCompatibleStateImageBehavior = false;
            this.listExp.View = System.Windows.Forms.View.Details;
            // 
            // columnExpression
            // 
            resources.ApplyResources(this.columnExpression, "columnExpression");
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonExec
            // 
            resources.ApplyResources(this.buttonExec, "buttonExec");
            this.buttonExec.Name = "buttonExec";
            this.buttonExec.Click += new System.EventHandler(this.buttonExec_Click);
            // 
            // SOLRITRAFormFilterManager
            // 
            this.AcceptButton = this.buttonExec;
            this.CancelButton = this.buttonClose;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonExec);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, "800000013");
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SOLRITRAFormFilterManager";
            this.Load += new System.EventHandler(this.FormFilterManager_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SOLRITRAFormFilterManager_KeyDown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.contextMenu.ResumeLayout(false);
            this.panelFilters.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ListView listFilters;
        private System.Windows.Forms.ColumnHeader columnFilter;
        private System.Windows.Forms.ColumnHeader columnExpression;
        private System.Windows.Forms.ListView listExp;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Button buttonNovo;
        private System.Windows.Forms.Button buttonAlterar;
        private System.Windows.Forms.Button buttonExcluir;
        private System.Windows.Forms.Button buttonRename;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonExec;
        private System.Windows.Forms.Panel panelFilters;
        private System.Windows.Forms.Label labelFilters;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem menuNovo;
        private System.Windows.Forms.ToolStripMenuItem menuAlterar;
        private System.Windows.Forms.ToolStripMenuItem menuExcluir;
        private System.Windows.Forms.ToolStripMenuItem menuRename;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem menuUsuario;
        private System.Windows.Forms.ToolStripMenuItem menuGlobal;
        private System.Windows.Forms.CheckBox checkBoxDefault;
        private System.Windows.Forms.Button buttonCopy;
        private System.Windows.Forms.ToolStripMenuItem menuCopy;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem menuToolBar;
    }
}
