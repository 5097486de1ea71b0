// Stand-in for the application server: the filters that callers hand over as SQL text with :NAME
// parameters ({ text, value1, value2, ... }). The text runs as given; each distinct name takes the
// next value, in the order the names first appear.
using System.Collections.Generic;
using System.Text;

namespace CyroTro.Server
{
	public static class SOLRITRAServerFilter
	{
		/// <summary>
		/// A condição de um filtro do cliente ({ texto, valores... }) com os valores em parameters;
		/// null sem filtro.
		/// </summary>
		public static string Where(object[] filter, List<object> parameters)
		{
			if (filter == null || filter.Length == 0 || string.IsNullOrEmpty(filter[0] as string))
				return null;
			return Bind((string)filter[0], filter, parameters);
		}

		/// <summary>
		/// O texto com :NOME trocado por @f_NOME; parameters recebe os pares nome, valor.
		/// </summary>
		public static string Bind(string expression, object[] filter, List<object> parameters)
		{
			StringBuilder sql = new StringBuilder();
			List<string> names = new List<string>();
			bool inString = false;
			for (int i = 0; i < expression.Length; i++)
			{
				char c = expression[i];
				if (c == '\'')
					inString = !inString;
				if (c == ':' && !inString && i + 1 < expression.Length && IsNameChar(expression[i + 1]))
				{
					int start = i + 1;
					int end = start;
					while (end < expression.Length && IsNameChar(expression[end]))
						end++;
					string name = expression.Substring(start, end - start).ToUpperInvariant();
					if (!names.Contains(name))
					{
						names.Add(name);
						int index = names.Count;
						parameters.Add("@f_" + name);
						parameters.Add(index < filter.Length ? filter[index] : null);
					}
					sql.Append("@f_").Append(name);
					i = end - 1;
				}
				else
					sql.Append(c);
			}
			return sql.ToString();
		}

		private static bool IsNameChar(char c)
		{
			return char.IsLetterOrDigit(c) || c == '_';
		}
	}
}
