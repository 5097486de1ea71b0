using System;
using System.ComponentModel;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Base das actions executadas pelo nome (SOLRITRAApplication.Execute, SOLRITRABroker).
	/// </summary>
	public class SOLRITRAAction : Component
	{
		/// <summary>
		/// Executa a action; um cancelamento (SOLRITRAAbortException) encerra sem mensagem.
		/// </summary>
		public void Execute()
		{
			try
			{
				DoExecute();
			}
			catch (SOLRITRAAbortException)
			{
			}
		}

		public void Execute(string parameters)
		{
			try
			{
				DoExecuteWithParams(parameters);
			}
			catch (SOLRITRAAbortException)
			{
			}
		}

		protected virtual void DoExecute()
		{
		}

		/// <summary>
		/// Sem tratamento próprio dos parâmetros, a action executa normalmente.
		/// </summary>
		protected virtual void DoExecuteWithParams(string parameters)
		{
			DoExecute();
		}

		public string Caption
		{
			get
			{
				ActionInfoAttribute info = ActionInfoAttribute.GetInstanceAttribute(GetType());
				return info != null ? info.Caption : GetType().Name;
			}
		}
	}
}
