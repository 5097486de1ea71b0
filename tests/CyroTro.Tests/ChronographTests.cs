/*
 * Records nested timers through the static chronograph manager, opens the timer window to check
 * its tree and list, then saves the results as a semicolon-separated file. Consulta and Gravação,
 * started while Carga runs, are expected under Carga, and the second Consulta run is expected to
 * count as a second call rather than a new timer.
 */
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CyroTro.Utils;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
	public class ChronographTests
	{
		[Fact]
		public void ShowTimers_ListsTheTimersByParent_AndTheResultsGoToCsv()
		{
			SOLRITRAChronographManager.Start("Carga");
			SOLRITRAChronographManager.Start("Consulta");
			// The sleep makes the first Consulta run last at least 20 ms, which the saved time
			// column is later checked against.
			Thread.Sleep(20);
			SOLRITRAChronographManager.Stop("Consulta");
			SOLRITRAChronographManager.Start("Consulta");
			SOLRITRAChronographManager.Stop("Consulta");
			SOLRITRAChronographManager.Start("Gravação");

			SOLRITRAFormChronograph.ShowTimers();
			SOLRITRAFormChronograph form = null;
			foreach (Form open in Application.OpenForms)
				if (open is SOLRITRAFormChronograph)
					form = (SOLRITRAFormChronograph)open;
			try
			{
				TreeNode root = ModalSteps.Find<TreeView>(form, "treeView").Nodes[0];
				Assert.Equal("Início", root.Text);
				TreeNode carga = root.Nodes[0];
				Assert.Equal("Carga", carga.Text);
				// Gravação is never stopped yet is still expected in the tree.
				Assert.Equal(new[] { "Consulta", "Gravação" }, new[] { carga.Nodes[0].Text, carga.Nodes[1].Text });
				ListView list = ModalSteps.Find<ListView>(form, "listView");
				Assert.Equal("100,00", list.Items[0].SubItems[7].Text);
				Assert.Equal("Consulta", list.Items[2].Text);
				Assert.Equal("2", list.Items[2].SubItems[3].Text);
			}
			finally
			{
				form.Close();
			}

			string file = Path.GetTempFileName();
			SOLRITRAChronographManager.SaveResults(file);
			string[] lines = File.ReadAllLines(file);
			// The temporary file is deleted once read, before the assertions, so a failing check
			// leaves nothing behind.
			File.Delete(file);
			Assert.Equal("Nome;Pai;Índice;Nível;Chamadas;Tempo (ms);Tempo (s);Tempo (min)", lines[0]);
			Assert.StartsWith("Consulta;Carga;2;2;2;", lines[2]);
			Assert.True(long.Parse(lines[2].Split(';')[5]) >= 20);
		}
	}
}
