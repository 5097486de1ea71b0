/*
 * Opens an ExecuteActionForm when the action runs, passing an empty string when called without
 * parameters, or the caller's parameter string otherwise.
 */
using System;
using System.Windows.Forms;

using CyroTro.WinForms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using CyroTro.WinForms.Properties;


namespace CyroTro.WinForms.ActionExecution
{
  /// <summary>
  /// Action for executing actions.
  /// </summary>
  [ActionInfo(typeof(CyroTro.WinForms.Properties.Resources), "SLibCaptionActionExecution", "G", 0)]
  public class SOLRITRAActionExecutionAction : SOLRITRAAction
  {
    /// <summary>
    /// Executes the action.
    /// </summary>
    protected override void DoExecute()
    {
      ExecuteActionForm form = new ExecuteActionForm("");

      // Show opens the form modelessly, so DoExecute returns while the form stays open on its own.
      form.Show();
    }

    protected override void DoExecuteWithParams(string parameters)
    {
      ExecuteActionForm form = new ExecuteActionForm(parameters);

      form.Show();
    }
  }
}
