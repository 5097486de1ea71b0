using System;
using System.Collections.Generic;
using CyroTro.Client;
using CyroTro.Jobs;

namespace CyroTro
{
	/// <summary>
	/// Parâmetros de um processo, enviados ao servidor de processos. O servidor de jobs guarda o
	/// objeto serializado com o job e o entrega ao processo quando o executa.
	/// </summary>
	[Serializable]
	public class SOLRITRAParamsProc
	{
		private List<object[]> _primaryKeyList = new List<object[]>();
		private string[] _primaryKeyNames = new string[0];

		/// <summary>
		/// As chaves das linhas selecionadas, uma por linha, na ordem de PrimaryKeyNames.
		/// </summary>
		public List<object[]> PrimaryKeyList
		{
			get { return _primaryKeyList; }
			set { _primaryKeyList = value ?? new List<object[]>(); }
		}

		public string[] PrimaryKeyNames
		{
			get { return _primaryKeyNames; }
			set { _primaryKeyNames = value ?? new string[0]; }
		}

		/// <summary>
		/// Nome do servidor de processos que executa o job.
		/// </summary>
		public string ServerName { get; set; }

		[ParamsProc(DisplayName = "Processo", Visible = true)]
		public string ProcessName { get; set; }

		public string ActionName { get; set; }

		/// <summary>
		/// O job aparece no monitor de jobs (execução sem espera).
		/// </summary>
		public bool UseJobMonitor { get; set; }

		/// <summary>
		/// Quem executa a action espera o fim do job.
		/// </summary>
		public bool SyncExecution { get; set; }

		[ParamsProc(DisplayName = "Enviar e-mail ao concluir", Visible = true)]
		public bool SendMail { get; set; }

		/// <summary>
		/// O contexto de quem submeteu o job (alias, coligada, usuário, sistema); o processo roda
		/// com ele.
		/// </summary>
		public SOLRITRAContext Context { get; set; }

		/// <summary>
		/// O job desta execução; preenchido pelo servidor de jobs ao executar.
		/// </summary>
		public SOLRITRAJobID JobID { get; set; }

		/// <summary>
		/// Preenche valores calculados antes da execução.
		/// </summary>
		public virtual void Initialize()
		{
		}

		/// <summary>
		/// Verifica os parâmetros; lança SOLRITRAException quando não servem.
		/// </summary>
		public virtual void Validate()
		{
		}
	}
}
