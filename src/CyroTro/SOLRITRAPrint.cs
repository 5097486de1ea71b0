using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace CyroTro.Report
{
	public delegate void PrintingLineEventHandler(object sender, PrintingLineEventArgs e);

	/// <summary>
	/// A linha que vai ser impressa: o manipulador escolhe a fonte, imprime a linha com
	/// SOLRITRAPrint.PrintLine e diz quando é a última (EndPrint).
	/// </summary>
	public class PrintingLineEventArgs : EventArgs
	{
		private int _currentLineIndex;
		private Font _font;
		private bool _endPrint;

		public PrintingLineEventArgs(int currentLineIndex, Font font)
		{
			_currentLineIndex = currentLineIndex;
			_font = font;
		}

		public int CurrentLineIndex
		{
			get { return _currentLineIndex; }
		}

		public Font Font
		{
			get { return _font; }
			set { _font = value; }
		}

		public bool EndPrint
		{
			get { return _endPrint; }
			set { _endPrint = value; }
		}
	}

	/// <summary>
	/// Documento de impressão do projeto.
	/// </summary>
	public class SOLRITRAPrintDocument : PrintDocument
	{
		public SOLRITRAPrintDocument(IContainer container)
		{
			container.Add(this);
		}
	}

	/// <summary>
	/// Relatório de texto linha a linha: Execute mostra a visualização da impressão e, a cada
	/// linha, avisa PrintingLine; o manipulador imprime a linha (PrintLine) até marcar EndPrint.
	/// ReportSetup "RETRATO=...;PAISAGEM=True" escolhe a orientação.
	/// </summary>
	public class SOLRITRAPrint : Component
	{
		private PrintPageEventArgs _page;
		private float _y;
		private int _line;
		private bool _ended;

		public SOLRITRAPrint(IContainer container)
		{
			container.Add(this);
		}

		public bool AllowMargins { get; set; }
		public bool AllowOrientation { get; set; }
		public bool AllowPaper { get; set; }
		public bool Compress { get; set; }
		public Font Font { get; set; }
		public int PageFooterLineCount { get; set; }
		public string PortTextMode { get; set; }
		public string PrintFileName { get; set; }
		public string ReportSetup { get; set; }
		public bool TextFileAddBreakPage { get; set; }
		public bool TextMode { get; set; }

		public event PrintingLineEventHandler PrintingLine;

		public void Execute()
		{
			using (PrintDocument document = new PrintDocument())
			using (PrintPreviewDialog preview = new PrintPreviewDialog())
			{
				document.DefaultPageSettings.Landscape = (ReportSetup ?? "").ToUpper().Contains("PAISAGEM=TRUE");
				document.BeginPrint += delegate { _line = 0; _ended = false; };
				document.PrintPage += new PrintPageEventHandler(PrintPage);
				preview.Document = document;
				preview.ShowDialog();
			}
		}

		/// <summary>
		/// Imprime a linha com a fonte de e, abaixo da anterior.
		/// </summary>
		public void PrintLine(string text, PrintingLineEventArgs e)
		{
			Font font = e.Font ?? Font ?? SystemFonts.DefaultFont;
			_page.Graphics.DrawString(text ?? "", font, Brushes.Black, _page.MarginBounds.Left, _y);
			_y += font.GetHeight(_page.Graphics);
		}

		private void PrintPage(object sender, PrintPageEventArgs e)
		{
			_page = e;
			_y = e.MarginBounds.Top;
			Font font = Font ?? SystemFonts.DefaultFont;
			while (!_ended && PrintingLine != null && _y + font.GetHeight(e.Graphics) <= e.MarginBounds.Bottom)
			{
				PrintingLineEventArgs args = new PrintingLineEventArgs(_line++, font);
				PrintingLine(this, args);
				_ended = args.EndPrint;
			}
			e.HasMorePages = !_ended && PrintingLine != null;
		}
	}
}
