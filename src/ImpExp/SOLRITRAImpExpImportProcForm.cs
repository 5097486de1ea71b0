/*
 * Lets the user load export files into one shared data object, browse the loaded items as a tree
 * and remove checked ones before the wizard finishes. Files come either from the Add dialog or, on
 * entering step 1, from ImpPar.ImportFilesPath, and each is passed to ImpExpData.Import under a
 * wait form. LoadImpExpTree then rebuilds the tree from ImpExpData.ImpExpItems, tagging every node
 * with a provider control, and selecting a node docks that control in pnUsrParam. Finish calls
 * Finalize on every control before handing ImpExpData to the parameters.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyroTro.Utils;
using System.IO;
using CyroTro.ImpExp;

namespace CyroTro.WinForms.ImpExp
{
   public partial class SOLRITRAImpExpImportProcForm : SOLRITRAFormParamsProc
   {
      /// <summary>
      /// Kept as a field because LoadUserFiles reads its FileNames after the dialog has closed;
      /// each Add click replaces it.
      /// </summary>
      private OpenFileDialog _openDialog;
      /// <summary>
      /// Makes the folder import in TryLoadFiles run at most once, so later entries to step 1 only
      /// rebuild the tree.
      /// </summary>
      private Boolean _fileLoaded = false;
      /// <summary>
      /// One provider instance per name, shared by every tree item that names it.
      /// </summary>
      private Dictionary<String, IRMSImpExpProvider> _providerList = new Dictionary<String, IRMSImpExpProvider>();
      private SOLRITRAImpExpData _impExpData = new SOLRITRAImpExpData();

      public SOLRITRAImpExpImportProcForm()
         : base()
      {
         InitializeComponent();
      }

      /// <summary>
      /// The cast throws InvalidCastException if Parameters holds any other type.
      /// </summary>
      private SOLRITRAImpExpImportProcParam ImpPar
      {
         get { return (SOLRITRAImpExpImportProcParam)this.Parameters; }
      }

      private SOLRITRAImpExpData ImpExpData
      {
         get { return _impExpData; }
      }

      private void btnOpenFile_Click(object sender, EventArgs e)
      {
         _openDialog = new OpenFileDialog();
         _openDialog.Filter = ImpPar.ExtensionName;
         _openDialog.Title = "Seleção de objetos para importação";
         _openDialog.Multiselect = true;

         if (_openDialog.ShowDialog() == DialogResult.OK)
         {
            SOLRITRAWaitForm.ExecuteAsync("Aguarde...",
                                     "Carregando Arquivos...",
                                     "Este proceso carrega todos arquivos a serem importados", LoadUserFiles);  

            // The tree is cleared and rebuilt from all of ImpExpData, so items loaded earlier
            // reappear alongside the new ones.
            LoadImpExpTree();
         }
      }

      private void LoadUserFiles(Object sender, EventArgs e)
      {
         // Passes ImpPar.ProviderName to Import, whereas LoadFiles passes only the path.
         foreach (String userFile in _openDialog.FileNames)
            ImpExpData.Import(userFile, ImpPar.ProviderName);
      }

      private void btnRemover_Click(object sender, EventArgs e)
      {
         if (SOLRITRAMessage.ConfirmYES("Deseja realmente remover os itens selecionados?"))
         {
            // Walks backwards because RemoveItems can delete nodes from this collection, and a
            // forward index would skip the node after each removal.
            for (Int32 index = trImpExp.Nodes.Count - 1; index >= 0; index--)
               RemoveItems(trImpExp.Nodes[index]);
         }
      }

      /// <summary>
      /// Children are handled first, so checked descendants go even under an unchecked parent;
      /// removing a checked parent also drops its remaining children.
      /// </summary>
      private void RemoveItems(TreeNode node)
      {
         for (Int32 index = node.Nodes.Count - 1; index >= 0; index--)
            RemoveItems(node.Nodes[index]);

         if (node.Checked)
         {
            this.RemoveImpExpItens(((SOLRITRAImpExpProviderControl)node.Tag).ItemData);
            node.Remove();
         }
      }

      /// <summary>
      /// Removes the item from the top-level list if it is there; otherwise it searches the
      /// dependence lists of every top-level item recursively.
      /// </summary>
      private void RemoveImpExpItens(SOLRITRAImpExpDataItem deleteItem)
      {
         if (ImpExpData.ImpExpItems.Contains(deleteItem))
            ImpExpData.ImpExpItems.Remove(deleteItem);
         else
         {
            for (Int32 index = ImpExpData.ImpExpItems.Count - 1; index >= 0; index--)
               RemoveImpExpItens(ImpExpData.ImpExpItems[index], deleteItem);
         }
      }

      private void RemoveImpExpItens(SOLRITRAImpExpDataItem dataItem, SOLRITRAImpExpDataItem deleteItem)
      {
         if (dataItem.DependenceItens.Contains(deleteItem))
            dataItem.DependenceItens.Remove(deleteItem);
         else
         {
            for (Int32 index = dataItem.DependenceItens.Count - 1; index >= 0; index--)
               RemoveImpExpItens(dataItem.DependenceItens[index], deleteItem);
         }
      }

      private void trImpExp_AfterSelect(object sender, TreeViewEventArgs e)
      {
         // The previous control is only detached, not disposed, since its node's Tag still holds
         // it.
         pnUsrParam.Controls.Clear();
         if (e.Node.Tag != null)
         {
            SOLRITRAImpExpProviderControl provControl = (SOLRITRAImpExpProviderControl)e.Node.Tag;
            pnUsrParam.Controls.Add(provControl);
            provControl.Dock = DockStyle.Fill;
         }
      }

      private void LoadImpExpTree()
      {
         try
         {
            trImpExp.SuspendLayout();
            trImpExp.Nodes.Clear();
            // Scrolling is turned off during the rebuild, and the finally block restores it,
            // resumes layout and expands the tree even if a provider lookup throws.
            trImpExp.Scrollable = false;

            foreach (SOLRITRAImpExpDataItem item in ImpExpData.ImpExpItems)
               LoadImpExpTree(item, null);
         }
         finally
         {
            trImpExp.Scrollable = true;
            trImpExp.ResumeLayout();
            trImpExp.ExpandAll();
         }
      }

      /// <summary>
      /// Adds one node per data item and recurses through DependenceItens, so the tree has the same
      /// shape as the data.
      /// </summary>
      private void LoadImpExpTree(SOLRITRAImpExpDataItem item, TreeNode treeNode)
      {
         String provName = "";

         IRMSImpExpProvider provider = null;
         try
         {
            provider = GetProvider(item.Provider);
            provName = provider.GetUserControlName();
         }
         catch (Exception ex)
         {
            // Wraps any failure to get the provider or its control name in a message that names
            // item.Provider.
            SOLRITRAException.Throw(String.Format("Tentou criar o provider {0} mas este não foi encontrado.", item.Provider), ex);
         }

         SOLRITRAImpExpProviderControl provControl = (SOLRITRAImpExpProviderControl)SOLRITRABroker.CreateLocalObject(provName);
         provControl.ParentNode = treeNode;
         provControl.Provider = provider;

         if (!ImpPar.HasContext)
            provControl.SetNoContext();

         provControl.Initialize(item);

         TreeNode curTreeNode = new TreeNode(provControl.GetIdentificator());
         curTreeNode.Tag = provControl;
         // Each node appends its own icon, so the list grows on every rebuild; with 3 images
         // already present, the new node gets index 3.
         imageListTr.Images.Add(provControl.GetIcon());
         curTreeNode.ImageIndex = imageListTr.Images.Count - 1;
         curTreeNode.SelectedImageIndex = imageListTr.Images.Count - 1;

         if (treeNode != null)
            treeNode.Nodes.Add(curTreeNode);
         else
            trImpExp.Nodes.Add(curTreeNode);

         foreach (SOLRITRAImpExpDataItem dependenceItem in item.DependenceItens)
            LoadImpExpTree(dependenceItem, curTreeNode);
      }

      /// <summary>
      /// Recurses depth-first so every control in the tree is finalized before Finish passes the
      /// data on.
      /// </summary>
      private void FinalizeItems(TreeNodeCollection treeNodeCollection)
      {
         foreach (TreeNode treeNode in treeNodeCollection)
         {
            if (treeNode.Tag != null)
               ((SOLRITRAImpExpProviderControl)treeNode.Tag).Finalize();

            if (treeNode.Nodes.Count > 0)
               FinalizeItems(treeNode.Nodes);
         }
      }

      /// <summary>
      /// The first request for a name creates the provider through the broker; later requests reuse
      /// it.
      /// </summary>
      private IRMSImpExpProvider GetProvider(String providerName)
      {
         if (!_providerList.ContainsKey(providerName))
            _providerList.Add(providerName, SOLRITRABroker.CreateServer<IRMSImpExpProvider>(providerName));

         return _providerList[providerName];
      }

      protected override void PageEnter()
      {
         base.PageEnter();
         if (ActivePage == tabStep1)
            TryLoadFiles();
      }

      private void TryLoadFiles()
      {
         if (!_fileLoaded && !String.IsNullOrEmpty(ImpPar.ImportFilesPath))
         {
            SOLRITRAWaitForm.ExecuteAsync("Aguarde...",
                                     "Carregando Arquivos...",
                                     "Este proceso carrega todos arquivos a serem importados", LoadFiles);
            _fileLoaded = true;
         }

         // Runs on every entry to step 1, whether or not files were just imported.
         LoadImpExpTree();
      }

      protected override void Finish()
      {
         FinalizeItems(this.trImpExp.Nodes);
         ImpPar.ImpExpData = ImpExpData;
         base.Finish();
      }

      private void LoadFiles(Object sender, EventArgs args)
      {
         // A non-empty list is joined to the folder with a backslash, so folder "imp" and file "a"
         // give "imp\a". An empty list imports every matching file in the folder tree.
         if (ImpPar.ImportFiles.Count > 0)
         {
            foreach (String file in ImpPar.ImportFiles)
            {
               ImpExpData.Import(String.Format("{0}\\{1}", ImpPar.ImportFilesPath, file));
            }
         }
         else
         {
            // Busca todos os arquivos da pasta e sub-pastas            
            String[] files = Directory.GetFiles(ImpPar.ImportFilesPath, "*.Valrelin*", SearchOption.AllDirectories);

            foreach (String file in files)
            {
               ImpExpData.Import(file);
            }
         }
         
         // The tree is built here as well, and TryLoadFiles builds it again afterwards.
         LoadImpExpTree();
      }

      private void SOLRITRAImpExpImportProcForm_Idle(object sender, EventArgs e)
      {
         // Next needs at least one top-level node; Remove needs a checked node at any depth.
         btnNext.Enabled = trImpExp.Nodes.Count > 0;
         btnRemover.Enabled = IsTrCheckedRows(this.trImpExp);
      }

      private Boolean IsTrCheckedRows(TreeView treeView)
      {
         foreach (TreeNode node in treeView.Nodes)
            if (IsTrCheckedRows(node))
               return true;

         return false;
      }

      /// <summary>
      /// Checks descendants first and stops at the first checked one; otherwise returns the node's
      /// own state.
      /// </summary>
      private Boolean IsTrCheckedRows(TreeNode node)
      {
         foreach (TreeNode childNode in node.Nodes)
            if (IsTrCheckedRows(childNode))
               return true;

         return node.Checked;
      }

      private void trImpExp_BeforeCheck(object sender, TreeViewCancelEventArgs e)
      {
         // Top-level nodes can always be toggled. A child can be toggled only if its parent's
         // control allows deleting children, and an untagged parent blocks it. The rule applies to
         // unchecking as well as checking.
         if (e.Node.Parent != null)
         {
            if (e.Node.Parent.Tag != null)
            {
               if (!((SOLRITRAImpExpProviderControl)e.Node.Parent.Tag).CanDeleteChildItens())
                  e.Cancel = true;
            }
            else
               e.Cancel = true;
         }
      }
   }
}
