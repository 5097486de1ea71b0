/*
 * Carries the criteria of a CEP search as six string properties that start empty; the class is
 * marked [Serializable] so instances can be serialized whole.
 */
using System;

namespace CyroTro
{
	/// <summary>
	/// Filtros de uma busca de CEP; os vazios não filtram.
	/// </summary>
	[Serializable]
	public class CEPInfoRequest
	{
		private string _uf = "";
		private string _localidade = "";
		private string _bairro = "";
		private string _tipoLogradouro = "";
		private string _logradouro = "";
		private string _cep = "";

		/// <summary>
		/// Unlike CEPInfoResponse, these setters store null as given, so a property that starts as
		/// "" can later read as null.
		/// </summary>
		public string UF
		{
			get { return _uf; }
			set { _uf = value; }
		}

		public string Localidade
		{
			get { return _localidade; }
			set { _localidade = value; }
		}

		public string Bairro
		{
			get { return _bairro; }
			set { _bairro = value; }
		}

		public string TipoLogradouro
		{
			get { return _tipoLogradouro; }
			set { _tipoLogradouro = value; }
		}

		public string Logradouro
		{
			get { return _logradouro; }
			set { _logradouro = value; }
		}

		public string CEP
		{
			get { return _cep; }
			set { _cep = value; }
		}
	}
}
