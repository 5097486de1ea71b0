/*
 * Checks the data client of the complementary field definitions server: saving new records,
 * reading the view filtered by company, editing a record and deleting one. Each instance uses an
 * alias with a random suffix, so each test gets its own database file under testdata. Dispose
 * deletes that file and resets the company to 0. UserPrefsTests also checks CSV export of a table,
 * and the round trip of user preferences through a saved file.
 */
using System;
using System.Data;
using System.IO;
using CyroTro.Client;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
	/// <summary>
	/// Definições de campos complementares lidas, gravadas e desativadas pelo cliente de dados dos
	/// formulários, sobre o servidor de dados do alias.
	/// </summary>
	public class DataFormsTests : IDisposable
	{
		private const string Server = "SOLRITRAUserFieldsDefComplServer";
		/// <summary>
		/// The view takes the session company and also company 0, so definitions saved for company
		/// 0 are shared by every company; :CODCOLIGADA is bound to the value that follows the
		/// filter in the array.
		/// </summary>
		private const string CompanyFilter = "(CODCOLIGADA = :CODCOLIGADA OR CODCOLIGADA = 0)";
		private readonly string _alias = "DADOS" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public DataFormsTests()
		{
			SOLRITRASession.Context.Alias = _alias;
			SOLRITRASession.Context.CodColigada = 1;
			SOLRITRASession.Context.CodUsuario = "mestre";
		}

		public void Dispose()
		{
			SOLRITRASession.Context.CodColigada = 0;
			File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", _alias + ".db"));
		}

		private static DataSet NewRecord(SOLRITRADataClient client, int coligada, string field)
		{
			DataSet dataSet = new DataSet();
			// Reading with no key values gives the record's table, on which a new row is built
			// with the given company and field name.
			client.ReadRecord(dataSet, null, "PFUNC");
			DataRow row = dataSet.Tables[0].NewRow();
			row["CODCOLIGADA"] = coligada;
			row["APLICACAO"] = "P";
			row["NOMECOLUNA"] = field;
			row["DESCRICAO"] = "Campo " + field;
			dataSet.Tables[0].Rows.Add(row);
			return dataSet;
		}

		private static DataTable ReadView(SOLRITRADataClient client)
		{
			DataSet view = new DataSet();
			client.ReadView(view, new object[] { CompanyFilter, SOLRITRASession.Context.CodColigada }, null);
			return view.Tables[0];
		}

		[Fact]
		public void Saved_Definitions_AreRead_ForTheCompanyAndShared_AndAnEditIsKept()
		{
			SOLRITRADataClient client = new SOLRITRADataClient(Server);
			client.SaveRecord(NewRecord(client, 1, "CAMPO1"), null);
			client.SaveRecord(NewRecord(client, 0, "COMUM"), null);
			// Company 2 is neither the session company (1) nor 0, so OUTRA is left out: the view
			// holds two rows, CAMPO1 and COMUM.
			client.SaveRecord(NewRecord(client, 2, "OUTRA"), null);

			DataTable view = ReadView(client);
			Assert.Equal(new[] { "CAMPO1", "COMUM" }, new[] { (string)view.Rows[0]["NOMECOLUNA"], (string)view.Rows[1]["NOMECOLUNA"] });
			Assert.Equal(2, view.Rows.Count);
			Assert.Equal("PFUNC", view.Rows[0]["TABDADOS"]);
			Assert.True((bool)view.Rows[0]["ATIVO"]);

			DataSet record = new DataSet();
			// The record key is company, system, table and field name, in that order.
			client.ReadRecord(record, new object[] { 1, "P", "PFUNC", "CAMPO1" }, null);
			record.Tables[0].Rows[0]["DESCRICAO"] = "Alterado";
			client.SaveRecord(record, null);
			Assert.Equal("Alterado", ReadView(client).Rows[0]["DESCRICAO"]);
		}

		[Fact]
		public void Delete_DeactivatesTheDefinition()
		{
			SOLRITRADataClient client = new SOLRITRADataClient(Server);
			client.SaveRecord(NewRecord(client, 1, "CAMPO1"), null);

			DataSet record = new DataSet();
			client.ReadRecord(record, new object[] { 1, "P", "PFUNC", "CAMPO1" }, null);
			// Deleting the row and saving keeps the definition in the view, with ATIVO false
			// instead of being removed.
			record.Tables[0].Rows[0].Delete();
			client.SaveRecord(record, null);

			DataTable view = ReadView(client);
			Assert.Equal(1, view.Rows.Count);
			Assert.False((bool)view.Rows[0]["ATIVO"]);
		}

		[Fact]
		public void ExportToCSV_WritesTheCaptionsAndTheRows_InTheGivenColumns()
		{
			SOLRITRADataClient client = new SOLRITRADataClient(Server);
			DataSet dataSet = NewRecord(client, 1, "CAMPO;1");
			string file = Path.GetTempFileName();
			try
			{
				SOLRITRAExportToCSV.Execute(dataSet.Tables[0], new[] { "NOMECOLUNA", "DESCRICAO" }, file);
				// The header line holds the column captions, and a value containing the separator
				// ; is written in quotes.
				Assert.Equal(new[] { "Nome do Campo;Descrição", "\"CAMPO;1\";\"Campo CAMPO;1\"" }, File.ReadAllLines(file));
			}
			finally
			{
				File.Delete(file);
			}
		}
	}

	public class UserPrefsTests
	{
		[Fact]
		public void GridConfig_AndKeys_SurviveSaveAndReopen_PerUserAndSystem()
		{
			// A random user name gives the test its own preferences file, which finally deletes.
			SOLRITRASession.Context.CodUsuario = "prefs" + Guid.NewGuid().ToString("N").Substring(0, 8);
			SOLRITRAUserPrefsClient prefs = new SOLRITRAUserPrefsClient("G");
			try
			{
				// The grid config contains a line break, an equals sign and a backslash, and must
				// come back unchanged after reopening.
				prefs.SetGridConfig("GCAMPOSCOMPL", "NOMECOLUNA,120\r\nATIVO=0\\x");
				prefs.SetKey("USUARIO", "UsarEnterComoTab", 1);
				prefs.SaveLines();

				SOLRITRAUserPrefsClient reopened = new SOLRITRAUserPrefsClient("G");
				Assert.Equal("NOMECOLUNA,120\r\nATIVO=0\\x", reopened.GetGridConfig("GCAMPOSCOMPL"));
				Assert.Equal(1, reopened.GetKey("USUARIO", "UsarEnterComoTab", 0));
				// Preferences are kept per system: the same grid name under system P comes back
				// empty.
				Assert.Equal("", new SOLRITRAUserPrefsClient("P").GetGridConfig("GCAMPOSCOMPL"));
			}
			finally
			{
				File.Delete(prefs.FileName);
			}
		}
	}
}
