using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Grade Infragistics do projeto, com um menu de contexto próprio.
	/// </summary>
	public class SOLRITRAUltraGrid : UltraGrid
	{
		private bool _generateInstantChartEnabled = true;

		public SOLRITRAUltraGrid()
		{
			ContextMenuStrip = new ContextMenuStrip();
		}

		/// <summary>
		/// O menu oferece o gráfico instantâneo das células selecionadas.
		/// </summary>
		public bool GenerateInstantChartEnabled
		{
			get { return _generateInstantChartEnabled; }
			set { _generateInstantChartEnabled = value; }
		}
	}
}
