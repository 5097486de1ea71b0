/*
 * Tests SOLRITRALookupServer without a form. Each instance creates its own alias database and
 * inserts three field definitions, ALFA, BETA and GAMA, each described as "Campo" plus its name.
 * The lookup is bound to a one-row FUNC table whose CAMPO column is the key. Writing CAMPO
 * triggers the check. GetLookupResultData reads a field of the matched row, GetLookupView opens
 * the pick dialog, and a local DataTable can replace the data server. The multi-record dialog is
 * driven through a grid action over the same data server.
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
	/// Lookups no servidor de dados das definições de campos: o código digitado é conferido e traz
	/// a descrição, um código errado é recusado, o diálogo escolhe um ou vários registros.
	/// </summary>
	public class LookupTests : IDisposable
	{
		private const string DataServer = "SOLRITRAUserFieldsDefComplServer";
		/// <summary>
		/// Prefix plus eight hex digits of a new GUID, so each instance has its own database file.
		/// </summary>
		private readonly string _alias = "LOOKUP" + Guid.NewGuid().ToString("N").Substring(0, 8);
		private readonly DataTable _table = new DataTable("FUNC");
		private readonly SOLRITRALookupServer _lookup = new SOLRITRALookupServer();

		public LookupTests()
		{
			TestDatabase.UseAlias(_alias);
			SOLRITRASession.Context.CodUsuario = "mestre";
			DataSet schema = new DataSet();
			new SOLRITRADataClient(DataServer).ReadView(schema, null, null);
			// The parameters @n and @d carry the field name and its description. All three rows
			// share company 1, application P and data table PFUNC.
			foreach (string field in new[] { "ALFA", "BETA", "GAMA" })
				TestDatabase.Run("INSERT INTO GCAMPOSCOMPL (CODCOLIGADA, APLICACAO, TABDADOS, NOMECOLUNA, DESCRICAO) VALUES (1, 'P', 'PFUNC', @n, @d)",
					"@n", field, "@d", "Campo " + field);
			_table.Columns.Add("CAMPO", typeof(string));
			// One row with a null key, which the tests then set.
			_table.Rows.Add(DBNull.Value);
			new DataSet().Tables.Add(_table);
			SOLRITRABindingSource source = new SOLRITRABindingSource();
			source.DataSource = _table;
			_lookup.DataServer = DataServer;
			_lookup.KeyFields = "CAMPO";
			_lookup.LookupKeyFields = "NOMECOLUNA";
			_lookup.LookupResultFields = "NOMECOLUNA;DESCRICAO";
			// The lookup reads from the data server through the binding source over the FUNC
			// table.
			_lookup.AutoLoadView = true;
			_lookup.BindingSource = source;
		}

		public void Dispose()
		{
			SOLRITRASession.Context.CodColigada = 0;
			// Besides the company code, the session alias is cleared here.
			SOLRITRASession.Context.Alias = "";
			File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", _alias + ".db"));
		}

		[Fact]
		public void ATypedCode_BringsItsDescription_AndAWrongCodeIsRefused()
		{
			// Setting the key runs the lookup, after which the description of the matched row is
			// available.
			_table.Rows[0]["CAMPO"] = "BETA";
			Assert.Equal("Campo BETA", _lookup.GetLookupResultData("DESCRICAO"));

			Exception refused = null;
			// ZETA matches no row. A dialog is shown, so CloseNext returns non-null, and the
			// assignment throws, which Record.Exception captures.
			Assert.NotNull(ModalDialogs.CloseNext(() => refused = Record.Exception(() => _table.Rows[0]["CAMPO"] = "ZETA")));
			Assert.IsType<SOLRITRALookupException>(refused);
		}

		[Fact]
		public void ALocalTableLookup_FindsACodeWithAColon_AndADate()
		{
			DataTable local = new DataTable("HORAS");
			local.Columns.Add("NOMECOLUNA", typeof(string));
			local.Columns.Add("DESCRICAO", typeof(string));
			local.Columns.Add("DIA", typeof(DateTime));
			local.Rows.Add("10:30", "Meio da manhã", new DateTime(2026, 12, 14));
			local.Rows.Add("11:00", "Onze horas", new DateTime(2026, 12, 15));
			// With DataTable set, the lookup searches this local table instead of the data server.
			_lookup.DataTable = local;
			// A key containing a colon is found with no dialog.
			Assert.Null(ModalDialogs.CloseNext(() => _table.Rows[0]["CAMPO"] = "10:30"));
			Assert.Equal("Meio da manhã", _lookup.GetLookupResultData("DESCRICAO"));

			LookupFilter filter = new LookupFilter();
			// The filter uses a :DIA parameter with a DateTime value. GetDataTableFilter turns it
			// into a DataTable.Select expression that matches only the 15 December row.
			filter.KeyFilter = SOLRITRAFilter.CreateFilter("DIA = :DIA", new DateTime(2026, 12, 15));
			Assert.Equal("11:00", Assert.Single(local.Select(filter.GetDataTableFilter()))["NOMECOLUNA"]);
		}

		[Fact]
		public void ThePickDialog_SetsTheChosenRow()
		{
			ModalSteps.Run(() => _lookup.GetLookupView("NOMECOLUNA"), form =>
			{
				DataGridView grid = ModalSteps.Find<DataGridView>(form);
				// The dialog lists all three definitions.
				Assert.Equal(3, grid.Rows.Count);
				// Row index 2 is GAMA. OK writes it to CAMPO and the description follows.
				grid.CurrentCell = grid.Rows[2].Cells[grid.Columns["NOMECOLUNA"].Index];
				ModalSteps.Find<Button>(form, "buttonOk").PerformClick();
			});
			Assert.Equal("GAMA", _table.Rows[0]["CAMPO"]);
			Assert.Equal("Campo GAMA", _lookup.GetLookupResultData("DESCRICAO"));
		}

		[Fact]
		public void TheMultiRecordDialog_ReturnsTheCheckedRows()
		{
			// The grid action is created by name through the broker and pointed at the same data
			// server.
			SOLRITRAActionView action = (SOLRITRAActionView)SOLRITRABroker.CreateAction("SOLRITRAActionGridView");
			action.DataServerName = DataServer;
			SOLRITRAFormLookupMultiRecords dialog = new SOLRITRAFormLookupMultiRecords();
			dialog.Filter = new LookupFilter();
			dialog.AutoLoadView = true;
			DataSet chosen = new DataSet();
			bool ok = false;
			ModalSteps.Run(() => ok = dialog.Execute(action, chosen), form =>
			{
				try
				{
					DataGridView grid = ModalSteps.Find<DataGridView>(form);
					// Checks the first-column box of rows 0 and 2.
					grid.Rows[0].Cells[0].Value = true;
					grid.Rows[2].Cells[0].Value = true;
					ModalSteps.Find<Button>(form, "buttonOk").PerformClick();
				}
				finally
				{
					// If a step failed and left the dialog open, it is closed, so Execute returns
					// and the test does not hang.
					if (form.Visible && form.DialogResult != DialogResult.OK)
						form.Close();
				}
			});
			Assert.True(ok);
			// Two rows come back, and the second is GAMA from grid row 2.
			Assert.Equal(2, chosen.Tables[0].Rows.Count);
			Assert.Equal("GAMA", chosen.Tables[0].Rows[1]["NOMECOLUNA"]);
		}
	}
}
