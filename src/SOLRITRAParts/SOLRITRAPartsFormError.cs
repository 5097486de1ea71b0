/*
 * Error dialog that adds a checkbox asking whether to remove the failing part. The static Show
 * methods build it, set the message and return the modal result.
 */
using System;
using System.Windows.Forms;
using CyroTro.WinForms;
using CyroTro.WinForms.SOLRITRAParts;

namespace CyroTro.WinForms.SOLRITRAParts
{
  public partial class SOLRITRAPartsFormError : SOLRITRAFormError
  {
    public SOLRITRAPartsFormError()
    {
      InitializeComponent();
    }

    public static DialogResult Show(Exception e)
    {
      return Show(e, "", "");
    }

    public static DialogResult Show(Exception e, String message, String details)
    {
      SOLRITRAPartsFormError formError = new SOLRITRAPartsFormError();
      formError.SetMessage(e, message, details);
      return formError.ShowDialog();
    }

    private void SOLRITRAPartsFormError_FormClosing(object sender, FormClosingEventArgs e)
    {
      // A checked box turns the closing result into Yes, whatever button closed the form.
      if (cRemoverPart.Checked)
        this.DialogResult = DialogResult.Yes;
    }
  }
}
