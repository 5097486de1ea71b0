using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.Example;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
	/// <summary>
	/// Os campos complementares da tabela do exemplo na aba do seu formulário de edição, e as
	/// tabelas dinâmicas que um campo usa.
	/// </summary>
	public class UserFieldsTests : IDisposable
	{
		private readonly string _alias = "CAMPOS" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public UserFieldsTests()
		{
			TestDatabase.UseAlias(_alias);
			SOLRITRASession.Context.CodUsuario = "mestre";
		}

		public void Dispose()
		{
			SOLRITRASession.Context.CodColigada = 0;
			File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", _alias + ".db"));
		}

		private static void Define(params object[] fields)
		{
			SOLRITRAUserFields userFields = new SOLRITRAUserFields(SOLRITRASession.Context);
			userFields.CodAplicacao = "X";
			userFields.TableName = "EXPRODUTOCOMPL";
			for (int i = 0; i < fields.Length; i += 2)
			{
				SOLRITRAUserField field = new SOLRITRAUserField();
				field.FieldName = (string)fields[i];
				field.Caption = "Campo " + fields[i];
				field.FieldType = (SOLRITRAUserFieldType)fields[i + 1];
				userFields.Add(field);
			}
			userFields.SaveFields();
		}

		private static Dictionary<string, SOLRITRARecordViewItemBase> Items(Form form)
		{
			Dictionary<string, SOLRITRARecordViewItemBase> items = new Dictionary<string, SOLRITRARecordViewItemBase>();
			foreach (SOLRITRARecordViewItemBase item in ((SOLRITRARecordView)ModalSteps.Find<SOLRITRAUserFieldsView>(form)).Items)
				items[item.Name] = item;
			return items;
		}

		[Fact]
		public void EditForm_ShowsTheUserFieldsOfEachType_AndSavesAndReloadsTheirValues()
		{
			Define("TEXTO", SOLRITRAUserFieldType.String, "QTD", SOLRITRAUserFieldType.Integer, "PESO", SOLRITRAUserFieldType.Float,
				"VALIDADE", SOLRITRAUserFieldType.Date, "OBS", SOLRITRAUserFieldType.Memo, "MOMENTO", SOLRITRAUserFieldType.DateTime);
			ExemploProdutoAction action = new ExemploProdutoAction();
			action.MustConsumeLicence = false;
			List<Type> editors = new List<Type>();
			string tab = null;
			bool multiline = false;
			ModalSteps.Run(() => action.Execute((object[])null), form =>
			{
				SOLRITRAUserFieldsView view = ModalSteps.Find<SOLRITRAUserFieldsView>(form);
				tab = view.Parent.Text;
				((TabControl)view.Parent.Parent).SelectedTab = (TabPage)view.Parent;
				Application.DoEvents();
				foreach (Control control in view.Controls[0].Controls)
					if (!(control is Label) && control.GetType().Namespace == "CyroTro.WinForms")
						editors.Add(control.GetType());
				multiline = ModalSteps.Find<SOLRITRATextBox>(view).Multiline;
				ModalSteps.Find<SOLRITRATextBox>(form, "textCodigo").Text = "P1";
				ModalSteps.Find<SOLRITRATextBox>(form, "textNome").Text = "Parafuso";
				Dictionary<string, SOLRITRARecordViewItemBase> items = Items(form);
				items["TEXTO"].SetValue("abc");
				items["QTD"].SetValue("7");
				items["PESO"].SetValue(2.5.ToString());
				items["VALIDADE"].SetValue(new DateTime(2027, 1, 2));
				items["OBS"].SetValue("linha 1");
				items["MOMENTO"].SetValue(new DateTime(2026, 3, 4, 10, 30, 0));
				form.ValidateChildren();
				ModalSteps.FindButton(form, "OK").PerformClick();
			});

			Assert.Equal("Campos Complementares", tab);
			Assert.Equal(new[] { typeof(SOLRITRAMaskedTextBox), typeof(SOLRITRATextBox), typeof(SOLRITRATextBox), typeof(SOLRITRATextBox),
				typeof(SOLRITRATextBox), typeof(SOLRITRADateTimePicker) }, editors.ToArray());
			Assert.True(multiline);

			Dictionary<string, object> values = new Dictionary<string, object>();
			ModalSteps.Run(() => action.Execute(new object[] { "P1" }), form =>
			{
				foreach (KeyValuePair<string, SOLRITRARecordViewItemBase> item in Items(form))
					values[item.Key] = item.Value.GetValue();
				form.Close();
			});
			Assert.Equal("abc", values["TEXTO"]);
			Assert.Equal(7, values["QTD"]);
			Assert.Equal(2.5m, values["PESO"]);
			Assert.Equal(new DateTime(2027, 1, 2), Convert.ToDateTime(values["VALIDADE"]));
			Assert.Equal("linha 1", values["OBS"]);
			Assert.Equal(new DateTime(2026, 3, 4, 10, 30, 0), values["MOMENTO"]);
		}

		[Fact]
		public void DynamicTable_GetsItemsInItsDialog_AndIsListedForTheUserFields()
		{
			SOLRITRAFormDynamicTable dialog = new SOLRITRAFormDynamicTable("GCONSIST", 1, "X", "");
			ModalSteps.Run(() => dialog.ShowDialog(), form =>
			{
				ModalSteps.Find<SOLRITRATextBox>(form, "textBoxTableName").Text = "CORES";
				ModalSteps.Find<SOLRITRATextBox>(form, "textBoxDescricao").Text = "Cores";
				DataGridView grid = ModalSteps.Find<DataGridView>(form);
				// As linhas entram na tabela do grid (Mono não inclui pela linha nova do DataGridView).
				DataTable items = ((DataSet)grid.DataSource).Tables[grid.DataMember];
				foreach (string[] item in new[] { new[] { "AZ", "Azul" }, new[] { "VM", "Vermelho" } })
				{
					DataRow row = items.NewRow();
					row["CODCLIENTE"] = item[0];
					row["DESCRICAO"] = item[1];
					items.Rows.Add(row);
				}
				ModalSteps.FindButton(form, "OK").PerformClick();
			});
			Assert.Equal("CORES", dialog.TableName);

			SOLRITRAUserFields userFields = new SOLRITRAUserFields(SOLRITRASession.Context);
			userFields.CodAplicacao = "X";
			DataTable tables = userFields.GetLookupTableList();
			Assert.Equal("CORES", tables.Rows[tables.Rows.Count - 1]["CODIGO"]);

			string description = null;
			int count = 0;
			SOLRITRAFormDynamicTable reopened = new SOLRITRAFormDynamicTable("GCONSIST", 1, "X", "CORES");
			ModalSteps.Run(() => reopened.ShowDialog(), form =>
			{
				description = ModalSteps.Find<SOLRITRATextBox>(form, "textBoxDescricao").Text;
				count = ModalSteps.Find<DataGridView>(form).Rows.Count;
				form.Close();
			});
			Assert.Equal("Cores", description);
			Assert.Equal(3, count);
		}

		/// <summary>
		/// Incluir num produto aberto pela chave: um registro vazio, com a sua aba de campos
		/// complementares, que grava um produto novo.
		/// </summary>
		[Fact]
		public void Insert_OnAProductOpenedByKey_GivesAnEmptyRecord_SavedAsANewOne()
		{
			Define("TEXTO", SOLRITRAUserFieldType.String);
			ExemploProdutoAction action = new ExemploProdutoAction();
			action.MustConsumeLicence = false;
			string[] codes = { "P1", "P2" };
			string opened = null, inserted = null;
			foreach (string code in codes)
				ModalSteps.Run(() => action.Execute(code == "P1" ? null : new object[] { "P1" }), form =>
				{
					opened = ModalSteps.Find<SOLRITRATextBox>(form, "textCodigo").Text;
					// Incluir no produto aberto (uma pergunta por alterações pendentes é fechada).
					if (code == "P2")
						ModalDialogs.CloseNext(() => ListFormTests.Click((SOLRITRAFormEdit)form, "btnInsert"));
					inserted = ModalSteps.Find<SOLRITRATextBox>(form, "textCodigo").Text;
					ModalSteps.Find<SOLRITRATextBox>(form, "textCodigo").Text = code;
					ModalSteps.Find<SOLRITRATextBox>(form, "textNome").Text = "Produto " + code;
					Items(form)["TEXTO"].SetValue("de " + code);
					form.ValidateChildren();
					ModalSteps.FindButton(form, "OK").PerformClick();
				});

			Assert.Equal("P1|", opened + "|" + inserted);
			DataSet products = new DataSet();
			new SOLRITRADataClient("ExemploProdutoServer").ReadView(products, new object[] { "1 = 1" }, null);
			Assert.Equal(2, products.Tables[0].Rows.Count);
			Assert.Equal("Produto P1", products.Tables[0].Select("CODPRODUTO = 'P1'")[0]["NOME"]);
			Assert.Equal("Produto P2", products.Tables[0].Select("CODPRODUTO = 'P2'")[0]["NOME"]);
		}
	}
}
