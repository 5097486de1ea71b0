using System;
using System.Collections.Generic;
using System.Data;
using CyroTro.Client;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Tipo de um campo complementar (coluna TIPO das definições: T, I, F, D, M).
	/// </summary>
	public enum SOLRITRAUserFieldType
	{
		String,
		Integer,
		Float,
		Date,
		Memo
	}

	/// <summary>
	/// Um campo complementar definido para uma tabela.
	/// </summary>
	public class SOLRITRAUserField
	{
		public bool Active = true;
		public string FieldName = "";
		public string Caption = "";
		public SOLRITRAUserFieldType FieldType = SOLRITRAUserFieldType.String;
		public int Size;
		public object DefaultValue;
		public string LookupTable = "";
		public int LookupTableColigada;
		public string LookupTableAplicacao = "";
	}

	/// <summary>
	/// Os campos complementares de uma tabela de uma aplicação, da coligada e os comuns (coligada
	/// 0), lidos das definições (servidor SOLRITRAUserFieldsDefComplServer).
	/// </summary>
	public class SOLRITRAUserFields : List<SOLRITRAUserField>
	{
		private const string DataServerName = "SOLRITRAUserFieldsDefComplServer";
		private SOLRITRAContext _context;

		public string CodAplicacao = "";
		public int CodColigada;
		public string TableName = "";

		public SOLRITRAUserFields(SOLRITRAContext context)
		{
			_context = context;
			CodColigada = context.CodColigada;
		}

		public void LoadFields()
		{
			Clear();
			DataSet dataSet = new DataSet();
			new SOLRITRADataClient(DataServerName).ReadView(dataSet, SOLRITRAFilter.CreateFilter(
				"(CODCOLIGADA = :CODCOLIGADA OR CODCOLIGADA = 0) AND APLICACAO = :APLICACAO AND TABDADOS = :TABDADOS",
				CodColigada, CodAplicacao, TableName), null);
			foreach (DataRow row in dataSet.Tables[0].Rows)
			{
				SOLRITRAUserField field = new SOLRITRAUserField();
				field.FieldName = Convert.ToString(row["NOMECOLUNA"]);
				field.Caption = Convert.ToString(row["DESCRICAO"]);
				field.FieldType = (SOLRITRAUserFieldType)Math.Max(0, "TIFDM".IndexOf(SOLRITRAConvert.ToString(row["TIPO"])));
				field.Size = SOLRITRAConvert.ToInt32(row["TAMANHO"]);
				field.Active = SOLRITRAConvert.ToBoolean(row["ATIVO"], true);
				Add(field);
			}
		}
	}
}
