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

		/// <summary>
		/// A action consome uma licença ao ser executada.
		/// </summary>
		public bool MustConsumeLicence { get; set; }

		public void ReleaseLicence()
		{
			// The licence call is joined by the licence gate.
		}

		/// <summary>
		/// Verifica se o usuário pode executar a action; lança uma exceção quando não pode. O
		/// projeto não tem servidor de permissões por action: todas são permitidas.
		/// </summary>
		public void CheckPermission()
		{
		}

		/// <summary>
		/// Verificação feita antes de executar um processo: a permissão do usuário.
		/// </summary>
		protected bool CheckExecution()
		{
			CheckPermission();
			return true;
		}

		/// <summary>
		/// Chamado antes de um lookup desta action; a action pode acrescentar valores às colunas.
		/// </summary>
		public virtual void BeforeLookup(BeforeLookupArgs args)
		{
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
