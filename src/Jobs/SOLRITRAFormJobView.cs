/*
 * Shows the job list in a grid and lets the user start, stop or finalize the job server and kill,
 * enable, disable or restart the selected job. A timer reloads the grid every 5000 ms from Load
 * until FormClosed. The Idle handler enables each toolbar button from the server's running and
 * finalizing flags and the Status of the selected row. Server buttons call the cached server
 * object, and job buttons pass the selected row's JobID to the static job client.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CyroTro.Jobs;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms.Jobs
{
	public class SOLRITRAFormJobView : SOLRITRAFormGridView {
		private System.ComponentModel.IContainer components = null;

		public SOLRITRAFormJobView()
		{
			InitializeComponent();

			dataGrid.CellFormatting += new DataGridViewCellFormattingEventHandler(dataGrid_CellFormatting);
			// This runs after InitializeComponent, so Underneath replaces the Right text alignment
			// set there.
			toolBar.CustomToolBar.TextAlign = ToolBarTextAlign.Underneath;

			// Each of these six buttons gets its own security feature under the Job security id.
			toolBar.CustomToolBarSecurityId = ActionSecurityID.Job;
			toolBar.ConfigCustomButtonSecurity(btnStart, (int)SOLRITRASecurityFeaturesWinForms.IniciarServidorDeJobs);
			toolBar.ConfigCustomButtonSecurity(btnStop, (int)SOLRITRASecurityFeaturesWinForms.IniterromperServidorDeJobs);
			toolBar.ConfigCustomButtonSecurity(btnFinalize, (int)SOLRITRASecurityFeaturesWinForms.FinalizarServidorDeJobs);
			toolBar.ConfigCustomButtonSecurity(btnKill, (int)SOLRITRASecurityFeaturesWinForms.InterromperJob);
			toolBar.ConfigCustomButtonSecurity(btnEnable, (int)SOLRITRASecurityFeaturesWinForms.HabilitarJob);
			toolBar.ConfigCustomButtonSecurity(btnDisable, (int)SOLRITRASecurityFeaturesWinForms.DesabilitarJob);
		}

		private IRMSJobServer _jobServer = null;
		/// <summary>
		/// Created on first use and cached, so every later access reaches the same server object.
		/// </summary>
		private IRMSJobServer JobServer
		{
			get
			{
                if (_jobServer == null)
					_jobServer = (IRMSJobServer)SOLRITRABroker.CreateServer("SOLRITRAJobServer");
				return _jobServer;
			}
		}

		/// <summary>
		/// Start is usable only while the server is stopped; Stop and Finalize only while it is
		/// running and not finalizing.
		/// </summary>
		private void SOLRITRAFormJobView_Idle(object sender, System.EventArgs e)
		{
			bool isRunning = JobServer.IsRunning;
			bool isFinalizing = JobServer.IsFinalizing;

			btnStart.Enabled = !isRunning;
			btnStop.Enabled = isRunning && !isFinalizing;
			btnFinalize.Enabled = isRunning && !isFinalizing;

			// Para botões Kill e Restart
			object current = bindingSource.Current;
			// Stays 0 when no row is current or its Status cell is DBNull.
			SOLRITRAJobStatus status = 0;
			if (current != null)
			{
				System.Data.DataRowView row = (System.Data.DataRowView)current;
				status = row["Status"] == DBNull.Value ? 0 : (SOLRITRAJobStatus)row["Status"];
			}
			// Kill needs a Running job, Enable a Disabled one and Disable a NotRunning one, and
			// all three stay off without a current row.
			btnKill.Enabled = current != null && status == SOLRITRAJobStatus.Running;
			btnEnable.Enabled = current != null && status == SOLRITRAJobStatus.Disabled;
			btnDisable.Enabled = current != null && status == SOLRITRAJobStatus.NotRunning;

			// With a row selected, Restart is on for any status except NotRunning and Running.
			// With no row, only the status-0 test decides, and a click then throws from
			// GetCurrentJob.
			btnRestart.Enabled = !btnDisable.Enabled && status != SOLRITRAJobStatus.Running;
		}

		/// <summary>
		/// Throws when nothing is selected, so per-job actions never run without a job. Otherwise
		/// it loads a new job info object from the current DataRow.
		/// </summary>
		private SOLRITRAJobInfo GetCurrentJob()
		{
			if (bindingSource.Current == null)
				throw new Exception(Properties.Resources.SLibNaoHaJobSelecionado);
			System.Data.DataRowView rowView = (System.Data.DataRowView)bindingSource.Current;
			SOLRITRAJobInfo job = new SOLRITRAJobInfo();
			job.LoadFromRow(rowView.Row);
			return job;
		}

		private void timer_Tick(object sender, System.EventArgs e)
		{
			RefreshGrid();
		}


		/// <summary>
		/// The finally block restores the cursor even if Read throws.
		/// </summary>
		private void RefreshGrid()
		{
			this.Cursor = Cursors.WaitCursor;
			try
			{
				bindingSource.Read();

				// Atualizar colunas na primeira leitura
				if (dataGrid.Columns.Count == 0)
				{
					// Columns are generated and sized only while the grid has none; later reads
					// keep them.
					dataGrid.AutoGenerateColumns = true;
					dataGrid.AutoResizeColumns();
				}
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		private void dataGrid_CellFormatting(object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
		{
			if (dataGrid.Columns["Status"] != null && e.ColumnIndex == dataGrid.Columns["Status"].Index)
			{
				// Centralizar e mudar valor da coluna de status
				DataGridView grid = (DataGridView)sender;
				grid.Columns[e.ColumnIndex].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
				if (e.Value != DBNull.Value)
				{
					// A non-null Status value is replaced by "* " plus its status name plus " *".
					// FormattingApplied stops further conversion, and DBNull cells keep the
					// default formatting.
					e.Value = "* " + SOLRITRAJobUtils.GetStatusName((SOLRITRAJobStatus)e.Value) + " *";
					e.FormattingApplied = true;
				}
			}
		}

		private void SOLRITRAFormJobView_Load(object sender, System.EventArgs e)
		{
			timer.Start();
		}

		private void SOLRITRAFormJobView_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			timer.Stop();
		}

		private ToolBarButton btnStart;
		private ToolBarButton btnStop;
		private ToolBarButton btnKill;
		private ToolBarButton btnEnable;
		private ToolBarButton btnDisable;
		private ToolBarButton btnFinalize;
		private ToolBarButton btnRestart;

		/// <summary>
		/// Buttons are matched by reference. The four job buttons act on the selected row's JobID.
		/// </summary>
		private void toolBar_CustomToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button == btnStart)
			{
				JobServer.StartServer();
			}
			else if (e.Button == btnStop)
			{
				JobServer.StopServer();
			}
			else if (e.Button == btnFinalize)
			{
				JobServer.FinalizeServer();
			}
			else if (e.Button == btnKill)
			{
				SOLRITRAJobInfo job = this.GetCurrentJob();
				SOLRITRAJobClient.KillJob(job.JobID);
			}
			else if (e.Button == btnEnable)
			{
				SOLRITRAJobInfo job = this.GetCurrentJob();
				SOLRITRAJobClient.EnableJob(job.JobID);
			}
			else if (e.Button == btnDisable)
			{
				SOLRITRAJobInfo job = this.GetCurrentJob();
				SOLRITRAJobClient.DisableJob(job.JobID);
			}
			else if (e.Button == btnRestart)
			{
				SOLRITRAJobInfo job = this.GetCurrentJob();
				SOLRITRAJobClient.RestartJob(job.JobID);
			}
		}

		private Timer timer;
		private ImageList imgLstJob;

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormJobView));
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.btnStart = new System.Windows.Forms.ToolBarButton();
			this.btnStop = new System.Windows.Forms.ToolBarButton();
			this.btnKill = new System.Windows.Forms.ToolBarButton();
			this.btnEnable = new System.Windows.Forms.ToolBarButton();
			this.btnDisable = new System.Windows.Forms.ToolBarButton();
			this.btnFinalize = new System.Windows.Forms.ToolBarButton();
			this.btnRestart = new System.Windows.Forms.ToolBarButton();
			this.imgLstJob = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// panelClient
			// 
			this.panelClient.Location = new System.Drawing.Point(0, 64);
			this.panelClient.Size = new System.Drawing.Size(1023, 241);
			// 
			// toolBar
			// 
			this.toolBar.AllowInsert = false;
			// 
			// toolBar.CustomToolBar
			// 
			this.toolBar.CustomToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar.CustomToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.btnStart,
            this.btnStop,
            this.btnFinalize,
            this.btnKill,
            this.btnEnable,
            this.btnDisable,
            this.btnRestart});
			this.toolBar.CustomToolBar.ButtonSize = new System.Drawing.Size(100, 20);
			this.toolBar.CustomToolBar.DropDownArrows = true;
			this.toolBar.CustomToolBar.Font = new System.Drawing.Font("Tahoma", 9.75F);
			this.toolBar.CustomToolBar.ImageList = this.imgLstJob;
			this.toolBar.CustomToolBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.toolBar.CustomToolBar.Location = new System.Drawing.Point(0, 36);
			this.toolBar.CustomToolBar.Name = "customToolBar";
			this.toolBar.CustomToolBar.ShowToolTips = true;
			this.toolBar.CustomToolBar.Size = new System.Drawing.Size(1023, 28);
			this.toolBar.CustomToolBar.TabIndex = 1;
			this.toolBar.CustomToolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolBar.CustomToolBar.Wrappable = false;
			this.toolBar.CustomToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_CustomToolBar_ButtonClick);
			this.toolBar.CustomToolBarVisible = true;
			this.toolBar.Size = new System.Drawing.Size(1023, 64);
			// 
			// timer
			// 
			this.timer.Interval = 5000;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// btnStart
			// 
			this.btnStart.ImageIndex = 0;
			this.btnStart.Name = "btnStart";
			this.btnStart.Text = "Iniciar Servidor";
			// 
			// btnStop
			// 
			this.btnStop.ImageIndex = 4;
			this.btnStop.Name = "btnStop";
			this.btnStop.Text = "Interromper Servidor";
			// 
			// btnKill
			// 
			this.btnKill.ImageIndex = 2;
			this.btnKill.Name = "btnKill";
			this.btnKill.Text = "Interromper Job";
			// 
			// btnEnable
			// 
			this.btnEnable.ImageIndex = 5;
			this.btnEnable.Name = "btnEnable";
			this.btnEnable.Text = "Habilitar Job";
			// 
			// btnDisable
			// 
			this.btnDisable.ImageIndex = 7;
			this.btnDisable.Name = "btnDisable";
			this.btnDisable.Text = "Desabilitar Job";
			// 
			// btnFinalize
			// 
			this.btnFinalize.ImageIndex = 3;
			this.btnFinalize.Name = "btnFinalize";
			this.btnFinalize.Text = "Finalizar Servidor";
			// 
			// btnRestart
			// 
			this.btnRestart.ImageIndex = 1;
			this.btnRestart.Name = "btnRestart";
			this.btnRestart.Text = "Reiniciar Job";
			// 
			// imgLstJob
			// 
			this.imgLstJob.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLstJob.ImageStream")));
			this.imgLstJob.TransparentColor = System.Drawing.Color.Transparent;
			this.imgLstJob.Images.SetKeyName(0, "Server_add.png");
			this.imgLstJob.Images.SetKeyName(1, "Server_connect.png");
			this.imgLstJob.Images.SetKeyName(2, "Server_database.png");
			this.imgLstJob.Images.SetKeyName(3, "Server_delete.png");
			this.imgLstJob.Images.SetKeyName(4, "Server_error.png");
			this.imgLstJob.Images.SetKeyName(5, "Server_go.png");
			this.imgLstJob.Images.SetKeyName(6, "Server_lightning.png");
			this.imgLstJob.Images.SetKeyName(7, "Server_link.png");
			// 
			// SOLRITRAFormJobView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1023, 327);
			this.Name = "SOLRITRAFormJobView";
			this.Text = "SOLRITRAFormJobView";
			this.Load += new System.EventHandler(this.SOLRITRAFormJobView_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SOLRITRAFormJobView_FormClosed);
			this.Idle += new System.EventHandler(this.SOLRITRAFormJobView_Idle);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
