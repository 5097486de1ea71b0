// Stand-in for the application server: the job server. Jobs live in GJOB of the alias's database
// (with their parameters serialized, status, message and recurrence) and their logs in GJOBLOG;
// each job runs its process server on a worker thread of this process. While the server runs, a
// timer starts the jobs whose time has come.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using CyroTro.Client;
using CyroTro.Jobs;
using Mono.Data.Sqlite;

namespace CyroTro.Server
{
	public class SOLRITRAJobServer : IRMSJobServer
	{
		private static readonly object _lock = new object();
		private static bool _running;
		private static bool _finalizing;
		private static Timer _scheduler;
		private static readonly Dictionary<string, SOLRITRAJobExecution> _executions = new Dictionary<string, SOLRITRAJobExecution>();
		private static readonly HashSet<string> _aliases = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// De quanto em quanto tempo (ms) os jobs agendados são verificados.
		/// </summary>
		public static int SchedulerInterval = 1000;

		public bool IsRunning
		{
			get { lock (_lock) return _running; }
		}

		public bool IsFinalizing
		{
			get { lock (_lock) return _finalizing; }
		}

		public void StartServer()
		{
			lock (_lock)
			{
				if (_running)
					return;
				_running = true;
				_finalizing = false;
				_scheduler = new Timer(delegate
				{
					try
					{
						RunDueJobs();
					}
					catch (Exception)
					{
						// A lista de aliases ilegível agora é lida de novo na próxima verificação.
					}
				}, null, 0, SchedulerInterval);
			}
		}

		public void StopServer()
		{
			lock (_lock)
			{
				StopScheduler();
				_running = false;
				_finalizing = false;
				foreach (SOLRITRAJobExecution execution in _executions.Values)
					execution.Cancel();
			}
		}

		public void FinalizeServer()
		{
			lock (_lock)
			{
				if (!_running)
					return;
				StopScheduler();
				_finalizing = true;
				EndFinalizing();
			}
		}

		public SOLRITRAJobID ExecuteJob(SOLRITRAParamsProc parameters)
		{
			SOLRITRAJobID jobID = Insert(parameters, DateTime.Now, null);
			StartJob(parameters.Context.Alias, jobID.IDJob);
			return jobID;
		}

		public SOLRITRAJobID SubmitJob(SOLRITRAParamsProc parameters, DateTime startDate, RecurrencePattern pattern)
		{
			return Insert(parameters, startDate, pattern);
		}

		public SOLRITRAJobID RestartJob(SOLRITRAContext context, SOLRITRAJobID jobID)
		{
			SOLRITRAJobStatus status = GetStatus(context.Alias, jobID.IDJob);
			if (status == SOLRITRAJobStatus.Running)
				throw new SOLRITRAException("O job está em execução.");
			SetStatus(context.Alias, jobID.IDJob, SOLRITRAJobStatus.NotRunning, DateTime.Now);
			StartJob(context.Alias, jobID.IDJob);
			return new SOLRITRAJobID(jobID.IDJob);
		}

		/// <summary>
		/// Um job em execução é avisado para parar; um que aguarda fica interrompido.
		/// </summary>
		public void KillJob(SOLRITRAContext context, SOLRITRAJobID jobID)
		{
			lock (_lock)
			{
				SOLRITRAJobExecution execution;
				if (_executions.TryGetValue(Key(context.Alias, jobID.IDJob), out execution))
				{
					execution.Cancel();
					return;
				}
			}
			if (GetStatus(context.Alias, jobID.IDJob) == SOLRITRAJobStatus.NotRunning)
				SetStatus(context.Alias, jobID.IDJob, SOLRITRAJobStatus.Interrompido, null);
		}

		public void EnableJob(SOLRITRAContext context, SOLRITRAJobID jobID)
		{
			if (GetStatus(context.Alias, jobID.IDJob) != SOLRITRAJobStatus.Disabled)
				throw new SOLRITRAException("Só um job desabilitado pode ser habilitado.");
			SetStatus(context.Alias, jobID.IDJob, SOLRITRAJobStatus.NotRunning, null);
		}

		public void DisableJob(SOLRITRAContext context, SOLRITRAJobID jobID)
		{
			if (GetStatus(context.Alias, jobID.IDJob) != SOLRITRAJobStatus.NotRunning)
				throw new SOLRITRAException("Só um job que aguarda a execução pode ser desabilitado.");
			SetStatus(context.Alias, jobID.IDJob, SOLRITRAJobStatus.Disabled, null);
		}

		public DataRow GetJob(SOLRITRAContext context, SOLRITRAJobID jobID)
		{
			DataTable table = Read(context.Alias, "WHERE IDJOB = @id", "@id", jobID.IDJob);
			return table.Rows.Count == 0 ? null : table.Rows[0];
		}

		public int GetProgress(SOLRITRAContext context, SOLRITRAJobID jobID, out string text)
		{
			lock (_lock)
			{
				SOLRITRAJobExecution execution;
				if (_executions.TryGetValue(Key(context.Alias, jobID.IDJob), out execution))
				{
					text = execution.ProgressText;
					return execution.Progress;
				}
			}
			text = "";
			return 0;
		}

		/// <summary>
		/// Os nomes dos logs da última execução do job.
		/// </summary>
		public static string[] GetLogNames(string alias, SOLRITRAJobID jobID)
		{
			List<string> names = new List<string>();
			if (jobID == null)
				return names.ToArray();
			using (SqliteConnection connection = Open(alias))
			using (SqliteCommand command = new SqliteCommand("SELECT NOME FROM GJOBLOG WHERE IDJOB = @id AND IDEXECUCAO = " +
				"(SELECT IDEXECUCAO FROM GJOB WHERE IDJOB = @id) ORDER BY ORDEM", connection))
			{
				command.Parameters.AddWithValue("@id", jobID.IDJob);
				using (SqliteDataReader reader = command.ExecuteReader())
					while (reader.Read())
						names.Add(reader.GetString(0));
			}
			return names.ToArray();
		}

		public static string GetLog(string alias, SOLRITRAJobID jobID, string logName)
		{
			if (jobID == null)
				return null;
			using (SqliteConnection connection = Open(alias))
				return SOLRITRAServerData.Scalar(connection, "SELECT TEXTO FROM GJOBLOG WHERE IDJOB = @id AND NOME = @nome AND IDEXECUCAO = " +
					"(SELECT IDEXECUCAO FROM GJOB WHERE IDJOB = @id)", "@id", jobID.IDJob, "@nome", logName) as string;
		}

		/// <summary>
		/// A tabela da lista de jobs, com as colunas lidas por SOLRITRAJobInfo.
		/// </summary>
		public static DataTable NewJobTable()
		{
			DataTable table = new DataTable("Jobs");
			table.Columns.Add("IDJob", typeof(int));
			table.Columns.Add("Nome", typeof(string));
			table.Columns.Add("CodUsuario", typeof(string));
			table.Columns.Add("DataCriacao", typeof(DateTime));
			table.Columns.Add("IDExecucao", typeof(int));
			table.Columns.Add("DataProgramada", typeof(DateTime));
			table.Columns.Add("Status", typeof(int));
			table.Columns.Add("Servidor", typeof(string));
			table.Columns.Add("MensagemStatus", typeof(string));
			table.Columns.Add("ClasseProcesso", typeof(string));
			table.Columns.Add("ClasseParametros", typeof(string));
			table.Columns.Add("Recorrencia", typeof(string));
			table.Columns.Add("Parametros", typeof(string));
			table.PrimaryKey = new DataColumn[] { table.Columns["IDJob"] };
			return table;
		}

		/// <summary>
		/// Os jobs do alias (where: o filtro SQL sobre GJOB, com os parâmetros em pares).
		/// </summary>
		public static DataTable Read(string alias, string where, params object[] parameters)
		{
			Remember(alias);
			DataTable table = NewJobTable();
			using (SqliteConnection connection = Open(alias))
			using (SqliteCommand command = SOLRITRAServerData.Command(connection, "SELECT IDJOB, NOME, CODUSUARIO, DATACRIACAO, IDEXECUCAO, DATAPROGRAMADA, STATUS, " +
				"SERVIDOR, MENSAGEMSTATUS, CLASSEPROCESSO, CLASSEPARAMETROS, RECORRENCIA, PARAMETROS FROM GJOB " + where + " ORDER BY IDJOB DESC", parameters))
			{
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						DataRow row = table.NewRow();
						for (int i = 0; i < table.Columns.Count; i++)
						{
							object value = reader.GetValue(i);
							DataColumn column = table.Columns[i];
							if (value == DBNull.Value)
								row[i] = DBNull.Value;
							else if (column.DataType == typeof(DateTime))
								row[i] = value is DateTime ? value : DateTime.Parse(Convert.ToString(value), System.Globalization.CultureInfo.InvariantCulture);
							else
								row[i] = Convert.ChangeType(value, column.DataType);
						}
						table.Rows.Add(row);
					}
				}
			}
			table.AcceptChanges();
			return table;
		}

		private static SOLRITRAJobID Insert(SOLRITRAParamsProc parameters, DateTime startDate, RecurrencePattern pattern)
		{
			SOLRITRAContext context = parameters.Context;
			if (context == null || string.IsNullOrEmpty(parameters.ServerName))
				throw new SOLRITRAException("Os parâmetros do processo não indicam o contexto e o servidor do processo.");
			Remember(context.Alias);
			using (SqliteConnection connection = Open(context.Alias))
			{
				SOLRITRAServerData.Execute(connection, "INSERT INTO GJOB (NOME, CODUSUARIO, DATACRIACAO, IDEXECUCAO, DATAPROGRAMADA, STATUS, " +
					"CLASSEPROCESSO, CLASSEPARAMETROS, RECORRENCIA) VALUES (@nome, @usuario, @criacao, 0, @programada, @status, @processo, @classe, @recorrencia)",
					"@nome", string.IsNullOrEmpty(parameters.ProcessName) ? parameters.ServerName : parameters.ProcessName,
					"@usuario", context.CodUsuario, "@criacao", DateTime.Now, "@programada", startDate,
					"@status", (int)SOLRITRAJobStatus.NotRunning, "@processo", parameters.ServerName,
					"@classe", parameters.GetType().FullName, "@recorrencia", pattern == null ? "" : pattern.ToString());
				int id = Convert.ToInt32(SOLRITRAServerData.Scalar(connection, "SELECT last_insert_rowid()"));
				SOLRITRAJobID jobID = new SOLRITRAJobID(id);
				parameters.JobID = jobID;
				SOLRITRAServerData.Execute(connection, "UPDATE GJOB SET PARAMETROS = @parametros WHERE IDJOB = @id",
					"@parametros", SOLRITRAJobInfo.ParamsToText(parameters), "@id", id);
				return jobID;
			}
		}

		private static void RunDueJobs()
		{
			List<string> aliases = new List<string>();
			lock (_lock)
			{
				if (!_running || _finalizing)
					return;
				aliases.AddRange(_aliases);
			}
			foreach (DataRow row in SOLRITRAServerData.LoadAliasData().Tables["DbConfig"].Rows)
			{
				string alias = row["Alias"] as string;
				if (!string.IsNullOrEmpty(alias) && !aliases.Contains(alias) && File.Exists(Path.Combine(SOLRITRAServerData.DataFolder, alias + ".db")))
					aliases.Add(alias);
			}
			foreach (string alias in aliases)
			{
				try
				{
					foreach (DataRow job in Read(alias, "WHERE STATUS = @status", "@status", (int)SOLRITRAJobStatus.NotRunning).Rows)
						if ((DateTime)job["DataProgramada"] <= DateTime.Now)
							StartJob(alias, (int)job["IDJob"]);
				}
				catch (Exception)
				{
					// Um banco que não abre agora é visto de novo na próxima verificação.
				}
			}
		}

		/// <summary>
		/// Inicia o job numa thread, quando o servidor está rodando e o job ainda não executa.
		/// </summary>
		private static void StartJob(string alias, int idJob)
		{
			SOLRITRAJobExecution execution;
			lock (_lock)
			{
				if (!_running || _finalizing || _executions.ContainsKey(Key(alias, idJob)))
					return;
				execution = new SOLRITRAJobExecution();
				_executions.Add(Key(alias, idJob), execution);
			}
			Thread thread = new Thread(delegate () { Run(alias, idJob, execution); });
			thread.IsBackground = true;
			thread.Name = "Job " + idJob;
			thread.Start();
		}

		private static void Run(string alias, int idJob, SOLRITRAJobExecution execution)
		{
			try
			{
				DataTable table = Read(alias, "WHERE IDJOB = @id", "@id", idJob);
				if (table.Rows.Count == 0)
					return;
				SOLRITRAJobInfo job = new SOLRITRAJobInfo();
				job.LoadFromRow(table.Rows[0]);
				if (job.Status != SOLRITRAJobStatus.NotRunning)
					return;
				int idExecucao = job.IDExecucao + 1;
				using (SqliteConnection connection = Open(alias))
					SOLRITRAServerData.Execute(connection, "UPDATE GJOB SET STATUS = @status, IDEXECUCAO = @exec, MENSAGEMSTATUS = NULL, SERVIDOR = @servidor WHERE IDJOB = @id",
						"@status", (int)SOLRITRAJobStatus.Running, "@exec", idExecucao, "@servidor", Environment.MachineName, "@id", idJob);

				SOLRITRAParamsProc parameters = job.Parametros;
				parameters.JobID = job.JobID;
				SOLRITRAJobStatus status;
				string message;
				try
				{
					SOLRITRAProcessServer process = SOLRITRABroker.CreateProcessServer(job.ClasseProcesso) as SOLRITRAProcessServer;
					if (process == null)
						throw new SOLRITRAException(string.Format("O servidor de processos {0} não existe.", job.ClasseProcesso));
					process.Execute(parameters, execution);
					execution.CheckCanceled();
					status = SOLRITRAJobStatus.Concluido;
					message = string.IsNullOrEmpty(execution.Message) ? "Processo concluído." : execution.Message;
				}
				catch (SOLRITRAAbortException)
				{
					status = SOLRITRAJobStatus.Interrompido;
					message = "Processo interrompido pelo usuário.";
				}
				catch (Exception e)
				{
					status = SOLRITRAJobStatus.Erro;
					message = e.Message;
					execution.WriteLog("Erro", e.ToString());
				}

				object nextDate = job.DataProgramada;
				RecurrencePattern pattern = SOLRITRAJobUtils.GetRecurrencePattern(job);
				if (pattern != null && status != SOLRITRAJobStatus.Interrompido)
				{
					DateTime? next = pattern.GetNextDate(job.DataProgramada, DateTime.Now);
					if (next.HasValue)
					{
						status = SOLRITRAJobStatus.NotRunning;
						nextDate = next.Value;
					}
				}
				using (SqliteConnection connection = Open(alias))
				using (SqliteTransaction transaction = connection.BeginTransaction())
				{
					int order = 0;
					foreach (KeyValuePair<string, StringBuilder> log in execution.Logs)
						SOLRITRAServerData.Execute(connection, "INSERT INTO GJOBLOG (IDJOB, IDEXECUCAO, ORDEM, NOME, TEXTO) VALUES (@id, @exec, @ordem, @nome, @texto)",
							"@id", idJob, "@exec", idExecucao, "@ordem", order++, "@nome", log.Key, "@texto", log.Value.ToString());
					SOLRITRAServerData.Execute(connection, "UPDATE GJOB SET STATUS = @status, MENSAGEMSTATUS = @mensagem, DATAPROGRAMADA = @programada, PARAMETROS = @parametros WHERE IDJOB = @id",
						"@status", (int)status, "@mensagem", message, "@programada", nextDate, "@parametros", SOLRITRAJobInfo.ParamsToText(parameters), "@id", idJob);
					transaction.Commit();
				}
			}
			catch (Exception)
			{
				// Falha ao gravar o job: ele fica como está e pode ser reiniciado.
			}
			finally
			{
				lock (_lock)
				{
					_executions.Remove(Key(alias, idJob));
					if (_finalizing)
						EndFinalizing();
				}
			}
		}

		private static void EndFinalizing()
		{
			if (_executions.Count == 0)
			{
				_finalizing = false;
				_running = false;
			}
		}

		private static void StopScheduler()
		{
			if (_scheduler != null)
			{
				_scheduler.Dispose();
				_scheduler = null;
			}
		}

		private static SOLRITRAJobStatus GetStatus(string alias, int idJob)
		{
			using (SqliteConnection connection = Open(alias))
			{
				object status = SOLRITRAServerData.Scalar(connection, "SELECT STATUS FROM GJOB WHERE IDJOB = @id", "@id", idJob);
				if (status == null || status == DBNull.Value)
					throw new SOLRITRAException(string.Format("O job {0} não existe.", idJob));
				return (SOLRITRAJobStatus)Convert.ToInt32(status);
			}
		}

		private static void SetStatus(string alias, int idJob, SOLRITRAJobStatus status, DateTime? programada)
		{
			using (SqliteConnection connection = Open(alias))
			{
				if (programada.HasValue)
					SOLRITRAServerData.Execute(connection, "UPDATE GJOB SET STATUS = @status, DATAPROGRAMADA = @programada WHERE IDJOB = @id",
						"@status", (int)status, "@programada", programada.Value, "@id", idJob);
				else
					SOLRITRAServerData.Execute(connection, "UPDATE GJOB SET STATUS = @status WHERE IDJOB = @id", "@status", (int)status, "@id", idJob);
			}
		}

		private static string Key(string alias, int idJob)
		{
			return alias.ToUpperInvariant() + ":" + idJob;
		}

		private static void Remember(string alias)
		{
			lock (_lock)
				_aliases.Add(alias);
		}

		private static SqliteConnection Open(string alias)
		{
			SqliteConnection connection = SOLRITRAServerData.Open(alias);
			SOLRITRAServerData.Execute(connection, "PRAGMA busy_timeout = 5000");
			SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS GJOB (IDJOB INTEGER PRIMARY KEY AUTOINCREMENT, NOME TEXT, CODUSUARIO TEXT, " +
				"DATACRIACAO DATETIME, IDEXECUCAO INTEGER NOT NULL DEFAULT 0, DATAPROGRAMADA DATETIME, STATUS INTEGER, SERVIDOR TEXT, MENSAGEMSTATUS TEXT, " +
				"CLASSEPROCESSO TEXT, CLASSEPARAMETROS TEXT, RECORRENCIA TEXT, PARAMETROS TEXT)");
			SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS GJOBLOG (IDJOB INTEGER NOT NULL, IDEXECUCAO INTEGER NOT NULL, ORDEM INTEGER NOT NULL, " +
				"NOME TEXT NOT NULL, TEXTO TEXT)");
			return connection;
		}
	}

	/// <summary>
	/// Uma execução de job, vista pelo processo: andamento, logs, mensagem e o pedido de parar.
	/// </summary>
	public class SOLRITRAJobExecution
	{
		private volatile bool _canceling;
		private int _progress;
		private string _progressText = "";
		private readonly List<KeyValuePair<string, StringBuilder>> _logs = new List<KeyValuePair<string, StringBuilder>>();

		public bool IsCanceling
		{
			get { return _canceling; }
		}

		public int Progress
		{
			get { return _progress; }
		}

		public string ProgressText
		{
			get { return _progressText; }
		}

		/// <summary>
		/// A mensagem do job ao terminar.
		/// </summary>
		public string Message { get; set; }

		internal List<KeyValuePair<string, StringBuilder>> Logs
		{
			get { return _logs; }
		}

		internal void Cancel()
		{
			_canceling = true;
		}

		/// <summary>
		/// Lança SOLRITRAAbortException quando foi pedido que o job pare.
		/// </summary>
		public void CheckCanceled()
		{
			if (_canceling)
				throw new SOLRITRAAbortException();
		}

		/// <summary>
		/// Informa o andamento (0 a 100); é também onde um pedido de parar interrompe o processo.
		/// </summary>
		public void SetProgress(int percent, string text)
		{
			CheckCanceled();
			_progress = Math.Max(0, Math.Min(100, percent));
			_progressText = text ?? "";
		}

		/// <summary>
		/// Acrescenta uma linha ao log de nome logName.
		/// </summary>
		public void WriteLog(string logName, string line)
		{
			lock (_logs)
			{
				foreach (KeyValuePair<string, StringBuilder> log in _logs)
					if (log.Key == logName)
					{
						log.Value.AppendLine(line);
						return;
					}
				StringBuilder text = new StringBuilder();
				text.AppendLine(line);
				_logs.Add(new KeyValuePair<string, StringBuilder>(logName, text));
			}
		}
	}
}
