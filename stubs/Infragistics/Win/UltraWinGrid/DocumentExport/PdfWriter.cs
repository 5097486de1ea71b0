// Stand-in for the Infragistics WinForms suite: only the members this project calls, built on standard Windows Forms.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Infragistics.Win.UltraWinGrid.DocumentExport
{
    /// <summary>
    /// A plain PDF 1.4 file: the standard Helvetica fonts (WinAnsi, so Latin-1 letters show; any
    /// other character becomes '?'), one content stream of text per page.
    /// </summary>
    internal static class PdfWriter
    {
        public static void Write(List<List<DocumentText>> pages, string fileName)
        {
            MemoryStream stream = new MemoryStream();
            List<long> offsets = new List<long>();
            Append(stream, "%PDF-1.4\n%\u00e2\u00e3\u00cf\u00d3\n");

            // Objects: 1 catalog, 2 page tree, 3 and 4 fonts, then a page and its content per page.
            StringBuilder kids = new StringBuilder();
            for (int i = 0; i < pages.Count; i++)
                kids.Append(5 + 2 * i).Append(" 0 R ");

            AddObject(stream, offsets, "<< /Type /Catalog /Pages 2 0 R >>");
            AddObject(stream, offsets, "<< /Type /Pages /Kids [" + kids + "] /Count " + pages.Count + " >>");
            AddObject(stream, offsets, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            AddObject(stream, offsets, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>");

            for (int i = 0; i < pages.Count; i++)
            {
                StringBuilder content = new StringBuilder();
                foreach (DocumentText text in pages[i])
                {
                    content.Append("BT /").Append(text.Bold ? "F2 " : "F1 ").Append(Number(DocumentText.FontSize)).Append(" Tf ");
                    content.Append(Number(text.X)).Append(' ').Append(Number(DocumentText.PageHeight - text.Y)).Append(" Td (");
                    foreach (char c in text.Text)
                    {
                        if (c == '(' || c == ')' || c == '\\')
                            content.Append('\\');
                        content.Append(c >= ' ' && c <= '\u00ff' ? c : '?');
                    }
                    content.Append(") Tj ET\n");
                }
                AddObject(stream, offsets, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + Number(DocumentText.PageWidth) + " " +
                    Number(DocumentText.PageHeight) + "] /Resources << /Font << /F1 3 0 R /F2 4 0 R >> >> /Contents " + (6 + 2 * i) + " 0 R >>");
                AddObject(stream, offsets, "<< /Length " + content.Length + " >>\nstream\n" + content + "endstream");
            }

            long xref = stream.Length;
            StringBuilder table = new StringBuilder();
            table.Append("xref\n0 ").Append(offsets.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (long offset in offsets)
                table.Append(offset.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            table.Append("trailer\n<< /Size ").Append(offsets.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            Append(stream, table.ToString());

            File.WriteAllBytes(fileName, stream.ToArray());
        }

        private static void AddObject(MemoryStream stream, List<long> offsets, string body)
        {
            offsets.Add(stream.Length);
            Append(stream, offsets.Count + " 0 obj\n" + body + "\nendobj\n");
        }

        /// <summary>Writes text one byte per character (all characters here are below 256).</summary>
        private static void Append(MemoryStream stream, string text)
        {
            foreach (char c in text)
                stream.WriteByte((byte)c);
        }

        private static string Number(float value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}
