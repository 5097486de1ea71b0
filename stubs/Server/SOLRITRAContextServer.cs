// Stand-in for the application server: the context server. Options come from the alias's
// companies (GCOLIGADA), branches (GFILIAL) and, for the other properties, from GCONTEXTOOPCAO;
// the last context of each user is kept in GCONTEXTO.
using System.Data;
using Mono.Data.Sqlite;
using CyroTro.Client;

namespace CyroTro.Server
{
	public class SOLRITRAContextServer : IRMSContextServer
	{
		private static readonly string[,] Properties = {
			{ "CodColigada", "Coligada" },
			{ "CodFilial", "Filial" },
			{ "IdPrj", "Projeto" },
			{ "CodLocPrt", "Local" },
			{ "CodUnidadeBib", "Unidade da biblioteca" },
			{ "CodTipoCurso", "Tipo de curso" },
			{ "EduTipoUsr", "Tipo de usuário (educacional)" },
			{ "RhTipoUsr", "Tipo de usuário (RH)" },
			{ "ChapaFuncionario", "Chapa do funcionário" },
			{ "CodigoExterno", "Código externo" },
			{ "ExercicioFiscal", "Exercício fiscal" } };

		public DataSet GetPropertyOptions(SOLRITRAContext context, string propertyId, string module)
		{
			string sql;
			if (propertyId == "CodColigada")
				sql = "SELECT CODCOLIGADA, NOME FROM GCOLIGADA ORDER BY CODCOLIGADA";
			else if (propertyId == "CodFilial")
				sql = "SELECT CODFILIAL, NOME FROM GFILIAL WHERE CODCOLIGADA = @coligada ORDER BY CODFILIAL";
			else
				sql = "SELECT VALOR, DESCRICAO FROM GCONTEXTOOPCAO WHERE PROPRIEDADE = @propriedade AND CODCOLIGADA = @coligada ORDER BY VALOR";
			DataSet data = new DataSet();
			using (SqliteConnection connection = Open(context.Alias))
			using (SqliteCommand command = new SqliteCommand(sql, connection))
			{
				command.Parameters.AddWithValue("@coligada", context.CodColigada);
				command.Parameters.AddWithValue("@propriedade", propertyId);
				using (SqliteDataReader reader = command.ExecuteReader())
					data.Tables.Add("Options").Load(reader);
			}
			return data;
		}

		public DataSet GetPropertiesSummary(SOLRITRAContext context, string codSistema)
		{
			DataSet data = new DataSet();
			DataTable table = data.Tables.Add("Summary");
			table.Columns.Add("Caption", typeof(string));
			table.Columns.Add("PropertyId", typeof(string));
			for (int i = 0; i < Properties.GetLength(0); i++)
				table.Rows.Add(Properties[i, 1], Properties[i, 0]);
			return data;
		}

		public void SetLastContext(SOLRITRAContext context)
		{
			using (SqliteConnection connection = Open(context.Alias))
				SOLRITRAServerData.Execute(connection, "INSERT OR REPLACE INTO GCONTEXTO (CODUSUARIO, CONTEXTO) VALUES (@user, @contexto)",
					"@user", context.CodUsuario, "@contexto", context.ToString());
		}

		public SOLRITRAContext GetLastContext(SOLRITRAContext context)
		{
			object stored;
			using (SqliteConnection connection = Open(context.Alias))
				stored = SOLRITRAServerData.Scalar(connection, "SELECT CONTEXTO FROM GCONTEXTO WHERE CODUSUARIO = @user", "@user", context.CodUsuario);
			SOLRITRAContext last = new SOLRITRAContext();
			last.FromString(stored as string ?? context.ToString());
			return last;
		}

		private static SqliteConnection Open(string alias)
		{
			SqliteConnection connection = SOLRITRAServerData.Open(alias);
			SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS GCOLIGADA (CODCOLIGADA INTEGER PRIMARY KEY, NOME TEXT)");
			SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS GFILIAL (CODCOLIGADA INTEGER, CODFILIAL INTEGER, NOME TEXT, PRIMARY KEY (CODCOLIGADA, CODFILIAL))");
			SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS GCONTEXTOOPCAO (PROPRIEDADE TEXT, CODCOLIGADA INTEGER, VALOR TEXT, DESCRICAO TEXT)");
			SOLRITRAServerData.Execute(connection, "CREATE TABLE IF NOT EXISTS GCONTEXTO (CODUSUARIO TEXT PRIMARY KEY, CONTEXTO TEXT)");
			return connection;
		}
	}
}
