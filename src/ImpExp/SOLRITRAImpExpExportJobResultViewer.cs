/*
 * Shows an export job's items as a tree and lets the user save the exported data to a file. On
 * load, each top-level item and, recursively, its dependence items become nodes. Each node's text
 * and icon come from a provider control, created by name from the item's provider. Providers are
 * cached per name. The Salvar button asks for a path and exports there.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyroTro.ImpExp;
using CyroTro.WinForms.Jobs;

namespace CyroTro.WinForms.ImpExp
{
    public partial class SOLRITRAImpExpExportJobResultViewer : SOLRITRAJobResultViewerControl
    {
        private Dictionary<string, IRMSImpExpProvider> _providerList = new Dictionary<string, IRMSImpExpProvider>();
        public SOLRITRAImpExpExportJobResultViewer()
        {
            InitializeComponent();
        }

        public SOLRITRAImpExpExportProcParam ExpPars
        {
            // The cast throws InvalidCastException if the job's parameters are not an export
            // parameter object.
            get { return (SOLRITRAImpExpExportProcParam)JobInfo.Parametros; }
        }

        protected override void OnInitialize()
        {
            Image = Properties.Resources.ImpExpObject;
            Caption = "Objetos exportados";
        }

        protected override bool OnUpdateJob()
        {
            // Returns true only when the export data holds at least one item.
            return ExpPars.ExportData.ImpExpItems.Count > 0;
        }
         
        private void LoadImpExpTree()
        {
            trImpExp.Nodes.Clear();
            // Clears the nodes first so that reloading does not duplicate items.
            foreach (SOLRITRAImpExpDataItem item in ExpPars.ExportData.ImpExpItems)
                LoadImpExpTree(item, trImpExp.Nodes);
            trImpExp.ExpandAll();
        }
        
        private void LoadImpExpTree(SOLRITRAImpExpDataItem item, TreeNodeCollection treeNodes)
        {
            IRMSImpExpProvider provider = GetProvider(item.Provider);
            var providerControlName = provider.GetUserControlName();
            var providerControl = (SOLRITRAImpExpProviderControl)SOLRITRABroker.CreateLocalObject(providerControlName);
            providerControl.Initialize(item);
            TreeNode nodeItem = new TreeNode(providerControl.GetIdentificator());
            imageListTr.Images.Add(providerControl.GetIcon());
            // The icon was just appended, so Count - 1 is its index. Images are added per node and
            // the list is not cleared on reload.
            nodeItem.ImageIndex = imageListTr.Images.Count - 1;
            nodeItem.SelectedImageIndex = imageListTr.Images.Count - 1;
            treeNodes.Add(nodeItem);
            foreach (SOLRITRAImpExpDataItem depItem in item.DependenceItens)
                LoadImpExpTree(depItem, nodeItem.Nodes);
        }

        private IRMSImpExpProvider GetProvider(string providerName)
        {
            // Creates each named provider once and reuses it for later items with the same
            // provider name.
            if (!_providerList.ContainsKey(providerName))
                _providerList.Add(providerName, SOLRITRABroker.CreateServer<IRMSImpExpProvider>(providerName));
            return _providerList[providerName];
        }

        private void btnSalvar_Click(object sender, EventArgs e)
        {
            SaveFile();
        }

        private void SaveFile()
        {
            SaveFileDialog save = new SaveFileDialog();
            save.Filter = ExpPars.ExtensionName;
            save.Title = "Escolha um local pra salvar o arquivo";
            save.AddExtension = true;
            save.DereferenceLinks = true;
            // Exports only when the user confirms the dialog; cancelling does nothing.
            if (save.ShowDialog() == DialogResult.OK)
                ExpPars.ExportData.Export(save.FileName);
        }

        private void SOLRITRAImpExpExportJobResultViewer_Load(object sender, EventArgs e)
        {
            LoadImpExpTree();
        }
    }
}
