using System;
using System.Reflection;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Registra uma action: o título (lido da classe de recursos pelo nome, ou dado direto), o
	/// módulo e o id de segurança.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class ActionInfoAttribute : Attribute
	{
		private Type _resourceType;
		private string _caption;
		private string _module;
		private int _securityId;

		public ActionInfoAttribute(Type resourceType, string captionResourceName, string module)
			: this(resourceType, captionResourceName, module, 0)
		{
		}

		public ActionInfoAttribute(Type resourceType, string captionResourceName, string module, int securityId)
		{
			_resourceType = resourceType;
			_caption = captionResourceName;
			_module = module;
			_securityId = securityId;
		}

		public ActionInfoAttribute(string caption, string module, int securityId)
			: this(null, caption, module, securityId)
		{
		}

		public string Caption
		{
			get
			{
				if (_resourceType == null)
					return _caption;
				PropertyInfo property = _resourceType.GetProperty(_caption, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
				return property != null ? (string)property.GetValue(null, null) : _caption;
			}
		}

		public string Module
		{
			get { return _module; }
		}

		public int SecurityId
		{
			get { return _securityId; }
		}

		/// <summary>
		/// O atributo da classe da action (ou de uma classe base); null quando não tem.
		/// </summary>
		public static ActionInfoAttribute GetInstanceAttribute(Type actionType)
		{
			return (ActionInfoAttribute)Attribute.GetCustomAttribute(actionType, typeof(ActionInfoAttribute), true);
		}
	}
}
