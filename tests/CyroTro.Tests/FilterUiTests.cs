using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.Example;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
	/// <summary>
	/// Filtros pelas telas, como o usuário: a lista de produtos do exemplo com o gerenciador e o
	/// menu do botão Filtro, o construtor de condições e o gerenciador (renomear, copiar, excluir).
	/// </summary>
	public class FilterUiTests : IDisposable
	{
		private readonly string _alias = "FILTROUI" + Guid.NewGuid().ToString("N").Substring(0, 8);
		private readonly SOLRITRADataClient _client = new SOLRITRADataClient("ExemploProdutoServer");

		public FilterUiTests()
		{
			TestDatabase.UseAlias(_alias);
			SOLRITRASession.Context.CodUsuario = "mestre";
			Insert("P1", "Parafuso", "Ferragem");
			Insert("P2", "Martelo", "Ferramenta");
			Insert("P3", "Prego", "Ferragem");
		}

		public void Dispose()
		{
			SOLRITRASession.Context.CodColigada = 0;
			File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", _alias + ".db"));
		}

		private void Insert(string code, string name, string category)
		{
			DataSet dataSet = new DataSet();
			_client.ReadSchema(dataSet, null);
			DataRow row = dataSet.Tables[0].NewRow();
			row["CODPRODUTO"] = code;
			row["NOME"] = name;
			row["CATEGORIA"] = category;
			dataSet.Tables[0].Rows.Add(row);
			_client.SaveRecord(dataSet, null);
		}

		private DataTable Table()
		{
			DataSet dataSet = new DataSet();
			_client.ReadSchema(dataSet, null);
			return dataSet.Tables[0];
		}

		/// <summary>Um filtro de uma condição, gravado no servidor de filtros.</summary>
		private void Save(string name, string field, SOLRITRAExpressionOperator op, object value1, object value2)
		{
			SOLRITRAFilter filter = new SOLRITRAFilter(SOLRITRASession.Context, Table(), "X");
			SOLRITRAFilterItem item = new SOLRITRAFilterItem(filter.Items);
			item.Name = name;
			SOLRITRAFilterExpression expression = item.Expression.Add(null);
			expression.FieldName = field;
			expression.Operator = op;
			expression.Value1 = value1;
			expression.Value2 = value2;
			item.Save();
		}

		private static void Select(ListView list, string text)
		{
			foreach (ListViewItem item in list.Items)
				item.Selected = item.Text == text;
		}

		private static bool Lists(ListView list, string text)
		{
			foreach (ListViewItem item in list.Items)
				if (item.Text == text)
					return true;
			return false;
		}

		private static void Answer(Form messageBox, string button)
		{
			ModalSteps.FindButton(messageBox, button).PerformClick();
		}

		private static ToolBarButton FilterButton(SOLRITRAFormView view)
		{
			return (ToolBarButton)typeof(SOLRITRAToolBar).GetField("btnFilter", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(view.toolBar);
		}

		private static string[] Codes(SOLRITRAFormView view)
		{
			string[] codes = new string[view.bindingSource.Count];
			for (int i = 0; i < codes.Length; i++)
				codes[i] = (string)((DataRowView)view.bindingSource[i])["CODPRODUTO"];
			Array.Sort(codes);
			return codes;
		}

		[Fact]
		public void ListForm_AppliesTheFilterChosenInTheManager_AndTheOneChosenInTheToolbarMenu()
		{
			Save("Ferragens", "CATEGORIA", SOLRITRAExpressionOperator.Equal, "Ferragem", null);
			Save("Entre P2 e P3", "CODPRODUTO", SOLRITRAExpressionOperator.Between, "P2", "P3");
			ExemploProdutoAction action = new ExemploProdutoAction();
			// The test begins behind the licence gate (the licence server always refuses).
			action.MustConsumeLicence = false;

			// A lista abre com o gerenciador (a action usa filtro): o usuário escolhe e executa.
			ModalSteps.Run(() => { action.ShowView(null); Application.DoEvents(); }, manager =>
			{
				Select(ModalSteps.Find<ListView>(manager, "listFilters"), "Ferragens");
				ModalSteps.FindButton(manager, "Executar").PerformClick();
			});
			SOLRITRAFormView view = action.FormView;
			try
			{
				Assert.Equal(new[] { "P1", "P3" }, Codes(view));
				Assert.Equal("[Filtro: Ferragens]", FilterButton(view).Text);

				// O menu do botão Filtro, aberto como pelo usuário, lista os filtros gravados.
				ContextMenu menu = FilterButton(view).DropDownMenu as ContextMenu;
				typeof(Menu).Assembly.GetType("System.Windows.Forms.ContextMenu").GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(menu, new object[] { EventArgs.Empty });
				MenuItem between = null;
				foreach (MenuItem item in menu.MenuItems)
					if (item.Text == "Entre P2 e P3")
						between = item;
				between.PerformClick();

				Assert.Equal(new[] { "P2", "P3" }, Codes(view));
				Assert.Equal("[Filtro: Entre P2 e P3]", FilterButton(view).Text);
			}
			finally
			{
				view.Close();
			}
		}
	}
}
