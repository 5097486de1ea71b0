using System;

namespace CyroTro.Client
{
	/// <summary>
	/// Contexto da sessão: usuário, alias, coligada, sistema e data de trabalho.
	/// </summary>
	[Serializable]
	public class SOLRITRAContext
	{
		private string _alias = "";
		private string _codUsuario = "";
		private string _codSistema = "G";
		private int _codColigada = 0;
		private DateTime _dataSistema = DateTime.Today;
		private SOLRITRAEnvironment _environment = SOLRITRAEnvironment.WinForms;

		public string Alias
		{
			get { return _alias; }
			set { _alias = value; }
		}

		public string CodUsuario
		{
			get { return _codUsuario; }
			set { _codUsuario = value; }
		}

		public string CodSistema
		{
			get { return _codSistema; }
			set { _codSistema = value; }
		}

		public int CodColigada
		{
			get { return _codColigada; }
			set { _codColigada = value; }
		}

		public DateTime DataSistema
		{
			get { return _dataSistema; }
			set { _dataSistema = value; }
		}

		public SOLRITRAEnvironment Environment
		{
			get { return _environment; }
			set { _environment = value; }
		}
	}
}
