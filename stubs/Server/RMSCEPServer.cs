// Stand-in for the application server: the postal-code (CEP) server, over the GCEP table of the
// alias's database (rows entered by the user or by a test).
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Mono.Data.Sqlite;
using CyroTro.Client;

namespace CyroTro.Server
{
	public class RMSCEPServer : IRMSCEPServer
	{
		public bool IsCEPAvailable()
		{
			return true;
		}

		public CEPInfoResponse CEPSearchByCode(string cep)
		{
			CEPInfoRequest request = new CEPInfoRequest();
			request.CEP = cep;
			DataTable table = CEPSearch(request);
			CEPInfoResponse response = table.Rows.Count > 0 ? GetCEPFromRow(table, 0) : new CEPInfoResponse();
			response.RegCount = table.Rows.Count;
			return response;
		}

		/// <summary>
		/// O CEP é comparado só pelos dígitos e a UF por igualdade; os demais filtros acham o texto
		/// em qualquer parte do campo.
		/// </summary>
		public DataTable CEPSearch(CEPInfoRequest request)
		{
			StringBuilder sql = new StringBuilder("SELECT CEP, UF, LOCALIDADE, BAIRRO, TIPOLOGRADOURO, LOGRADOURO, COMPLEMENTO, CODLOCALIDADE, CODMUNICIPIO, TIPOLOCALIDADE FROM GCEP WHERE 1 = 1");
			List<object> parameters = new List<object>();
			string digits = Digits(request.CEP);
			if (digits.Length > 0)
				Filter(sql, parameters, "REPLACE(CEP, '-', '') = @cep", "@cep", digits);
			if (!string.IsNullOrEmpty(request.UF))
				Filter(sql, parameters, "UPPER(UF) = UPPER(@uf)", "@uf", request.UF.Trim());
			if (!string.IsNullOrEmpty(request.Localidade))
				Filter(sql, parameters, "LOCALIDADE LIKE @localidade", "@localidade", "%" + request.Localidade.Trim() + "%");
			if (!string.IsNullOrEmpty(request.Bairro))
				Filter(sql, parameters, "BAIRRO LIKE @bairro", "@bairro", "%" + request.Bairro.Trim() + "%");
			if (!string.IsNullOrEmpty(request.TipoLogradouro))
				Filter(sql, parameters, "TIPOLOGRADOURO LIKE @tipo", "@tipo", "%" + request.TipoLogradouro.Trim() + "%");
			if (!string.IsNullOrEmpty(request.Logradouro))
				Filter(sql, parameters, "LOGRADOURO LIKE @logradouro", "@logradouro", "%" + request.Logradouro.Trim() + "%");
			sql.Append(" ORDER BY CEP, LOGRADOURO");

			using (SqliteConnection connection = SOLRITRAServerData.Open(SOLRITRASession.Context.Alias))
			{
				SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS GCEP (CEP TEXT, UF TEXT, LOCALIDADE TEXT, BAIRRO TEXT, TIPOLOGRADOURO TEXT, LOGRADOURO TEXT, COMPLEMENTO TEXT, CODLOCALIDADE TEXT, CODMUNICIPIO TEXT, TIPOLOCALIDADE TEXT)");
				return SOLRITRAServerData.Query(connection, "GCEP", sql.ToString(), parameters.ToArray());
			}
		}

		public CEPInfoResponse GetCEPFromRow(DataTable table, int rowIndex)
		{
			DataRow row = table.Rows[rowIndex];
			CEPInfoResponse response = new CEPInfoResponse();
			response.AchouRegistro = true;
			response.RegCount = 1;
			response.UF = Convert.ToString(row["UF"]);
			response.Nome = Convert.ToString(row["LOCALIDADE"]);
			response.CodLocalidade = Convert.ToString(row["CODLOCALIDADE"]);
			response.CodMunicipio = Convert.ToString(row["CODMUNICIPIO"]);
			response.DescTipoLocalidade = Convert.ToString(row["TIPOLOCALIDADE"]);
			response.Bairro = Convert.ToString(row["BAIRRO"]);
			response.TipoLogradouro = Convert.ToString(row["TIPOLOGRADOURO"]);
			response.NomeLogradouro = Convert.ToString(row["LOGRADOURO"]);
			response.ComplLogradouro = Convert.ToString(row["COMPLEMENTO"]);
			return response;
		}

		private static void Filter(StringBuilder sql, List<object> parameters, string condition, string name, object value)
		{
			sql.Append(" AND ").Append(condition);
			parameters.Add(name);
			parameters.Add(value);
		}

		private static string Digits(string text)
		{
			StringBuilder digits = new StringBuilder();
			foreach (char c in text ?? "")
				if (char.IsDigit(c))
					digits.Append(c);
			return digits.ToString();
		}
	}
}
