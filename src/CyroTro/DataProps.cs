using System;
using System.Data;
using System.Globalization;

namespace CyroTro
{
	/// <summary>
	/// Lê e grava o dicionário de dados guardado nas ExtendedProperties do DataSet, das tabelas e
	/// das colunas. Uma propriedade ausente devolve o valor padrão do seu tipo (bool, int, enum),
	/// nunca null, para que o chamador possa convertê-la direto.
	/// </summary>
	public static class DataProps
	{
		#region Coluna
		public static object GetProps(DataColumn col, ColProps prop)
		{
			object def = GetDefault(col, prop);
			if (col == null)
				return def;
			return Typed(col.ExtendedProperties[prop.ToString()], def);
		}

		public static object GetProps(DataTable table, string columnName, ColProps prop)
		{
			DataColumn col = null;
			if (table != null && !string.IsNullOrEmpty(columnName) && table.Columns.Contains(columnName))
				col = table.Columns[columnName];
			return GetProps(col, prop);
		}

		public static void SetProps(DataColumn col, ColProps prop, object value)
		{
			Set(col.ExtendedProperties, prop.ToString(), value);
		}

		/// <summary>
		/// Grava vários pares propriedade, valor: SetProps(col, ColProps.Caption, "Nome", ColProps.Visible, false).
		/// </summary>
		public static void SetProps(DataColumn col, params object[] propValues)
		{
			for (int i = 0; i + 1 < propValues.Length; i += 2)
				SetProps(col, (ColProps)propValues[i], propValues[i + 1]);
		}

		private static object GetDefault(DataColumn col, ColProps prop)
		{
			switch (prop)
			{
				case ColProps.ShowInControls:
				case ColProps.VisibleWhereEditing:
				case ColProps.EnabledWhereInserting:
				case ColProps.EnabledWhereEditing:
				case ColProps.Visible:
				case ColProps.View:
				case ColProps.FindVisible:
				case ColProps.FormVisible:
				case ColProps.FormInsert:
				case ColProps.FormEdit:
					return true;
				case ColProps.ReadOnlyWhereEditing:
				case ColProps.SkypeLink:
				case ColProps.NotNullTypeChanged:
				case ColProps.DefaultReadOnly:
				case ColProps.IsMemo:
				case ColProps.VirtualReadOnly:
				case ColProps.DefaultOnInsert:
					return false;
				case ColProps.ReadOnly:
					return col != null && col.ReadOnly;
				case ColProps.IsAutoInc:
					return col != null && col.AutoIncrement;
				case ColProps.NotNull:
				case ColProps.Required:
					return col != null && !col.AllowDBNull;
				case ColProps.Length:
					return col != null ? col.MaxLength : -1;
				case ColProps.ControlType:
					return ControlType.Standard;
				case ColProps.TYPE_TIME:
					return TypeTime.TimeOfDay;
				case ColProps.Description:
					return "";
				default:
					return null;
			}
		}
		#endregion

		#region Tabela
		public static object GetProps(DataTable table, TabProps prop)
		{
			object def = prop == TabProps.DetailMode ? (object)DetailMode.Visible : null;
			if (table == null)
				return def;
			return Typed(table.ExtendedProperties[prop.ToString()], def);
		}

		public static void SetProps(DataTable table, TabProps prop, object value)
		{
			Set(table.ExtendedProperties, prop.ToString(), value);
		}

		/// <summary>
		/// Grava vários pares propriedade, valor: SetProps(table, TabProps.Caption, "Filtros", TabProps.DraggableGroup, "CAPTION").
		/// </summary>
		public static void SetProps(DataTable table, params object[] propValues)
		{
			for (int i = 0; i + 1 < propValues.Length; i += 2)
				SetProps(table, (TabProps)propValues[i], propValues[i + 1]);
		}
		#endregion

		#region DataSet
		public static object GetProps(DataSet dataSet, DsProps prop)
		{
			return dataSet == null ? null : Typed(dataSet.ExtendedProperties[prop.ToString()], null);
		}

		public static void SetProps(DataSet dataSet, DsProps prop, object value)
		{
			Set(dataSet.ExtendedProperties, prop.ToString(), value);
		}
		#endregion

		#region Atalhos
		/// <summary>
		/// Texto do rótulo do controle: Label, senão Caption, senão o Caption da coluna quando
		/// difere do nome; null quando nada foi definido (o rótulo do designer fica).
		/// </summary>
		public static string GetControlCaption(DataColumn col)
		{
			if (col == null)
				return null;
			string caption = Convert.ToString(GetProps(col, ColProps.Label));
			if (string.IsNullOrEmpty(caption))
				caption = Convert.ToString(GetProps(col, ColProps.Caption));
			if (string.IsNullOrEmpty(caption) && string.Compare(col.Caption, col.ColumnName) != 0)
				caption = col.Caption;
			return string.IsNullOrEmpty(caption) ? null : caption;
		}

		public static string GetFormat(DataColumn col)
		{
			return Convert.ToString(GetProps(col, ColProps.Format));
		}

		public static string GetFormat(DataTable table, string columnName)
		{
			return Convert.ToString(GetProps(table, columnName, ColProps.Format));
		}

		public static string GetMask(DataTable table, string columnName)
		{
			return Convert.ToString(GetProps(table, columnName, ColProps.Mask));
		}

		/// <summary>
		/// Coluna cuja origem (ColProps.Field, "TABELA.CAMPO" ou só "CAMPO") é o campo pedido; null
		/// quando nenhuma.
		/// </summary>
		public static DataColumn GetColumnByOrigin(DataTable table, string field)
		{
			if (table == null || string.IsNullOrEmpty(field))
				return null;
			foreach (DataColumn col in table.Columns)
			{
				string origin = Convert.ToString(GetProps(col, ColProps.Field));
				if (string.IsNullOrEmpty(origin))
					continue;
				if (string.Compare(origin, field, true) == 0)
					return col;
				if (!origin.Contains(".") && string.Compare(table.TableName + "." + origin, field, true) == 0)
					return col;
			}
			return null;
		}
		#endregion

		#region Auxiliares
		private static void Set(PropertyCollection props, string key, object value)
		{
			if (value == null)
				props.Remove(key);
			else
				props[key] = value;
		}

		/// <summary>
		/// Um valor gravado como texto (vindo de XML, por exemplo) é convertido para o tipo do
		/// padrão; um valor que não converte dá o padrão.
		/// </summary>
		private static object Typed(object value, object def)
		{
			if (value == null || value == DBNull.Value)
				return def;
			if (def == null || value.GetType() == def.GetType())
				return value;
			try
			{
				Type type = def.GetType();
				if (type.IsEnum)
					return value is string ? Enum.Parse(type, (string)value, true) : Enum.ToObject(type, Convert.ToInt32(value));
				return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return def;
			}
		}
		#endregion
	}
}
