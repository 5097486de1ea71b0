// Stand-in for the Infragistics WinForms suite: only the members this project calls, built on standard Windows Forms.
using System;
using System.Collections.Generic;
using System.IO;

namespace Infragistics.Win.UltraWinGrid.DocumentExport
{
    public enum GridExportFileFormat
    {
        PDF,
        XPS
    }

    /// <summary>
    /// Writes a grid's visible columns and rows as a printed table: A4 landscape pages, the
    /// column captions in bold on top of each page, one text line per row (group lines in bold),
    /// cells cut to their column's width.
    /// </summary>
    public class UltraGridDocumentExporter
    {
        /// <summary>
        /// This stub writes plain text in a fixed layout (A4 landscape, 8 pt, each column as wide
        /// as its longest text up to 40 characters) and ignores the grid's appearances and column
        /// widths, unlike the Infragistics exporter, which draws the grid as it looks on screen.
        /// </summary>
        public void Export(UltraGrid grid, string fileName, GridExportFileFormat fileFormat)
        {
            if (grid == null)
                throw new ArgumentNullException("grid");
            List<List<DocumentText>> pages = DocumentText.LayOut(new GridExport(grid));
            if (fileFormat == GridExportFileFormat.PDF)
                PdfWriter.Write(pages, fileName);
            else
                XpsWriter.Write(pages, fileName);
        }
    }

    /// <summary>A text placed on a page; positions are in points from the page's top left.</summary>
    internal class DocumentText
    {
        public const float PageWidth = 842f, PageHeight = 595f, Margin = 36f;
        public const float FontSize = 8f, LineHeight = 11f, CharWidth = FontSize * 0.55f;

        public float X, Y;
        public string Text;
        public bool Bold;

        public static List<List<DocumentText>> LayOut(GridExport export)
        {
            // Column widths in characters: the longest text (at most 40), shrunk to fit the page.
            int count = export.Columns.Count;
            int[] widths = new int[count];
            for (int c = 0; c < count; c++)
            {
                widths[c] = Math.Max(3, export.Captions[c].Length);
                foreach (GridExport.Line line in export.Lines)
                    if (line.Values != null)
                        widths[c] = Math.Max(widths[c], UltraGridCell.FormatValue(line.Values[c]).Length);
                widths[c] = Math.Min(40, widths[c]) + 2;
            }
            int available = (int)((PageWidth - 2 * Margin) / CharWidth);
            int total = 0;
            foreach (int w in widths)
                total += w;
            if (total > available)
                for (int c = 0; c < count; c++)
                    widths[c] = Math.Max(3, widths[c] * available / total);

            int linesPerPage = (int)((PageHeight - 2 * Margin) / LineHeight) - 1;
            List<List<DocumentText>> pages = new List<List<DocumentText>>();
            List<DocumentText> page = null;
            int lineOnPage = 0;
            int index = 0;
            do
            {
                if (page == null || lineOnPage == linesPerPage)
                {
                    page = new List<DocumentText>();
                    pages.Add(page);
                    lineOnPage = 0;
                    AddCells(page, export.Captions.ToArray(), widths, 0, true);
                }
                if (index < export.Lines.Count)
                {
                    GridExport.Line line = export.Lines[index];
                    lineOnPage++;
                    if (line.GroupText != null)
                        Add(page, Margin + line.Level * 2 * CharWidth, lineOnPage, line.GroupText, available - line.Level * 2, true);
                    else
                    {
                        string[] texts = new string[count];
                        for (int c = 0; c < count; c++)
                            texts[c] = UltraGridCell.FormatValue(line.Values[c]);
                        AddCells(page, texts, widths, lineOnPage, false);
                    }
                }
                index++;
            }
            while (index < export.Lines.Count);
            return pages;
        }

        private static void AddCells(List<DocumentText> page, string[] texts, int[] widths, int lineOnPage, bool bold)
        {
            float x = Margin;
            for (int c = 0; c < texts.Length; c++)
            {
                Add(page, x, lineOnPage, texts[c], widths[c] - 1, bold);
                x += widths[c] * CharWidth;
            }
        }

        private static void Add(List<DocumentText> page, float x, int lineOnPage, string text, int maxChars, bool bold)
        {
            text = text.Replace('\r', ' ').Replace('\n', ' ').Replace('\t', ' ');
            if (text.Length > maxChars)
                text = text.Substring(0, Math.Max(0, maxChars));
            if (text.Trim().Length == 0)
                return;
            DocumentText t = new DocumentText();
            t.X = x;
            t.Y = Margin + FontSize + lineOnPage * LineHeight;
            t.Text = text;
            t.Bold = bold;
            page.Add(t);
        }
    }
}
