/*
 * Connects a GarroBexFilter, built over the form's binding-source table, to an action so that the
 * user's chosen filter becomes the action's UserFilter. Setup in the constructor ends with one
 * UpdateFilter call, so UserFilter already reflects any default filter before the form reads data.
 * Later, each FilterChanged event rebuilds UserFilter first and only then rereads the binding
 * source, so the read uses the new filter.
 */
using System;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
    /// <summary>
    /// Esta classe insere o objeto de filtragem do usuário no formulário
    /// </summary>
    public class Filter
    {
        private SOLRITRAFormView formView;
        private GarroBexFilter filter;
        private SOLRITRAActionView action;

        /// <summary>
        /// Wires a user filter into the form. Ctrl+F5 refreshes the filter. A change of selection
        /// rebuilds action.UserFilter and then rereads the binding source. The Allow* limits are
        /// set only when SecurityControl is not null; otherwise GarroBexFilter keeps its own values.
        /// </summary>
        public Filter(SOLRITRAFormView formView, SOLRITRAActionView action)
        {
            string moduleId = action.Module;
            this.action = action;

            this.formView = formView;
            filter = new GarroBexFilter(SOLRITRASession.Context, formView.bindingSource.Table, moduleId, formView.Text);
            // KeyPreview lets the form get KeyDown before the focused control, so Ctrl+F5 is
            // caught wherever focus is.
            formView.KeyPreview = true;
            formView.KeyDown += new KeyEventHandler(formView_KeyDown);

            SOLRITRASecurity security = action.SecurityControl;

            if (security != null)
            {
                filter.AllowInsert = security.AllowInsertFilter;
                filter.AllowDelete = security.AllowDeleteFilter;
                filter.AllowEdit = security.AllowEditFilter;
            }

            filter.AllowDefaultFilter = true;
            filter.FilterChanged += new EventHandler(FilterChanged);
            filter.DropDownButton = formView.toolBar.btnFilter;
            
            // Selecting the default here means the UpdateFilter call below builds UserFilter from
            // it before the first read.
            if (filter.DefaultFilter != null) 
                filter.SelectedFilter = filter.DefaultFilter;

            UpdateFilter();
        }

        public SOLRITRAFilterItem SelectedFilter
        {
            get
            {
                return filter.SelectedFilter;
            }
        }

        public void Show()
        {
            filter.ShowManager();
        }

        void formView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.F5) 
                filter.RefreshFilter();
        }

        internal void UpdateFilter()
        {
            if (filter.SelectedFilter != null)
            {
                object[] values = null;
                string expression = filter.GetExpression(out values);

                // A null or empty expression leaves no filter, just as having no selected filter
                // does.
                if (!string.IsNullOrEmpty(expression))
                {
                    // UserFilter holds the expression at index 0 and then the parameter values in
                    // order; e.g. an expression with two values gives a three-element array.
                    action.UserFilter = new Object[values.Length + 1];
                    action.UserFilter[0] = expression;
                    for (int i = 0; i < values.Length; i++)
                        action.UserFilter[i + 1] = values[i];
                }
                else
                    action.UserFilter = null;
            }
            else
                action.UserFilter = null;

        }

        void FilterChanged(object sender, EventArgs e)
        {
            UpdateFilter();
            formView.bindingSource.Read();
        }
    }
}
