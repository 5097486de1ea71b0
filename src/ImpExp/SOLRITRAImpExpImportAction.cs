/*
 * Runs the import of exported object files through the shared action machinery. The constructor
 * sets the server and form names. Before execution, ReadParams copies ProviderName and
 * FileExtension onto the parameter object it gets from the base class. When run with a parameter
 * string, that string supplies the folder and the file list, and the action executes without
 * context.
 */
using System;
using CyroTro.Jobs.Common;
using CyroTro.WinForms;
using System.ComponentModel;
using CyroTro.ImpExp;

namespace CyroTro.WinForms.ImpExp
{
  [ActionInfo("Processo de Importação de Objetos", "G", 0)]
  [HostClientEnabled]
  public class SOLRITRAImpExpImportAction : SOLRITRAActionProc
  {
    /// <summary>
    /// Holds the components created in InitializeComponent; Dispose releases them.
    /// </summary>
    private IContainer components = null;
    private String _providerName;
    /// <summary>
    /// A file-dialog style filter in "description|pattern" form, passed on as ExtensionName.
    /// </summary>
    private String _fileExtension = "Arquivos exportados Valrelin|*.Valrelin*";
    
    public SOLRITRAImpExpImportAction()
    {
      InitializeComponent();
    }

    public SOLRITRAImpExpImportAction(IContainer container)
    {
      // Registers with the given container so the container disposes this action along with
      // itself.
      container.Add(this);
      InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    
    public String FileExtension
    {
      get { return _fileExtension; }
      set { _fileExtension = value; }
    }

    public String ProviderName
    {
      get { return _providerName; }
      set { _providerName = value; }
    }

    protected override void DoExecuteWithParams(String parameters)
    {
      SOLRITRAImpExpImportProcParam procParam = (SOLRITRAImpExpImportProcParam)ReadParams();
      // The first entry is the folder path and every later entry is a file name. For example,
      // "D:\in;a.x;b.x" gives path "D:\in" and files a.x and b.x. An empty string gives path ""
      // and no files.
      String[] files = parameters.Split(new char[]{';'});
      if(files.Length > 0)
      {
        procParam.HasContext = false;
        procParam.ImportFilesPath = files[0];
        for (int i = 1; i < files.Length; i++)
          procParam.ImportFiles.Add(files[i]);
        Execute(procParam);
      }      
    }
    
    protected override SOLRITRAParamsProc ReadParams()
    {
      SOLRITRAImpExpImportProcParam procParam = (SOLRITRAImpExpImportProcParam)base.ReadParams();
      procParam.ProviderName = ProviderName;
      procParam.ExtensionName = FileExtension;
      return procParam;
    }
    
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      this.ServerName = "SOLRITRAImpExpImportProcServer";
      this.FormName = "SOLRITRAImpExpImportProcForm";
      this.NeedPrimaryKey = false;
    }
  }
}
