// Stand-in for the Infragistics WinForms suite: only the members this project calls, built on standard Windows Forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Infragistics.UltraChart.Data
{
    /// <summary>
    /// What a chart reads from its data source: every numeric column is a series with one value
    /// per row; the first other column gives the row labels (else the rows are numbered).
    /// Empty values count as zero.
    /// </summary>
    public sealed class ChartData
    {
        internal readonly List<string> Labels = new List<string>();
        internal readonly List<string> SeriesNames = new List<string>();
        internal readonly List<double[]> Series = new List<double[]>();

        internal ChartData(object dataSource)
        {
            IList list = dataSource == null ? null : ListBindingHelper.GetList(dataSource) as IList;
            if (list == null)
                return;
            PropertyDescriptorCollection properties = ListBindingHelper.GetListItemProperties(dataSource);
            List<PropertyDescriptor> numeric = new List<PropertyDescriptor>();
            PropertyDescriptor label = null;
            foreach (PropertyDescriptor property in properties)
            {
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (IsNumeric(type))
                    numeric.Add(property);
                else if (label == null && !typeof(IList).IsAssignableFrom(type))
                    label = property;
            }
            foreach (PropertyDescriptor property in numeric)
            {
                SeriesNames.Add(property.DisplayName);
                Series.Add(new double[list.Count]);
            }
            for (int row = 0; row < list.Count; row++)
            {
                object item = list[row];
                Labels.Add(label == null ? (row + 1).ToString(CultureInfo.CurrentCulture)
                    : Convert.ToString(label.GetValue(item), CultureInfo.CurrentCulture));
                for (int s = 0; s < numeric.Count; s++)
                {
                    object value = numeric[s].GetValue(item);
                    Series[s][row] = (value == null || value == DBNull.Value) ? 0 : Convert.ToDouble(value, CultureInfo.InvariantCulture);
                }
            }
        }

        private static bool IsNumeric(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }
    }
}
