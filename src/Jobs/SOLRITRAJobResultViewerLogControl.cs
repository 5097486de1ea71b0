/*
 * Shows a job's logs in a split view: log names on the left, the selected log's text on the right,
 * with buttons to open that text in Notepad or copy it to the clipboard. OnUpdateJob creates a
 * process server from the job's class, fills the list from GetLogList and selects the first entry.
 * That selection raises SelectedIndexChanged, whose handler fetches each log through GetLog once
 * and caches it in Files by name. Process and Files are replaced on every update, so the cache
 * lasts only until the job changes.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace CyroTro.WinForms.Jobs
{
  public class SOLRITRAJobResultViewerLogControl : SOLRITRAJobResultViewerControl
  {
    private System.Windows.Forms.SplitContainer spliter;
    private System.Windows.Forms.ListBox listLog;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    private System.Windows.Forms.Button buttonNotepad;
    private System.Windows.Forms.Button buttonClipboard;
    private System.Windows.Forms.TextBox textBoxLog;
    /// <summary>
    /// Server for the current job's class; null when the job lacks parameters or a class, and the
    /// selection handler then shows nothing.
    /// </summary>
    private IRMSProcess Process = null;
    /// <summary>
    /// Log text already fetched, keyed by the name shown in listLog.
    /// </summary>
    private Dictionary<string, string> Files = null;
    private System.ComponentModel.IContainer components = null;

    public SOLRITRAJobResultViewerLogControl()
      : base()
    {
      InitializeComponent();
      OnInitialize();
    }

    protected override void OnInitialize()
    {
      Image = CyroTro.WinForms.Properties.Resources.Symbol_Log;
      Caption = "Logs";
    }

    protected override bool OnUpdateJob()
    {
      // Without parameters or a process class there is nothing to ask for logs, so the shared
      // state is cleared.
      if (JobInfo.Parametros == null || string.IsNullOrEmpty(JobInfo.ClasseProcesso))
      {
        Process = null;
        Files = null;
        return false;
      }
      Process = SOLRITRABroker.CreateProcessServer(JobInfo.ClasseProcesso);
      Files = new Dictionary<string, string>();
      string[] list = Process.GetLogList(JobInfo.Parametros);

      if (list == null || list.Length == 0)
        return false;

      listLog.BeginUpdate();
      try
      {
        listLog.Items.Clear();
        listLog.Items.AddRange(list);
        // Clearing Items leaves SelectedIndex at -1, so after a non-empty fill this selects the
        // first name and triggers loading its text.
        if (listLog.SelectedIndex < 0 && listLog.Items.Count > 0)
          listLog.SelectedIndex = 0;
      }
      finally
      {
        listLog.EndUpdate();
      }
      return true;
    }

    private void listLog_SelectedIndexChanged(object sender, EventArgs e)
    {
      string log = null;
      if (Process!=null && Files!=null && listLog.SelectedIndex >= 0)
      {
        // Looks up the cached text by the selected name with a case-sensitive string.Compare.
        foreach (KeyValuePair<string, string> pair in Files)
          if (string.Compare(pair.Key, listLog.Text) == 0)
          {
            log = pair.Value;
            break;
          }

        // On a cache miss the log comes from the server and is stored, so selecting the same name
        // again skips GetLog.
        if (log == null)
        {
          log = Process.GetLog(JobInfo.Parametros, listLog.Text);
          Files.Add(listLog.Text, log);
        }
      }
      // log stays null when there is no server or no selection, which empties the text box.
      textBoxLog.Text = log;
    }

    private void buttonNotepad_Click(object sender, EventArgs e)
    {
      string path;
      
      if (!string.IsNullOrEmpty(textBoxLog.Text))
      {
        // The text goes to a new temp file that Notepad opens; the UI thread then blocks for one
        // second before the file is deleted.
        path = Path.GetTempFileName();
        using (StreamWriter sw = File.CreateText(path))
        {
          sw.Write(textBoxLog.Text);
          sw.Close();
        }

        System.Diagnostics.Process.Start("notepad.exe", path);
        Thread.Sleep(1000);
        File.Delete(path);
      }

    }

    private void buttonClipboard_Click(object sender, EventArgs e)
    {
      if (!string.IsNullOrEmpty(textBoxLog.Text))
        Clipboard.SetText(textBoxLog.Text);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    private void InitializeComponent()
    {
      this.spliter = new System.Windows.Forms.SplitContainer();
      this.listLog = new System.Windows.Forms.ListBox();
      this.textBoxLog = new System.Windows.Forms.TextBox();
      this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
      this.buttonNotepad = new System.Windows.Forms.Button();
      this.buttonClipboard = new System.Windows.Forms.Button();
      this.spliter.Panel1.SuspendLayout();
      this.spliter.Panel2.SuspendLayout();
      this.spliter.SuspendLayout();
      this.flowLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // spliter
      // 
      this.spliter.Dock = System.Windows.Forms.DockStyle.Fill;
      this.spliter.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.spliter.Location = new System.Drawing.Point(0, 0);
      this.spliter.Name = "spliter";
      this.spliter.Panel1.Controls.Add(this.listLog);
      this.spliter.Panel2.Controls.Add(this.textBoxLog);
      this.spliter.Panel2.Controls.Add(this.flowLayoutPanel1);
      this.spliter.Size = new System.Drawing.Size(415, 181);
      this.spliter.SplitterDistance = 150;
      this.spliter.TabIndex = 0;
      // 
      // listLog
      // 
      this.listLog.Dock = System.Windows.Forms.DockStyle.Fill;
      this.listLog.FormattingEnabled = true;
      this.listLog.IntegralHeight = false;
      this.listLog.Location = new System.Drawing.Point(0, 0);
      this.listLog.Name = "listLog";
      this.listLog.Size = new System.Drawing.Size(150, 181);
      this.listLog.TabIndex = 0;
      this.listLog.SelectedIndexChanged += new System.EventHandler(this.listLog_SelectedIndexChanged);
      // 
      // textBoxLog
      // 
      this.textBoxLog.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.textBoxLog.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textBoxLog.Location = new System.Drawing.Point(0, 26);
      this.textBoxLog.Multiline = true;
      this.textBoxLog.Name = "textBoxLog";
      this.textBoxLog.ReadOnly = true;
      this.textBoxLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.textBoxLog.Size = new System.Drawing.Size(261, 155);
      this.textBoxLog.TabIndex = 1;
      this.textBoxLog.WordWrap = false;
      // 
      // flowLayoutPanel1
      // 
      this.flowLayoutPanel1.AutoSize = true;
      this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.flowLayoutPanel1.Controls.Add(this.buttonNotepad);
      this.flowLayoutPanel1.Controls.Add(this.buttonClipboard);
      this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
      this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      this.flowLayoutPanel1.Size = new System.Drawing.Size(261, 26);
      this.flowLayoutPanel1.TabIndex = 0;
      // 
      // buttonNotepad
      // 
      this.buttonNotepad.Location = new System.Drawing.Point(0, 0);
      this.buttonNotepad.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
      this.buttonNotepad.Name = "buttonNotepad";
      this.buttonNotepad.Size = new System.Drawing.Size(90, 23);
      this.buttonNotepad.TabIndex = 0;
      this.buttonNotepad.Text = "Bloco de Notas";
      this.buttonNotepad.UseVisualStyleBackColor = true;
      this.buttonNotepad.Click += new System.EventHandler(this.buttonNotepad_Click);
      // 
      // buttonClipboard
      // 
      this.buttonClipboard.Location = new System.Drawing.Point(93, 0);
      this.buttonClipboard.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
      this.buttonClipboard.Name = "buttonClipboard";
      this.buttonClipboard.Size = new System.Drawing.Size(90, 23);
      this.buttonClipboard.TabIndex = 1;
      this.buttonClipboard.Text = "Copiar";
      this.buttonClipboard.UseVisualStyleBackColor = true;
      this.buttonClipboard.Click += new System.EventHandler(this.buttonClipboard_Click);
      // 
      // SOLRITRAJobResultViewerLogControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.spliter);
      this.Name = "SOLRITRAJobResultViewerLogControl";
      this.spliter.Panel1.ResumeLayout(false);
      this.spliter.Panel2.ResumeLayout(false);
      this.spliter.Panel2.PerformLayout();
      this.spliter.ResumeLayout(false);
      this.flowLayoutPanel1.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
