/*
 * Resolves a data source and member to a DataTable through SOLRITRABindingUtils and wraps it in a
 * SOLRITRADataSetMetadataProvider, returning null when no table is found.
 */
using System.Data;

namespace CyroTro.WinForms
{
    public class SOLRITRAMetaDataProviderFactory
    {
        public static SOLRITRAMetadataProvider CreateMetaDataProvider(object dataSource, string dataMember)
        {
            DataTable table = SOLRITRABindingUtils.GetDataTable(dataSource, dataMember);
            if (table != null) return new SOLRITRADataSetMetadataProvider(table);
            else return null;
        }

        /// <summary>
        /// A Binding is not resolved here; this overload returns null for every input.
        /// </summary>
        public static SOLRITRAMetadataProvider CreateMetaDataProvider(System.Windows.Forms.Binding binding)
        {
            return null;
        }
    }
}
