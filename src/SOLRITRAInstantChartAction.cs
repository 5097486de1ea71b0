using System.ComponentModel;
using Infragistics.UltraChart.Shared.Styles;



namespace CyroTro.WinForms
{
    /// <summary>
    /// Registers the action under the instant chart caption resource.
    /// </summary>
    [ActionInfo(typeof(CyroTro.WinForms.Properties.Resources),
            "SLibinstantChartCaption",
            "G", 0)]
    public class SOLRITRAInstantChartAction : SOLRITRAActionData
    {
        private System.ComponentModel.Container components = null;


        #region Constructors / Destructor

        public SOLRITRAInstantChartAction()
        {
            InitializeComponent();

            Initialize();
        }

        /// <summary>
        /// Constructor which uses the OM provided container
        /// </summary>
        /// <param name="container">Container</param>
        public SOLRITRAInstantChartAction(IContainer container)
        {
            // The component is added to the container before initialization, so the container
            // disposes it along with its other components.
            container.Add(this);

            InitializeComponent();

            Initialize();
        }

        #endregion

        #region Initialize

        private void Initialize()
        {
            // Initialize replaces the container set up by InitializeComponent. Dispose releases
            // only this later instance.
            components = new System.ComponentModel.Container();
        }
       

        /// <summary>
        /// Each call opens a new independent chart window. Nothing here keeps or disposes it.
        /// </summary>
        public void Execute(object dataSource, ChartType chartType)
        {

            SOLRITRAInstantChart chart = new SOLRITRAInstantChart(dataSource, chartType);
            chart.Show();
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
        }
        #endregion
    }
}
