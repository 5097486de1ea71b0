// Stand-in for the Infragistics WinForms suite: only the members this project calls, built on standard Windows Forms.
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// What the exporters write of a grid: the visible columns in order, then the rows that pass
    /// the filters in display order, each group-by value change preceded by a group line.
    /// </summary>
    internal class GridExport
    {
        internal class Line
        {
            public string GroupText;   // a group line "Caption: value", else null
            public int Level;          // nesting level of a group line
            public object[] Values;    // the values of a data line
        }

        public readonly List<UltraGridColumn> Columns;
        public readonly List<string> Captions = new List<string>();
        public readonly List<Line> Lines = new List<Line>();

        public GridExport(UltraGrid grid)
        {
            UltraGridBand band = grid.DisplayLayout.Bands[0];
            Columns = band.VisibleColumns();
            foreach (UltraGridColumn column in Columns)
                Captions.Add(column.Caption);

            List<UltraGridColumn> groups = new List<UltraGridColumn>();
            foreach (UltraGridColumn column in band.SortedColumns.Columns)
                if (column.IsGroupBy)
                    groups.Add(column);

            string[] current = new string[groups.Count];
            bool first = true;
            foreach (UltraGridRow row in grid.VisibleRows)
            {
                bool changed = first;
                for (int g = 0; g < groups.Count; g++)
                {
                    string text = UltraGridCell.FormatValue(groups[g].GetValue(row.ListObject));
                    if (changed || text != current[g])
                    {
                        changed = true;
                        current[g] = text;
                        Line group = new Line();
                        group.GroupText = groups[g].Caption + ": " + text;
                        group.Level = g;
                        Lines.Add(group);
                    }
                }
                first = false;

                Line line = new Line();
                line.Values = new object[Columns.Count];
                for (int c = 0; c < Columns.Count; c++)
                    line.Values[c] = Columns[c].GetValue(row.ListObject);
                Lines.Add(line);
            }
        }
    }
}
