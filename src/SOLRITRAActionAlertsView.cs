/*
 * An action that opens the module's alerts screen. DoExecute asks SOLRITRABroker for the local
 * object named SOLRITRAFormAlertsView, casts it to IRMSFormAlertsView and then to a Windows form,
 * and shows it modelessly, so it returns at once. InitializeComponent creates the components
 * container that Dispose releases.
 */
namespace CyroTro.WinForms
{
    /// <summary>
    /// Apresenta as telas de alertas do módulo.
    /// </summary>
    [ActionInfo(typeof(CyroTro.WinForms.Properties.Resources), "SLibCaptionActionVisualizarAlertas", "G", 0)]
    public class SOLRITRAActionAlertsView : SOLRITRAAction
    {
        private System.ComponentModel.IContainer components = null;

        #region Construtores

        /// <summary>
        /// Construtor padrão.
        /// </summary>
        public SOLRITRAActionAlertsView() :
            base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Construtor comum.
        /// </summary>
        /// <param name="container"></param>
        public SOLRITRAActionAlertsView(System.ComponentModel.IContainer container)
        {
            // Adding the action to the given container means disposing that container also
            // disposes this action; the parameterless constructor does not register anywhere.
            container.Add(this);

            InitializeComponent();
        }

        #endregion

        #region Métodos base

        protected override void DoExecute()
        {
            IRMSFormAlertsView vw = (IRMSFormAlertsView)SOLRITRABroker.CreateLocalObject("SOLRITRAFormAlertsView");
            ((System.Windows.Forms.Form)vw).Show();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
