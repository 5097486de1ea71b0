/*
 * Converts loosely typed values, such as data cells, to string, bool or int, mapping null and
 * DBNull to a default first and passing every other value on to the matching Convert method.
 */
using System;

namespace CyroTro
{
	/// <summary>
	/// Conversões que aceitam null e DBNull (dão o valor padrão).
	/// </summary>
	public static class SOLRITRAConvert
	{
		public static string ToString(object value)
		{
			return value == null || value == DBNull.Value ? "" : Convert.ToString(value);
		}

		public static bool ToBoolean(object value)
		{
			return ToBoolean(value, false);
		}

		public static bool ToBoolean(object value, bool defaultValue)
		{
			return value == null || value == DBNull.Value ? defaultValue : Convert.ToBoolean(value);
		}

		public static int ToInt32(object value)
		{
			return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
		}
	}
}
