/*
 * Grid action for job records: the constructor fixes the data server, dialog form and help keyword
 * names, and each form view it creates is a new SOLRITRAFormJobView.
 */
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms.Jobs
{
    [HostClientEnabled(true)]
    [ActionInfo(typeof(Properties.Resources), "SLibActionCaptionListaDeJobs", "G", ActionSecurityID.Job)]
    public class SOLRITRAActionJob : SOLRITRAActionGridView
    {
        public SOLRITRAActionJob() : base()
        {
            DataServerName = "SOLRITRAJobData";
            FormName = "SOLRITRAFormJobDialog";
            ViewHelpKeyword = "800000016";
        }

        protected override SOLRITRAFormView CreateFormView()
        {
            SOLRITRAFormView formView = new SOLRITRAFormJobView();
            return formView;
        }
    }
}
