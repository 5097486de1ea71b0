using System;
using System.Collections.Generic;

namespace CyroTro.ImpExp
{
	/// <summary>
	/// Um objeto exportado: o provider que o exporta e importa, seus dados, os objetos de que
	/// depende e os parâmetros da importação (destinos escolhidos no wizard).
	/// </summary>
	[Serializable]
	public class SOLRITRAImpExpDataItem
	{
		private List<SOLRITRAImpExpDataItem> _dependenceItens = new List<SOLRITRAImpExpDataItem>();
		private Dictionary<string, object> _importParams = new Dictionary<string, object>();
		private Dictionary<string, object> _parentImportParams = new Dictionary<string, object>();

		public SOLRITRAImpExpDataItem()
		{
		}

		public SOLRITRAImpExpDataItem(string provider, object data)
		{
			Provider = provider;
			Data = data;
		}

		/// <summary>
		/// O nome do servidor do provider (IRMSImpExpProvider).
		/// </summary>
		public string Provider { get; set; }

		/// <summary>
		/// Os dados do objeto, como o provider os grava.
		/// </summary>
		public object Data { get; set; }

		public bool IsDependence { get; set; }

		public List<SOLRITRAImpExpDataItem> DependenceItens
		{
			get { return _dependenceItens; }
		}

		public Dictionary<string, object> ImportParams
		{
			get { return _importParams; }
		}

		public Dictionary<string, object> ParentImportParams
		{
			get { return _parentImportParams; }
			set { _parentImportParams = value ?? new Dictionary<string, object>(); }
		}
	}
}
