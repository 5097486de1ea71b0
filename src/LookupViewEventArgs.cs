/*
 * Event data that exposes one settable object-array Filter field.
 */
using System;

namespace CyroTro.WinForms
{
    public class LookupViewEventArgs : EventArgs
    {
        public object[] Filter;
    }
}
