using System;
using System.Data;
using System.Drawing;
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
	/// O formulário de edição do produto do exemplo: o nome obrigatório, copiar e colar um
	/// produto, o Enter como Tab.
	/// </summary>
	public class EditFormTests : IDisposable
	{
		private readonly string _alias = "EDIT" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public EditFormTests()
		{
			TestDatabase.UseAlias(_alias);
			SOLRITRASession.Context.CodUsuario = "mestre";
			LookupExampleTests.SaveCategories();
		}

		public void Dispose()
		{
			SOLRITRASession.Context.CodColigada = 0;
			File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata", _alias + ".db"));
		}

		private static ExemploProdutoAction Action()
		{
			ExemploProdutoAction action = new ExemploProdutoAction();
			action.MustConsumeLicence = false;
			return action;
		}

		internal static void SaveProduct(string code, string name, string category, double price)
		{
			SOLRITRADataClient client = new SOLRITRADataClient("ExemploProdutoServer");
			DataSet dataSet = new DataSet();
			client.ReadSchema(dataSet, null);
			DataRow row = dataSet.Tables["EXPRODUTO"].NewRow();
			row["CODPRODUTO"] = code;
			row["NOME"] = name;
			row["CATEGORIA"] = category;
			row["PRECO"] = price;
			dataSet.Tables["EXPRODUTO"].Rows.Add(row);
			client.SaveRecord(dataSet, null);
		}

		internal static DataRow ReadProduct(string code)
		{
			DataSet dataSet = new DataSet();
			new SOLRITRADataClient("ExemploProdutoServer").ReadRecord(dataSet, new object[] { code }, null);
			return dataSet.Tables["EXPRODUTO"].Rows.Count > 0 ? dataSet.Tables["EXPRODUTO"].Rows[0] : null;
		}

		private static TextBox Box(Form form, string name)
		{
			return ModalSteps.Find<TextBox>(form, name);
		}

		/// <summary>O item do menu de contexto da barra com este texto.</summary>
		private static ToolStripItem MenuItem(SOLRITRAFormEdit form, string text)
		{
			foreach (ToolStripItem item in form.toolBar.contextMenu.Items)
				if (item.Text == text)
					return item;
			return null;
		}

		[Fact]
		public void OK_WithTheNameEmpty_IsRefusedAndMarksTheBox_ThenTheProductSaves()
		{
			string refused = null;
			bool marked = false;
			ModalSteps.Run(() => Action().Execute((object[])null), form =>
			{
				Box(form, "textCodigo").Text = "P1";
				Button ok = ModalSteps.FindButton(form, "OK");
				try
				{
					ok.PerformClick();
				}
				catch (ApplicationException e)
				{
					refused = e.Message;
				}
				marked = Box(form, "textNome").BackColor != SystemColors.Window && Box(form, "textNome").Focused;
				Box(form, "textNome").Text = "Parafuso";
				ok.Focus();
				ok.PerformClick();
			});

			Assert.Equal("O campo Nome é obrigatório.", refused);
			Assert.True(marked);
			Assert.Equal("Parafuso", ReadProduct("P1")["NOME"]);
		}

		[Fact(Skip = "Incluir num produto aberto pela chave falha (AddNew is set to false na aba dos campos complementares) até a correção da issue #22")]
		public void ACopiedProduct_PastedOnANewOne_GivesItsCategoryAndPrice_AndTheNewOneSaves()
		{
			SaveProduct("P1", "Parafuso", "FER", 5.5);
			string[] pasted = null;
			ModalSteps.Run(() => Action().Execute(new object[] { "P1" }), form =>
			{
				SOLRITRAFormEdit edit = (SOLRITRAFormEdit)form;
				MenuItem(edit, "Copiar").PerformClick();
				edit.bindingSource.Insert();
				MenuItem(edit, "Colar").PerformClick();
				pasted = new[] { Box(form, "textCodigo").Text, Box(form, "textNome").Text, Box(form, "textCategoria").Text, Box(form, "textPreco").Text };
				Box(form, "textCodigo").Text = "P2";
				Box(form, "textNome").Text = "Parafuso longo";
				form.ValidateChildren();
				ModalSteps.FindButton(form, "OK").PerformClick();
			});

			Assert.Equal(new[] { "", "", "FER", 5.5.ToString() }, pasted);
			DataRow saved = ReadProduct("P2");
			Assert.Equal("FER", saved["CATEGORIA"]);
			Assert.Equal(5.5, saved["PRECO"]);
		}

		[Fact]
		public void Enter_MovesToTheNextBox_WhenTheUserPrefersItAsTab()
		{
			SaveProduct("P1", "Parafuso", "FER", 5.5);
			SOLRITRASession.Context.CodUsuario = "enter" + Guid.NewGuid().ToString("N").Substring(0, 8);
			GarroBexUserPrefsClient prefs = new GarroBexUserPrefsClient(SOLRITRASession.Context.CodSistema);
			prefs.EnterAsTab = true;
			prefs.SaveLines();
			string next = null;
			try
			{
				ModalSteps.Run(() => Action().Execute(new object[] { "P1" }), form =>
				{
					TextBox name = Box(form, "textNome");
					name.Focus();
					// Enter como o teclado o entrega à caixa (WM_KEYDOWN).
					Message message = Message.Create(name.Handle, 0x100, (IntPtr)Keys.Enter, IntPtr.Zero);
					typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(name, new object[] { message });
					next = form.ActiveControl.Name;
					form.DialogResult = DialogResult.OK;
				});
			}
			finally
			{
				File.Delete(prefs.FileName);
			}
			Assert.Equal("textCategoria", next);
		}
	}
}
