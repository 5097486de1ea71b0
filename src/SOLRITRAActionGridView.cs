/*
 * Defines a grid-view action that builds a SOLRITRAFormGridView as its form and passes on its
 * InstantChartEnabled flag, which defaults to true.
 */
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using CyroTro.WinForms;

namespace CyroTro.WinForms
{
	[ActionInfo(typeof(CyroTro.WinForms.Properties.Resources),"SLibCaptionActionVisao","G",0)]
	public class SOLRITRAActionGridView : CyroTro.WinForms.SOLRITRAActionView
	{
		#region Properties

        public bool InstantChartEnabled
        {
            get { return _InstantChartEnabled; }
            set { _InstantChartEnabled = value; }
        }

        #endregion

        #region Variables

        bool _InstantChartEnabled = true;

        #endregion

        #region Methods
        
        /// <summary>
        /// The flag is read only here, when the form is created, so the form gets the value the
        /// action holds at that moment.
        /// </summary>
        protected override SOLRITRAFormView CreateFormView()
        {
            SOLRITRAFormGridView form = new SOLRITRAFormGridView();

            form.InstantChartEnabled = InstantChartEnabled; 

            return form;
        }

        #endregion		
	}
}
