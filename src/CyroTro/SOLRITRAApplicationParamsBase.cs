using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace CyroTro
{
	/// <summary>
	/// Base das classes de parâmetros da aplicação editadas por controles ligados a um
	/// BindingSource. Cada propriedade pública vira um campo; DescriptionAttribute dá o título.
	/// </summary>
	public class SOLRITRAApplicationParamsBase
	{
		/// <summary>
		/// Verdadeiro quando a fonte está ligada a um objeto (ou lista) de parâmetros.
		/// </summary>
		public static bool IsBingParamClass(BindingSource bindingSource)
		{
			return bindingSource != null && GetParamType(bindingSource) != null;
		}

		/// <summary>
		/// Coluna que descreve o parâmetro (tipo e título) para os metadados dos controles; null
		/// quando a propriedade não existe.
		/// </summary>
		public static DataColumn GetDataColumnParamClass(BindingSource bindingSource, string field)
		{
			Type type = GetParamType(bindingSource);
			if (type == null)
				return null;
			PropertyDescriptor property = TypeDescriptor.GetProperties(type).Find(field, true);
			if (property == null)
				return null;
			Type dataType = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
			DataColumn column = new DataColumn(property.Name, dataType);
			if (!string.IsNullOrEmpty(property.Description))
				column.Caption = property.Description;
			column.ReadOnly = property.IsReadOnly;
			new DataTable().Columns.Add(column);
			return column;
		}

		private static Type GetParamType(BindingSource bindingSource)
		{
			object source = bindingSource.DataSource;
			while (source is BindingSource)
				source = ((BindingSource)source).DataSource;
			Type type = source as Type ?? (source != null ? source.GetType() : null);
			if (type != null && type.IsArray)
				type = type.GetElementType();
			return type != null && typeof(SOLRITRAApplicationParamsBase).IsAssignableFrom(type) ? type : null;
		}
	}
}
