/*
 * A borderless, topmost popup shows autocomplete results under a lookup control. For each new
 * search value, SetAutoComplete takes one of three paths: it shows a "not enough characters"
 * message, it reuses a cached result set and narrows it locally with an accent-insensitive regex,
 * or it starts a countdown whose timer handler queries the lookup server. Server results are
 * stored as copies in a cache whose key is built from the search field, the current values of the
 * leading key fields and the search value. The grid is bound once and refreshed afterwards. Prior,
 * Next, PriorPage and NextPage move the current row, and PerformSelect either forces a pending
 * search or sends the chosen row back to the lookup server.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using CyroTro.Utils;

namespace CyroTro.WinForms
{
    /// <summary>
    /// The message panel and the result grid both fill the form, and the code toggles their Visible
    /// flags so that normally only one of them shows.
    /// </summary>
    internal class SOLRITRALookupAutoCompleteForm : Form
    {
        /// <summary>
        /// Fixed popup height in pixels; the width is set from the lookup in the constructor.
        /// </summary>
        private const int formHeight = 120;
        /// <summary>
        /// Step size for PriorPage and NextPage, e.g. from row 7 PriorPage goes to row 2, and from
        /// row 3 it clamps to row 0.
        /// </summary>
        private const int AutoCompleteRowCount = 5;

        private readonly SOLRITRALookup Lookup;
        private readonly SOLRITRALookupServer LookupServer;

        private readonly Panel panelMinChars;
        private readonly Label labelMinChars;
        private readonly SOLRITRADataGridView gridResult;

        /// <summary>
        /// Replaced on every SetAutoComplete call, but only read while UpdateResultGrid binds the
        /// grid for the first time.
        /// </summary>
        private string[] DisplayFields;
        /// <summary>
        /// True while the timer handler reads from the server and fills the grid; the finally block
        /// clears it even if the read throws.
        /// </summary>
        internal bool AutoCompleteViewUpdating = false;
        /// <summary>
        /// Ticks since the countdown started, compared against Lookup.AutoCompleteWaitTime;
        /// presetting it to the wait time makes the next handler call search at once.
        /// </summary>
        private int AutoCompleteTimerCount = 0;
        /// <summary>
        /// The search field and value are captured when the countdown starts, so the tick handler
        /// queries the value that was typed then.
        /// </summary>
        private string AutoCompleteTimerSearchField = "";
        private string AutoCompleteTimerSearchValue = "";
        private Dictionary<string, DataSet> _autoCompleteCache = null;
        private Timer _autoCompleteTimer = null;
        /// <summary>
        /// GetRegexSearchPattern backslash-escapes these characters so they match literally; '%' is
        /// absent because it acts as the wildcard.
        /// </summary>
        private static char[] RegexSimbols = new char[] { '.', '?', '*', '+', '(', ')', '!', '$', '[', ']', '{', '}', '\\' };

        public SOLRITRALookupAutoCompleteForm(SOLRITRALookup lookup, SOLRITRALookupServer lookupServer)
        {
            Lookup = lookup;
            LookupServer = lookupServer;

            // Width is the larger of the lookup width and AutoCompleteMinWidth, e.g. a lookup 80
            // wide with a minimum of 200 gives a 200 x 120 popup.
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;

            // dimensionamento inicial
            if (Lookup.Width < Lookup.AutoCompleteMinWidth)
                Size = new Size(Lookup.AutoCompleteMinWidth, formHeight);
            else
                Size = new Size(Lookup.Width, formHeight);

            // controle que exibe a mensagem se a quantidade de caracteres informados for menor que o mínimo
            panelMinChars = new Panel();
            panelMinChars.Parent = this;
            panelMinChars.Dock = DockStyle.Fill;
            panelMinChars.BorderStyle = BorderStyle.FixedSingle;

            labelMinChars = new Label();
            labelMinChars.Parent = panelMinChars;
            labelMinChars.AutoSize = false;
            labelMinChars.Dock = DockStyle.Fill;
            labelMinChars.TextAlign = ContentAlignment.MiddleCenter;
            labelMinChars.Font = new Font(labelMinChars.Font, FontStyle.Bold);
            // This initial text uses the configured minimum; SetAutoComplete and the timer later
            // overwrite it with remaining characters or seconds.
            labelMinChars.Text = string.Format(Properties.Resources.SLibValidLookupMinChars, Lookup.AutoCompleteFilterMinChars);

            gridResult = new SOLRITRADataGridView();
            gridResult.Parent = this;
            gridResult.Dock = DockStyle.Fill;
            // Hidden until UpdateResultGrid first shows data, so the message panel is what shows
            // at the start.
            gridResult.Visible = false;
            // propriedades para o grid de resultados rápidos do autocomplete
            gridResult.ReadOnly = true;
            gridResult.RowHeadersVisible = false;
            gridResult.AllowUserToAddRows = false;
            gridResult.AllowUserToDeleteRows = false;
            gridResult.AllowUserToOrderColumns = false;
            gridResult.AllowUserToResizeColumns = false;
            gridResult.AllowUserToResizeRows = false;
            gridResult.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // UpdateResultGrid creates the columns explicitly and then hides or orders them by
            // DisplayFields.
            gridResult.AutoGenerateColumns = false;
            // A double click and Enter both select the current row and then hide the popup.
            gridResult.CellDoubleClick += new DataGridViewCellEventHandler(OnGridCellDoubleClick);
            gridResult.KeyPress += new KeyPressEventHandler(OnGridKeyPress);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                gridResult.Dispose();
                labelMinChars.Dispose();
                panelMinChars.Dispose();
            }

            base.Dispose(disposing);
        }

        private void OnGridCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            PerformSelect();
            this.Hide();
        }

        private void OnGridKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                PerformSelect();
                this.Hide();
                // Marks Enter as handled so the character goes no further after the selection.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Created on first use. PerformSelect, the tick handler and SetAutoComplete store and hand
        /// out copies, so local filtering and grid refreshes never change a cached set.
        /// </summary>
        private Dictionary<string, DataSet> AutoCompleteCache
        {
            get
            {
                if (_autoCompleteCache == null)
                    _autoCompleteCache = new Dictionary<string, DataSet>();

                return _autoCompleteCache;
            }
        }

        /// <summary>
        /// Created on first access with a one-second interval, so each tick is one second of the
        /// wait countdown.
        /// </summary>
        private Timer AutoCompleteTimer
        {
            get
            {
                if (_autoCompleteTimer == null)
                {
                    _autoCompleteTimer = new Timer();
                    _autoCompleteTimer.Tick += new EventHandler(OnAutoCompleteTimer);
                    _autoCompleteTimer.Interval = 1000;
                }

                return _autoCompleteTimer;
            }
        }

        /// <summary>
        /// Stops a pending countdown so no server read is started after the form closes.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            AutoCompleteTimer.Stop();
        }

        /// <summary>
        /// Runs on each tick, and is also called directly with AutoCompleteTimerCount preset to the
        /// wait time to search immediately.
        /// </summary>
        private void OnAutoCompleteTimer(object sender, EventArgs e)
        {
            // caso o controle tenha sido fechado, para de contar
            if (!this.Visible)
            {
                AutoCompleteTimer.Stop();
                return;
            }

            // With AutoCompleteWaitTime 3, ticks 1 and 2 show 2 and then 1 seconds left, and tick
            // 3 stops the timer and queries the server; DoEvents lets the label repaint.
            AutoCompleteTimerCount++;
            if (AutoCompleteTimerCount < Lookup.AutoCompleteWaitTime)
            {
                labelMinChars.Text = string.Format(global::CyroTro.WinForms.Properties.Resources.SLibValidLookupWaitServerSearch,
                    Lookup.AutoCompleteWaitTime - AutoCompleteTimerCount);
                Application.DoEvents();
            }
            else
            {
                AutoCompleteTimer.Stop();

                AutoCompleteViewUpdating = true;
                try
                {
                    DataSet resultDataSet = LookupServer.ReadLookupView(AutoCompleteTimerSearchField, AutoCompleteTimerSearchValue);

                    // Key is the field, then the current value of every key field but the last,
                    // then the search value, joined by dots; e.g. KeyFields "Company;Code",
                    // company 10, field Name, value "ab" gives "Name.10.ab".
                    string cacheKey = AutoCompleteTimerSearchField + ".";
                    string[] keyFields = Lookup.KeyFields.Split(';');
                    if (keyFields.Length > 1)
                    {
                        for (int i = 0; i < keyFields.Length - 1; i++)
                            cacheKey += LookupServer.GetCurrentValue(keyFields[i]) + ".";
                    }
                    cacheKey += AutoCompleteTimerSearchValue;
                    // The first result stored for a key is kept; later reads for the same key
                    // don't replace it.
                    if (!AutoCompleteCache.ContainsKey(cacheKey))
                        AutoCompleteCache.Add(cacheKey, resultDataSet.Copy());

                    UpdateResultGrid(resultDataSet);
                }
                finally
                {
                    AutoCompleteViewUpdating = false;
                }
            }
        }

        /// <summary>
        /// Read lazily from the "Testing" app setting on first use and kept for the life of the
        /// form.
        /// </summary>
        private bool? _testing = null;

        private bool Testing
        {
            get
            {
                if (_testing == null)
                {
                    NameValueCollection settings = ConfigurationManager.AppSettings;
                    // A missing or empty settings collection counts as false; otherwise the value
                    // must equal "True", ignoring case.
                    _testing = (settings != null && settings.Count > 0 && string.Compare(settings["Testing"], "True", true) == 0);
                }
                return (bool)_testing;
            }
        }

        /// <summary>
        /// Called for each new search value; stopping the timer first means only the latest value
        /// can reach the server.
        /// </summary>
        public void SetAutoComplete(string searchField, string searchValue, int minChars, string[] displayFields)
        {
            AutoCompleteTimer.Stop();
            DisplayFields = displayFields;

            // caso o controle não esteja visível, mostra
            if (!this.Visible)
                this.Show();

            // In testing mode the trimmed length counts; otherwise every character except '%'
            // counts, spaces included, e.g. "%ab %" counts 3 normally and 5 in testing mode.
            int searchValueLen = searchValue.Trim().Length;
            if (!Testing)
            {
                searchValueLen = 0;
                foreach (char c in searchValue)
                    if (c != '%')
                        searchValueLen++;
            }
            if (searchValueLen < minChars)
            {
                if (gridResult.Visible)
                    gridResult.Visible = false;
                // For minChars 1 a separate message is shown; otherwise the count still missing,
                // e.g. minChars 3 with "a" shows 2.
                if (minChars != 1)
                    labelMinChars.Text = string.Format(global::CyroTro.WinForms.Properties.Resources.SLibValidLookupMinChars,
                        minChars - searchValueLen);
                else
                    labelMinChars.Text = global::CyroTro.WinForms.Properties.Resources.SLibValidLookupIgnoreMinChars;
                if (!panelMinChars.Visible)
                    panelMinChars.Visible = true;
            }
            else
            {
                DataSet resultDataSet = null;

                // Same key layout as the tick handler, so entries written there are found here.
                string cacheKey = searchField + ".";
                string[] keyFields = Lookup.KeyFields.Split(';');
                if (keyFields.Length > 1)
                {
                    for (int i = 0; i < keyFields.Length - 1; i++)
                        cacheKey += LookupServer.GetCurrentValue(keyFields[i]) + ".";
                }
                cacheKey += searchValue;

                // An entry is reused when its key equals the new key or is a prefix of it, e.g.
                // cached "Name.10.ab" serves "Name.10.abc"; FilterResultDataSet then narrows the
                // copy to the new value.
                foreach (KeyValuePair<string, DataSet> kvp in AutoCompleteCache)
                    if (string.Compare(cacheKey, kvp.Key, false) == 0 || cacheKey.StartsWith(kvp.Key, StringComparison.InvariantCulture))
                    {
                        resultDataSet = kvp.Value.Copy();
                        break;
                    }

                if (resultDataSet == null)
                {
                    AutoCompleteTimerSearchField = searchField;
                    AutoCompleteTimerSearchValue = searchValue;
                    // A wait time of zero skips the countdown, and the handler queries the server
                    // at once.
                    if (Lookup.AutoCompleteWaitTime == 0)
                    {
                        AutoCompleteTimerCount = Lookup.AutoCompleteWaitTime;
                        OnAutoCompleteTimer(AutoCompleteTimer, EventArgs.Empty);
                    }
                    else
                    {
                        if (gridResult.Visible)
                            gridResult.Visible = false;
                        labelMinChars.Text = string.Format(global::CyroTro.WinForms.Properties.Resources.SLibValidLookupWaitServerSearch,
                            Lookup.AutoCompleteWaitTime);
                        Application.DoEvents();
                        if (!panelMinChars.Visible)
                            panelMinChars.Visible = true;
                        // Each new uncached value restarts the countdown from zero.
                        AutoCompleteTimerCount = 0;
                        AutoCompleteTimer.Start();
                    }
                }
                else
                {
                    FilterResultDataSet(searchField, searchValue, resultDataSet);
                    UpdateResultGrid(resultDataSet);
                }
            }
        }

        /// <summary>
        /// The first call binds the dataset and sets up the columns. Later calls only pass the new
        /// data and the bound dataset to CopyWithMetadata, so the column setup runs once.
        /// </summary>
        private void UpdateResultGrid(DataSet dataSet)
        {
            if (panelMinChars.Visible)
                panelMinChars.Visible = false;

            // se já mostrou alguma vez, alterar o datasource do grid de resultados para limpar as seleções
            // isso não atreapalha a navegação pelo teclado e não fica nada feio 
            if (gridResult.DataSource != null)
            {
                SOLRITRADataUtils.CopyWithMetadata(dataSet, (DataSet)gridResult.DataSource);
            }
            else
            {
                gridResult.DataSource = dataSet;
                gridResult.DataMember = dataSet.Tables[0].TableName;
                gridResult.CreateColumns();

                List<string> incolumns = new List<string>();
                for (int i = 0; i < DisplayFields.Length; i++)
                {
                    string field = DisplayFields[i];
                    // Each display field is looked up by origin through DataProps and then by
                    // column name. Fields that match neither are dropped, so the position in
                    // incolumns becomes the display order.
                    DataColumn col = DataProps.GetColumnByOrigin(dataSet.Tables[0], field);
                    if (col == null)
                        col = dataSet.Tables[0].Columns[field];
                    if (col != null)
                        incolumns.Add(col.ColumnName);
                }

                foreach (DataGridViewColumn col in gridResult.Columns)
                {
                    if (!incolumns.Contains(col.DataPropertyName))
                        col.Visible = false;
                    else
                    {
                        // e.g. DisplayFields {"Name","Code"} puts Name at display index 0 and Code
                        // at 1; every other bound column is hidden.
                        col.DisplayIndex = incolumns.IndexOf(col.DataPropertyName);
                        col.Visible = true;
                    }
                }
            }

            // mostrar grid de resultados caso ainda não esteja visível
            if (!gridResult.Visible)
            {
                gridResult.Visible = true;
                // Only when the grid becomes visible are the columns sized to their content and
                // the first visible cell of row 0 made current, so keyboard moves start at the
                // top.
                gridResult.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
                if (gridResult.Rows.Count > 0)
                {
                    foreach (DataGridViewCell cell in gridResult.Rows[0].Cells)
                        if (cell.Visible)
                        {
                            gridResult.CurrentCell = cell;
                            break;
                        }
                }
            }

        }

        /// <summary>
        /// Builds an unanchored pattern in which '%' becomes a lazy ".*?" and A, E, I, O, U, C and
        /// N, in either case, also match their accented forms. For example "ca%o" becomes
        /// "[CcÇç][AaÁáÀàÂâÃã].*?[OoÓóÒòÔôÕõ]".
        /// </summary>
        private string GetRegexSearchPattern(string value)
        {
            StringBuilder pattern = new StringBuilder();

            // aceitar double wildcard com %
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                if (Array.IndexOf(RegexSimbols, c) >= 0)
                {
                    pattern.Append('\\');
                    pattern.Append(c);
                }
                else
                {
                    switch (char.ToUpper(c))
                    {
                        case '%': pattern.Append(@".*?"); break;
                        case 'A': pattern.Append(@"[AaÁáÀàÂâÃã]"); break;
                        case 'E': pattern.Append(@"[EeÉéÈèÊê]"); break;
                        case 'I': pattern.Append(@"[IiÍíÌìÎî]"); break;
                        case 'O': pattern.Append(@"[OoÓóÒòÔôÕõ]"); break;
                        case 'U': pattern.Append(@"[UuÚúÙùÛû]"); break;
                        case 'C': pattern.Append(@"[CcÇç]"); break;
                        case 'N': pattern.Append(@"[NnÑñ]"); break;
                        default: pattern.Append(c); break;
                    }
                }
            }

            return pattern.ToString();
        }

        /// <summary>
        /// Removes rows whose search-column text has no match anywhere in it, e.g. "ab" keeps
        /// "xaby". If no column is found, the table is left as it is. Iterating backwards keeps the
        /// remaining indexes valid during RemoveAt.
        /// </summary>
        private void FilterResultDataSet(string searchField, string searchValue, DataSet dataSet)
        {
            DataColumn searchFieldColumn = DataProps.GetColumnByOrigin(dataSet.Tables[0], searchField);
            if (searchFieldColumn == null)
                searchFieldColumn = dataSet.Tables[0].Columns[searchField];

            if (searchFieldColumn != null)
            {
                string expression = GetRegexSearchPattern(searchValue);
                Regex r = new Regex(expression, RegexOptions.IgnoreCase | RegexOptions.Singleline);
                bool deleted = false;
                for (int i = dataSet.Tables[0].Rows.Count - 1; i >= 0; i--)
                {
                    string value = Convert.ToString(dataSet.Tables[0].Rows[i][searchFieldColumn]);
                    Match m = r.Match(value);
                    if (!m.Success)
                    {
                        dataSet.Tables[0].Rows.RemoveAt(i);
                        deleted = true;
                    }
                }
                // AcceptChanges runs only when rows were removed.
                if (deleted)
                    dataSet.AcceptChanges();
            }
        }

        /// <summary>
        /// The navigation methods make the first visible cell of the target row current, because a
        /// hidden cell can't be the grid's current cell; at the first row this does nothing.
        /// </summary>
        internal void Prior()
        {
            if (gridResult.Visible && gridResult.CurrentRow != null && gridResult.CurrentRow.Index > 0)
            {
                foreach (DataGridViewCell cell in gridResult.Rows[gridResult.CurrentRow.Index - 1].Cells)
                    if (cell.Visible)
                    {
                        gridResult.CurrentCell = cell;
                        break;
                    }
            }
        }

        internal void Next()
        {
            // Does nothing on the last row or when no row is current.
            if (gridResult.Visible && gridResult.CurrentRow != null && gridResult.CurrentRow.Index < gridResult.Rows.Count - 1)
            {
                foreach (DataGridViewCell cell in gridResult.Rows[gridResult.CurrentRow.Index + 1].Cells)
                    if (cell.Visible)
                    {
                        gridResult.CurrentCell = cell;
                        break;
                    }
            }
        }

        internal void PriorPage()
        {
            if (gridResult.Visible && gridResult.CurrentRow != null && gridResult.CurrentRow.Index > 0)
            {
                int to = gridResult.CurrentRow.Index - AutoCompleteRowCount >= 0 ? gridResult.CurrentRow.Index - AutoCompleteRowCount : 0;
                foreach (DataGridViewCell cell in gridResult.Rows[to].Cells)
                    if (cell.Visible)
                    {
                        gridResult.CurrentCell = cell;
                        break;
                    }
            }
        }

        internal void NextPage()
        {
            if (gridResult.Visible && gridResult.CurrentRow != null && gridResult.CurrentRow.Index < gridResult.Rows.Count - 1)
            {
                // Clamps to the last row, e.g. with 10 rows and current row 7 the target is row 9.
                int to = gridResult.CurrentRow.Index + AutoCompleteRowCount < gridResult.Rows.Count ?
                    gridResult.CurrentRow.Index + AutoCompleteRowCount : gridResult.Rows.Count - 1;
                foreach (DataGridViewCell cell in gridResult.Rows[to].Cells)
                    if (cell.Visible)
                    {
                        gridResult.CurrentCell = cell;
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns null while the grid is hidden, so a selection is only read from visible results.
        /// </summary>
        private DataSet GetDataSet()
        {
            if (gridResult.Visible && gridResult.DataSource != null)
                return (DataSet)gridResult.DataSource;
            else
                return null;
        }

        /// <summary>
        /// Returns -1 when the grid is hidden or no row is current; PerformSelect uses this to
        /// decide whether anything can be selected.
        /// </summary>
        private int SelectedRow
        {
            get
            {
                if (gridResult.Visible && gridResult.CurrentRow != null)
                    return gridResult.CurrentRow.Index;
                else
                    return -1;
            }
        }

        /// <summary>
        /// With a countdown pending, this forces the server search now and returns false without
        /// selecting. It returns true only after handing the dataset and row index to
        /// UpdateLookupViewResult. The grid handlers hide the popup whatever this returns.
        /// </summary>
        internal bool PerformSelect()
        {
            if (AutoCompleteTimer.Enabled)
            {
                AutoCompleteTimer.Stop();
                AutoCompleteTimerCount = Lookup.AutoCompleteWaitTime;
                OnAutoCompleteTimer(AutoCompleteTimer, EventArgs.Empty);
                return false;
            }
            else
            {
                if (SelectedRow > -1)
                {
                    LookupServer.UpdateLookupViewResult(GetDataSet(), SelectedRow);
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Empties the cache, so the next value with enough characters goes through the server
        /// countdown again.
        /// </summary>
        internal void ClearCache()
        {
            AutoCompleteCache.Clear();
        }

    }
}
