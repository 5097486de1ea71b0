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

		internal static void Define(params object[] fields)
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

		internal static Dictionary<string, SOLRITRARecordViewItemBase> Items(Form form)
		{
			Dictionary<string, SOLRITRARecordViewItemBase> items = new Dictionary<string, SOLRITRARecordViewItemBase>();
			foreach (SOLRITRARecordViewItemBase item in ((SOLRITRARecordView)ModalSteps.Find<SOLRITRAUserFieldsView>(form)).Items)
				items[item.Name] = item;
			return items;
		}

		/// <summary>Como o usuário: abre a aba dos campos complementares.</summary>
		internal static SOLRITRAUserFieldsView ShowUserFields(Form form)
		{
			SOLRITRAUserFieldsView view = ModalSteps.Find<SOLRITRAUserFieldsView>(form);
			((TabControl)view.Parent.Parent).SelectedTab = (TabPage)view.Parent;
			Application.DoEvents();
			return view;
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
				SOLRITRAUserFieldsView view = ShowUserFields(form);
				tab = view.Parent.Text;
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
		public void EditForm_SavesAUserFieldChangedOnAnExistingProduct_WithItsOtherChanges()
		{
			Define("QTD", SOLRITRAUserFieldType.Integer);
			ExemploProdutoAction action = new ExemploProdutoAction();
			action.MustConsumeLicence = false;
			ModalSteps.Run(() => action.Execute((object[])null), form =>
			{
				ModalSteps.Find<SOLRITRATextBox>(form, "textCodigo").Text = "P1";
				ModalSteps.Find<SOLRITRATextBox>(form, "textNome").Text = "Parafuso";
				ShowUserFields(form);
				Items(form)["QTD"].SetValue("12");
				form.ValidateChildren();
				ModalSteps.FindButton(form, "OK").PerformClick();
			});
			ModalSteps.Run(() => action.Execute(new object[] { "P1" }), form =>
			{
				ModalSteps.Find<SOLRITRATextBox>(form, "textNome").Text = "Parafuso sextavado";
				ShowUserFields(form);
				Items(form)["QTD"].SetValue("24");
				form.ValidateChildren();
				ModalSteps.FindButton(form, "OK").PerformClick();
			});

			DataSet saved = EditFormTests.ReadProduct("P1");
			Assert.Equal("Parafuso sextavado", saved.Tables["EXPRODUTO"].Rows[0]["NOME"]);
			Assert.Equal(24, saved.Tables["EXPRODUTOCOMPL"].Rows[0]["QTD"]);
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
	}
}
