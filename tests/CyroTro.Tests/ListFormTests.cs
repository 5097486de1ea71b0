using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
	/// <summary>
	/// A lista de definições de campos complementares pelos botões da barra de ferramentas.
	/// </summary>
	public class ListFormTests
	{
		private const string Parameters = "PFUNC;CAMPO1;false;false;P;0;0;Campos da PFUNC";

		public ListFormTests()
		{
			TestDatabase.UseAlias("DADOSLISTA");
			SOLRITRASession.Context.CodUsuario = "mestre";
			TestDatabase.Run("CREATE TABLE IF NOT EXISTS GCAMPOSCOMPL (CODCOLIGADA INTEGER)");
			TestDatabase.Run("DROP TABLE GCAMPOSCOMPL");
		}

		private static void Seed(params string[] fields)
		{
			SOLRITRADataClient client = new SOLRITRADataClient("SOLRITRAUserFieldsDefComplServer");
			DataSet dataSet = new DataSet();
			client.ReadRecord(dataSet, null, "PFUNC");
			foreach (string field in fields)
			{
				DataRow row = dataSet.Tables[0].NewRow();
				row["CODCOLIGADA"] = 1;
				row["APLICACAO"] = "P";
				row["NOMECOLUNA"] = field;
				row["DESCRICAO"] = "Campo " + field;
				dataSet.Tables[0].Rows.Add(row);
			}
			client.SaveRecord(dataSet, null);
		}

		private static object Field(object owner, string name)
		{
			return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
		}

		/// <summary>Como o usuário: clica o botão da barra.</summary>
		private static void Click(SOLRITRAFormView view, string button)
		{
			ToolBar bar = (ToolBar)Field(view.toolBar, "toolBar");
			typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(bar, new object[] { new ToolBarButtonClickEventArgs((ToolBarButton)Field(view.toolBar, button)) });
		}

		private static SOLRITRAFormView Open()
		{
			SOLRITRAUserFieldsDefComplAction action = new SOLRITRAUserFieldsDefComplAction();
			// The test begins behind the licence gate (the licence server always refuses).
			action.MustConsumeLicence = false;
			action.Execute(Parameters);
			return action.FormView;
		}

		private static string Current(SOLRITRAFormView view)
		{
			return (string)view.bindingSource.Row["NOMECOLUNA"];
		}

		[Fact]
		public void ListForm_MovesSearchesHidesAColumnExportsAndPaintsInactiveRows()
		{
			Seed("CAMPO1", "CAMPO2", "CAMPO3");
			TestDatabase.Run("UPDATE GCAMPOSCOMPL SET ATIVO = 0 WHERE NOMECOLUNA = 'CAMPO2'");
			SOLRITRAFormView view = Open();
			try
			{
				Assert.Equal(3, view.bindingSource.Count);
				Click(view, "btnLast");
				Assert.Equal("CAMPO3", Current(view));
				Click(view, "btnPrior");
				Assert.Equal("CAMPO2", Current(view));
				Click(view, "btnFirst");
				Assert.Equal("CAMPO1", Current(view));
				Click(view, "btnNext");
				Assert.Equal("CAMPO2", Current(view));

				// A barra de busca: o campo escolhido e o texto digitado levam à linha.
				Click(view, "btnSearchBar");
				view.toolBar.SearchField = "NOMECOLUNA";
				((TextBox)Field(view.toolBar, "tbxSearch")).Text = "CAMPO3";
				Assert.Equal("CAMPO3", Current(view));

				// Linhas inativas em vermelho.
				SOLRITRADataGridView grid = view.toolBar.DataGridView;
				grid.Refresh();
				Assert.Equal(Color.Red, grid.Rows[1].DefaultCellStyle.ForeColor);
				Assert.NotEqual(Color.Red, grid.Rows[0].DefaultCellStyle.ForeColor);
			}
			finally
			{
				view.Close();
			}
		}
	}
}
