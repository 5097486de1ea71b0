// Stand-in for the Infragistics WinForms suite: only the members this project calls, built on standard Windows Forms.
using System;
using System.Globalization;
using System.Text;
using System.Xml;

namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
    /// <summary>
    /// Writes a grid's visible columns and rows to an Excel workbook in the XML Spreadsheet 2003
    /// format (SpreadsheetML), which Excel and LibreOffice open. Numbers, dates and booleans keep
    /// their type; group lines are bold.
    /// </summary>
    public class UltraGridExcelExporter
    {
        private const string Ss = "urn:schemas-microsoft-com:office:spreadsheet";

        public void Export(UltraGrid grid, string fileName)
        {
            if (grid == null)
                throw new ArgumentNullException("grid");
            GridExport export = new GridExport(grid);

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            settings.Indent = true;
            using (XmlWriter w = XmlWriter.Create(fileName, settings))
            {
                w.WriteStartDocument();
                w.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                w.WriteStartElement("", "Workbook", Ss);
                w.WriteAttributeString("xmlns", "ss", null, Ss);

                w.WriteStartElement("", "Styles", Ss);
                WriteStyle(w, "Bold", true, null);
                WriteStyle(w, "Date", false, "Short Date");
                WriteStyle(w, "DateTime", false, "General Date");
                w.WriteEndElement();

                w.WriteStartElement("", "Worksheet", Ss);
                w.WriteAttributeString("Name", Ss, SheetName(grid));
                w.WriteStartElement("", "Table", Ss);
                foreach (UltraGridColumn column in export.Columns)
                {
                    w.WriteStartElement("", "Column", Ss);
                    w.WriteAttributeString("Width", Ss, Math.Max(60, column.MinWidth * 3 / 4).ToString(CultureInfo.InvariantCulture));
                    w.WriteEndElement();
                }

                w.WriteStartElement("", "Row", Ss);
                foreach (string caption in export.Captions)
                    WriteCell(w, caption, "Bold");
                w.WriteEndElement();

                foreach (GridExport.Line line in export.Lines)
                {
                    w.WriteStartElement("", "Row", Ss);
                    if (line.GroupText != null)
                    {
                        // A nested group line starts one column further right per level.
                        for (int i = 0; i < line.Level; i++)
                            WriteCell(w, null, null);
                        WriteCell(w, line.GroupText, "Bold");
                    }
                    else
                        foreach (object value in line.Values)
                            WriteCell(w, value, null);
                    w.WriteEndElement();
                }

                w.WriteEndElement(); // Table
                w.WriteEndElement(); // Worksheet
                w.WriteEndElement(); // Workbook
                w.WriteEndDocument();
            }
        }

        private static string SheetName(UltraGrid grid)
        {
            string name = string.IsNullOrEmpty(grid.DataMember) ? "Sheet1" : grid.DataMember;
            foreach (char c in "\\/?*[]:")
                name = name.Replace(c, '_');
            return name.Length > 31 ? name.Substring(0, 31) : name;
        }

        private static void WriteStyle(XmlWriter w, string id, bool bold, string numberFormat)
        {
            w.WriteStartElement("", "Style", Ss);
            w.WriteAttributeString("ID", Ss, id);
            if (bold)
            {
                w.WriteStartElement("", "Font", Ss);
                w.WriteAttributeString("Bold", Ss, "1");
                w.WriteEndElement();
            }
            if (numberFormat != null)
            {
                w.WriteStartElement("", "NumberFormat", Ss);
                w.WriteAttributeString("Format", Ss, numberFormat);
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        private static void WriteCell(XmlWriter w, object value, string style)
        {
            w.WriteStartElement("", "Cell", Ss);
            if (value == null || value == DBNull.Value || value is byte[])
            {
                w.WriteEndElement();
                return;
            }
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                w.WriteAttributeString("StyleID", Ss, date.TimeOfDay == TimeSpan.Zero ? "Date" : "DateTime");
                WriteData(w, "DateTime", date.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
            }
            else
            {
                if (style != null)
                    w.WriteAttributeString("StyleID", Ss, style);
                if (value is bool)
                    WriteData(w, "Boolean", (bool)value ? "1" : "0");
                else if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint ||
                         value is long || value is ulong || value is float || value is double || value is decimal)
                    WriteData(w, "Number", Convert.ToString(value, CultureInfo.InvariantCulture));
                else
                    WriteData(w, "String", Convert.ToString(value, CultureInfo.CurrentCulture));
            }
            w.WriteEndElement();
        }

        private static void WriteData(XmlWriter w, string type, string text)
        {
            w.WriteStartElement("", "Data", Ss);
            w.WriteAttributeString("Type", Ss, type);
            w.WriteString(StripInvalid(text));
            w.WriteEndElement();
        }

        /// <summary>Drops the control characters XML 1.0 cannot hold.</summary>
        private static string StripInvalid(string text)
        {
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
                if (c == '\t' || c == '\n' || c == '\r' || c >= ' ')
                    sb.Append(c);
            return sb.ToString();
        }
    }
}
