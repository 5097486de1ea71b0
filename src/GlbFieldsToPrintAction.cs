using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using CyroTro.Report;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Imprime a tabela de OwnerData (o resultado de uma consulta SQL) como relatório de texto:
	/// título, cabeçalho com as legendas das colunas e uma linha por registro, cada coluna com a
	/// largura do seu maior texto (até 30 caracteres).
	/// </summary>
	public class GlbFieldsToPrintAction : SOLRITRAActionServ
	{
		private const int MaxWidth = 30;

		protected override void DoExecute()
		{
			DataTable table = OwnerData as DataTable;
			if (table == null)
				return;
			List<string> report = GetReport(table);
			using (Container container = new Container())
			{
				SOLRITRAPrint print = new SOLRITRAPrint(container);
				print.Font = new Font("Courier New", 8F);
				print.ReportSetup = report[2].Length > 100 ? "RETRATO=False;PAISAGEM=True" : "RETRATO=True;PAISAGEM=False";
				print.PrintingLine += delegate(object sender, PrintingLineEventArgs e)
				{
					e.Font = new Font("Courier New", 8F, e.CurrentLineIndex <= 2 ? FontStyle.Bold : FontStyle.Regular);
					e.EndPrint = e.CurrentLineIndex >= report.Count - 1;
					print.PrintLine(report[e.CurrentLineIndex], e);
				};
				print.Execute();
			}
		}

		/// <summary>
		/// As linhas do relatório: 0 o título, 1 em branco, 2 o cabeçalho e, a partir de 3, os
		/// registros.
		/// </summary>
		internal static List<string> GetReport(DataTable table)
		{
			List<DataColumn> columns = new List<DataColumn>();
			foreach (DataColumn column in table.Columns)
				if (column.DataType != typeof(byte[]))
					columns.Add(column);
			int[] widths = new int[columns.Count];
			for (int c = 0; c < columns.Count; c++)
			{
				widths[c] = columns[c].Caption.Length;
				foreach (DataRow row in table.Rows)
					widths[c] = Math.Max(widths[c], Convert.ToString(row[columns[c]]).Length);
				widths[c] = Math.Min(MaxWidth, widths[c]);
			}

			List<string> report = new List<string>();
			report.Add(String.Format(Properties.Resources.SLibRelatorioSimplificado01, Properties.Resources.SLibRelatorioSimplificado, DateTime.Now.ToString("dd/MM/yyyy HH:mm")));
			report.Add("");
			string line = "";
			for (int c = 0; c < columns.Count; c++)
				line += Cell(columns[c].Caption, widths[c]);
			report.Add(line);
			foreach (DataRow row in table.Rows)
			{
				line = "";
				for (int c = 0; c < columns.Count; c++)
					line += Cell(Convert.ToString(row[columns[c]]), widths[c]);
				report.Add(line);
			}
			return report;
		}

		private static string Cell(string text, int width)
		{
			text = text.Replace('\r', ' ').Replace('\n', ' ');
			return (text.Length > width ? text.Substring(0, width) : text.PadRight(width)) + " ";
		}
	}
}
