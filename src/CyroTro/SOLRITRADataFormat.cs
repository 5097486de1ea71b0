using System;
using System.Collections.Generic;
using System.Data;

namespace CyroTro
{
	/// <summary>
	/// Formato de entrada personalizado (scripts de customização derivam desta classe). A coluna
	/// aponta o formato pela propriedade ColProps.DataFormat (o Type da subclasse).
	/// </summary>
	public abstract class SOLRITRADataFormat
	{
		private static Dictionary<Type, SOLRITRADataFormat> _instances = new Dictionary<Type, SOLRITRADataFormat>();

		public virtual string Mask
		{
			get { return ""; }
		}

		public virtual string Format
		{
			get { return ""; }
		}

		public virtual Type ValidatingType
		{
			get { return null; }
		}

		/// <summary>
		/// Aceita ou recusa a tecla; pode trocá-la por outra.
		/// </summary>
		public virtual bool ValidateKeyPress(string text, ref char key, int selectionStart)
		{
			return true;
		}

		/// <summary>
		/// Valida o texto; quando recusa pode informar a mensagem mostrada ao usuário.
		/// </summary>
		public virtual bool Validate(string text, ref string errorMessage)
		{
			return true;
		}

		/// <summary>
		/// Instância (uma por tipo) de uma subclasse; null para null ou um tipo que não deriva daqui.
		/// </summary>
		public static SOLRITRADataFormat GetDataFormat(Type type)
		{
			if (type == null || !type.IsSubclassOf(typeof(SOLRITRADataFormat)) || type.IsAbstract)
				return null;
			lock (_instances)
			{
				SOLRITRADataFormat format;
				if (!_instances.TryGetValue(type, out format))
				{
					format = (SOLRITRADataFormat)Activator.CreateInstance(type);
					_instances[type] = format;
				}
				return format;
			}
		}

		public static SOLRITRADataFormat GetDataFormat(DataColumn column)
		{
			object value = DataProps.GetProps(column, ColProps.DataFormat);
			if (value is string)
				value = Type.GetType((string)value);
			return GetDataFormat(value as Type);
		}
	}
}
