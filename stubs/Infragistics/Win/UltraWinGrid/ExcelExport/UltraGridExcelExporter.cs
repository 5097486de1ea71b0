// Stand-in for the Infragistics WinForms suite: only the members this project calls, built on standard Windows Forms.
using System;
using System.Globalization;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
    /// <summary>
    /// Writes a grid's visible columns and rows to an Excel 97-2003 workbook (.xls, written by
    /// NPOI). Numbers, dates and booleans keep their type; the captions and group lines are bold.
    /// </summary>
    public class UltraGridExcelExporter
    {
        /// <summary>
        /// Only the first band's visible rows are written, as an .xls file through NPOI; the
        /// Infragistics exporter writes through its own Excel library and also exports child bands.
        /// </summary>
        public void Export(UltraGrid grid, string fileName)
        {
            if (grid == null)
                throw new ArgumentNullException("grid");
            GridExport export = new GridExport(grid);

            HSSFWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet(SheetName(grid));
            ICellStyle bold = workbook.CreateCellStyle();
            IFont font = workbook.CreateFont();
            font.Boldweight = (short)FontBoldWeight.Bold;
            bold.SetFont(font);
            ICellStyle date = workbook.CreateCellStyle();
            date.DataFormat = workbook.CreateDataFormat().GetFormat("dd/mm/yyyy");
            ICellStyle dateTime = workbook.CreateCellStyle();
            dateTime.DataFormat = workbook.CreateDataFormat().GetFormat("dd/mm/yyyy hh:mm:ss");

            IRow header = sheet.CreateRow(0);
            for (int c = 0; c < export.Columns.Count; c++)
            {
                SetCell(header.CreateCell(c), export.Captions[c], bold, date, dateTime);
                sheet.SetColumnWidth(c, Math.Min(255, Math.Max(10, export.Columns[c].MinWidth / 7)) * 256);
            }

            int index = 1;
            foreach (GridExport.Line line in export.Lines)
            {
                IRow row = sheet.CreateRow(index++);
                // A nested group line starts one column further right per level.
                if (line.GroupText != null)
                    SetCell(row.CreateCell(line.Level), line.GroupText, bold, date, dateTime);
                else
                    for (int c = 0; c < line.Values.Length; c++)
                        SetCell(row.CreateCell(c), line.Values[c], null, date, dateTime);
            }

            using (FileStream stream = File.Create(fileName))
                workbook.Write(stream);
        }

        private static string SheetName(UltraGrid grid)
        {
            string name = string.IsNullOrEmpty(grid.DataMember) ? "Sheet1" : grid.DataMember;
            foreach (char c in "\\/?*[]:")
                name = name.Replace(c, '_');
            return name.Length > 31 ? name.Substring(0, 31) : name;
        }

        private static void SetCell(ICell cell, object value, ICellStyle style, ICellStyle date, ICellStyle dateTime)
        {
            if (style != null)
                cell.CellStyle = style;
            if (value == null || value == DBNull.Value || value is byte[])
                return;
            if (value is DateTime)
            {
                cell.SetCellValue((DateTime)value);
                cell.CellStyle = ((DateTime)value).TimeOfDay == TimeSpan.Zero ? date : dateTime;
            }
            else if (value is bool)
                cell.SetCellValue((bool)value);
            else if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint ||
                     value is long || value is ulong || value is float || value is double || value is decimal)
                cell.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            else
                cell.SetCellValue(Convert.ToString(value, CultureInfo.CurrentCulture));
        }
    }
}
