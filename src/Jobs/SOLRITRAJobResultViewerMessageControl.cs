/*
 * Shows a job's status message in a read-only, multiline, vertically scrolling text box that fills
 * the control. The base constructor's OnInitialize call sets the icon and caption, and each
 * UpdateJob call copies the message into the box and reports true only when the message is not
 * null or empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyroTro;
using CyroTro.Jobs;

namespace CyroTro.WinForms.Jobs
{
    public class SOLRITRAJobResultViewerMessageControl : SOLRITRAJobResultViewerControl
    {
        private System.Windows.Forms.TextBox textBoxMsg;

        private System.ComponentModel.IContainer components = null;

        public SOLRITRAJobResultViewerMessageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs inside the base constructor, before this class's InitializeComponent, so only Image
        /// and Caption are set here; textBoxMsg does not exist yet.
        /// </summary>
        protected override void OnInitialize()
        {
            Image = Properties.Resources.Symbol_Message;
            Caption = Properties.Resources.SLibMensagem;
        }

        protected override bool OnUpdateJob()
        {
            // JobInfo must be non-null here, so UpdateJob must not be given null.
            textBoxMsg.Text = JobInfo.MensagemStatus;
            return (!String.IsNullOrEmpty(JobInfo.MensagemStatus));
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.textBoxMsg = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBoxMsg
            // 
            this.textBoxMsg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxMsg.Location = new System.Drawing.Point(0, 0);
            this.textBoxMsg.Multiline = true;
            this.textBoxMsg.Name = "textBoxMsg";
            this.textBoxMsg.ReadOnly = true;
            this.textBoxMsg.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxMsg.Size = new System.Drawing.Size(320, 156);
            this.textBoxMsg.TabIndex = 0;
            // 
            // SOLRITRAJobResultViewerMessageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxMsg);
            this.Name = "SOLRITRAJobResultViewerMessageControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        
    }
}
