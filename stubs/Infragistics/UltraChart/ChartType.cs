// Stand-in for the Infragistics WinForms suite: only the members this project calls, built on standard Windows Forms.
namespace Infragistics.UltraChart.Shared.Styles
{
    /// <summary>How a chart draws its series.</summary>
    public enum ChartType
    {
        ColumnChart,
        LineChart,
        BarChart,
        PieChart,
        Column3DChart,
        Line3DChart,
        Bar3DChart,
        Pie3DChart
    }
}
