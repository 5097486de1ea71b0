using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms.SOLRITRAParts
{
  partial class SOLRITRAPartsFormError
  {
    /// <summary>
    /// Variável de designer necessária.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Limpar os recursos que estão sendo usados.
    /// </summary>
    /// <param name="disposing">true se for necessário descartar os recursos gerenciados; caso contrário, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private System.Windows.Forms.CheckBox cRemoverPart;

    private void InitializeComponent()
    {
        this.cRemoverPart = new System.Windows.Forms.CheckBox();
        this.SuspendLayout();
        // 
        // vDetails
        // 
        this.vDetails.Size = new System.Drawing.Size(591, 0);
        // 
        // vTechInfo
        // 
        this.vTechInfo.Size = new System.Drawing.Size(591, 0);
        // 
        // cRemoverPart
        // 
        this.cRemoverPart.AutoSize = true;
        this.cRemoverPart.Location = new System.Drawing.Point(9, 110);
        this.cRemoverPart.Name = "cRemoverPart";
        this.cRemoverPart.Size = new System.Drawing.Size(271, 17);
        this.cRemoverPart.TabIndex = 5;
        this.cRemoverPart.Text = "Deseja remover RMPart que apresentou problema?";
        this.cRemoverPart.UseVisualStyleBackColor = true;
        // 
        // SOLRITRAPartsFormError
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(616, 138);
        this.Controls.Add(this.cRemoverPart);
        this.Name = "SOLRITRAPartsFormError";
        this.Text = "SOLRITRAPartsFormError";
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SOLRITRAPartsFormError_FormClosing);
        this.Controls.SetChildIndex(this.vMessage, 0);
        this.Controls.SetChildIndex(this.cRemoverPart, 0);
        this.ResumeLayout(false);
        this.PerformLayout();

    }
  }
}
