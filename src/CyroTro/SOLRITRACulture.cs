using System.Globalization;
using System.Text;

namespace CyroTro
{
	/// <summary>
	/// Separadores, formatos e máscaras de data e hora do sistema. Os formatos têm sempre dois
	/// dígitos para dia, mês, hora e minuto e quatro para o ano, para caberem nas máscaras.
	/// </summary>
	public static class SOLRITRACulture
	{
		public static string GetSysDateSeparator()
		{
			return CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator;
		}

		public static string GetSysTimeSeparator()
		{
			return CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;
		}

		/// <summary>
		/// Ordem de dia, mês e ano da cultura, por exemplo "dd/MM/yyyy" ou "MM/dd/yyyy".
		/// </summary>
		public static string GetSysDateFormat()
		{
			string pattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
			StringBuilder order = new StringBuilder();
			foreach (char c in pattern)
			{
				char k = char.ToLower(c);
				if ((k == 'd' || k == 'm' || k == 'y') && order.ToString().IndexOf(k) < 0)
					order.Append(k);
			}
			if (order.Length != 3)
				order = new StringBuilder("dmy");
			string separator = GetSysDateSeparator();
			StringBuilder format = new StringBuilder();
			foreach (char k in order.ToString())
			{
				if (format.Length > 0)
					format.Append(separator);
				format.Append(k == 'd' ? "dd" : k == 'm' ? "MM" : "yyyy");
			}
			return format.ToString();
		}

		public static string GetSysTimeFormat()
		{
			return "HH" + GetSysTimeSeparator() + "mm";
		}

		public static string GetSysDateTimeFormat()
		{
			return GetSysDateFormat() + " " + GetSysTimeFormat();
		}

		/// <summary>
		/// Máscara de entrada da data do sistema, por exemplo "00/00/0000".
		/// </summary>
		public static string GetSysDateMask()
		{
			StringBuilder mask = new StringBuilder();
			foreach (char c in GetSysDateFormat())
				mask.Append(char.IsLetter(c) ? '0' : c);
			return mask.ToString();
		}
	}
}
