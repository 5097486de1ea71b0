using System.Windows.Forms;
using System.Drawing;

namespace CyroTro.WinForms.SOLRITRAParts
{
    public partial class SOLRITRAPartsFormAppearance : Form
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAPartsFormAppearance));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.grpBox = new System.Windows.Forms.GroupBox();
            this.lnkDegrade = new System.Windows.Forms.LinkLabel();
            this.lnkPrincipal = new System.Windows.Forms.LinkLabel();
            this.pnlDegrade = new System.Windows.Forms.Panel();
            this.pnlPrincipal = new System.Windows.Forms.Panel();
            this.colorDlg = new System.Windows.Forms.ColorDialog();
            this.chkDefaultAppear = new System.Windows.Forms.CheckBox();
            this.fontDlg = new System.Windows.Forms.FontDialog();
            this.grpBox2 = new System.Windows.Forms.GroupBox();
            this.linkLabelFontColor = new System.Windows.Forms.LinkLabel();
            this.pnlFontColor = new System.Windows.Forms.Panel();
            this.btnChangeFont = new System.Windows.Forms.Button();
            this.lbTitleFont = new System.Windows.Forms.Label();
            this.grpBox.SuspendLayout();
            this.grpBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // grpBox
            // 
            this.grpBox.Controls.Add(this.lnkDegrade);
            this.grpBox.Controls.Add(this.lnkPrincipal);
            this.grpBox.Controls.Add(this.pnlDegrade);
            this.grpBox.Controls.Add(this.pnlPrincipal);
            resources.ApplyResources(this.grpBox, "grpBox");
            this.grpBox.Name = "grpBox";
            this.grpBox.TabStop = false;
            // 
            // lnkDegrade
            // 
            resources.ApplyResources(this.lnkDegrade, "lnkDegrade");
            this.lnkDegrade.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lnkDegrade.Name = "lnkDegrade";
            this.lnkDegrade.TabStop = true;
            this.lnkDegrade.VisitedLinkColor = System.Drawing.Color.Blue;
            this.lnkDegrade.Click += new System.EventHandler(lnkDegrade_Click);
            // 
            // lnkPrincipal
            // 
            resources.ApplyResources(this.lnkPrincipal, "lnkPrincipal");
            this.lnkPrincipal.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lnkPrincipal.LinkColor = System.Drawing.Color.Blue;
            this.lnkPrincipal.Name = "lnkPrincipal";
            this.lnkPrincipal.TabStop = true;
            this.lnkPrincipal.VisitedLinkColor = System.Drawing.Color.Blue;
            this.lnkPrincipal.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkPrincipal_LinkClicked);
            // 
            // pnlDegrade
            // 
            this.pnlDegrade.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlDegrade.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.pnlDegrade, "pnlDegrade");
            this.pnlDegrade.Name = "pnlDegrade";
            this.pnlDegrade.Click += new System.EventHandler(this.pnlDegrade_Click);
            // 
            // pnlPrincipal
            // 
            this.pnlPrincipal.BorderStyle = BorderStyle.FixedSingle;
            this.pnlPrincipal.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.pnlPrincipal, "pnlPrincipal");
            this.pnlPrincipal.Name = "pnlPrincipal";
            this.pnlPrincipal.Click += new System.EventHandler(this.pnlPrincipal_Click);
            // 
            // chkDefaultAppear
            // 
            resources.ApplyResources(this.chkDefaultAppear, "chkDefaultAppear");
            this.chkDefaultAppear.Name = "chkDefaultAppear";
            this.chkDefaultAppear.UseVisualStyleBackColor = true;
            this.chkDefaultAppear.CheckedChanged += new System.EventHandler(this.chkDefaultAppear_CheckedChanged);
            // 
            // fontDlg
            // 
            this.fontDlg.AllowScriptChange = false;
            this.fontDlg.FontMustExist = true;
            // 
            // grpBox2
            // 
            this.grpBox2.Controls.Add(this.linkLabelFontColor);
            this.grpBox2.Controls.Add(this.pnlFontColor);
            this.grpBox2.Controls.Add(this.btnChangeFont);
            this.grpBox2.Controls.Add(this.lbTitleFont);
            resources.ApplyResources(this.grpBox2, "grpBox2");
            this.grpBox2.Name = "grpBox2";
            this.grpBox2.TabStop = false;
            // 
            // linkLabelFontColor
            // 
            resources.ApplyResources(this.linkLabelFontColor, "linkLabelFontColor");
            this.linkLabelFontColor.Cursor = System.Windows.Forms.Cursors.Hand;
            this.linkLabelFontColor.LinkColor = System.Drawing.Color.Blue;
            this.linkLabelFontColor.Name = "linkLabelFontColor";
            this.linkLabelFontColor.TabStop = true;
            this.linkLabelFontColor.VisitedLinkColor = System.Drawing.Color.Blue;
            this.linkLabelFontColor.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelFontColor_LinkClicked);
            // 
            // pnlFontColor
            // 
            this.pnlFontColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlFontColor.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.pnlFontColor, "pnlFontColor");
            this.pnlFontColor.Name = "pnlFontColor";
            this.pnlFontColor.Click += new System.EventHandler(this.pnlFontColor_Click);
            // 
            // btnChangeFont
            // 
            resources.ApplyResources(this.btnChangeFont, "btnChangeFont");
            this.btnChangeFont.Name = "btnChangeFont";
            this.btnChangeFont.UseVisualStyleBackColor = true;
            this.btnChangeFont.Click += new System.EventHandler(this.btnChangeFont_Click);
            // 
            // lbTitleFont
            // 
            resources.ApplyResources(this.lbTitleFont, "lbTitleFont");
            this.lbTitleFont.Name = "lbTitleFont";
            // 
            // SOLRITRAPartsFormAppearance
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.grpBox2);
            this.Controls.Add(this.chkDefaultAppear);
            this.Controls.Add(this.grpBox);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "SOLRITRAPartsFormAppearance";
            this.grpBox.ResumeLayout(false);
            this.grpBox.PerformLayout();
            this.grpBox2.ResumeLayout(false);
            this.grpBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.GroupBox grpBox;
        private System.Windows.Forms.LinkLabel lnkDegrade;
        private System.Windows.Forms.LinkLabel lnkPrincipal;
        public System.Windows.Forms.Panel pnlDegrade;
        public System.Windows.Forms.Panel pnlPrincipal;
        private System.Windows.Forms.ColorDialog colorDlg;
        private System.Windows.Forms.CheckBox chkDefaultAppear;
        private System.Windows.Forms.FontDialog fontDlg;
        private System.Windows.Forms.GroupBox grpBox2;
        private System.Windows.Forms.Button btnChangeFont;
        private System.Windows.Forms.Label lbTitleFont;
        private System.Windows.Forms.LinkLabel linkLabelFontColor;
        public System.Windows.Forms.Panel pnlFontColor;
    }
}
