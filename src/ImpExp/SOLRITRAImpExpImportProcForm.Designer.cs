using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CyroTro.WinForms.ImpExp
{
   partial class SOLRITRAImpExpImportProcForm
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
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAImpExpImportProcForm));
         this.imageListTr = new System.Windows.Forms.ImageList(this.components);
         this.btnRemover = new System.Windows.Forms.Button();
         this.btnOpenFile = new System.Windows.Forms.Button();
         this.pnUsrParam = new System.Windows.Forms.Panel();
         this.trImpExp = new System.Windows.Forms.TreeView();
         this.pnSpImpObjcts = new System.Windows.Forms.SplitContainer();
         this.pnImpTree = new System.Windows.Forms.Panel();
         this.pnImpButtons = new System.Windows.Forms.Panel();
         ((System.ComponentModel.ISupportInitialize)(this.tbcWizard)).BeginInit();
         this.tbcWizard.SuspendLayout();
         this.tabStep0.SuspendLayout();
         this.tabStep1.SuspendLayout();
         this.tabStepN.SuspendLayout();
         this.pnlStepN.SuspendLayout();
         this.pnlStep0.SuspendLayout();
         this.pnlButtons.SuspendLayout();
         this.pnlWizard.SuspendLayout();
         this.pnSpImpObjcts.Panel1.SuspendLayout();
         this.pnSpImpObjcts.Panel2.SuspendLayout();
         this.pnSpImpObjcts.SuspendLayout();
         this.pnImpTree.SuspendLayout();
         this.pnImpButtons.SuspendLayout();
         this.SuspendLayout();
         // 
         // tbcWizard
         // 
         this.tbcWizard.Size = new System.Drawing.Size(728, 424);
         // 
         // tabStep1
         // 
         this.tabStep1.Controls.Add(this.pnSpImpObjcts);
         this.tabStep1.Size = new System.Drawing.Size(720, 398);
         this.tabStep1.Text = "Carregar Arquivo / Parâmetros";
         this.tabStep1.Controls.SetChildIndex(this.pnlTop1, 0);
         this.tabStep1.Controls.SetChildIndex(this.pnSpImpObjcts, 0);
         // 
         // btnBack
         // 
         this.btnBack.Location = new System.Drawing.Point(470, 13);
         // 
         // btnNext
         // 
         this.btnNext.Location = new System.Drawing.Point(545, 13);
         // 
         // btnCancel
         // 
         this.btnCancel.Location = new System.Drawing.Point(630, 13);
         // 
         // pnlStepN
         // 
         this.pnlStepN.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlStepN.BackgroundImage")));
         this.lblStepNMsg1.Text = "Concluindo o Assistente de Importação de Objetos";
         this.lblStep0Msg2.Location = new System.Drawing.Point(225, 44);
         this.lblStep0Msg2.Size = new System.Drawing.Size(366, 250);
         this.lblStep0Msg2.Text = "Neste assitente será possível carregar arquivos de objetos exportados a fim de importálos no sistema.\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\nPara continuar, clique em 'Avançar'";
         this.lblStep0Msg1.Location = new System.Drawing.Point(225, 5);
         this.lblStep0Msg1.Size = new System.Drawing.Size(366, 39);
         this.lblStep0Msg1.Text = "Bem-vindo ao Assistente de Importação de Objetos";
         // 
         // pnlTop1
         // 
         this.pnlTop1.Size = new System.Drawing.Size(720, 67);
         this.pnlTop1.StepMsg1 = "Seleção de Objetos a serem importados";
         this.pnlTop1.StepMsg2 = "Para acrescentar novos objetos gerenciais, clique no botão 'Adicionar' e selecione os arquivos a serem importados.\nEstes objetos serão listados na coluna da esquerda. Cada um dos objetos carregados possui parâmetros que podem\nser configurados, selecionando o objeto na lista. Clique em executar para efetuar a importação.";
         // 
         // pnlButtons
         // 
         this.pnlButtons.Location = new System.Drawing.Point(0, 424);
         this.pnlButtons.Size = new System.Drawing.Size(728, 50);
         // 
         // pnlWizard
         // 
         this.pnlWizard.Size = new System.Drawing.Size(728, 424);
         // 
         // imageListTr
         // 
         this.imageListTr.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
         this.imageListTr.ImageSize = new System.Drawing.Size(16, 16);
         this.imageListTr.TransparentColor = System.Drawing.Color.Transparent;
         // 
         // btnRemover
         // 
         this.btnRemover.Location = new System.Drawing.Point(125, 5);
         this.btnRemover.Name = "btnRemover";
         this.btnRemover.Size = new System.Drawing.Size(110, 23);
         this.btnRemover.TabIndex = 13;
         this.btnRemover.Text = "Remover";
         this.btnRemover.UseVisualStyleBackColor = true;
         this.btnRemover.Click += new System.EventHandler(this.btnRemover_Click);
         // 
         // btnOpenFile
         // 
         this.btnOpenFile.Location = new System.Drawing.Point(7, 5);
         this.btnOpenFile.Name = "btnOpenFile";
         this.btnOpenFile.Size = new System.Drawing.Size(110, 23);
         this.btnOpenFile.TabIndex = 12;
         this.btnOpenFile.Text = "Adicionar";
         this.btnOpenFile.UseVisualStyleBackColor = true;
         this.btnOpenFile.Click += new System.EventHandler(this.btnOpenFile_Click);
         // 
         // pnUsrParam
         // 
         this.pnUsrParam.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.pnUsrParam.Dock = System.Windows.Forms.DockStyle.Fill;
         this.pnUsrParam.Location = new System.Drawing.Point(5, 5);
         this.pnUsrParam.Name = "pnUsrParam";
         this.pnUsrParam.Size = new System.Drawing.Size(466, 321);
         this.pnUsrParam.TabIndex = 11;
         // 
         // trImpExp
         // 
         this.trImpExp.CheckBoxes = true;
         this.trImpExp.Dock = System.Windows.Forms.DockStyle.Fill;
         this.trImpExp.ImageIndex = 0;
         this.trImpExp.ImageList = this.imageListTr;
         this.trImpExp.Location = new System.Drawing.Point(5, 5);
         this.trImpExp.Name = "trImpExp";
         this.trImpExp.SelectedImageIndex = 0;
         this.trImpExp.Size = new System.Drawing.Size(230, 287);
         this.trImpExp.TabIndex = 10;
         this.trImpExp.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trImpExp_AfterSelect);
         this.trImpExp.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.trImpExp_BeforeCheck);
         // 
         // pnSpImpObjcts
         // 
         this.pnSpImpObjcts.Dock = System.Windows.Forms.DockStyle.Fill;
         this.pnSpImpObjcts.Location = new System.Drawing.Point(0, 67);
         this.pnSpImpObjcts.Name = "pnSpImpObjcts";
         // 
         // pnSpImpObjcts.Panel1
         // 
         this.pnSpImpObjcts.Panel1.Controls.Add(this.pnImpTree);
         this.pnSpImpObjcts.Panel1.Controls.Add(this.pnImpButtons);
         this.pnSpImpObjcts.Panel1MinSize = 240;
         // 
         // pnSpImpObjcts.Panel2
         // 
         this.pnSpImpObjcts.Panel2.Controls.Add(this.pnUsrParam);
         this.pnSpImpObjcts.Panel2.Padding = new System.Windows.Forms.Padding(5);
         this.pnSpImpObjcts.Size = new System.Drawing.Size(720, 331);
         this.pnSpImpObjcts.SplitterDistance = 240;
         this.pnSpImpObjcts.TabIndex = 14;
         // 
         // pnImpTree
         // 
         this.pnImpTree.Controls.Add(this.trImpExp);
         this.pnImpTree.Dock = System.Windows.Forms.DockStyle.Fill;
         this.pnImpTree.Location = new System.Drawing.Point(0, 34);
         this.pnImpTree.Name = "pnImpTree";
         this.pnImpTree.Padding = new System.Windows.Forms.Padding(5);
         this.pnImpTree.Size = new System.Drawing.Size(240, 297);
         this.pnImpTree.TabIndex = 15;
         // 
         // pnImpButtons
         // 
         this.pnImpButtons.Controls.Add(this.btnOpenFile);
         this.pnImpButtons.Controls.Add(this.btnRemover);
         this.pnImpButtons.Dock = System.Windows.Forms.DockStyle.Top;
         this.pnImpButtons.Location = new System.Drawing.Point(0, 0);
         this.pnImpButtons.Name = "pnImpButtons";
         this.pnImpButtons.Size = new System.Drawing.Size(240, 34);
         this.pnImpButtons.TabIndex = 14;
         // 
         // SOLRITRAImpExpImportProcForm
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(728, 474);
         this.helpProvider.SetHelpKeyword(this, "800000043");
         this.Name = "SOLRITRAImpExpImportProcForm";
         this.Text = "SOLRITRAImpExpImportProcForm";
         this.Idle += new System.EventHandler(this.SOLRITRAImpExpImportProcForm_Idle);
         ((System.ComponentModel.ISupportInitialize)(this.tbcWizard)).EndInit();
         this.tbcWizard.ResumeLayout(false);
         this.tabStep0.ResumeLayout(false);
         this.tabStep1.ResumeLayout(false);
         this.tabStepN.ResumeLayout(false);
         this.pnlStepN.ResumeLayout(false);
         this.pnlStep0.ResumeLayout(false);
         this.pnlButtons.ResumeLayout(false);
         this.pnlWizard.ResumeLayout(false);
         this.pnSpImpObjcts.Panel1.ResumeLayout(false);
         this.pnSpImpObjcts.Panel2.ResumeLayout(false);
         this.pnSpImpObjcts.ResumeLayout(false);
         this.pnImpTree.ResumeLayout(false);
         this.pnImpButtons.ResumeLayout(false);
         this.ResumeLayout(false);

      }

      #endregion
      private ImageList imageListTr;
      private Button btnRemover;
      private Button btnOpenFile;
      private Panel pnUsrParam;
      private TreeView trImpExp;
      private SplitContainer pnSpImpObjcts;
      private Panel pnImpTree;
      private Panel pnImpButtons;
   }
}
