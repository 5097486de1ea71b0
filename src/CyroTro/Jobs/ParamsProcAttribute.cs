using System;

namespace CyroTro.Jobs
{
	/// <summary>
	/// Marca uma propriedade de parâmetros de processo: o nome mostrado e se aparece na ficha do
	/// job.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class ParamsProcAttribute : Attribute
	{
		private string _displayName;

		public ParamsProcAttribute()
		{
		}

		public ParamsProcAttribute(string displayName)
		{
			_displayName = displayName;
		}

		public string DisplayName
		{
			get { return _displayName; }
			set { _displayName = value; }
		}

		public bool Visible { get; set; }
	}
}
