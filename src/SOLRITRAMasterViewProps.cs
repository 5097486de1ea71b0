/*
 * Sets up a DevExpress GridView from a DataTable's business metadata and opens a column
 * configuration form. ConfigureGrid reads captions, visibility, order, metatype and cell format
 * for each table column from a dataset metadata provider. It then hands check box, pick list,
 * image and string columns to private helpers, each of which attaches a repository editor or sets
 * preview options on the view.
 */
using System;
using System.Data;
using System.Collections.Generic;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using System.Windows.Forms;
using DevExpress.Utils;

namespace CyroTro.WinForms
{
    /// <summary>
    /// Classe com os métodos responsáveis por configurar
    /// a apresentação e comportamento default das telas.
    /// </summary>
    public class SOLRITRAMasterViewProps
    {
        /// <summary>
        /// The check editor shows the cell as checked when its value equals trueValue and unchecked
        /// when it equals falseValue.
        /// </summary>
        private static void ConfigCheckBoxColumn(GridColumn column, string fieldName, object trueValue, object falseValue)
        {
            RepositoryItemCheckEdit repositoryCheckEdit = new RepositoryItemCheckEdit();
            repositoryCheckEdit.ValueChecked = trueValue;
            repositoryCheckEdit.ValueUnchecked = falseValue;
            column.ColumnEdit = repositoryCheckEdit;
        }

        /// <summary>
        /// The pick-list table must have "Key" and "Description" columns: the cell stores Key and
        /// shows Description, and a null value shows as empty text.
        /// </summary>
        private static void ConfigLookupColumn(GridColumn column, string fieldName, DataTable lookupTable)
        {
            RepositoryItemGridLookUpEdit lookUp = new RepositoryItemGridLookUpEdit();
            lookUp.DataSource = lookupTable;
            lookUp.DisplayMember = "Description";
            lookUp.ValueMember = "Key";
            lookUp.NullText = string.Empty;
            column.ColumnEdit = lookUp;
        }

        /// <summary>
        /// Each provider image goes into the image list at index i, paired with its key converted
        /// to the column's type so it compares equal to cell values; the third pair, for example,
        /// uses image index 2. Convert.ChangeType throws if a key can't be converted.
        /// </summary>
        private static void ConfigImageColumn(GridColumn column, string fieldName, SOLRITRAMetadataProvider props)
        {
            RepositoryItemImageComboBox imageCombo = new RepositoryItemImageComboBox();
            ImageList imageList = new ImageList();
            int i = 0;
            foreach (KeyValuePair<object, System.Drawing.Image> kvp in props.GetImages(fieldName))
            {
                imageList.Images.Add(kvp.Value);
                imageCombo.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(Convert.ChangeType(kvp.Key, column.ColumnType), i));
                i++;
            }
            imageCombo.GlyphAlignment = HorzAlignment.Center;
            imageCombo.SmallImages = imageList;
            column.ColumnEdit = imageCombo;
        }

        /// <summary>
        /// A view has only one preview field, so if several memo columns exist, the last one
        /// processed wins.
        /// </summary>
        private static void ConfigTextBoxMemoField(DataColumn column, GridView view)
        {
            if ((bool)DataProps.GetProps(column, ColProps.IsMemo))
            {
                view.OptionsView.ShowPreview = true;
                view.OptionsView.AutoCalcPreviewLineCount = true;
                view.PreviewFieldName = column.ColumnName;
            }
        }
        /// <summary>
        /// Configura o Grid a partir dos metadados de negócio fornecidos pelo Provedor indicado.
        /// </summary>
        public static void ConfigureGrid(GridView view, DataTable table)
        {
            SOLRITRAMetadataProvider metadataProvider = new SOLRITRADataSetMetadataProvider(table);

            // Existing grouping is removed before each column is set up again.
            view.ClearGrouping();

            foreach (DataColumn column in table.Columns)
            {
                string fieldName = column.ColumnName;
                GridColumn gridColumn = view.Columns.ColumnByFieldName(column.ColumnName);

                // Table columns that have no matching grid column are skipped.
                if (gridColumn != null)
                {
                    gridColumn.Width = gridColumn.GetBestWidth();
                    gridColumn.OptionsColumn.ReadOnly = true;
                    // All configured columns are read-only and not editable, whatever their
                    // metatype.
                    gridColumn.OptionsColumn.AllowEdit = false;

                    int displayIndex = metadataProvider.GetGridDisplayIndex(column.ColumnName);

                    // A display index of -1 or lower leaves the column's current position
                    // unchanged.
                    if (displayIndex > -1)
                        gridColumn.VisibleIndex = displayIndex;

                    gridColumn.Visible = metadataProvider.GetVisible(fieldName);
                    gridColumn.Caption = metadataProvider.GetCaption(fieldName);
                    // Any sort order on the column is cleared.
                    gridColumn.SortOrder = DevExpress.Data.ColumnSortOrder.None;

                    Metatype metatype = metadataProvider.GetMetatype(fieldName);

                    // Metatype decides the editor first; only string columns without a special
                    // metatype are checked for memo preview.
                    if (metatype == Metatype.CheckBox)
                        ConfigCheckBoxColumn(gridColumn, fieldName, metadataProvider.GetTrueValue(fieldName), metadataProvider.GetFalseValue(fieldName));
                    else if (metatype == Metatype.PickList)
                        ConfigLookupColumn(gridColumn, fieldName, metadataProvider.GetPickListTable(fieldName));
                    else if (metatype == Metatype.Image)
                        ConfigImageColumn(gridColumn, fieldName, metadataProvider);
                    else if (column.DataType == typeof(string))
                        ConfigTextBoxMemoField(column, view);
                    // atualiza o formato de acordo com o CellFormat.
                    if (gridColumn.RealColumnEdit is DevExpress.XtraEditors.Repository.RepositoryItemTextEdit)
                    {
                        // The custom format applies only when the column's effective editor is a
                        // RepositoryItemTextEdit or a type derived from it, and only when the
                        // format is not empty.
                        string cellFormat = metadataProvider.GetCellFormat(fieldName);
                        if (!string.IsNullOrEmpty(cellFormat))
                        {
                            gridColumn.DisplayFormat.FormatType = FormatType.Custom;
                            gridColumn.DisplayFormat.FormatString = cellFormat;
                        }
                    }
                
                }
            }
        }

        /// <summary>
        /// Método que seta configuarações no comportamento da tela relacionadas com
        /// as colunas do Grid.
        /// </summary>
        public static bool ConfigureColumns(GridView view)
        {
            // Returns the configuration form's Execute result, and the form is disposed
            // afterwards.
            using (SOLRITRAFormDataGridConfig formDataGridConfig = new SOLRITRAFormDataGridConfig(view))
                return formDataGridConfig.Execute();
        }
    }
}
