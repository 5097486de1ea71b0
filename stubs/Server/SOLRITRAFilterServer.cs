// Stand-in for the application server: the saved filters (GFILTRO) of each table (data server),
// application, company and user, in the alias's database. A global filter is seen by every user.
using System;
using System.Data;
using Mono.Data.Sqlite;
using CyroTro.Client;

namespace CyroTro.Server
{
	public class SOLRITRAFilterServer : IRMSFilterServer
	{
		public DataTable GetColigadaList()
		{
			using (SqliteConnection connection = Open())
			{
				SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS GCOLIGADA (CODCOLIGADA INTEGER PRIMARY KEY, NOME TEXT)");
				return SOLRITRAServerData.Query(connection, "GFILTRO", "SELECT CODCOLIGADA, NOME FROM GCOLIGADA ORDER BY CODCOLIGADA");
			}
		}

		public DataTable GetFilterList(int codColigada, string codUsuario, string aplicacao, string tabela)
		{
			using (SqliteConnection connection = Open())
				return SOLRITRAServerData.Query(connection, "GFILTRO", "SELECT ID, NOME, ACESSO, MOSTRABARRA, IMAGEM, EXPRESSAO FROM GFILTRO " +
					"WHERE CODCOLIGADA = @coligada AND APLICACAO = @aplicacao AND TABELA = @tabela " +
					"AND (UPPER(CODUSUARIO) = UPPER(@usuario) OR ACESSO = @global) ORDER BY NOME",
					"@coligada", codColigada, "@aplicacao", aplicacao, "@tabela", tabela, "@usuario", codUsuario, "@global", 0);
		}

		public int SaveFilter(int id, int codColigada, string codUsuario, string aplicacao, string tabela, string nome,
			int acesso, bool mostraBarra, byte[] imagem, string expressao, bool replaceExisting)
		{
			using (SqliteConnection connection = Open())
			using (SqliteTransaction transaction = connection.BeginTransaction())
			{
				object existing = SOLRITRAServerData.Scalar(connection, "SELECT ID FROM GFILTRO WHERE CODCOLIGADA = @coligada " +
					"AND APLICACAO = @aplicacao AND TABELA = @tabela AND UPPER(NOME) = UPPER(@nome) AND ID <> @id " +
					"AND (UPPER(CODUSUARIO) = UPPER(@usuario) OR ACESSO = @global)",
					"@coligada", codColigada, "@aplicacao", aplicacao, "@tabela", tabela, "@nome", nome, "@id", id,
					"@usuario", codUsuario, "@global", 0);
				if (existing != null)
				{
					if (!replaceExisting)
						throw new SOLRITRAException(string.Format("Já existe um filtro \"{0}\" na coligada {1}.", nome, codColigada));
					SOLRITRAServerData.Execute(connection, "DELETE FROM GFILTRO WHERE ID = @id", "@id", existing);
				}
				object[] values = { "@id", id, "@coligada", codColigada, "@usuario", codUsuario, "@aplicacao", aplicacao,
					"@tabela", tabela, "@nome", nome, "@acesso", acesso, "@barra", mostraBarra ? 1 : 0, "@imagem", imagem,
					"@expressao", expressao };
				if (id != 0 && SOLRITRAServerData.Execute(connection, "UPDATE GFILTRO SET CODCOLIGADA = @coligada, CODUSUARIO = @usuario, " +
					"APLICACAO = @aplicacao, TABELA = @tabela, NOME = @nome, ACESSO = @acesso, MOSTRABARRA = @barra, IMAGEM = @imagem, " +
					"EXPRESSAO = @expressao WHERE ID = @id", values) > 0)
				{
					transaction.Commit();
					return id;
				}
				SOLRITRAServerData.Execute(connection, "INSERT INTO GFILTRO (CODCOLIGADA, CODUSUARIO, APLICACAO, TABELA, NOME, ACESSO, " +
					"MOSTRABARRA, IMAGEM, EXPRESSAO) VALUES (@coligada, @usuario, @aplicacao, @tabela, @nome, @acesso, @barra, @imagem, @expressao)",
					values);
				int newId = Convert.ToInt32(SOLRITRAServerData.Scalar(connection, "SELECT last_insert_rowid()"));
				transaction.Commit();
				return newId;
			}
		}

		public void DeleteFilter(int id)
		{
			using (SqliteConnection connection = Open())
				SOLRITRAServerData.Execute(connection, "DELETE FROM GFILTRO WHERE ID = @id", "@id", id);
		}

		private static SqliteConnection Open()
		{
			SqliteConnection connection = SOLRITRAServerData.Open(SOLRITRASession.Context.Alias);
			SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS GFILTRO (ID INTEGER PRIMARY KEY AUTOINCREMENT, " +
				"CODCOLIGADA INTEGER NOT NULL, CODUSUARIO TEXT, APLICACAO TEXT, TABELA TEXT NOT NULL, NOME TEXT NOT NULL, " +
				"ACESSO INTEGER NOT NULL DEFAULT 1, MOSTRABARRA INTEGER NOT NULL DEFAULT 0, IMAGEM BLOB, EXPRESSAO TEXT)");
			return connection;
		}
	}
}
