using System;
using System.Collections.Generic;
using CyroTro.Jobs;

namespace CyroTro.ImpExp
{
	/// <summary>
	/// Parâmetros do processo de importação de objetos.
	/// </summary>
	[Serializable]
	public class SOLRITRAImpExpImportProcParam : SOLRITRAParamsProc
	{
		private bool _hasContext = true;
		private List<string> _importFiles = new List<string>();

		[ParamsProc(DisplayName = "Provider", Visible = true)]
		public string ProviderName { get; set; }

		/// <summary>
		/// O filtro dos arquivos (como o de um OpenFileDialog).
		/// </summary>
		public string ExtensionName { get; set; }

		/// <summary>
		/// A importação vem de uma sessão (coligada, sistema e usuário atuais existem).
		/// </summary>
		public bool HasContext
		{
			get { return _hasContext; }
			set { _hasContext = value; }
		}

		[ParamsProc(DisplayName = "Pasta", Visible = true)]
		public string ImportFilesPath { get; set; }

		public List<string> ImportFiles
		{
			get { return _importFiles; }
		}

		/// <summary>
		/// Os objetos a importar, com os destinos de cada um.
		/// </summary>
		public SOLRITRAImpExpData ImpExpData { get; set; }
	}

	/// <summary>
	/// Parâmetros de um processo de exportação de objetos; ExportData recebe os objetos
	/// exportados.
	/// </summary>
	[Serializable]
	public class SOLRITRAImpExpExportProcParam : SOLRITRAParamsProc
	{
		private SOLRITRAImpExpData _exportData = new SOLRITRAImpExpData();

		[ParamsProc(DisplayName = "Provider", Visible = true)]
		public string ProviderName { get; set; }

		public string ExtensionName { get; set; }

		[ParamsProc(DisplayName = "CNPJ", Visible = true)]
		public string ExportCNPJ { get; set; }

		[ParamsProc(DisplayName = "Número de registro", Visible = true)]
		public string ExportNSerie { get; set; }

		[ParamsProc(DisplayName = "Usuário", Visible = true)]
		public string ExportUserName { get; set; }

		[ParamsProc(DisplayName = "Data", Visible = true)]
		public DateTime ExportDateTime { get; set; }

		[ParamsProc(DisplayName = "Versão", Visible = true)]
		public string ExportProductVersion { get; set; }

		public SOLRITRAImpExpData ExportData
		{
			get { return _exportData; }
			set { _exportData = value; }
		}
	}
}
