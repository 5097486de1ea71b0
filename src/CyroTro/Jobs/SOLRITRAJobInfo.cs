/*
 * Turns a row of the job list into typed properties, mapping DBNull to empty text,
 * DateTime.MinValue, zero or a null status. It also converts process parameters to and from
 * base-64 text of a BinaryFormatter stream. The text that ParamsToText produces is what
 * LoadFromRow reads back through ParamsFromText from the Parametros column.
 */
using System;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace CyroTro.Jobs
{
	/// <summary>
	/// Um job lido de uma linha da lista de jobs.
	/// </summary>
	public class SOLRITRAJobInfo
	{
		public SOLRITRAJobID JobID { get; set; }
		public string Nome { get; set; }
		public string CodUsuario { get; set; }
		public DateTime DataCriacao { get; set; }
		public int IDExecucao { get; set; }
		public DateTime DataProgramada { get; set; }
		public SOLRITRAJobStatus? Status { get; set; }
		public string Servidor { get; set; }
		public string MensagemStatus { get; set; }
		/// <summary>
		/// O nome do servidor do processo.
		/// </summary>
		public string ClasseProcesso { get; set; }
		public string ClasseParametros { get; set; }
		/// <summary>
		/// O padrão de repetição guardado (RecurrencePattern.ToString); vazio sem repetição.
		/// </summary>
		public string Recorrencia { get; set; }
		public SOLRITRAParamsProc Parametros { get; set; }

		public void LoadFromRow(DataRow row)
		{
			// IDJob is converted with no DBNull check, so every row passed in must carry an id.
			JobID = new SOLRITRAJobID(Convert.ToInt32(row["IDJob"]));
			Nome = Text(row, "Nome");
			CodUsuario = Text(row, "CodUsuario");
			DataCriacao = Date(row, "DataCriacao");
			IDExecucao = row["IDExecucao"] == DBNull.Value ? 0 : Convert.ToInt32(row["IDExecucao"]);
			DataProgramada = Date(row, "DataProgramada");
			if (row["Status"] == DBNull.Value)
				Status = null;
			else
				Status = (SOLRITRAJobStatus)Convert.ToInt32(row["Status"]);
			Servidor = Text(row, "Servidor");
			MensagemStatus = Text(row, "MensagemStatus");
			ClasseProcesso = Text(row, "ClasseProcesso");
			ClasseParametros = Text(row, "ClasseParametros");
			// The Recorrencia and Parametros columns may be missing from the row's table. A
			// missing Recorrencia becomes empty text, which RecurrencePattern.Parse reads as no
			// repetition. A missing Parametros leaves the parameters null.
			Recorrencia = row.Table.Columns.Contains("Recorrencia") ? Text(row, "Recorrencia") : "";
			Parametros = row.Table.Columns.Contains("Parametros") ? ParamsFromText(Text(row, "Parametros")) : null;
		}

		private static string Text(DataRow row, string column)
		{
			return row[column] == DBNull.Value ? "" : Convert.ToString(row[column]);
		}

		private static DateTime Date(DataRow row, string column)
		{
			return row[column] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(row[column]);
		}

		/// <summary>
		/// Os parâmetros serializados como são guardados com o job (base 64).
		/// </summary>
		public static string ParamsToText(SOLRITRAParamsProc parameters)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				new BinaryFormatter().Serialize(stream, parameters);
				return Convert.ToBase64String(stream.ToArray());
			}
		}

		public static SOLRITRAParamsProc ParamsFromText(string text)
		{
			// Null or empty text gives null parameters. This also covers a DBNull Parametros cell,
			// because Text turns it into "".
			if (string.IsNullOrEmpty(text))
				return null;
			using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(text)))
				return (SOLRITRAParamsProc)new BinaryFormatter().Deserialize(stream);
		}
	}
}
