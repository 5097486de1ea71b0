/*
 * Runs the example product action's edit form against a database file per test. The constructor
 * picks a random alias and saves the categories, and Dispose deletes the file. Each test starts
 * the action with the licence check off, drives the modal form through ModalSteps and clicks OK.
 * It then reads the product back through ExemploProdutoServer to check the saved main and
 * complementary rows. The tests cover the required name, copy and paste from the toolbar menu,
 * Enter moving focus when the user preference asks for it, and both side navigation variants.
 */
using System;
using System.Collections.Generic;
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
	/// produto, o Enter como Tab, e as variantes de navegação lateral.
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

		/// <summary>O produto e a linha dos seus campos complementares, como o servidor os lê.</summary>
		internal static DataSet ReadProduct(string code)
		{
			DataSet dataSet = new DataSet();
			// The key is the product code; the data set holds EXPRODUTO and, for complementary
			// fields, EXPRODUTOCOMPL.
			new SOLRITRADataClient("ExemploProdutoServer").ReadRecord(dataSet, new object[] { code }, null);
			return dataSet;
		}

		private static TextBox Box(Form form, string name)
		{
			return ModalSteps.Find<TextBox>(form, name);
		}

		/// <summary>O item do menu de contexto da barra com este texto.</summary>
		private static ToolStripItem MenuItem(SOLRITRAFormEdit form, string text)
		{
			// Searches only the top-level items of the toolbar's context menu and returns null
			// when no item has the text.
			foreach (ToolStripItem item in form.toolBar.contextMenu.Items)
				if (item.Text == text)
					return item;
			return null;
		}

		[Fact]
		public void OK_WithTheNameEmpty_IsRefusedAndMarksTheBox_ThenTheProductSaves()
		{
			// Defining QTD as an integer gives the form a complementary field to fill.
			UserFieldsTests.Define("QTD", SOLRITRAUserFieldType.Integer);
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
				// After the refusal, the name box is expected to be highlighted with a non-window
				// background and to hold focus.
				marked = Box(form, "textNome").BackColor != SystemColors.Window && Box(form, "textNome").Focused;
				Box(form, "textNome").Text = "Parafuso";
				// The complementary fields are shown before QTD is set, and ValidateChildren
				// pushes the typed values into the record before OK.
				UserFieldsTests.ShowUserFields(form);
				UserFieldsTests.Items(form)["QTD"].SetValue("5");
				form.ValidateChildren();
				ok.PerformClick();
			});

			Assert.Equal("O campo Nome é obrigatório.", refused);
			Assert.True(marked);
			DataSet saved = ReadProduct("P1");
			Assert.Equal("Parafuso", saved.Tables["EXPRODUTO"].Rows[0]["NOME"]);
			Assert.Equal(5, saved.Tables["EXPRODUTOCOMPL"].Rows[0]["QTD"]);
		}

		[Fact]
		public void ACopiedProduct_PastedOnANewOne_GivesItsCategoryAndPrice_AndTheNewOneSaves()
		{
			// The values are code, name, category and price, matching the CATEGORIA and PRECO
			// checks below.
			TestDatabase.Save("ExemploProdutoServer", new object[] { "P1", "Parafuso", "FER", 5.5 });
			string[] pasted = null;
			ModalSteps.Run(() => Action().Execute(new object[] { "P1" }), form =>
			{
				SOLRITRAFormEdit edit = (SOLRITRAFormEdit)form;
				MenuItem(edit, "Copiar").PerformClick();
				// Insert starts a new record for the paste: code and name come back empty, while
				// category and price are copied.
				edit.bindingSource.Insert();
				MenuItem(edit, "Colar").PerformClick();
				pasted = new[] { Box(form, "textCodigo").Text, Box(form, "textNome").Text, Box(form, "textCategoria").Text, Box(form, "textPreco").Text };
				Box(form, "textCodigo").Text = "P2";
				Box(form, "textNome").Text = "Parafuso longo";
				form.ValidateChildren();
				ModalSteps.FindButton(form, "OK").PerformClick();
			});

			// The price is compared with 5.5 formatted in the current culture, as the box shows
			// it.
			Assert.Equal(new[] { "", "", "FER", 5.5.ToString() }, pasted);
			DataRow saved = ReadProduct("P2").Tables["EXPRODUTO"].Rows[0];
			Assert.Equal("FER", saved["CATEGORIA"]);
			Assert.Equal(5.5, saved["PRECO"]);
		}

		[Fact]
		public void Enter_MovesToTheNextBox_WhenTheUserPrefersItAsTab()
		{
			TestDatabase.Save("ExemploProdutoServer", new object[] { "P1", "Parafuso", "FER", 5.5 });
			// A random user name gives the test its own preferences file, removed in finally.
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
					// WndProc is protected, so the key message is delivered by reflection. With
					// EnterAsTab set, focus moves from textNome to the next box, textCategoria.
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

		/// <summary>
		/// Os itens da lista lateral pelo texto, com o clique de cada um: os links da barra (o
		/// ToolStrip do substituto do DevExpress) ou os do painel.
		/// </summary>
		private static Dictionary<string, Action> SideItems(Control parent)
		{
			// Walks every child control recursively, so links in nested panels are found too; a
			// later item with the same text replaces an earlier one.
			Dictionary<string, Action> items = new Dictionary<string, Action>();
			foreach (Control child in parent.Controls)
			{
				LinkLabel link = child as LinkLabel;
				// OnClick is protected, so each link's click is raised by reflection.
				if (link != null)
					items[link.Text] = () => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { EventArgs.Empty });
				if (child is ToolStrip)
					foreach (ToolStripItem item in ((ToolStrip)child).Items)
						if (item is ToolStripLabel && ((ToolStripLabel)item).IsLink)
							items[item.Text] = item.PerformClick;
				foreach (KeyValuePair<string, Action> inner in SideItems(child))
					items[inner.Key] = inner.Value;
			}
			return items;
		}

		[Theory]
		[InlineData(typeof(ExemploProdutoNavBarAction))]
		[InlineData(typeof(ExemploProdutoNavPanelAction))]
		public void SideNavigation_ListsTheFormsPages_SwitchesBetweenThem_AndTheRecordSaves(Type actionType)
		{
			UserFieldsTests.Define("QTD", SOLRITRAUserFieldType.Integer);
			TestDatabase.Save("ExemploProdutoServer", new object[] { "P1", "Parafuso", "FER", 5.5 });
			// Both variants derive from ExemploProdutoAction, so one test body runs each of them
			// through Activator.
			ExemploProdutoAction action = (ExemploProdutoAction)Activator.CreateInstance(actionType);
			action.MustConsumeLicence = false;
			string[] pages = null;
			string shown = null;
			ModalSteps.Run(() => action.Execute(new object[] { "P1" }), form =>
			{
				Dictionary<string, Action> items = SideItems(((SOLRITRAFormEditNav)form).panelLeft);
				pages = new List<string>(items.Keys).ToArray();
				// Sorting makes the comparison independent of the order in which the controls are
				// found.
				Array.Sort(pages);
				items["Campos Complementares"]();
				// The page shown after the click is the parent of the user fields view, and its
				// Text is the page name.
				shown = ModalSteps.Find<SOLRITRAUserFieldsView>(form).Parent.Text;
				UserFieldsTests.Items(form)["QTD"].SetValue("7");
				items["Principal"]();
				Box(form, "textNome").Text = "Parafuso sextavado";
				form.ValidateChildren();
				ModalSteps.FindButton(form, "OK").PerformClick();
			});

			Assert.Equal(new[] { "Campos Complementares", "Principal" }, pages);
			Assert.Equal("Campos Complementares", shown);
			DataSet saved = ReadProduct("P1");
			Assert.Equal("Parafuso sextavado", saved.Tables["EXPRODUTO"].Rows[0]["NOME"]);
			Assert.Equal(7, saved.Tables["EXPRODUTOCOMPL"].Rows[0]["QTD"]);
		}
	}
}
