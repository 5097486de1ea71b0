/*
 * Holds three settable values with no logic of its own: a child DataTable, a Boolean Empty flag
 * and a SOLRITRABindingSource; the references start null and the flag false.
 */
using System;
using System.Data;

namespace CyroTro.WinForms
{
    class DetailRequiredExtender
    {
        private DataTable _childTable = null;
        private Boolean _empty = false;
        private SOLRITRABindingSource _bindingSource = null;

        public DataTable ChildTable
        {
            get { return _childTable; }
            set { _childTable = value; }
        }

        public Boolean Empty
        {
            get { return _empty; }
            set { _empty = value; }
        }

        public SOLRITRABindingSource BindingSource
        {
            get { return _bindingSource; }
            set { _bindingSource = value; }
        }
    }
}
