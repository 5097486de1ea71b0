/*
 * Formats values for composite format strings. A format that starts with 'B' writes an int in the
 * base given by the digits after it. Any other format, or none, falls back to the argument's own
 * formatting. GetFormat returns this object only when asked for ICustomFormatter.
 */
#region

using System;

#endregion

namespace CyroTro.WinForms
{
    public class BaseFormatter : IFormatProvider, ICustomFormatter
    {
        public object GetFormat(Type fFormat)
        {
            if (fFormat == typeof(ICustomFormatter))
                return this;
            else
                return null;
        }

        public string Format(string fFormat, object arg, IFormatProvider provider)
        {
            if (fFormat == null)
            {
                if (arg is IFormattable)
                    return ((IFormattable)arg).ToString(fFormat, provider);
                else
                    return arg.ToString();
            }
            else if (!fFormat.StartsWith("B"))
            {
                if (arg is IFormattable)
                    return ((IFormattable)arg).ToString(fFormat, provider);
                else
                    return arg.ToString();
            }
            else
            {
                // Trim strips 'B' from both ends, so "B16" becomes "16" and 255 becomes "ff".
                // Convert.ToString(int, base) accepts only bases 2, 8, 10 and 16, and the unboxing
                // cast needs a boxed int.
                fFormat = fFormat.Trim(new char[] { 'B' });
                int numberBase = Convert.ToInt32(fFormat);
                return Convert.ToString((int)arg, numberBase);
            }
        }
    }
}
