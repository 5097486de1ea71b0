/*
 * Shows one job record from a "Jobs" table through the inherited binding source, in controls the
 * user cannot change. The constructor creates the dataset and turns off the toolbar's insert,
 * delete and refresh. On Load, BindControls binds each text box to a column. BindJobProperties
 * then builds a job object from the current row and fills the recurrence frame, the property grid
 * and the result viewer. The AfterRead event reruns BindJobProperties, so moving to another record
 * refreshes these three views too.
 */
namespace CyroTro.WinForms.Jobs {
    /// <summary>
    ///     Summary description for SOLRITRAFormJobDialog.
    /// </summary>
    public class SOLRITRAFormJobDialog : SOLRITRAFormEdit {
        #region Disposing

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if ( disposing && components != null ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion

        SOLRITRATextBox cNome;
        SOLRITRATextBox cServidor;
        SOLRITRATextBox cDataProgramada;
        SOLRITRATextBox cIDExecucao;
        SOLRITRATextBox cDataCriacao;
        SOLRITRATextBox cCodUsuario;
        SOLRITRATextBox cMensagem;
        SOLRITRATextBox cStatus;
        System.Windows.Forms.TabPage pageProcesso;
        SOLRITRATextBox cClasseParametros;
        SOLRITRATextBox cClasseProcesso;
        SOLRITRATextBox cIDJob;
        System.Windows.Forms.TabPage pageRecorrencia;
        SOLRITRAFrameRecurrence frameRecurrence;
        System.Windows.Forms.PropertyGrid propertyGrid;
        System.Windows.Forms.TabPage pageResultado;
        SOLRITRAJobResultViewer jobResultView;
        private void InitializeComponent() {
            this.cIDJob = new SOLRITRATextBox();
            this.cNome = new SOLRITRATextBox();
            this.cCodUsuario = new SOLRITRATextBox();
            this.cDataCriacao = new SOLRITRATextBox();
            this.cIDExecucao = new SOLRITRATextBox();
            this.cDataProgramada = new SOLRITRATextBox();
            this.cServidor = new SOLRITRATextBox();
            this.cStatus = new SOLRITRATextBox();
            this.cMensagem = new SOLRITRATextBox();
            this.pageProcesso = new System.Windows.Forms.TabPage();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.cClasseParametros = new SOLRITRATextBox();
            this.cClasseProcesso = new SOLRITRATextBox();
            this.pageRecorrencia = new System.Windows.Forms.TabPage();
            this.frameRecurrence = new SOLRITRAFrameRecurrence();
            this.pageResultado = new System.Windows.Forms.TabPage();
            this.jobResultView = new SOLRITRAJobResultViewer();
            ( (System.ComponentModel.ISupportInitialize)( this.tabControl ) ).BeginInit();
            this.tabControl.SuspendLayout();
            this.panelClient.SuspendLayout();
            this.pageMain.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.bindingSource ) ).BeginInit();
            this.pageProcesso.SuspendLayout();
            this.pageRecorrencia.SuspendLayout();
            this.pageResultado.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add( this.pageResultado );
            this.tabControl.Controls.Add( this.pageProcesso );
            this.tabControl.Controls.Add( this.pageRecorrencia );
            this.tabControl.Multiline = true;
            this.tabControl.Size = new System.Drawing.Size( 460, 386 );
            this.tabControl.Controls.SetChildIndex( this.pageRecorrencia, 0 );
            this.tabControl.Controls.SetChildIndex( this.pageProcesso, 0 );
            this.tabControl.Controls.SetChildIndex( this.pageMain, 0 );
            this.tabControl.Controls.SetChildIndex( this.pageResultado, 0 );
            // 
            // panelClient
            // 
            this.panelClient.Size = new System.Drawing.Size( 470, 391 );
            // 
            // pageMain
            // 
            this.pageMain.Controls.Add( this.cMensagem );
            this.pageMain.Controls.Add( this.cStatus );
            this.pageMain.Controls.Add( this.cServidor );
            this.pageMain.Controls.Add( this.cDataProgramada );
            this.pageMain.Controls.Add( this.cIDExecucao );
            this.pageMain.Controls.Add( this.cDataCriacao );
            this.pageMain.Controls.Add( this.cCodUsuario );
            this.pageMain.Controls.Add( this.cNome );
            this.pageMain.Controls.Add( this.cIDJob );
            // 
            // toolBar.CustomToolBar
            // 
            this.toolBar.CustomToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar.CustomToolBar.DropDownArrows = true;
            this.toolBar.CustomToolBar.Font = new System.Drawing.Font( "Tahoma", 9.75F );
            this.toolBar.CustomToolBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.toolBar.CustomToolBar.Location = new System.Drawing.Point( 0, 28 );
            this.toolBar.CustomToolBar.Name = "customToolBar";
            this.toolBar.CustomToolBar.ShowToolTips = true;
            this.toolBar.CustomToolBar.Size = new System.Drawing.Size( 742, 28 );
            this.toolBar.CustomToolBar.TabIndex = 1;
            this.toolBar.CustomToolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
            this.toolBar.CustomToolBar.Visible = false;
            this.toolBar.CustomToolBar.Wrappable = false;
            this.toolBar.Size = new System.Drawing.Size( 470, 36 );
            // 
            // bindingSource
            // 
            this.bindingSource.AfterRead += new System.EventHandler( this.bindingSource_AfterRead );
            // 
            // cIDJob
            // 
            this.cIDJob.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F );
            this.cIDJob.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cIDJob.Label.Caption = "IDJob";
            this.cIDJob.Label.Width = 39;
            this.cIDJob.Location = new System.Drawing.Point( 16, 24 );
            this.cIDJob.Name = "cIDJob";
            this.cIDJob.Size = new System.Drawing.Size( 100, 20 );
            this.cIDJob.TabIndex = 0;
            this.cIDJob.Text = "cIDJob";
            // 
            // cNome
            // 
            this.cNome.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F );
            this.cNome.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cNome.Label.Caption = "Nome";
            this.cNome.Label.Width = 38;
            this.cNome.Location = new System.Drawing.Point( 122, 24 );
            this.cNome.Name = "cNome";
            this.cNome.Size = new System.Drawing.Size( 312, 20 );
            this.cNome.TabIndex = 2;
            this.cNome.Text = "cNome";
            // 
            // cCodUsuario
            // 
            this.cCodUsuario.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F );
            this.cCodUsuario.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cCodUsuario.Label.Caption = "Usuário";
            this.cCodUsuario.Label.Width = 47;
            this.cCodUsuario.Location = new System.Drawing.Point( 228, 100 );
            this.cCodUsuario.Name = "cCodUsuario";
            this.cCodUsuario.Size = new System.Drawing.Size( 100, 20 );
            this.cCodUsuario.TabIndex = 5;
            this.cCodUsuario.Text = "cCodUsuario";
            // 
            // cDataCriacao
            // 
            this.cDataCriacao.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F );
            this.cDataCriacao.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cDataCriacao.Label.Caption = "Criado Em";
            this.cDataCriacao.Label.Width = 59;
            this.cDataCriacao.Location = new System.Drawing.Point( 16, 62 );
            this.cDataCriacao.Name = "cDataCriacao";
            this.cDataCriacao.Size = new System.Drawing.Size( 100, 20 );
            this.cDataCriacao.TabIndex = 7;
            this.cDataCriacao.Text = "cDataCriacao";
            // 
            // cIDExecucao
            // 
            this.cIDExecucao.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F );
            this.cIDExecucao.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cIDExecucao.Label.Caption = "ID Execução";
            this.cIDExecucao.Label.Width = 71;
            this.cIDExecucao.Location = new System.Drawing.Point( 122, 100 );
            this.cIDExecucao.Name = "cIDExecucao";
            this.cIDExecucao.Size = new System.Drawing.Size( 100, 20 );
            this.cIDExecucao.TabIndex = 13;
            this.cIDExecucao.Text = "cIDExecucao";
            // 
            // cDataProgramada
            // 
            this.cDataProgramada.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F );
            this.cDataProgramada.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cDataProgramada.Label.Caption = "Executar Em";
            this.cDataProgramada.Label.Width = 71;
            this.cDataProgramada.Location = new System.Drawing.Point( 16, 100 );
            this.cDataProgramada.Name = "cDataProgramada";
            this.cDataProgramada.Size = new System.Drawing.Size( 100, 20 );
            this.cDataProgramada.TabIndex = 15;
            this.cDataProgramada.Text = "cDataProgramada";
            // 
            // cServidor
            // 
            this.cServidor.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F );
            this.cServidor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cServidor.Label.Caption = "Servidor";
            this.cServidor.Label.Width = 51;
            this.cServidor.Location = new System.Drawing.Point( 334, 100 );
            this.cServidor.Name = "cServidor";
            this.cServidor.Size = new System.Drawing.Size( 100, 20 );
            this.cServidor.TabIndex = 17;
            this.cServidor.Text = "cServidor";
            // 
            // cStatus
            // 
            this.cStatus.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F );
            this.cStatus.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cStatus.Label.Caption = "Status";
            this.cStatus.Label.Width = 42;
            this.cStatus.Location = new System.Drawing.Point( 122, 62 );
            this.cStatus.Name = "cStatus";
            this.cStatus.Size = new System.Drawing.Size( 312, 20 );
            this.cStatus.TabIndex = 34;
            this.cStatus.Text = "cStatus";
            // 
            // cMensagem
            // 
            this.cMensagem.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F );
            this.cMensagem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cMensagem.Label.Caption = "Mensagem";
            this.cMensagem.Label.Width = 62;
            this.cMensagem.Location = new System.Drawing.Point( 16, 143 );
            this.cMensagem.Multiline = true;
            this.cMensagem.Name = "cMensagem";
            this.cMensagem.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.cMensagem.Size = new System.Drawing.Size( 418, 208 );
            this.cMensagem.TabIndex = 36;
            this.cMensagem.Text = "cMensagem";
            this.cMensagem.WordWrap = false;
            // 
            // pageProcesso
            // 
            this.pageProcesso.Controls.Add( this.propertyGrid );
            this.pageProcesso.Controls.Add( this.cClasseParametros );
            this.pageProcesso.Controls.Add( this.cClasseProcesso );
            this.pageProcesso.Location = new System.Drawing.Point( 4, 22 );
            this.pageProcesso.Name = "pageProcesso";
            this.pageProcesso.Padding = new System.Windows.Forms.Padding( 3 );
            this.pageProcesso.Size = new System.Drawing.Size( 326, 142 );
            this.pageProcesso.TabIndex = 1;
            this.pageProcesso.Text = "Processo";
            this.pageProcesso.UseVisualStyleBackColor = true;
            // 
            // propertyGrid
            // 
            this.propertyGrid.HelpVisible = false;
            this.propertyGrid.Location = new System.Drawing.Point( 16, 88 );
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size( 420, 266 );
            this.propertyGrid.TabIndex = 8;
            // 
            // cClasseParametros
            // 
            this.cClasseParametros.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F );
            this.cClasseParametros.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cClasseParametros.Label.Caption = "Classe de Parâmetros";
            this.cClasseParametros.Label.Width = 115;
            this.cClasseParametros.Location = new System.Drawing.Point( 16, 62 );
            this.cClasseParametros.Name = "cClasseParametros";
            this.cClasseParametros.Size = new System.Drawing.Size( 420, 20 );
            this.cClasseParametros.TabIndex = 2;
            this.cClasseParametros.Text = "cClasseParametros";
            // 
            // cClasseProcesso
            // 
            this.cClasseProcesso.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F );
            this.cClasseProcesso.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cClasseProcesso.Label.Caption = "Classe do Processo";
            this.cClasseProcesso.Label.Width = 103;
            this.cClasseProcesso.Location = new System.Drawing.Point( 16, 24 );
            this.cClasseProcesso.Name = "cClasseProcesso";
            this.cClasseProcesso.Size = new System.Drawing.Size( 420, 20 );
            this.cClasseProcesso.TabIndex = 0;
            this.cClasseProcesso.Text = "cClasseProcesso";
            // 
            // pageRecorrencia
            // 
            this.pageRecorrencia.Controls.Add( this.frameRecurrence );
            this.pageRecorrencia.Location = new System.Drawing.Point( 4, 22 );
            this.pageRecorrencia.Name = "pageRecorrencia";
            this.pageRecorrencia.Padding = new System.Windows.Forms.Padding( 3 );
            this.pageRecorrencia.Size = new System.Drawing.Size( 326, 142 );
            this.pageRecorrencia.TabIndex = 3;
            this.pageRecorrencia.Text = "Recorrência";
            this.pageRecorrencia.UseVisualStyleBackColor = true;
            // 
            // frameRecurrence
            // 
            this.frameRecurrence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.frameRecurrence.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.frameRecurrence.Location = new System.Drawing.Point( 3, 3 );
            this.frameRecurrence.Name = "frameRecurrence";
            this.frameRecurrence.Size = new System.Drawing.Size( 320, 136 );
            this.frameRecurrence.TabIndex = 0;
            // 
            // pageResultado
            // 
            this.pageResultado.Controls.Add( this.jobResultView );
            this.pageResultado.Location = new System.Drawing.Point( 4, 22 );
            this.pageResultado.Name = "pageResultado";
            this.pageResultado.Padding = new System.Windows.Forms.Padding( 3 );
            this.pageResultado.Size = new System.Drawing.Size( 452, 360 );
            this.pageResultado.TabIndex = 4;
            this.pageResultado.Text = "Resultado da execução";
            this.pageResultado.UseVisualStyleBackColor = true;
            // 
            // jobResultView
            // 
            this.jobResultView.AutoSize = true;
            this.jobResultView.BackColor = System.Drawing.SystemColors.Window;
            this.jobResultView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jobResultView.JobID = null;
            this.jobResultView.Location = new System.Drawing.Point( 3, 3 );
            this.jobResultView.Name = "jobResultView";
            this.jobResultView.Size = new System.Drawing.Size( 446, 354 );
            this.jobResultView.TabIndex = 0;
            // 
            // SOLRITRAFormJobDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 470, 464 );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SOLRITRAFormJobDialog";
            this.Text = "SOLRITRAFormJobDialog";
            this.Load += new System.EventHandler( this.SOLRITRAFormJobDialog_Load );
            ( (System.ComponentModel.ISupportInitialize)( this.tabControl ) ).EndInit();
            this.tabControl.ResumeLayout( false );
            this.panelClient.ResumeLayout( false );
            this.pageMain.ResumeLayout( false );
            this.pageMain.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.bindingSource ) ).EndInit();
            this.pageProcesso.ResumeLayout( false );
            this.pageProcesso.PerformLayout();
            this.pageRecorrencia.ResumeLayout( false );
            this.pageResultado.ResumeLayout( false );
            this.pageResultado.PerformLayout();
            this.ResumeLayout( false );
        }
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        System.Data.DataSet dataSet;

        public SOLRITRAFormJobDialog() {
            this.InitializeComponent();

            // The Jobs table starts empty and has no columns. Every field name passed to
            // SetBinding must exist as a column by the time the form loads.
            this.dataSet = new System.Data.DataSet();
            this.dataSet.Tables.Add( "Jobs" );
            this.bindingSource.DataSource = this.dataSet;
            this.bindingSource.DataMember = "Jobs";

            this.toolBar.AllowInsert = false;
            this.toolBar.AllowDelete = false;
            this.toolBar.AllowRefresh = false;

            // Registers a read-only descriptor for the whole parameter type, so the property grid
            // cannot edit any SOLRITRAParamsProc.
            System.ComponentModel.TypeDescriptor.AddProvider( new CyroTro.WinForms.Jobs.SOLRITRAReadOnlyTypeDescriptionProvider( typeof( CyroTro.SOLRITRAParamsProc ) ), typeof( CyroTro.SOLRITRAParamsProc ) );
        }


        private void SOLRITRAFormJobDialog_Load( object sender, System.EventArgs e ) {
            this.BindControls();
            // The navigation toolbar shows only when its binding source exists and its table holds
            // more than one row. With one row it is hidden and the dialog becomes TopMost; with
            // three rows it shows and TopMost is false.
            this.toolBar.Visible = toolBar.NavigatorBindingSource != null && this.toolBar.NavigatorBindingSource.Table.Rows.Count > 1;
            this.TopMost = !this.toolBar.Visible;

        }

        void BindControls() {
            SetBinding( this.cIDJob, "IDJob" );
            SetBinding( this.cNome, "Nome" );
            SetBinding( this.cCodUsuario, "CodUsuario" );
            SetBinding( this.cDataCriacao, "DataCriacao" );
            SetBinding( this.cIDExecucao, "IDExecucao" );
            SetBinding( this.cDataProgramada, "DataProgramada" );
            SetBinding( this.cStatus, "Status" );
            SetBinding( this.cServidor, "Servidor" );
            SetBinding( this.cMensagem, "MensagemStatus" );
            SetBinding( this.cClasseProcesso, "ClasseProcesso" );
            SetBinding( this.cClasseParametros, "ClasseParametros" );

            this.BindJobProperties();
        }

        void BindJobProperties() {
            CyroTro.Jobs.SOLRITRAJobInfo job = new CyroTro.Jobs.SOLRITRAJobInfo();
            // Reads the current record, falling back to the first row of the Jobs table, so the
            // dataset must hold at least one row before binding or this throws.
            System.Data.DataRowView current = this.bindingSource.Current as System.Data.DataRowView;
            job.LoadFromRow( current != null ? current.Row : this.dataSet.Tables[0].Rows[0] );

            // The three views share one job object, so they always describe the same record.
            this.BindRecurrence( job );
            this.BindParams( job );
            this.BindResult( job );
        }

        void BindRecurrence( CyroTro.Jobs.SOLRITRAJobInfo job ) {
            RecurrencePattern pattern = CyroTro.Jobs.SOLRITRAJobUtils.GetRecurrencePattern( job );
            this.frameRecurrence.SetPattern( job.DataProgramada, pattern );
            // The frame is disabled after the pattern is set, so the pattern can be seen but not
            // edited.
            this.frameRecurrence.Enabled = false;
        }

        void BindParams( CyroTro.Jobs.SOLRITRAJobInfo job ) {
            CyroTro.SOLRITRAParamsProc param = job.Parametros;
            // This provider is registered for this parameter object only. It adds to the type-wide
            // provider registered in the constructor, so the grid shows this instance's values
            // without letting them change.
            System.ComponentModel.TypeDescriptor.AddProvider( new CyroTro.WinForms.Jobs.SOLRITRAReadOnlyTypeDescriptionProvider( param ), param );
            this.propertyGrid.SelectedObject = param;
        }

        void BindResult( CyroTro.Jobs.SOLRITRAJobInfo job ) {
            // A job with no status, or one that is scheduled or recurring, has no result to show.
            // Clearing Parent takes the page off the tab control.
            if( !job.Status.HasValue || job.Status.Value == CyroTro.Jobs.SOLRITRAJobStatus.Agendado || job.Status.Value == CyroTro.Jobs.SOLRITRAJobStatus.Recorrente ) {
                this.pageResultado.Parent = null;
            } else {
                // The page is put back at index 1 only if it is missing, so it does not appear
                // twice. For example, it returns when moving from a scheduled job to a finished
                // one.
                if( !this.tabControl.TabPages.Contains( this.pageResultado ) )
                    this.tabControl.TabPages.Insert( 1, this.pageResultado );
                this.jobResultView.JobID = job.JobID;
            }
        }

        void SetBinding( System.Windows.Forms.Control control, string fieldName ) {
            // Only TextBox instances get a binding. Any other control is left unbound and is not
            // made read-only.
            if( control is System.Windows.Forms.TextBox ) {
                System.Windows.Forms.TextBox tb = (System.Windows.Forms.TextBox)control;
                System.Windows.Forms.Binding binding = new System.Windows.Forms.Binding( "Text", this.bindingSource, fieldName );
                control.DataBindings.Add( binding );
                tb.ReadOnly = true;
            }
        }


        private void bindingSource_AfterRead( object sender, System.EventArgs e ) {
            // This skips the rebind when there is no current record. Without the check,
            // BindJobProperties would fall back to the table's first row.
            if( this.bindingSource.Current != null )
                this.BindJobProperties();
        }
    }
}
