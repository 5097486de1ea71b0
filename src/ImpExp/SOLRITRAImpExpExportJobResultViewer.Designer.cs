namespace CyroTro.WinForms.ImpExp
{
    partial class SOLRITRAImpExpExportJobResultViewer
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnSalvar = new System.Windows.Forms.Button();
            this.trImpExp = new System.Windows.Forms.TreeView();
            this.imageListTr = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // btnSalvar
            // 
            this.btnSalvar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSalvar.Location = new System.Drawing.Point(336, 3);
            this.btnSalvar.Name = "btnSalvar";
            this.btnSalvar.Size = new System.Drawing.Size(111, 23);
            this.btnSalvar.TabIndex = 0;
            this.btnSalvar.Text = "Salvar Arquivo";
            this.btnSalvar.UseVisualStyleBackColor = true;
            this.btnSalvar.Click += new System.EventHandler(this.btnSalvar_Click);
            // 
            // trImpExp
            // 
            this.trImpExp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.trImpExp.ImageIndex = 0;
            this.trImpExp.ImageList = this.imageListTr;
            this.trImpExp.Location = new System.Drawing.Point(3, 0);
            this.trImpExp.Name = "trImpExp";
            this.trImpExp.SelectedImageIndex = 0;
            this.trImpExp.Size = new System.Drawing.Size(327, 252);
            this.trImpExp.TabIndex = 6;
            // 
            // imageListTr
            // 
            this.imageListTr.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageListTr.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListTr.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // SOLRITRAImpExpExportJobResultViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.trImpExp);
            this.Controls.Add(this.btnSalvar);
            this.Name = "SOLRITRAImpExpExportJobResultViewer";
            this.Size = new System.Drawing.Size(453, 255);
            this.Load += new System.EventHandler(this.SOLRITRAImpExpExportJobResultViewer_Load);
            this.ResumeLayout(false);

        }

        #endregion
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnSalvar;
        private System.Windows.Forms.TreeView trImpExp;
        private System.Windows.Forms.ImageList imageListTr;
    }
}
