/*
 * Offers three static exports that share the same steps: ask for a target path with a
 * SaveFileDialog, write the file, then offer to open it. Two take an Infragistics grid and write
 * PDF, XPS or Excel through that library's exporters; the third writes a DataTable to CSV through
 * SOLRITRAExportToCSV using every column name. Cancelling the dialog writes nothing.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Windows.Forms.Design; 
using System.ComponentModel.Design;
using System.Collections.Generic;
using CyroTro.Client;
using CyroTro.WinForms.Properties;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.DocumentExport;

namespace CyroTro.WinForms
{
    public class SOLRITRADocumentExporter
    {
        /// <summary>
        /// fileExt sets the title, default extension and filter text; only "PDF", compared after
        /// ToUpper, selects PDF and any other value is written as XPS, e.g. "pdf" gives PDF while
        /// "xps" or "doc" give XPS.
        /// </summary>
        public static void UltraGridExportToFile(SOLRITRAUltraGrid gridResult, String fileExt)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Title = Resources.SLibExportarPara + fileExt.ToUpper();
            saveDialog.DefaultExt = fileExt;
            // {0} is the upper-case extension shown in the label and {1} the raw one used in the
            // pattern, e.g. "pdf" gives PDF (Documento PDF) (*.pdf)|*.pdf plus an all-files entry.
            saveDialog.Filter = String.Format(@"{0} (Documento {0}) (*.{1})|*.{1}|Todos os arquivos (*.*)|*.*", fileExt.ToUpper(), fileExt);
            saveDialog.FileName = "";

            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                UltraGridDocumentExporter recordExporter = new UltraGridDocumentExporter();
                recordExporter.Export(gridResult, saveDialog.FileName, (fileExt.ToUpper() == "PDF") ? GridExportFileFormat.PDF : GridExportFileFormat.XPS);
                // Passing the saved path to Process.Start opens it with the program the system
                // associates with its extension.
                if (MessageBox.Show(Resources.SLibOpenCsv, Resources.SLibInformacao, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    System.Diagnostics.Process.Start(saveDialog.FileName);
            }
        }

        public static void UltraGridExportToXLS(SOLRITRAUltraGrid gridResult)
        {

            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Title = Resources.SLibExportarParaXLS;
            saveDialog.DefaultExt = "xls";
            saveDialog.Filter = "XLS (Planilha do Excel) (*.xls)|*.xls|Todos os arquivos (*.*)|*.*";
            saveDialog.FileName = "";

            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter exporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter();
                exporter.Export(gridResult, saveDialog.FileName);
                if (MessageBox.Show(Resources.SLibOpenCsv, Resources.SLibInformacao, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    System.Diagnostics.Process.Start(saveDialog.FileName);
            }
        }

        public static void ExportToCSV(DataTable data)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Title = Resources.SLibExportarParaCSV;
            saveDialog.DefaultExt = "csv";
            saveDialog.Filter = "CSV (Separado por vírgulas) (*.csv)|*.csv|Todos os arquivos (*.*)|*.*";
            saveDialog.FileName = "";

            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                SOLRITRAExportToCSV.Execute(data, GetColumns(data), saveDialog.FileName);
                if (MessageBox.Show(Resources.SLibOpenCsv, Resources.SLibInformacao, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    System.Diagnostics.Process.Start(saveDialog.FileName);
            }
        }

        /// <summary>
        /// Collects column names in the table's column order, so the CSV writer receives every
        /// column of the DataTable.
        /// </summary>
        private static string[] GetColumns(DataTable table)
        {
            List<string> columns = new List<string>();
            foreach (DataColumn column in table.Columns)
                columns.Add(column.ColumnName);
            return columns.ToArray();
        }
    }
}
