using System.ComponentModel;
using CyroTro;
using CyroTro.Client;
using CyroTro.Localization;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
  [ActionInfo(typeof(Resources), "SLibCaptionActionEditarAlertas", "G", 0)]
  public class SOLRITRAActionAlertsEdit : SOLRITRAAction
  {
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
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
    }

    #endregion

    #region Construtores

    public SOLRITRAActionAlertsEdit()
      : base()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Adding itself to the container ties this action's disposal to the container's.
    /// </summary>
    public SOLRITRAActionAlertsEdit(System.ComponentModel.IContainer container)
      : base()
    {
      ///
      /// Required for Windows.Forms Class Composition Designer support
      ///
      container.Add(this);

      InitializeComponent();
    }

    #endregion

    #region SOLRITRAAction overrides

    /// <summary>
    /// Opens the alert editor without blocking. The form is created by name through the broker, so
    /// the cast fails at runtime if that object is not both an IRMSFormAlertsEdit and a Form.
    /// </summary>
    protected override void DoExecute()
    {
      IRMSFormAlertsEdit form = (IRMSFormAlertsEdit)SOLRITRABroker.CreateLocalObject("SOLRITRAFormAlertsEdit");
      ((System.Windows.Forms.Form)form).Show();
    }
    #endregion

  }
}
