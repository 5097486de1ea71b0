using System.Data;

namespace CyroTro
{
	/// <summary>
	/// Servidor de CEP: busca endereços pelo CEP ou por partes do endereço.
	/// </summary>
	public interface IRMSCEPServer
	{
		bool IsCEPAvailable();

		/// <summary>
		/// RegCount diz quantos endereços têm o CEP; os dados são os do primeiro.
		/// </summary>
		CEPInfoResponse CEPSearchByCode(string cep);

		/// <summary>
		/// Os endereços que atendem aos filtros preenchidos, numa tabela (com a coluna "CEP") que
		/// não pertence a nenhum DataSet.
		/// </summary>
		DataTable CEPSearch(CEPInfoRequest request);

		CEPInfoResponse GetCEPFromRow(DataTable table, int rowIndex);
	}
}
