namespace CyroTro.WinForms {
    partial class SOLRITRAFormConsSQLExec {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing && (components != null) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormConsSQLExec));
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.pnBordaSenteca = new System.Windows.Forms.Panel();
            this.tbSentenca = new System.Windows.Forms.RichTextBox();
            this.pnSentenca = new System.Windows.Forms.Panel();
            this.lbNomeSentenca = new System.Windows.Forms.Label();
            this.lbSentenca = new System.Windows.Forms.Label();
            this.splitParams = new System.Windows.Forms.SplitContainer();
            this.gridParamsUsr = new CyroTro.WinForms.SOLRITRADataGridView();
            this.Nome = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Valor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Tipo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TipoDesc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bindingSourceParams = new CyroTro.WinForms.SOLRITRABindingSource(this.components);
            this.pnParametros = new System.Windows.Forms.Panel();
            this.lbParametros = new System.Windows.Forms.Label();
            this.layoutResults = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBoxImage = new System.Windows.Forms.PictureBox();
            this.pnlRecord = new System.Windows.Forms.Panel();
            this.recordView = new CyroTro.WinForms.SOLRITRARecordView();
            this.bindingSourceData = new CyroTro.WinForms.SOLRITRABindingSource(this.components);
            this.pnlButtonAction = new System.Windows.Forms.Panel();
            this.btnExecuteAction = new System.Windows.Forms.Button();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.gridResult = new CyroTro.WinForms.SOLRITRAUltraGrid();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pnCarregando = new System.Windows.Forms.Panel();
            this.lbCarregando = new System.Windows.Forms.Label();
            this.contextMenuResult = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.pnBot = new System.Windows.Forms.Panel();
            this.btnFechar = new System.Windows.Forms.Button();
            this.checkShowSentence = new System.Windows.Forms.CheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.saveDlg = new System.Windows.Forms.SaveFileDialog();
            this.pnToolBar = new System.Windows.Forms.Panel();
            this.flpVisualizarCheck = new System.Windows.Forms.FlowLayoutPanel();
            this.checkShowParameters = new System.Windows.Forms.CheckBox();
            this.checkShowRecord = new System.Windows.Forms.CheckBox();
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.btnExecutar = new System.Windows.Forms.ToolBarButton();
            this.btnImprimir = new System.Windows.Forms.ToolBarButton();
            this.btnExport = new System.Windows.Forms.ToolBarButton();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.pnBordaSenteca.SuspendLayout();
            this.pnSentenca.SuspendLayout();
            this.splitParams.Panel1.SuspendLayout();
            this.splitParams.Panel2.SuspendLayout();
            this.splitParams.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridParamsUsr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceParams)).BeginInit();
            this.pnParametros.SuspendLayout();
            this.layoutResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).BeginInit();
            this.pnlRecord.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceData)).BeginInit();
            this.pnlButtonAction.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridResult)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnCarregando.SuspendLayout();
            this.pnBot.SuspendLayout();
            this.panel2.SuspendLayout();
            this.pnToolBar.SuspendLayout();
            this.flpVisualizarCheck.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitMain
            // 
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitMain.Location = new System.Drawing.Point(0, 0);
            this.splitMain.Name = "splitMain";
            this.splitMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitMain.Panel1
            // 
            this.splitMain.Panel1.Controls.Add(this.pnBordaSenteca);
            this.splitMain.Panel1.Controls.Add(this.pnSentenca);
            // 
            // splitMain.Panel2
            // 
            this.splitMain.Panel2.Controls.Add(this.splitParams);
            this.splitMain.Size = new System.Drawing.Size(725, 375);
            this.splitMain.SplitterDistance = 135;
            this.splitMain.TabIndex = 0;
            // 
            // pnBordaSenteca
            // 
            this.pnBordaSenteca.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnBordaSenteca.Controls.Add(this.tbSentenca);
            this.pnBordaSenteca.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnBordaSenteca.Location = new System.Drawing.Point(0, 20);
            this.pnBordaSenteca.Name = "pnBordaSenteca";
            this.pnBordaSenteca.Size = new System.Drawing.Size(725, 115);
            this.pnBordaSenteca.TabIndex = 2;
            // 
            // tbSentenca
            // 
            this.tbSentenca.BackColor = System.Drawing.SystemColors.Window;
            this.tbSentenca.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbSentenca.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbSentenca.Font = new System.Drawing.Font("Courier New", 9.75F);
            this.tbSentenca.ForeColor = System.Drawing.SystemColors.GrayText;
            this.tbSentenca.Location = new System.Drawing.Point(0, 0);
            this.tbSentenca.Name = "tbSentenca";
            this.tbSentenca.ReadOnly = true;
            this.tbSentenca.Size = new System.Drawing.Size(723, 113);
            this.tbSentenca.TabIndex = 1;
            this.tbSentenca.TabStop = false;
            this.tbSentenca.Text = "";
            // 
            // pnSentenca
            // 
            this.pnSentenca.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnSentenca.Controls.Add(this.lbNomeSentenca);
            this.pnSentenca.Controls.Add(this.lbSentenca);
            this.pnSentenca.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnSentenca.Location = new System.Drawing.Point(0, 0);
            this.pnSentenca.Name = "pnSentenca";
            this.pnSentenca.Size = new System.Drawing.Size(725, 20);
            this.pnSentenca.TabIndex = 0;
            // 
            // lbNomeSentenca
            // 
            this.lbNomeSentenca.AutoSize = true;
            this.lbNomeSentenca.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lbNomeSentenca.ForeColor = System.Drawing.Color.Navy;
            this.lbNomeSentenca.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbNomeSentenca.Location = new System.Drawing.Point(72, 2);
            this.lbNomeSentenca.Name = "lbNomeSentenca";
            this.lbNomeSentenca.Size = new System.Drawing.Size(102, 13);
            this.lbNomeSentenca.TabIndex = 1;
            this.lbNomeSentenca.Text = "lbNomeSentenca";
            // 
            // lbSentenca
            // 
            this.lbSentenca.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lbSentenca.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbSentenca.Location = new System.Drawing.Point(2, 2);
            this.lbSentenca.Name = "lbSentenca";
            this.lbSentenca.Size = new System.Drawing.Size(63, 23);
            this.lbSentenca.TabIndex = 0;
            this.lbSentenca.Text = "Sentença:";
            // 
            // splitParams
            // 
            this.splitParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitParams.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitParams.Location = new System.Drawing.Point(0, 0);
            this.splitParams.Name = "splitParams";
            // 
            // splitParams.Panel1
            // 
            this.splitParams.Panel1.Controls.Add(this.gridParamsUsr);
            this.splitParams.Panel1.Controls.Add(this.pnParametros);
            // 
            // splitParams.Panel2
            // 
            this.splitParams.Panel2.Controls.Add(this.layoutResults);
            this.splitParams.Size = new System.Drawing.Size(725, 236);
            this.splitParams.SplitterDistance = 253;
            this.splitParams.TabIndex = 2;
            // 
            // gridParamsUsr
            // 
            this.gridParamsUsr.AllowUserToAddRows = false;
            this.gridParamsUsr.AllowUserToDeleteRows = false;
            this.gridParamsUsr.AutoGenerateColumns = false;
            this.gridParamsUsr.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridParamsUsr.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridParamsUsr.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Nome,
            this.Valor,
            this.Tipo,
            this.TipoDesc});
            this.gridParamsUsr.DataSource = this.bindingSourceParams;
            this.gridParamsUsr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridParamsUsr.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.gridParamsUsr.Location = new System.Drawing.Point(0, 20);
            this.gridParamsUsr.MultiSelect = false;
            this.gridParamsUsr.Name = "gridParamsUsr";
            this.gridParamsUsr.Size = new System.Drawing.Size(253, 216);
            this.gridParamsUsr.TabIndex = 1;
            this.gridParamsUsr.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.gridParamsUsr_CellBeginEdit);
            // 
            // Nome
            // 
            this.Nome.DataPropertyName = "Nome";
            this.Nome.HeaderText = "Nome";
            this.Nome.Name = "Nome";
            this.Nome.ReadOnly = true;
            this.Nome.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // Valor
            // 
            this.Valor.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Valor.DataPropertyName = "Valor";
            this.Valor.HeaderText = "Valor";
            this.Valor.Name = "Valor";
            this.Valor.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Valor.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Tipo
            // 
            this.Tipo.DataPropertyName = "Tipo";
            this.Tipo.HeaderText = "TipoParam";
            this.Tipo.Name = "Tipo";
            this.Tipo.Visible = false;
            // 
            // TipoDesc
            // 
            this.TipoDesc.DataPropertyName = "TipoDesc";
            this.TipoDesc.HeaderText = "Tipo";
            this.TipoDesc.Name = "TipoDesc";
            this.TipoDesc.ReadOnly = true;
            // 
            // bindingSourceParams
            // 
            this.bindingSourceParams.AllowEditPK = false;
            this.bindingSourceParams.AllowNew = false;
            this.bindingSourceParams.MasterBindingSource = null;
            // 
            // pnParametros
            // 
            this.pnParametros.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnParametros.Controls.Add(this.lbParametros);
            this.pnParametros.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnParametros.Location = new System.Drawing.Point(0, 0);
            this.pnParametros.Name = "pnParametros";
            this.pnParametros.Size = new System.Drawing.Size(253, 20);
            this.pnParametros.TabIndex = 1;
            // 
            // lbParametros
            // 
            this.lbParametros.AutoSize = true;
            this.lbParametros.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbParametros.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lbParametros.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbParametros.Location = new System.Drawing.Point(0, 0);
            this.lbParametros.Name = "lbParametros";
            this.lbParametros.Size = new System.Drawing.Size(77, 13);
            this.lbParametros.TabIndex = 0;
            this.lbParametros.Text = "Parâmetros:";
            // 
            // layoutResults
            // 
            this.layoutResults.ColumnCount = 5;
            this.layoutResults.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.layoutResults.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.layoutResults.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.layoutResults.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.layoutResults.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.layoutResults.Controls.Add(this.pictureBoxImage, 3, 0);
            this.layoutResults.Controls.Add(this.pnlRecord, 4, 0);
            this.layoutResults.Controls.Add(this.tableLayoutPanel2, 2, 0);
            this.layoutResults.Controls.Add(this.gridResult, 0, 0);
            this.layoutResults.Controls.Add(this.tableLayoutPanel1, 1, 0);
            this.layoutResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutResults.Location = new System.Drawing.Point(0, 0);
            this.layoutResults.Name = "layoutResults";
            this.layoutResults.RowCount = 1;
            this.layoutResults.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutResults.Size = new System.Drawing.Size(468, 236);
            this.layoutResults.TabIndex = 5;
            // 
            // pictureBoxImage
            // 
            this.pictureBoxImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxImage.Location = new System.Drawing.Point(282, 3);
            this.pictureBoxImage.Name = "pictureBoxImage";
            this.pictureBoxImage.Size = new System.Drawing.Size(87, 230);
            this.pictureBoxImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxImage.TabIndex = 0;
            this.pictureBoxImage.TabStop = false;
            // 
            // pnlRecord
            // 
            this.pnlRecord.Controls.Add(this.recordView);
            this.pnlRecord.Controls.Add(this.pnlButtonAction);
            this.pnlRecord.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRecord.Location = new System.Drawing.Point(375, 3);
            this.pnlRecord.Name = "pnlRecord";
            this.pnlRecord.Size = new System.Drawing.Size(90, 230);
            this.pnlRecord.TabIndex = 1;
            // 
            // recordView
            // 
            this.recordView.AutoScroll = true;
            this.recordView.BindingSource = this.bindingSourceData;
            this.recordView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.recordView.Location = new System.Drawing.Point(0, 28);
            this.recordView.Name = "recordView";
            this.recordView.Size = new System.Drawing.Size(90, 202);
            this.recordView.TabIndex = 0;
            // 
            // bindingSourceData
            // 
            this.bindingSourceData.MasterBindingSource = null;
            // 
            // pnlButtonAction
            // 
            this.pnlButtonAction.Controls.Add(this.btnExecuteAction);
            this.pnlButtonAction.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlButtonAction.Location = new System.Drawing.Point(0, 0);
            this.pnlButtonAction.Name = "pnlButtonAction";
            this.pnlButtonAction.Size = new System.Drawing.Size(90, 28);
            this.pnlButtonAction.TabIndex = 1;
            // 
            // btnExecuteAction
            // 
            this.btnExecuteAction.Location = new System.Drawing.Point(-1, 3);
            this.btnExecuteAction.Name = "btnExecuteAction";
            this.btnExecuteAction.Size = new System.Drawing.Size(113, 23);
            this.btnExecuteAction.TabIndex = 0;
            this.btnExecuteAction.Text = "Executar &Action";
            this.btnExecuteAction.UseVisualStyleBackColor = true;
            this.btnExecuteAction.Click += new System.EventHandler(this.btnExecuteAction_Click);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.panel1, 1, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(189, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(87, 230);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(-52, 92);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(192, 46);
            this.panel1.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(190, 44);
            this.label1.TabIndex = 0;
            this.label1.Text = "Por favor informe os parâmetros para execução da consulta.";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // gridResult
            // 
            this.gridResult.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.gridResult.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.gridResult.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.gridResult.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.RootRowsOnly;
            this.gridResult.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.gridResult.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            this.gridResult.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.SmartFixed;
            this.gridResult.DisplayLayout.Override.FilterClearButtonLocation = Infragistics.Win.UltraWinGrid.FilterClearButtonLocation.AnchoredToFilterRow;
            this.gridResult.DisplayLayout.Override.FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.Lists;
            this.gridResult.DisplayLayout.Override.FilterOperatorLocation = Infragistics.Win.UltraWinGrid.FilterOperatorLocation.WithOperand;
            this.gridResult.DisplayLayout.Override.FixedRowIndicator = Infragistics.Win.UltraWinGrid.FixedRowIndicator.Image;
            this.gridResult.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.gridResult.DisplayLayout.UseFixedHeaders = true;
            this.gridResult.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.gridResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridResult.GenerateInstantChartEnabled = true;
            this.gridResult.Location = new System.Drawing.Point(3, 3);
            this.gridResult.Name = "gridResult";
            this.gridResult.Size = new System.Drawing.Size(87, 230);
            this.gridResult.TabIndex = 3;
            this.gridResult.BeforeRowFilterDropDown += new Infragistics.Win.UltraWinGrid.BeforeRowFilterDropDownEventHandler(this.gridResult_BeforeRowFilterDropDown);
            this.gridResult.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.gridResult_DoubleClickRow);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.pnCarregando, 1, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(96, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(87, 230);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // pnCarregando
            // 
            this.pnCarregando.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnCarregando.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnCarregando.Controls.Add(this.lbCarregando);
            this.pnCarregando.Location = new System.Drawing.Point(-52, 92);
            this.pnCarregando.Name = "pnCarregando";
            this.pnCarregando.Size = new System.Drawing.Size(192, 46);
            this.pnCarregando.TabIndex = 2;
            // 
            // lbCarregando
            // 
            this.lbCarregando.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbCarregando.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lbCarregando.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbCarregando.Location = new System.Drawing.Point(0, 0);
            this.lbCarregando.Name = "lbCarregando";
            this.lbCarregando.Size = new System.Drawing.Size(190, 44);
            this.lbCarregando.TabIndex = 0;
            this.lbCarregando.Text = "Carregando. Aguarde...";
            this.lbCarregando.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // contextMenuResult
            // 
            this.contextMenuResult.Name = "contextMenuResult";
            this.contextMenuResult.Size = new System.Drawing.Size(61, 4);
            this.contextMenuResult.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuResult_Opening);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imageList.Images.SetKeyName(0, "butMalaDireta.bmp");
            this.imageList.Images.SetKeyName(1, "butExecute.bmp");
            this.imageList.Images.SetKeyName(2, "butImprimir.bmp");
            this.imageList.Images.SetKeyName(3, "butExcel.bmp");
            this.imageList.Images.SetKeyName(4, "butPDF.gif");
            this.imageList.Images.SetKeyName(5, "butXPS.gif");
            this.imageList.Images.SetKeyName(6, "butExport.gif");
            // 
            // pnBot
            // 
            this.pnBot.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnBot.Controls.Add(this.btnFechar);
            this.pnBot.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnBot.Location = new System.Drawing.Point(1, 412);
            this.pnBot.Name = "pnBot";
            this.pnBot.Size = new System.Drawing.Size(725, 33);
            this.pnBot.TabIndex = 4;
            // 
            // btnFechar
            // 
            this.btnFechar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFechar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnFechar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnFechar.Location = new System.Drawing.Point(623, 3);
            this.btnFechar.Name = "btnFechar";
            this.btnFechar.Size = new System.Drawing.Size(95, 25);
            this.btnFechar.TabIndex = 4;
            this.btnFechar.Text = "&Fechar";
            this.btnFechar.UseVisualStyleBackColor = true;
            this.btnFechar.Click += new System.EventHandler(this.btnFechar_Click);
            // 
            // checkShowSentence
            // 
            this.checkShowSentence.AutoSize = true;
            this.checkShowSentence.Checked = true;
            this.checkShowSentence.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkShowSentence.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkShowSentence.Location = new System.Drawing.Point(3, 6);
            this.checkShowSentence.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.checkShowSentence.Name = "checkShowSentence";
            this.checkShowSentence.Size = new System.Drawing.Size(117, 17);
            this.checkShowSentence.TabIndex = 0;
            this.checkShowSentence.Text = "&Visualizar sentença";
            this.checkShowSentence.UseVisualStyleBackColor = true;
            this.checkShowSentence.CheckedChanged += new System.EventHandler(this.checkViewSentence_CheckedChanged);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.Control;
            this.panel2.Controls.Add(this.splitMain);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(1, 37);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(725, 375);
            this.panel2.TabIndex = 5;
            // 
            // saveDlg
            // 
            this.saveDlg.DefaultExt = "csv";
            this.saveDlg.Filter = "CSV (Separado por vírgulas)(*.csv)|*.csv|Todos os arquivos(*.*)|*.*";
            this.saveDlg.Title = "Exportar para CSV";
            // 
            // pnToolBar
            // 
            this.pnToolBar.Controls.Add(this.flpVisualizarCheck);
            this.pnToolBar.Controls.Add(this.toolBar);
            this.pnToolBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnToolBar.Location = new System.Drawing.Point(1, 1);
            this.pnToolBar.Name = "pnToolBar";
            this.pnToolBar.Size = new System.Drawing.Size(725, 36);
            this.pnToolBar.TabIndex = 6;
            // 
            // flpVisualizarCheck
            // 
            this.flpVisualizarCheck.AutoSize = true;
            this.flpVisualizarCheck.Controls.Add(this.checkShowSentence);
            this.flpVisualizarCheck.Controls.Add(this.checkShowParameters);
            this.flpVisualizarCheck.Controls.Add(this.checkShowRecord);
            this.flpVisualizarCheck.Location = new System.Drawing.Point(295, 3);
            this.flpVisualizarCheck.Name = "flpVisualizarCheck";
            this.flpVisualizarCheck.Size = new System.Drawing.Size(402, 30);
            this.flpVisualizarCheck.TabIndex = 10;
            // 
            // checkShowParameters
            // 
            this.checkShowParameters.AutoSize = true;
            this.checkShowParameters.Checked = true;
            this.checkShowParameters.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkShowParameters.Location = new System.Drawing.Point(126, 6);
            this.checkShowParameters.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.checkShowParameters.Name = "checkShowParameters";
            this.checkShowParameters.Size = new System.Drawing.Size(125, 17);
            this.checkShowParameters.TabIndex = 9;
            this.checkShowParameters.Text = "Visualizar parâmetros";
            this.checkShowParameters.UseVisualStyleBackColor = true;
            this.checkShowParameters.CheckedChanged += new System.EventHandler(this.checkShowParameters_CheckedChanged);
            // 
            // checkShowRecord
            // 
            this.checkShowRecord.AutoSize = true;
            this.checkShowRecord.Location = new System.Drawing.Point(257, 6);
            this.checkShowRecord.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.checkShowRecord.Name = "checkShowRecord";
            this.checkShowRecord.Size = new System.Drawing.Size(141, 17);
            this.checkShowRecord.TabIndex = 10;
            this.checkShowRecord.Text = "Visualizar como Registro";
            this.checkShowRecord.UseVisualStyleBackColor = true;
            this.checkShowRecord.Visible = false;
            this.checkShowRecord.CheckedChanged += new System.EventHandler(this.checkShowRecord_CheckedChanged);
            // 
            // toolBar
            // 
            this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.btnExecutar,
            this.btnImprimir,
            this.btnExport});
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolBar.DropDownArrows = true;
            this.toolBar.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.toolBar.ImageList = this.imageList;
            this.toolBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.toolBar.Location = new System.Drawing.Point(0, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.ShowToolTips = true;
            this.toolBar.Size = new System.Drawing.Size(725, 36);
            this.toolBar.TabIndex = 8;
            this.toolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
            this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            // 
            // btnExecutar
            // 
            this.btnExecutar.ImageKey = "butExecute.bmp";
            this.btnExecutar.Name = "btnExecutar";
            this.btnExecutar.Text = "&Executar";
            this.btnExecutar.ToolTipText = "Executar";
            // 
            // btnImprimir
            // 
            this.btnImprimir.ImageKey = "butImprimir.bmp";
            this.btnImprimir.Name = "btnImprimir";
            this.btnImprimir.Text = "&Imprimir";
            this.btnImprimir.ToolTipText = "Imprimir";
            // 
            // btnExport
            // 
            this.btnExport.ImageKey = "butExport.gif";
            this.btnExport.Name = "btnExport";
            this.btnExport.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.btnExport.Text = "E&xportar";
            this.btnExport.ToolTipText = "Exportar dados";
            // 
            // SOLRITRAFormConsSQLExec
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(727, 446);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.pnToolBar);
            this.Controls.Add(this.pnBot);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SOLRITRAFormConsSQLExec";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Execução de Sentença SQL";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.SOLRITRAFormExecSQL_Load);
            this.Idle += new System.EventHandler(this.SOLRITRAFormConsSQLExec_Idle);
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            this.splitMain.ResumeLayout(false);
            this.pnBordaSenteca.ResumeLayout(false);
            this.pnSentenca.ResumeLayout(false);
            this.pnSentenca.PerformLayout();
            this.splitParams.Panel1.ResumeLayout(false);
            this.splitParams.Panel2.ResumeLayout(false);
            this.splitParams.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridParamsUsr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceParams)).EndInit();
            this.pnParametros.ResumeLayout(false);
            this.pnParametros.PerformLayout();
            this.layoutResults.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).EndInit();
            this.pnlRecord.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceData)).EndInit();
            this.pnlButtonAction.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridResult)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.pnCarregando.ResumeLayout(false);
            this.pnBot.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.pnToolBar.ResumeLayout(false);
            this.pnToolBar.PerformLayout();
            this.flpVisualizarCheck.ResumeLayout(false);
            this.flpVisualizarCheck.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
