using System;
using System.Data;

namespace CyroTro
{
	/// <summary>
	/// Um alerta disparado para o usuário: a action que abre os registros e os dados que o
	/// dispararam.
	/// </summary>
	[Serializable]
	public class AlertInfo
	{
		private int _codAlerta;
		private string _action = "";
		private string _description = "";
		private DataSet _data;
		private string _primaryKey = "";

		public int CodAlerta
		{
			get { return _codAlerta; }
			set { _codAlerta = value; }
		}

		/// <summary>
		/// Nome da action de visão que abre o registro de uma linha dos dados.
		/// </summary>
		public string Action
		{
			get { return _action; }
			set { _action = value; }
		}

		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		/// <summary>
		/// As linhas que dispararam o alerta, na primeira tabela.
		/// </summary>
		public DataSet Data
		{
			get { return _data; }
			set { _data = value; }
		}

		/// <summary>
		/// As colunas da chave do registro nos dados, separadas por ';'; vazio quando não há.
		/// </summary>
		public string PrimaryKey
		{
			get { return _primaryKey; }
			set { _primaryKey = value; }
		}
	}
}
