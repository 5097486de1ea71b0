/*
 * Event data carrying an action name fixed in the constructor, plus a Filter array that starts
 * null and that handlers may replace.
 */
using System;

namespace CyroTro.WinForms
{
    public class FilteringActionEventArgs : EventArgs
    {
        private String _actionName;
        private Object[] _filter;
        
        public FilteringActionEventArgs(String actionName)
        {
            _actionName = actionName;
            _filter = null;
        }

        public String ActionName
        {
            get { return _actionName; }
        }

        public Object[] Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }
    }
}
