/*
 * Carries lookup key field names, their values and an optional field type; Handled starts as true.
 */
using System;

namespace CyroTro.WinForms
{
    public class GetKeyFieldValuesEventArgs : EventArgs
    {
        public GetKeyFieldValuesEventArgs()
        {
            Handled = true;
        }

        public bool Handled;
        public string[] LookupKeyFields;
        public object[] KeyFieldValues;
        public Type FieldType = null;
    }
}
