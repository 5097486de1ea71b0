/*
 * Builds filter items through Add and turns them into SQL with numbered placeholders and a value
 * list. That SQL goes through SOLRITRADataClient to see which GCAMPOSCOMPL rows, seeded by
 * SaveDefinition, match. Saved filters are read back by creating a new SOLRITRAFilter for the
 * session's current coligada and user. Each test instance has its own alias and database file,
 * which Dispose deletes after resetting the session context.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
	/// <summary>
	/// Filtros: o SQL de cada operador com seus valores, guardados no servidor de filtros do alias
	/// (gravar, reler, aplicar, copiar, apagar) e os parâmetros pedidos antes de aplicar.
	/// </summary>
	public class FilterTests : IDisposable
	{
		private const string DataServer = "SOLRITRAUserFieldsDefComplServer";
		/// <summary>
		/// A new suffix per test instance gives each test its own database file, so saved filters
		/// and rows do not carry over between tests.
		/// </summary>
		private readonly string _alias = "FILTRO" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public FilterTests()
		{
			TestDatabase.UseAlias(_alias);
			SOLRITRASession.Context.CodUsuario = "mestre";
		}

		public void Dispose()
		{
			// One test moves the shared session context to coligada 2, so the coligada is reset
			// here before another test uses the context.
			SOLRITRASession.Context.CodColigada = 0;
			SOLRITRASession.Context.Alias = "";
			File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", _alias + ".db"));
		}

		private static DataTable Table()
		{
			DataSet dataSet = new DataSet();
			new SOLRITRADataClient(DataServer).ReadSchema(dataSet, null);
			return dataSet.Tables[0];
		}

		private static SOLRITRAFilterExpression Add(SOLRITRAFilterItem item, string field, SOLRITRAExpressionOperator op, object value1, object value2)
		{
			// A null parent adds the condition at the top level; passing a group nests it instead,
			// as the first test does for I.
			SOLRITRAFilterExpression expression = item.Expression.Add(null);
			expression.FieldName = field;
			expression.Operator = op;
			expression.Value1 = value1;
			expression.Value2 = value2;
			return expression;
		}

		private static void SaveDefinition(string field, int size)
		{
			// The table is created on first use in the alias database. Each call adds one row for
			// coligada 1, application P and table PFUNC, with the field as both column name and
			// description and the size as TAMANHO.
			TestDatabase.Run("CREATE TABLE IF NOT EXISTS GCAMPOSCOMPL (CODCOLIGADA INTEGER NOT NULL, APLICACAO TEXT NOT NULL, TABDADOS TEXT NOT NULL, " +
				"NOMECOLUNA TEXT NOT NULL, DESCRICAO TEXT, TIPO TEXT NOT NULL DEFAULT 'T', TAMANHO INTEGER NOT NULL DEFAULT 0, ATIVO INTEGER NOT NULL DEFAULT 1, " +
				"PRIMARY KEY (CODCOLIGADA, APLICACAO, TABDADOS, NOMECOLUNA))");
			TestDatabase.Run("INSERT INTO GCAMPOSCOMPL (CODCOLIGADA, APLICACAO, TABDADOS, NOMECOLUNA, DESCRICAO, TAMANHO) VALUES (1, 'P', 'PFUNC', @n, @n, @t)",
				"@n", field, "@t", size);
		}

		private static string[] Apply(SOLRITRAFilterItem item)
		{
			object[] values;
			// Placeholders and values come back in the same order, and CreateFilter pairs them for
			// ReadView. Names are returned in row order, not sorted.
			string sql = item.Expression.GetSQLExpression(out values);
			DataSet view = new DataSet();
			new SOLRITRADataClient(DataServer).ReadView(view, SOLRITRAFilter.CreateFilter(sql, values), null);
			string[] names = new string[view.Tables[0].Rows.Count];
			for (int i = 0; i < names.Length; i++)
				names[i] = (string)view.Tables[0].Rows[i]["NOMECOLUNA"];
			return names;
		}

		[Fact]
		public void EachOperator_GivesItsSql_WithTheValuesAsParameters()
		{
			SOLRITRAFilter filter = new SOLRITRAFilter();
			SOLRITRAFilterItem item = new SOLRITRAFilterItem(filter.Items);
			// Trace of the expected SQL: placeholders are numbered across the whole expression, so
			// Between takes two (FILTRO2, FILTRO3). The Or set on C joins C to what precedes it,
			// and NotBetween wraps C in NOT (...). Like puts % on both sides, Begin only after.
			// InNotInValues splits "6;7" into two parameters. Null and InSQLSQL add no parameter,
			// the SQL text going inline.
			Add(item, "A", SOLRITRAExpressionOperator.IS_Equal, 1, null);
			Add(item, "B", SOLRITRAExpressionOperator.Between, 2, 3);
			Add(item, "C", SOLRITRAExpressionOperator.NotBetween, 4, 5).LogicOperator = SOLRITRALogicOperator.Or;
			Add(item, "D", SOLRITRAExpressionOperator.Like, "x", null);
			Add(item, "E", SOLRITRAExpressionOperator.Begin, "y", null);
			Add(item, "F", SOLRITRAExpressionOperator.InNotInValues, "6;7", null);
			Add(item, "G", SOLRITRAExpressionOperator.Null, null, null);
			Add(item, "H", SOLRITRAExpressionOperator.InSQLSQL, "SELECT 1", null);
			SOLRITRAFilterExpression group = item.Expression.AddGroup(null);
			item.Expression.Add(group).FieldName = "I";
			item.Expression[item.Expression.Count - 1].Operator = SOLRITRAExpressionOperator.IS_MoreEqual;
			item.Expression[item.Expression.Count - 1].Value1 = 8;

			object[] values;
			string sql = item.Expression.GetSQLExpression(out values);

			Assert.Equal("A = :FILTRO1 AND B BETWEEN :FILTRO2 AND :FILTRO3 OR NOT (C BETWEEN :FILTRO4 AND :FILTRO5) AND D LIKE :FILTRO6" +
				" AND E LIKE :FILTRO7 AND F NOT IN (:FILTRO8, :FILTRO9) AND G IS NULL AND H IN (SELECT 1) AND (I >= :FILTRO10)", sql);
			Assert.Equal(new object[] { 1, 2, 3, 4, 5, "%x%", "y%", "6", "7", 8 }, values);
		}

		[Fact]
		public void SavedFilters_AreReadBack_Applied_Copied_AndDeleted()
		{
			// Sizes 5, 15 and 30: Between 10 and 40 keeps BETA and GAMA and leaves ALFA out, while
			// Equal BETA keeps BETA alone.
			SaveDefinition("ALFA", 5);
			SaveDefinition("BETA", 15);
			SaveDefinition("GAMA", 30);
			DataTable table = Table();
			SOLRITRAFilter filter = new SOLRITRAFilter(SOLRITRASession.Context, table, "P");
			SOLRITRAFilterItem equal = new SOLRITRAFilterItem(filter.Items);
			equal.Name = "Igual";
			Add(equal, "NOMECOLUNA", SOLRITRAExpressionOperator.Equal, "BETA", null);
			equal.Save();
			filter.Items.InsertInOrder(equal);
			SOLRITRAFilterItem between = new SOLRITRAFilterItem(filter.Items);
			between.Name = "Entre";
			Add(between, "TAMANHO", SOLRITRAExpressionOperator.Between, "10", "40");
			between.Save();

			SOLRITRAFilter reread = new SOLRITRAFilter(SOLRITRASession.Context, table, "P");
			Assert.Equal(2, reread.Items.Count);
			Assert.Equal("Entre", reread.Items[0].Name);
			Assert.Equal(new[] { "BETA", "GAMA" }, Apply(reread.Items[0]));
			Assert.Equal(new[] { "BETA" }, Apply(reread.GetFilter(equal.ID)));

			// Copies the item to coligada 2; a second copy under the same name there is refused
			// with SOLRITRAException.
			reread.CopyServerItem(reread.Items[0], "Entre", 2, false);
			Assert.Throws<SOLRITRAException>(() => reread.CopyServerItem(reread.Items[0], "Entre", 2, false));
			// Removing from Items also deletes on the server: a fresh read finds one filter left.
			reread.Items.Remove(reread.GetFilter(equal.ID));
			Assert.Single(new SOLRITRAFilter(SOLRITRASession.Context, table, "P").Items);
			SOLRITRASession.Context.CodColigada = 2;
			Assert.Equal("Entre", new SOLRITRAFilter(SOLRITRASession.Context, table, "P").Items[0].Name);
			// Under another user, coligada 2 shows no filters, so saved filters belong to the user
			// who saved them.
			SOLRITRASession.Context.CodUsuario = "outro";
			Assert.Empty(new SOLRITRAFilter(SOLRITRASession.Context, table, "P").Items);
			// Outro usuário grava um filtro seu com o mesmo nome: o do primeiro fica.
			SOLRITRAFilterItem other = new SOLRITRAFilterItem(new SOLRITRAFilter(SOLRITRASession.Context, table, "P").Items);
			other.Name = "Entre";
			Add(other, "TAMANHO", SOLRITRAExpressionOperator.Equal, "5", null);
			other.Save();
			SOLRITRASession.Context.CodUsuario = "mestre";
			Assert.Equal(new[] { "BETA", "GAMA" }, Apply(new SOLRITRAFilter(SOLRITRASession.Context, table, "P").Items[0]));
		}

		[Fact]
		public void AFilterWithAParameter_AsksForIt_AndAnEmptyValueIsRefused()
		{
			SaveDefinition("ALFA", 5);
			SaveDefinition("BETA", 15);
			GarroBexFilter filter = new GarroBexFilter(SOLRITRASession.Context, Table(), "P");
			SOLRITRAFilterItem item = new SOLRITRAFilterItem(filter.Items);
			item.Name = "Tamanho";
			Add(item, "TAMANHO", SOLRITRAExpressionOperator.GreaterEqual, ":MINIMO", null);

			// Setting SelectedFilter opens the parameter prompt, where 10 is typed and confirmed.
			// The value stays in the item: Apply then gives TAMANHO >= 10, which keeps BETA (15)
			// and not ALFA (5).
			ModalSteps.Run(() => filter.SelectedFilter = item, form =>
			{
				ModalSteps.Find<TextBox>(form).Text = "10";
				ModalSteps.FindButton(form, "OK").PerformClick();
			});
			Assert.Same(item, filter.SelectedFilter);
			Assert.Equal(new[] { "BETA" }, Apply(item));

			SOLRITRAFilterItem empty = new SOLRITRAFilterItem(filter.Items);
			// The empty value makes the setter show a message box, closed by CloseNext, and throw
			// SOLRITRAApplicationException. The earlier selection stays in place.
			Add(empty, "TAMANHO", SOLRITRAExpressionOperator.Equal, "", null);
			Exception refused = null;
			Assert.NotNull(ModalDialogs.CloseNext(() => refused = Assert.Throws<SOLRITRAApplicationException>(() => filter.SelectedFilter = empty)));
			Assert.Contains("não é válido", refused.Message);
			Assert.Same(item, filter.SelectedFilter);
		}
	}
}
