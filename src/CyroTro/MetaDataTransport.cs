using System;
using System.Runtime.Remoting.Messaging;

namespace CyroTro
{
	/// <summary>
	/// Dados levados ao servidor no contexto da chamada ("DataTransp"): o módulo da action.
	/// </summary>
	[Serializable]
	public class MetaDataTransport : ILogicalThreadAffinative
	{
		private string _actionModule;

		public string ActionModule
		{
			get { return _actionModule; }
			set { _actionModule = value; }
		}
	}
}
