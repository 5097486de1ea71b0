/*
 * Stops all chronographs and shows their timings: the left tree mirrors the parent/child
 * chronograph hierarchy, and the right list shows the selected chronograph followed by rows with
 * their share of its elapsed time. ShowTimers creates the form, fills it through Prepare and shows
 * it without blocking. Tree node Tags carry the ChronographData that AfterSelect passes to
 * ShowListItems, and the toolbar button exports all results to a CSV file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using CyroTro;
using CyroTro.Utils;

namespace CyroTro.WinForms
{
    public class SOLRITRAFormChronograph : SOLRITRAForm
    {
        private ToolStrip toolStrip;
        private SplitContainer splitContainer1;
        private TreeView treeView;
        private ListView listView;
        private ColumnHeader chNome;
        private ColumnHeader chTempoMSegs;
        private ColumnHeader cTotalCalls;
        private ColumnHeader cTempoSegs;
        private ColumnHeader cTempoMins;
        private ColumnHeader cIndex;
        private ColumnHeader cLevel;
        private ToolStripButton btExportCsv;
        private SaveFileDialog saveDlg;
        private ColumnHeader cPerc;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormChronograph));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.btExportCsv = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeView = new System.Windows.Forms.TreeView();
            this.listView = new System.Windows.Forms.ListView();
            this.chNome = new System.Windows.Forms.ColumnHeader();
            this.cIndex = new System.Windows.Forms.ColumnHeader();
            this.cLevel = new System.Windows.Forms.ColumnHeader();
            this.cTotalCalls = new System.Windows.Forms.ColumnHeader();
            this.chTempoMSegs = new System.Windows.Forms.ColumnHeader();
            this.cTempoSegs = new System.Windows.Forms.ColumnHeader();
            this.cTempoMins = new System.Windows.Forms.ColumnHeader();
            this.cPerc = new System.Windows.Forms.ColumnHeader();
            this.saveDlg = new System.Windows.Forms.SaveFileDialog();
            this.toolStrip.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btExportCsv});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // btExportCsv
            // 
            this.btExportCsv.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btExportCsv.Image = global::CyroTro.WinForms.Properties.Resources.btnExportCsv_Image;
            resources.ApplyResources(this.btExportCsv, "btExportCsv");
            this.btExportCsv.Name = "btExportCsv";
            this.btExportCsv.Click += new System.EventHandler(this.btExportCsv_Click);
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeView);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.listView);
            // 
            // treeView
            // 
            resources.ApplyResources(this.treeView, "treeView");
            this.treeView.FullRowSelect = true;
            this.treeView.HideSelection = false;
            this.treeView.Name = "treeView";
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chNome,
            this.cIndex,
            this.cLevel,
            this.cTotalCalls,
            this.chTempoMSegs,
            this.cTempoSegs,
            this.cTempoMins,
            this.cPerc});
            resources.ApplyResources(this.listView, "listView");
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.HideSelection = false;
            this.listView.Name = "listView";
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            // 
            // chNome
            // 
            resources.ApplyResources(this.chNome, "chNome");
            // 
            // cIndex
            // 
            resources.ApplyResources(this.cIndex, "cIndex");
            // 
            // cLevel
            // 
            resources.ApplyResources(this.cLevel, "cLevel");
            // 
            // cTotalCalls
            // 
            resources.ApplyResources(this.cTotalCalls, "cTotalCalls");
            // 
            // chTempoMSegs
            // 
            resources.ApplyResources(this.chTempoMSegs, "chTempoMSegs");
            // 
            // cTempoSegs
            // 
            resources.ApplyResources(this.cTempoSegs, "cTempoSegs");
            // 
            // cTempoMins
            // 
            resources.ApplyResources(this.cTempoMins, "cTempoMins");
            // 
            // cPerc
            // 
            resources.ApplyResources(this.cPerc, "cPerc");
            // 
            // saveDlg
            // 
            this.saveDlg.DefaultExt = "csv";
            resources.ApplyResources(this.saveDlg, "saveDlg");
            // 
            // SOLRITRAFormChronograph
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip);
            this.Name = "SOLRITRAFormChronograph";
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.ComponentModel.IContainer components = null;
        
        public SOLRITRAFormChronograph()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The form is shown modeless and no reference is kept, so it lives until the user closes
        /// it.
        /// </summary>
        public static void ShowTimers()
        {
            SOLRITRAFormChronograph form = new SOLRITRAFormChronograph();

            form.Prepare();

            form.Show();
        }

        /// <summary>
        /// Stops every chronograph before reading, then rebuilds the tree from the root, selects
        /// the root and fills the list for it.
        /// </summary>
        protected internal void Prepare()
        {
            SOLRITRAChronographManager.StopAll();

            ChronographData root = SOLRITRAChronographManager.GetRootChronograph();
            TreeNode rootNode = new TreeNode(Properties.Resources.SLibInicio);
            treeView.Nodes.Clear();
            treeView.Nodes.Add(rootNode);

            ProcessTimers(root, rootNode);

            // The Tag must be set before SelectedNode changes, because that raises AfterSelect,
            // which skips nodes without a Tag.
            rootNode.Tag = root;
            treeView.SelectedNode = rootNode;

            ShowListItems(root);
        }

        /// <summary>
        /// Depth-first: each child gets a node labelled with its ID and holding the data in Tag,
        /// and recursion stops at chronographs with no children.
        /// </summary>
        private void ProcessTimers(ChronographData curData, TreeNode node)
        {
            List<ChronographData> list = curData.GetChildreen();

            TreeNode newNode;
            foreach (ChronographData child in list)
            {
                newNode = new TreeNode(child.ID);
                newNode.Tag = child;
                node.Nodes.Add(newNode);
                ProcessTimers(child, newNode);
            }
        }

        /// <summary>
        /// Nodes without a Tag are ignored, so only nodes that carry chronograph data refresh the
        /// list.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node != null && e.Node.Tag != null)
            {
                TreeNode node = e.Node;
                ChronographData curData = (ChronographData)node.Tag;
                ShowListItems(curData);
            }
        }

        /// <summary>
        /// The first row is the selected chronograph itself, marked 100; the following rows are
        /// every chronograph from the flat list when Index is 0, otherwise only direct children.
        /// </summary>
        private void ShowListItems(ChronographData curData)
        {
            int i = 1;
            listView.Items.Clear();
            listView.View = View.Details;
            // Base for the percentages; a zero total makes the double division give infinity or
            // NaN rather than throw.
            double total = curData.ElapsedMilliseconds();

            ListViewItem item = new ListViewItem(curData.ID.ToString());
            item.Tag = curData;
            item.SubItems.Add(curData.Index.ToString());
            item.SubItems.Add(curData.Level.ToString());
            item.SubItems.Add(curData.TotalCalls().ToString());
            item.SubItems.Add(curData.ElapsedMilliseconds().ToString());
            item.SubItems.Add(curData.ElapsedSeconds().ToString());
            item.SubItems.Add(curData.ElapsedMinutes().ToString("###0.0000"));
            // Written as a fixed string, unlike the other rows' percentages, which are formatted
            // in the current culture.
            item.SubItems.Add("100,00");
            listView.Items.Add(item);

            List<ChronographData> list = null;
            if (curData.Index == 0)
                list = SOLRITRAChronographManager.GetFlatList();
            else
                list = curData.GetChildreen();

            double perc;
            foreach (ChronographData data in list)
            {
                i++;
                item = new ListViewItem(data.ID.ToString());
                item.Tag = data;
                item.SubItems.Add(data.Index.ToString());
                item.SubItems.Add(data.Level.ToString());
                item.SubItems.Add(data.TotalCalls().ToString());
                item.SubItems.Add(data.ElapsedMilliseconds().ToString());
                item.SubItems.Add(data.ElapsedSeconds().ToString());
                item.SubItems.Add(data.ElapsedMinutes().ToString("###0.0000"));
                // Example: a 250 ms child under a 1000 ms selection gives 250 * 100.0 / 1000 = 25,
                // shown as "25.00" in an invariant-style culture.
                perc = data.ElapsedMilliseconds() * 100.0 / total;
                item.SubItems.Add(perc.ToString("##0.00"));
                listView.Items.Add(item);
            }
        }

        /// <summary>
        /// Nothing is written unless the save dialog returns OK; after SaveResults the user may
        /// open the file, which Process.Start hands to the shell's associated program.
        /// </summary>
        private void ExportToCsv()
        {
            if (saveDlg.ShowDialog() == DialogResult.OK)
            {
                SOLRITRAChronographManager.SaveResults(saveDlg.FileName);
                if (MessageBox.Show(Properties.Resources.SLibOpenCsv, Properties.Resources.SLibInformacao, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    Process.Start(saveDlg.FileName);
            }
        }

        private void btExportCsv_Click(object sender, EventArgs e)
        {
            ExportToCsv();
        }
    }
}
