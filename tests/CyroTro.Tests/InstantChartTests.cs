using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.WinForms;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.Win.UltraWinChart;
using Xunit;

namespace CyroTro.Tests
{
	public class ChartTestAction : SOLRITRAActionGridView
	{
		public ChartTestAction()
		{
			MustConsumeLicence = false;
			DataServerName = "SOLRITRAUserFieldsDefComplServer";
			UseFilter = false;
		}
	}

	public class InstantChartTests : IDisposable
	{
		private readonly string _alias = "GRAFICO" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public InstantChartTests()
		{
			TestDatabase.UseAlias(_alias);
			SOLRITRASession.Context.CodUsuario = "mestre";
			SOLRITRADataClient client = new SOLRITRADataClient("SOLRITRAUserFieldsDefComplServer");
			foreach (object[] field in new[] { new object[] { "A", 10 }, new object[] { "B", 25 }, new object[] { "C", 40 } })
			{
				DataSet dataSet = new DataSet();
				client.ReadRecord(dataSet, null, "PFUNC");
				DataRow row = dataSet.Tables[0].NewRow();
				row["CODCOLIGADA"] = 1;
				row["APLICACAO"] = "P";
				row["NOMECOLUNA"] = field[0];
				row["TAMANHO"] = field[1];
				dataSet.Tables[0].Rows.Add(row);
				client.SaveRecord(dataSet, null);
			}
		}

		public void Dispose()
		{
			foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f is SOLRITRAInstantChart || f is SOLRITRAFormGridView).ToArray())
				form.Close();
			File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", _alias + ".db"));
		}

		/// <summary>
		/// Com Ctrl a grade passa a selecionar células; o menu "Gerar Gráfico" abre o gráfico com
		/// os valores selecionados, por coluna, no tipo escolhido.
		/// </summary>
		[Fact]
		public void TheSelectedCells_BecomeTheChartsData_InEachChartType()
		{
			ChartTestAction action = new ChartTestAction();
			action.ShowView(null);
			Application.DoEvents();
			SOLRITRAFormGridView form = (SOLRITRAFormGridView)action.FormView;
			DataGridView grid = form.dataGrid;
			typeof(SOLRITRAFormGridView).GetMethod("dataGrid_KeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(form, new object[] { grid, new KeyEventArgs(Keys.Control | Keys.ControlKey) });
			grid.ClearSelection();
			foreach (DataGridViewRow row in grid.Rows.Cast<DataGridViewRow>().Where(r => (string)r.Cells["NOMECOLUNA"].Value != "C"))
			{
				row.Cells["NOMECOLUNA"].Selected = true;
				row.Cells["TAMANHO"].Selected = true;
			}
			ToolStripMenuItem menu = (ToolStripMenuItem)grid.ContextMenuStrip.Items[0];

			string[] types = { "Colunas", "Linhas", "Barras", "Pizza", "Colunas 3D" };
			ChartType[] expected = { ChartType.ColumnChart, ChartType.LineChart, ChartType.BarChart, ChartType.PieChart, ChartType.Column3DChart };
			for (int i = 0; i < types.Length; i++)
			{
				menu.DropDownItems.Cast<ToolStripItem>().First(item => item.Text == types[i]).PerformClick();
				UltraChart chart = Application.OpenForms.OfType<SOLRITRAInstantChart>().Last().Controls.OfType<UltraChart>().Single();
				Assert.Equal(expected[i], chart.ChartType);
				DataTable data = (DataTable)chart.DataSource;
				Assert.Equal(new[] { "A", "B" }, data.Rows.Cast<DataRow>().Select(r => (string)r["NOMECOLUNA"]).OrderBy(v => v).ToArray());
				Assert.Equal(35, data.Rows.Cast<DataRow>().Sum(r => Convert.ToInt32(r["TAMANHO"])));
			}
		}
	}
}

