/*
 * Holds the result of a CEP lookup: a found flag, a record count and nine text fields, with the
 * whole object marked [Serializable].
 */
using System;

namespace CyroTro
{
	/// <summary>
	/// Endereço de um CEP; os textos nunca são nulos.
	/// </summary>
	[Serializable]
	public class CEPInfoResponse
	{
		/// <summary>
		/// These start as false and zero, so a new instance reads as not found with no records
		/// until a caller sets them; the two are set separately and nothing keeps them consistent.
		/// </summary>
		private bool _achouRegistro = false;
		private int _regCount = 0;
		private string _uf = "";
		private string _nome = "";
		private string _codLocalidade = "";
		private string _codMunicipio = "";
		private string _descTipoLocalidade = "";
		private string _bairro = "";
		private string _tipoLogradouro = "";
		private string _nomeLogradouro = "";
		private string _complLogradouro = "";

		public bool AchouRegistro
		{
			get { return _achouRegistro; }
			set { _achouRegistro = value; }
		}

		public int RegCount
		{
			get { return _regCount; }
			set { _regCount = value; }
		}

		public string UF
		{
			get { return _uf; }
			// Null becomes "" in this setter and in every string setter below, so callers can
			// compare or join the texts without checking for null.
			set { _uf = value ?? ""; }
		}

		/// <summary>
		/// Nome da localidade (cidade).
		/// </summary>
		public string Nome
		{
			get { return _nome; }
			set { _nome = value ?? ""; }
		}

		public string CodLocalidade
		{
			get { return _codLocalidade; }
			set { _codLocalidade = value ?? ""; }
		}

		public string CodMunicipio
		{
			get { return _codMunicipio; }
			set { _codMunicipio = value ?? ""; }
		}

		public string DescTipoLocalidade
		{
			get { return _descTipoLocalidade; }
			set { _descTipoLocalidade = value ?? ""; }
		}

		public string Bairro
		{
			get { return _bairro; }
			set { _bairro = value ?? ""; }
		}

		public string TipoLogradouro
		{
			get { return _tipoLogradouro; }
			set { _tipoLogradouro = value ?? ""; }
		}

		public string NomeLogradouro
		{
			get { return _nomeLogradouro; }
			set { _nomeLogradouro = value ?? ""; }
		}

		public string ComplLogradouro
		{
			get { return _complLogradouro; }
			set { _complLogradouro = value ?? ""; }
		}
	}
}
