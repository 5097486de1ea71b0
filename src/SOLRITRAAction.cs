using System;
using System.ComponentModel;
using CyroTro.Client;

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
				if (CheckExecution())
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
				if (CheckExecution())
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

		private bool _licenceHeld;
		private int _licenceLoginId;

		/// <summary>
		/// Pede a licença do módulo da action ao servidor de licenças; uma recusa passa pelo
		/// diálogo de licenças (SOLRITRAFormValrelinLicenceMan), que cancela a action quando não
		/// resolve. Devolve falso quando a action não pode seguir.
		/// </summary>
		private bool ConsumeLicence()
		{
			if (!MustConsumeLicence || _licenceHeld)
				return true;
			SOLRITRAContext context = SOLRITRASession.Context;
			ActionInfoAttribute info = ActionInfoAttribute.GetInstanceAttribute(GetType());
			string module = info != null ? info.Module : context.CodSistema;
			int returnCode = 0;
			string message = "";
			int loginId = SOLRITRALicence.GetLicence(context.CodColigada, module, context.CodUsuario, "WinForms", ref returnCode, ref message);
			if (returnCode < 0 && !SOLRITRAFormValrelinLicenceMan.Execute(out loginId, module, ref returnCode, ref message))
				return false;
			_licenceLoginId = loginId;
			_licenceHeld = true;
			return true;
		}

		/// <summary>
		/// Devolve a licença consumida pela action, quando há uma.
		/// </summary>
		public void ReleaseLicence()
		{
			if (_licenceHeld)
			{
				_licenceHeld = false;
				SOLRITRALicence.ReleaseLicence(_licenceLoginId);
			}
		}

		/// <summary>
		/// Verifica se o usuário pode ver a action (id de segurança do ActionInfo); lança uma
		/// exceção quando não pode.
		/// </summary>
		public void CheckPermission()
		{
			ActionInfoAttribute info = ActionInfoAttribute.GetInstanceAttribute(GetType());
			if (info == null)
				return;
			SOLRITRAContext context = SOLRITRASession.Context;
			if (!new SOLRITRASecurity(context.CodColigada, context.CodUsuario, info.SecurityId, context.CodSistema, 0).AllowView)
				throw new SOLRITRAApplicationException(string.Format("O usuário {0} não tem permissão para executar \"{1}\".", context.CodUsuario, Caption));
		}

		/// <summary>
		/// Verificação feita antes de executar: a permissão do usuário e a licença, quando a
		/// action consome uma.
		/// </summary>
		protected bool CheckExecution()
		{
			CheckPermission();
			return ConsumeLicence();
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
