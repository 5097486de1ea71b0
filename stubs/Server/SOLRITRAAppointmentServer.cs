// Stand-in for the application server: the calendar. The appointment process reads the rows of
// a view (its data server, with the view's filter) and keeps one appointment per row in GAGENDA of
// the alias's database, for the user who sent them; sending the same view again replaces them.
using System;
using System.Data;
using System.Globalization;
using CyroTro.Jobs;
using Mono.Data.Sqlite;

namespace CyroTro.Server
{
	public class SOLRITRAAppointmentServer : SOLRITRAProcessServer, IRMSAppointmentServer
	{
		public override SOLRITRAParamsProc ReadParams(object ownerData)
		{
			return new SOLRITRAParamsAppointmentProvider();
		}

		public override void Execute(SOLRITRAParamsProc parameters, SOLRITRAJobExecution job)
		{
			SOLRITRAParamsAppointmentProvider p = (SOLRITRAParamsAppointmentProvider)parameters;
			IRMSDataServer dataServer = string.IsNullOrEmpty(p.DataServerName) ? null :
				(IRMSDataServer)SOLRITRABroker.CreateRemoteObject(typeof(IRMSDataServer), p.DataServerName);
			if (dataServer == null)
				throw new SOLRITRAException(string.Format("A visão {0} não tem servidor de dados.", p.TargetActionName));
			object[] filter = null;
			if (!string.IsNullOrEmpty(p.Filter))
			{
				object[] values = p.Parameters ?? new object[0];
				filter = new object[values.Length + 1];
				filter[0] = p.Filter;
				values.CopyTo(filter, 1);
			}
			DataTable rows = dataServer.ReadView(p.Context, filter, null).Tables[0];
			if (!rows.Columns.Contains(p.DateColumn))
				throw new SOLRITRAException(string.Format("A visão não tem a coluna {0}.", p.DateColumn));
			bool hasLabel = !string.IsNullOrEmpty(p.Label) && rows.Columns.Contains(p.Label);

			int count = 0;
			using (SqliteConnection connection = Open(p.Context.Alias))
			using (SqliteTransaction transaction = connection.BeginTransaction())
			{
				SOLRITRAServerData.Execute(connection, "DELETE FROM GAGENDA WHERE CODUSUARIO = @user AND ACAO = @acao",
					"@user", p.Context.CodUsuario, "@acao", p.TargetActionName);
				foreach (DataRow row in rows.Rows)
				{
					if (!(row[p.DateColumn] is DateTime))
						continue;
					DateTime start = (DateTime)row[p.DateColumn];
					DateTime end = start.TimeOfDay == TimeSpan.Zero ? start.AddDays(1) : start.AddMinutes(30);
					string subject = hasLabel && row[p.Label] != DBNull.Value ? Convert.ToString(row[p.Label]) : p.Description;
					SOLRITRAServerData.Execute(connection,
						"INSERT INTO GAGENDA (CODUSUARIO, INICIO, FIM, ASSUNTO, DESCRICAO, COR, ACAO) VALUES (@user, @inicio, @fim, @assunto, @descricao, @cor, @acao)",
						"@user", p.Context.CodUsuario, "@inicio", Text(start), "@fim", Text(end), "@assunto", subject,
						"@descricao", p.Description, "@cor", p.Color.ToArgb(), "@acao", p.TargetActionName);
					count++;
				}
				transaction.Commit();
			}
			job.SetProgress(100, "Concluído");
			job.Message = string.Format("{0} compromisso(s) enviado(s) para a agenda.", count);
		}

		public DataTable GetAppointments(string codUsuario, DateTime start, DateTime end)
		{
			DataTable table = new DataTable("GAGENDA");
			table.Columns.Add("INICIO", typeof(DateTime));
			table.Columns.Add("FIM", typeof(DateTime));
			table.Columns.Add("ASSUNTO", typeof(string));
			table.Columns.Add("DESCRICAO", typeof(string));
			table.Columns.Add("COR", typeof(int));
			table.Columns.Add("ACAO", typeof(string));
			using (SqliteConnection connection = Open(CyroTro.Client.SOLRITRASession.Context.Alias))
			using (SqliteCommand command = new SqliteCommand(
				"SELECT INICIO, FIM, ASSUNTO, DESCRICAO, COR, ACAO FROM GAGENDA WHERE CODUSUARIO = @user AND INICIO >= @start AND INICIO < @end ORDER BY INICIO", connection))
			{
				command.Parameters.AddWithValue("@user", codUsuario);
				command.Parameters.AddWithValue("@start", Text(start.Date));
				command.Parameters.AddWithValue("@end", Text(end.Date.AddDays(1)));
				using (SqliteDataReader reader = command.ExecuteReader())
					while (reader.Read())
						table.Rows.Add(Parse(reader.GetString(0)), Parse(reader.GetString(1)), reader[2], reader[3], Convert.ToInt32(reader[4]), reader[5]);
			}
			table.AcceptChanges();
			return table;
		}

		private static SqliteConnection Open(string alias)
		{
			SqliteConnection connection = SOLRITRAServerData.Open(alias);
			SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS GAGENDA (CODAGENDA INTEGER PRIMARY KEY AUTOINCREMENT, CODUSUARIO TEXT NOT NULL, " +
				"INICIO TEXT NOT NULL, FIM TEXT NOT NULL, ASSUNTO TEXT, DESCRICAO TEXT, COR INTEGER NOT NULL DEFAULT 0, ACAO TEXT)");
			return connection;
		}

		// Dates are kept as sortable text, so the range query compares them in order.
		private static string Text(DateTime value)
		{
			return value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		private static DateTime Parse(string value)
		{
			return DateTime.ParseExact(value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
	}
}
