using System.Data;

namespace CyroTro
{
	/// <summary>
	/// Servidor dos filtros guardados.
	/// </summary>
	public interface IRMSFilterServer
	{
		/// <summary>
		/// As coligadas (CODCOLIGADA, NOME) para onde um filtro pode ser copiado.
		/// </summary>
		DataTable GetColigadaList();

		/// <summary>
		/// Os filtros da tabela na coligada: os do usuário e os globais (ID, NOME, ACESSO,
		/// MOSTRABARRA, IMAGEM, EXPRESSAO).
		/// </summary>
		DataTable GetFilterList(int codColigada, string codUsuario, string aplicacao, string tabela);

		/// <summary>
		/// Grava o filtro (id 0: um novo) e devolve o seu id; um filtro de mesmo nome na coligada
		/// é trocado quando replaceExisting, senão é um erro.
		/// </summary>
		int SaveFilter(int id, int codColigada, string codUsuario, string aplicacao, string tabela, string nome,
			int acesso, bool mostraBarra, byte[] imagem, string expressao, bool replaceExisting);

		void DeleteFilter(int id);
	}
}
