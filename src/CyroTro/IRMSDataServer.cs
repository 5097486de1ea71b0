using System.Collections;
using System.Data;
using CyroTro.Client;

namespace CyroTro
{
	/// <summary>
	/// Servidor de dados de uma tabela (um por DataServerName): esquema, visão filtrada, registro
	/// pela chave e gravação.
	/// </summary>
	public interface IRMSDataServer : IRMSServer
	{
		/// <summary>
		/// A visão (lista) dos registros; filter é { expressão SQL com :NOME, valores... } ou null.
		/// </summary>
		DataSet ReadView(SOLRITRAContext context, object[] filter, object ownerData);

		DataSet ReadLookupView(SOLRITRAContext context, object[] filter, object ownerData);

		object[] ReadLookupValues(ReadLookupValuesEventArgs args);

		Hashtable GetLookupOptions(SOLRITRAContext context, object ownerData);

		/// <summary>
		/// O esquema, com os metadados (DataProps) das tabelas e colunas, sem linhas.
		/// </summary>
		DataSet ReadSchema(SOLRITRAContext context, object ownerData);

		/// <summary>
		/// O registro da chave pk; com pk nulo, o esquema com os valores padrão de um registro novo.
		/// </summary>
		DataSet ReadRecord(SOLRITRAContext context, object[] pk, object ownerData);

		/// <summary>
		/// Grava as linhas alteradas (inseridas, alteradas, excluídas); o DataSet volta com os
		/// valores gerados e, se houver, o aviso DsProps.AVISO.
		/// </summary>
		void SaveRecord(SOLRITRAContext context, ref DataSet dataSet, object ownerData);

		/// <summary>
		/// O DataSet (vazio) com a estrutura das tabelas do servidor.
		/// </summary>
		void GetDataSet(ref DataSet dataSet);
	}
}
