using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
    partial class SOLRITRALookupConsSQL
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelEmptyMsg = new System.Windows.Forms.Label();
            this.gridConsSql = new SOLRITRADataGridView();
            this.lookupConsSql = new SOLRITRALookup();
            ((System.ComponentModel.ISupportInitialize)(this.gridConsSql)).BeginInit();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 21);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(337, 8);
            this.panelTop.TabIndex = 4;
            // 
            // labelEmptyMsg
            // 
            this.labelEmptyMsg.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.labelEmptyMsg.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelEmptyMsg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelEmptyMsg.Location = new System.Drawing.Point(0, 29);
            this.labelEmptyMsg.Name = "labelEmptyMsg";
            this.labelEmptyMsg.Size = new System.Drawing.Size(337, 159);
            this.labelEmptyMsg.TabIndex = 6;
            this.labelEmptyMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // gridConsSql
            // 
            this.gridConsSql.AllowUserToAddRows = false;
            this.gridConsSql.AllowUserToDeleteRows = false;
            this.gridConsSql.AllowUserToOrderColumns = true;
            this.gridConsSql.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridConsSql.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.gridConsSql.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridConsSql.DefaultCellStyle = dataGridViewCellStyle2;
            this.gridConsSql.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridConsSql.FormatFromMetaData = false;
            this.gridConsSql.Location = new System.Drawing.Point(0, 29);
            this.gridConsSql.MultiSelect = false;
            this.gridConsSql.Name = "gridConsSql";
            this.gridConsSql.RowHeadersVisible = false;
            this.gridConsSql.RowHeadersWidth = 24;
            this.gridConsSql.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridConsSql.RowTemplate.Height = 19;
            this.gridConsSql.Size = new System.Drawing.Size(337, 159);
            this.gridConsSql.TabIndex = 3;
            this.gridConsSql.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.gridConsSql_CellBeginEdit);
            // 
            // lookupConsSql
            // 
            this.lookupConsSql.Action = "GlbConsSqlAction";
            this.lookupConsSql.Active = true;
            this.lookupConsSql.BindingSource = null;
            this.lookupConsSql.DataTable = null;
            this.lookupConsSql.Dock = System.Windows.Forms.DockStyle.Top;
            this.lookupConsSql.EnableAutoFilter = false;
            this.lookupConsSql.EnableHyperLink = false;
            this.lookupConsSql.KeyFields = "GCONSSQL.CODCOLIGADA;APLICACAO;CODSENTENCA";
            this.lookupConsSql.Label.Caption = "";
            this.lookupConsSql.Label.Visible = false;
            this.lookupConsSql.Label.Width = 10;
            this.lookupConsSql.Location = new System.Drawing.Point(0, 0);
            this.lookupConsSql.LookupField = "TITULO";
            this.lookupConsSql.LookupKeyFields = "GCONSSQL.CODCOLIGADA;APLICACAO;CODSENTENCA";
            this.lookupConsSql.LookupResultFields = "GCONSSQL.CODCOLIGADA;APLICACAO;CODSENTENCA;TITULO";
            this.lookupConsSql.Name = "lookupConsSql";
            this.lookupConsSql.Size = new System.Drawing.Size(337, 21);
            this.lookupConsSql.TabIndex = 2;
            this.lookupConsSql.BeforeLookup += new BeforeLookupEventHandler(this.lookupConsSql_BeforeLookup);
            this.lookupConsSql.AfterLookup += new System.EventHandler(this.lookupConsSql_AfterLookup);
            // 
            // SOLRITRALookupConsSQL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridConsSql);
            this.Controls.Add(this.labelEmptyMsg);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.lookupConsSql);
            this.Name = "SOLRITRALookupConsSQL";
            this.Size = new System.Drawing.Size(337, 188);
            ((System.ComponentModel.ISupportInitialize)(this.gridConsSql)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private SOLRITRALookup lookupConsSql;
        private SOLRITRADataGridView gridConsSql;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelEmptyMsg;
    }
}
