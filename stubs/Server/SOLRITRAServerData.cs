// Stand-in for the application server: the data store. One SQLite database per alias, in the
// data folder named by the configuration; the alias list (DbConfig) is a file in the same folder.
using System;
using System.Configuration;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace CyroTro.Server
{
	public static class SOLRITRAServerData
	{
		public static string DataFolder
		{
			get
			{
				string folder = ConfigurationManager.AppSettings["DataFolder"];
				if (string.IsNullOrEmpty(folder))
					folder = "data";
				folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder);
				Directory.CreateDirectory(folder);
				return folder;
			}
		}

		private static string AliasFile
		{
			get { return Path.Combine(DataFolder, "DbConfig.xml"); }
		}

		/// <summary>
		/// A lista de aliases; vazia quando o arquivo ainda não existe.
		/// </summary>
		public static DataSet LoadAliasData()
		{
			DataSet data = new DataSet("DbConfig");
			DataTable table = data.Tables.Add("DbConfig");
			foreach (string name in new string[] { "Alias", "DbType", "DbProvider", "DbServer", "DbName", "UserName", "Password" })
				table.Columns.Add(name, typeof(string));
			foreach (string name in new string[] { "RunService", "JobServerEnabled", "JobServerLocalOnly", "ChartAlertEnabled", "ChartHistoryEnabled", "RSSReaderMailEnabled" })
				table.Columns.Add(name, typeof(bool));
			foreach (string name in new string[] { "JobServerMaxThreads", "ChartAlertPollingInterval", "ChartHistoryPollingInterval", "RSSReaderMailPollingInterval" })
				table.Columns.Add(name, typeof(int));
			if (File.Exists(AliasFile))
				data.ReadXml(AliasFile, XmlReadMode.IgnoreSchema);
			data.AcceptChanges();
			return data;
		}

		public static void SaveAliasData(DataSet data)
		{
			data.Tables["DbConfig"].WriteXml(AliasFile);
		}

		public static DataRow FindAlias(string alias)
		{
			foreach (DataRow row in LoadAliasData().Tables["DbConfig"].Rows)
				if (string.Equals(row["Alias"] as string, alias, StringComparison.OrdinalIgnoreCase))
					return row;
			return null;
		}

		/// <summary>
		/// Abre o banco do alias; um banco novo recebe o usuário indicado na configuração.
		/// </summary>
		public static SqliteConnection Open(string alias)
		{
			if (string.IsNullOrEmpty(alias) || alias.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
				throw new ArgumentException(string.Format("Alias inválido: \"{0}\".", alias));
			SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(DataFolder, alias + ".db"));
			connection.Open();
			Execute(connection, "CREATE TABLE IF NOT EXISTS GUSUARIO (CODUSUARIO TEXT PRIMARY KEY, SENHA TEXT, SUPERVISOR INTEGER NOT NULL DEFAULT 0)");
			// Dois clientes que abrem juntos um alias novo o acham vazio; a segunda inclusão é ignorada.
			if (Convert.ToInt32(Scalar(connection, "SELECT COUNT(*) FROM GUSUARIO")) == 0)
				Execute(connection, "INSERT OR IGNORE INTO GUSUARIO (CODUSUARIO, SENHA, SUPERVISOR) VALUES (@user, @password, 1)",
					"@user", ConfigurationManager.AppSettings["FirstUser"],
					"@password", ConfigurationManager.AppSettings["FirstUserPassword"]);
			return connection;
		}

		/// <summary>
		/// O usuário tem o direito quando há uma linha em GPERMISSAO com o id de segurança e de
		/// execução.
		/// </summary>
		public static bool HasPermission(SqliteConnection connection, string codUsuario, int codColigada, string codSistema, int securityId, int executeId)
		{
			Execute(connection, "CREATE TABLE IF NOT EXISTS GPERMISSAO (CODUSUARIO TEXT, CODCOLIGADA INTEGER, CODSISTEMA TEXT, IDSEGURANCA INTEGER, IDEXECUCAO INTEGER)");
			return Convert.ToInt32(Scalar(connection,
				"SELECT COUNT(*) FROM GPERMISSAO WHERE CODUSUARIO = @user AND CODCOLIGADA = @coligada AND CODSISTEMA = @sistema AND IDSEGURANCA = @seguranca AND IDEXECUCAO = @execucao",
				"@user", codUsuario, "@coligada", codColigada, "@sistema", codSistema, "@seguranca", securityId, "@execucao", executeId)) > 0;
		}

		public static int Execute(SqliteConnection connection, string sql, params object[] parameters)
		{
			using (SqliteCommand command = Command(connection, sql, parameters))
				return command.ExecuteNonQuery();
		}

		public static object Scalar(SqliteConnection connection, string sql, params object[] parameters)
		{
			using (SqliteCommand command = Command(connection, sql, parameters))
				return command.ExecuteScalar();
		}

		/// <summary>
		/// As linhas da consulta numa tabela de nome name, com as colunas que a consulta dá.
		/// </summary>
		public static DataTable Query(SqliteConnection connection, string name, string sql, params object[] parameters)
		{
			DataTable table = new DataTable(name);
			using (SqliteCommand command = Command(connection, sql, parameters))
			using (SqliteDataReader reader = command.ExecuteReader())
			{
				// Rows are copied one by one: a reader's key information (joins, keys of
				// the query's tables) is not a constraint of the result.
				for (int i = 0; i < reader.FieldCount; i++)
					table.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
				while (reader.Read())
				{
					object[] values = new object[reader.FieldCount];
					reader.GetValues(values);
					table.Rows.Add(values);
				}
			}
			return table;
		}

		/// <summary>
		/// Os parâmetros vêm em pares: nome, valor.
		/// </summary>
		public static SqliteCommand Command(SqliteConnection connection, string sql, object[] parameters)
		{
			SqliteCommand command = new SqliteCommand(sql, connection);
			for (int i = 0; i < parameters.Length; i += 2)
				command.Parameters.AddWithValue((string)parameters[i], parameters[i + 1] ?? DBNull.Value);
			return command;
		}
	}
}
