/*
 * Builds the filter for a lookup as an object array whose first element is an expression with
 * named ":parameter" markers and whose later elements are the parameter values in order. GetFilter
 * joins the key-constant, key, extra and state filters and also adds the free-text Filter.
 * GetDataTableFilter then puts each value into its marker's place, producing plain text for
 * DataTable or DataView filtering.
 */
using System;
using System.Data;
using System.Globalization;

namespace CyroTro.WinForms
{
    public class LookupFilter
    {
        public LookupFilter()
        {
        }

        public string Filter = string.Empty;
        public object[] FilterEx = null;
        public object[] StateFilter = null;
        public object[] KeyFilter = null;
        /// <summary>
        /// Each key/value pair becomes an equality condition "key=:key", and the value becomes the
        /// matching parameter.
        /// </summary>
        public SOLRITRAStringList LookupKeyConst = null;

        public object[] GetFilter()
        {
            object[] lookupFilter = null;


            // Example: keys A=1 and B="x" give ["A=:A AND B=:B", 1, "x"]; the expression sits in
            // slot 0 and the values follow in key order.
            if (LookupKeyConst != null && LookupKeyConst.Count > 0)
            {
                lookupFilter = new object[LookupKeyConst.Count + 1];

                string lookupKeyFilter = "";

                for (int i = 0; i < LookupKeyConst.Count; i++)
                {
                    string key = LookupKeyConst.GetKey(i);
                    object value = LookupKeyConst[key];

                    lookupKeyFilter = lookupKeyFilter + string.Format("{0}{1}=:{1}",
                        lookupKeyFilter == "" ? "" : " AND ", key);
                        
                    lookupFilter[i + 1] = value;
                }
                lookupFilter[0] = lookupKeyFilter;
            }

            object[] filter = SOLRITRAFilter.ConcatFilters(lookupFilter, KeyFilter);
            filter = SOLRITRAFilter.ConcatFilters(filter, FilterEx);
            // The free-text Filter is wrapped in parentheses and ANDed onto the existing
            // expression, or used alone when the expression is empty; it adds no parameters.
            if (!string.IsNullOrEmpty(this.Filter))
            {     
                string dataViewFilter = Convert.ToString(filter[0]);
                if(dataViewFilter != "")
                    dataViewFilter = dataViewFilter + string.Format(" AND ({0})", this.Filter);
                else
                    dataViewFilter = this.Filter;
                filter[0] = dataViewFilter;
            }
            
            filter = SOLRITRAFilter.ConcatFilters(filter, StateFilter);
            // The state filter is used by one call only: it is cleared here, so a later GetFilter
            // or GetDataTableFilter call leaves it out.
            StateFilter = null;
            return filter;                                  
        }

        public string GetDataTableFilter()
        {
            object[] filter = GetFilter();
            string dataFilter = Convert.ToString(filter[0]);
            int i = 1;
            int start;
            // Parameters are replaced left to right and matched by position, so the first marker
            // found takes filter[1], the next takes filter[2], and so on; the loop ends when
            // NextParameter finds no more markers.
            while ((start = NextParameter(dataFilter)) >= 0)
            {
                string varName = "";
                int end = 0;

                // The marker name runs from the colon to the first space or ')' after it,
                // whichever comes first, or to the end of the text for a last condition.
                if (dataFilter.IndexOf(' ', start) >= 0)
                    end = dataFilter.IndexOf(' ', start);


                //Se for a última condição do filtro, DataFilter e DataView não preenchem o final do parâmetro
                //com espaço ou com parênteses quando é a ultima condição do filtro.
                //posicionando o "end" no final do filtro é possível obter seu valor.
                if (dataFilter.IndexOf(')', start) != -1)
                    if (end == 0 || dataFilter.IndexOf(')', start) < end)
                        end = dataFilter.IndexOf(')', start);
                if (end == 0)
                    end = dataFilter.Length;
                varName = dataFilter.Substring(start, end - start);
                // Strings are quoted with embedded quotes doubled, dates go between '#' delimiters;
                // other values go in as their invariant text.
                string replacement = filter[i] is string ? string.Format("'{0}'", ((string)filter[i]).Replace("'", "''"))
                    : filter[i] is DateTime ? string.Format(CultureInfo.InvariantCulture, "#{0:MM/dd/yyyy HH:mm:ss.fff}#", filter[i])
                    : Convert.ToString(filter[i], CultureInfo.InvariantCulture);
                // With "A=:A AND B=:B" and [1, "x"], ":A" becomes "1" and then ":B" becomes "'x'";
                // Replace changes every occurrence of the marker text.
                dataFilter = dataFilter.Replace(varName, replacement);
                i++;
            }
            return dataFilter;
        }

        /// <summary>
        /// Returns the index of the first colon outside quotes, '#' date delimiters and [bracketed]
        /// names, or -1 if there is none. This way the colons in already inserted strings or date
        /// times are not read as new parameters.
        /// </summary>
        private static int NextParameter(string text)
        {
            char delimiter = '\0';
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (delimiter != '\0')
                {
                    if (c == delimiter)
                        delimiter = '\0';
                }
                else if (c == '\'' || c == '#' || c == '[')
                    delimiter = c == '[' ? ']' : c;
                else if (c == ':')
                    return i;
            }
            return -1;
        }
    }
}
