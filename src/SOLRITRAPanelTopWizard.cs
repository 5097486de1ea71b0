/*
 * A wizard step header that docks to the top of its parent: a panel with a background image, a
 * status picture and two text lines, and a sunken label below it as a separator. StepMsg1 and
 * StepMsg2 read and write the label texts directly, so values set in the designer, from localized
 * resources or at run time all end up in the same labels. The only runtime logic is in the
 * constructor, which runs the designer setup first and then adjusts docking and the background.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
	public class SOLRITRAPanelTopWizard : System.Windows.Forms.UserControl
	{
		protected System.Windows.Forms.Panel pnlStepN;
		protected System.Windows.Forms.Label lblStepNMsg2;
		protected System.Windows.Forms.Label lblStepNMsg1;
		protected System.Windows.Forms.Label lblSepStepN;
        private PictureBox pictureBox1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public SOLRITRAPanelTopWizard()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // Set after InitializeComponent, so it takes precedence over any Dock value that the
            // "$this" resources applied.
            this.Dock = DockStyle.Top;
            // Hide background image if remote session
            if (SOLRITRAUtils.IsRemoteSession)
                pnlStepN.BackgroundImage = null;
		}
	    
        /// <summary>
        /// The attributes only affect the designer: a multiline editor, a description and a
        /// category; at run time the property is a plain label text.
        /// </summary>
        [Localizable(true)]
        [Description("Texto para o assunto deste passo.")]
        [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("GARMEREL Sistemas")]
        public string StepMsg1
        {
            get
            {
                return lblStepNMsg1.Text;
            }
            set
            {
                lblStepNMsg1.Text = value;
            }
        }

        [Localizable(true)]
        [Description("Texto para o detalhe do assunto deste passo.")]
        [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("GARMEREL Sistemas")]
        public string StepMsg2
        {
            get
            {
                return lblStepNMsg2.Text;
            }
            set
            {
                lblStepNMsg2.Text = value;
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container is disposed only on the managed pass (disposing true); the finalizer
			// pass goes straight to the base class.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAPanelTopWizard));
            this.pnlStepN = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblStepNMsg2 = new System.Windows.Forms.Label();
            this.lblStepNMsg1 = new System.Windows.Forms.Label();
            this.lblSepStepN = new System.Windows.Forms.Label();
            this.pnlStepN.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlStepN
            // 
            this.pnlStepN.BackColor = System.Drawing.SystemColors.Control;
            this.pnlStepN.BackgroundImage = global::CyroTro.WinForms.Properties.Resources.ValrelinHeaderBackGround;
            resources.ApplyResources(this.pnlStepN, "pnlStepN");
            this.pnlStepN.Controls.Add(this.pictureBox1);
            this.pnlStepN.Controls.Add(this.lblStepNMsg2);
            this.pnlStepN.Controls.Add(this.lblStepNMsg1);
            this.pnlStepN.Name = "pnlStepN";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::CyroTro.WinForms.Properties.Resources.Status_Running;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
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
            // lblSepStepN
            // 
            this.lblSepStepN.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lblSepStepN, "lblSepStepN");
            this.lblSepStepN.Name = "lblSepStepN";
            // 
            // SOLRITRAPanelTopWizard
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblSepStepN);
            this.Controls.Add(this.pnlStepN);
            this.Name = "SOLRITRAPanelTopWizard";
            this.pnlStepN.ResumeLayout(false);
            this.pnlStepN.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
