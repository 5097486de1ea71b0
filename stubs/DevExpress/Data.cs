// Stand-in for the DevExpress WinForms suite: only the members this project calls, built on standard Windows Forms.
using System;

namespace DevExpress.Data
{
    /// <summary>Sort order of a grid column.</summary>
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }

    /// <summary>Raised by a grid view when its row selection changes.</summary>
    public class SelectionChangedEventArgs : EventArgs
    {
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
