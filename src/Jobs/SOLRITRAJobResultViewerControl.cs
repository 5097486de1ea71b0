/*
 * Base WinForms control for showing one aspect of a job's result; it holds the job passed to
 * UpdateJob plus an Image and Caption that subclasses fill in. The constructor runs the designer
 * setup and then the OnInitialize hook, and UpdateJob stores the job before calling the
 * OnUpdateJob hook and returning its answer.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyroTro;
using CyroTro.Jobs;

namespace CyroTro.WinForms.Jobs
{
    public class SOLRITRAJobResultViewerControl : UserControl
    {
        SOLRITRAJobInfo _jobInfo = null;
        Image _image = null;
        string _caption = "";

        private System.ComponentModel.IContainer components = null;

        public SOLRITRAJobResultViewerControl()
        {
            InitializeComponent();
            // This virtual call runs from the base constructor, before a subclass constructor
            // body, so controls a subclass creates in its own InitializeComponent are still null
            // inside its OnInitialize.
            OnInitialize();
        }

        public SOLRITRAJobInfo JobInfo
        {
            get { return _jobInfo; }
        }

        public Image Image
        {
            get { return _image; }
            set { _image = value; }
        }

        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }

        /// <summary>
        /// The job is stored first so an OnUpdateJob override can read it through JobInfo; the
        /// hook's bool is passed back unchanged.
        /// </summary>
        public bool UpdateJob(SOLRITRAJobInfo jobInfo)
        {
            _jobInfo = jobInfo;
            return OnUpdateJob();
        }

        protected virtual void OnInitialize()
        {
            
        }

        protected virtual bool OnUpdateJob()
        {
            // The base control reports false.
            return false;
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
            this.SuspendLayout();
            // 
            // SOLRITRAJobResultViewerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SOLRITRAJobResultViewerControl";
            this.Size = new System.Drawing.Size(415, 181);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
