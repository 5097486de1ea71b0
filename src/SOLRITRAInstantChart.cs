using System.Windows.Forms;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.Win.UltraWinChart;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Janela do gráfico instantâneo: os dados dados, no tipo de gráfico dado.
	/// </summary>
	public class SOLRITRAInstantChart : Form
	{
		private UltraChart chart = new UltraChart();

		public SOLRITRAInstantChart(object dataSource, ChartType chartType)
		{
			Text = "Gráfico";
			ClientSize = new System.Drawing.Size(640, 420);
			StartPosition = FormStartPosition.CenterScreen;
			chart.Dock = DockStyle.Fill;
			chart.ChartType = chartType;
			chart.DataSource = dataSource;
			Controls.Add(chart);
		}
	}
}
