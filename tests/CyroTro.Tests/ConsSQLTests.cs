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
	/// Consultas SQL guardadas no alias: parâmetros lidos do texto e tipados, a execução com os
	/// valores e o resultado de uma linha mostrado como registro.
	/// </summary>
	public class ConsSQLTests : IDisposable
	{
		private readonly string _alias = "CONSSQL" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public ConsSQLTests()
		{
			TestDatabase.UseAlias(_alias);
			SOLRITRASession.Context.CodUsuario = "mestre";
			new CyroTro.Server.GlbConsSqlData().ReadSchema(SOLRITRASession.Context, null);
			TestDatabase.Run("CREATE TABLE PRODUTO (CODIGO INTEGER, NOME TEXT, PRECO NUMERIC)");
			TestDatabase.Run("INSERT INTO PRODUTO VALUES (1, 'Lápis', 2.5), (2, 'Caderno', 12), (3, 'Mochila', 80)");
			Store("TODOS", "Todos os produtos", "SELECT CODIGO, NOME FROM PRODUTO ORDER BY CODIGO");
			Store("CAROS", "Produtos caros", "SELECT NOME FROM PRODUTO WHERE PRECO >= :MINIMO_N AND NOME <> ':NAO' ORDER BY CODIGO");
		}

		public void Dispose()
		{
			SOLRITRASession.Context.CodColigada = 0;
			SOLRITRASession.Context.Alias = "";
			File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", _alias + ".db"));
		}

		private static void Store(string code, string title, string sql)
		{
			TestDatabase.Run("INSERT INTO GCONSSQL (CODCOLIGADA, APLICACAO, CODSENTENCA, TITULO, SENTENCA) VALUES (1, 'G', @c, @t, @s)",
				"@c", code, "@t", title, "@s", sql);
		}

		private static T Find<T>(Control parent) where T : Control
		{
			foreach (Control child in parent.Controls)
			{
				T found = child as T ?? Find<T>(child);
				if (found != null)
					return found;
			}
			return null;
		}

		[Fact]
		public void AQueryWithAParameter_AsksForIt_RefusesAWrongType_AndReturnsTheMatchingRows()
		{
			Exception refused = null;
			DataTable result = null;
			DataSet returned = null;
			ModalSteps.Run(() => returned = SOLRITRAFormConsSQLExec.ExecSQL(1, "G", "CAROS", true), form =>
			{
				SOLRITRAFormConsSQLExec exec = (SOLRITRAFormConsSQLExec)form;
				DataGridView parameters = (DataGridView)ModalSteps.Find<Control>(form, "gridParamsUsr");
				Assert.Equal(1, parameters.Rows.Count);
				DataRowView parameter = (DataRowView)parameters.Rows[0].DataBoundItem;
				Assert.Equal("MINIMO_N", parameter["Nome"]);
				Assert.Equal(typeof(decimal), parameter["Tipo"]);
				parameters.Rows[0].Cells["Valor"].Value = "caro";
				refused = Record.Exception(() => exec.InternalExecSQL());
				parameters.Rows[0].Cells["Valor"].Value = "10";
				exec.InternalExecSQL();
				result = exec.Result;
				form.Close();
			});
			Assert.Contains("MINIMO_N", refused.Message);
			Assert.Equal(2, result.Rows.Count);
			Assert.Equal("Caderno", result.Rows[0]["NOME"]);
			Assert.Same(result, returned.Tables[0]);
		}

		[Fact]
		public void TheBrowser_ListsTheStoredQueries_AndAOneRowResultShowsAsARecord()
		{
			DataSet view = new DataSet();
			new SOLRITRADataClient("GlbConsSqlData").ReadView(view, SOLRITRAFilter.CreateFilter(
				"(GCONSSQL.CODCOLIGADA = 0 OR GCONSSQL.CODCOLIGADA = :CODCOLIGADA) AND APLICACAO = :APLICACAO", 1, "G"), null);
			Assert.Equal(2, view.Tables[0].Rows.Count);

			DataTable parameters = new DataTable();
			parameters.Columns.Add("MINIMO_N", typeof(decimal));
			DataRow row = parameters.Rows.Add(50m);
			string shown = null;
			ModalSteps.Run(() => SOLRITRAFormConsSQLExec.ExecSQL(1, "G", "CAROS", row, true), form =>
			{
				// The form runs the query at the end of Load: the checks wait for its result.
				SOLRITRAFormConsSQLExec exec = (SOLRITRAFormConsSQLExec)form;
				Timer timer = new Timer();
				timer.Interval = 50;
				timer.Tick += delegate
				{
					if (exec.Result == null)
						return;
					timer.Stop();
					CheckBox showRecord = (CheckBox)ModalSteps.Find<Control>(form, "checkShowRecord");
					showRecord.Checked = showRecord.Visible;
					SOLRITRARecordView record = Find<SOLRITRARecordView>(form);
					shown = record.Items.Count + " " + exec.Result.Rows[0]["NOME"];
					form.Close();
				};
				timer.Start();
			});
			Assert.Equal("1 Mochila", shown);
		}

		[Fact]
		public void ThePickerControl_SelectsAQuery_AndRunsItWithItsParameter()
		{
			using (Form host = new Form())
			{
				SOLRITRALookupConsSQL picker = new SOLRITRALookupConsSQL();
				host.Controls.Add(picker);
				host.Show();
				picker.SetLookupValues(1, "G", "CAROS");
				Assert.Equal("CAROS", picker.CodSentenca);
				DataTable parameters = picker.GetParametersTable();
				Assert.Equal("MINIMO_N", parameters.Rows[0]["NOME"]);
				parameters.Rows[0]["VALOR"] = "abc";
				Assert.Contains("MINIMO_N", Assert.ThrowsAny<Exception>(() => picker.GetDataTable()).Message);
				parameters.Rows[0]["VALOR"] = "50";
				Assert.Equal("Mochila", picker.GetDataTable().Rows[0]["NOME"]);
				picker.Clear();
				Assert.Null(picker.GetParametersTable());
			}
		}
	}
}
