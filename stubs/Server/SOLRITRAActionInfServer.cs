// Stand-in for the application server: the detail actions configured for an action, kept in the
// GACTIONDETAIL table of the alias's database (rows entered by the user or a test).
using System;
using System.Data;
using Mono.Data.Sqlite;
using CyroTro.Client;

namespace CyroTro.Server
{
	public class SOLRITRAActionInfServer : IRMSActionInfServer
	{
		/// <summary>
		/// As linhas da action para a coligada, o sistema e o usuário (ou de todos, com esses
		/// campos vazios).
		/// </summary>
		public DataTable LoadDetailActions(int codColigada, string codSistema, string codUsuario, string actionName)
		{
			DataTable table = new DataTable("GACTIONDETAIL");
			foreach (string name in new string[] { "IDACTION", "IDDETAILACTION", "DETAILTYPE", "MASTERFIELDS", "DETAILFIELDS", "ENTRYPARAMETERS", "GROUPNAME", "REQUIRED", "AUTOLOAD" })
				table.Columns.Add(name, typeof(string));
			table.Columns.Add("GROUPINDEX", typeof(int));
			table.Columns.Add("NIVEL", typeof(int));
			using (SqliteConnection connection = SOLRITRAServerData.Open(SOLRITRASession.Context.Alias))
			{
				SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS GACTIONDETAIL (IDACTION TEXT, IDDETAILACTION TEXT, DETAILTYPE TEXT, MASTERFIELDS TEXT, DETAILFIELDS TEXT, ENTRYPARAMETERS TEXT, GROUPINDEX INTEGER, GROUPNAME TEXT, NIVEL INTEGER, REQUIRED TEXT, AUTOLOAD TEXT, CODCOLIGADA INTEGER, CODSISTEMA TEXT, CODUSUARIO TEXT)");
				using (SqliteCommand command = new SqliteCommand(
					"SELECT * FROM GACTIONDETAIL WHERE IDACTION = @action AND (CODCOLIGADA IS NULL OR CODCOLIGADA = @coligada) AND (CODSISTEMA IS NULL OR CODSISTEMA = @sistema) AND (CODUSUARIO IS NULL OR CODUSUARIO = @usuario) ORDER BY NIVEL", connection))
				{
					command.Parameters.AddWithValue("@action", actionName);
					command.Parameters.AddWithValue("@coligada", codColigada);
					command.Parameters.AddWithValue("@sistema", codSistema);
					command.Parameters.AddWithValue("@usuario", codUsuario);
					using (SqliteDataReader reader = command.ExecuteReader())
						while (reader.Read())
						{
							DataRow row = table.NewRow();
							foreach (DataColumn column in table.Columns)
								if (reader[column.ColumnName] != DBNull.Value)
									row[column] = Convert.ChangeType(reader[column.ColumnName], column.DataType);
							table.Rows.Add(row);
						}
				}
			}
			return table;
		}
	}
}
