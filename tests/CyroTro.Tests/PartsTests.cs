/*
 * Tests the parts dashboard form: its tabs, parts added from the type chooser, part appearance,
 * dragging, minimizing, export and import of a scenario, full-screen mode, reporting of a part
 * type that cannot be found, and separate dashboards per user. Each test drives the form's modal
 * dialogs with ModalSteps. ModalSteps hands each new modal dialog, in order, to a step while the
 * triggering action runs. Open and Close pump pending messages so the form has settled before
 * assertions are made. Checks made after reopening the form read what was stored for the session's
 * user.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CyroTro.Client;
using CyroTro.Server;
using CyroTro.SOLRITRAParts;
using CyroTro.WinForms;
using CyroTro.WinForms.SOLRITRAParts;
using Xunit;

namespace CyroTro.Tests
{
	/// <summary>
	/// The description text is what AddPart looks up with FindStringExact in the type list, so the
	/// two strings must match exactly.
	/// </summary>
	[System.ComponentModel.Description("Parte de teste")]
	public class TestePart : SOLRITRAPartControl
	{
		protected override void DoInitialize()
		{
			// This caption is what the first test reads back from the part's lbName label.
			SetCaption("Teste");
			ShowAppearance = true;
		}
	}

	public class PartsTests
	{
		public PartsTests()
		{
			// Every test runs against the PARTS alias as user mestre. The three user tables are
			// emptied children first (parameters, then parts, then users), so every test opens to
			// the default "[Indicadores], Novo Cenário..." tabs.
			TestDatabase.UseAlias("PARTS");
			SOLRITRASession.Context.CodUsuario = "mestre";
			new SOLRITRAPartsServer().ReadRecord(SOLRITRASession.Context, null, null);
			TestDatabase.Run("DELETE FROM GPARTSUSRPARTPARAM");
			TestDatabase.Run("DELETE FROM GPARTSUSRPART");
			TestDatabase.Run("DELETE FROM GPARTSUSR");
		}

		private static SOLRITRAPartsFormView Open()
		{
			SOLRITRAPartsFormView form = new SOLRITRAPartsFormView();
			// DoEvents lets the messages queued while showing the form run before callers read its
			// tabs or parts.
			form.Execute();
			Application.DoEvents();
			return form;
		}

		private static void Close(Form form)
		{
			// Pumping after Close lets the closing work finish before the next Open, whose checks
			// depend on what was kept.
			form.Close();
			Application.DoEvents();
		}

		private static void Click(Control parent, string button)
		{
			// Finds the control by its name, not its caption. A missing name yields null, so
			// PerformClick throws and fails the test.
			ModalSteps.Find<Button>(parent, button).PerformClick();
		}

		/// <summary>
		/// Lists tab captions in order and brackets the selected one. A fresh dashboard with its
		/// first tab selected gives "[Indicadores], Novo Cenário...".
		/// </summary>
		private static string Tabs(SOLRITRAPartsFormView form)
		{
			List<string> names = new List<string>();
			foreach (TabPage page in form.tabControl.TabPages)
				names.Add(page == form.tabControl.SelectedTab ? "[" + page.Text + "]" : page.Text);
			return string.Join(", ", names.ToArray());
		}

		/// <summary>
		/// Looks only in the selected tab. Each part sits in a SOLRITRALayoutLinPanel whose Control
		/// holds it, and empty panels are skipped. That panel is the part's Parent, whose Top the
		/// drag checks compare.
		/// </summary>
		private static List<SOLRITRAPartControl> Parts(SOLRITRAPartsFormView form)
		{
			List<SOLRITRAPartControl> parts = new List<SOLRITRAPartControl>();
			foreach (Control control in form.tabControl.SelectedTab.Controls)
				if (control is SOLRITRALayoutLinPanel && ((SOLRITRALayoutLinPanel)control).Control != null)
					parts.Add(((SOLRITRALayoutLinPanel)control).Control);
			return parts;
		}

		/// <summary>
		/// Builds a step for the tab name dialog: it fills tbNome and confirms with btnOk. It works
		/// as a ModalSteps step, and it can also be called inside another step, as the rename check
		/// does.
		/// </summary>
		private static Action<Form> TabName(string name)
		{
			return delegate(Form dialog)
			{
				ModalSteps.Find<TextBox>(dialog, "tbNome").Text = name;
				Click(dialog, "btnOk");
			};
		}

		private static void AddPart(SOLRITRAPartsFormView form)
		{
			ModalSteps.Run(() => Click(form, "btnNovo"), dialog =>
			{
				ListBox types = ModalSteps.Find<ListBox>(dialog, "lbxTipos");
				// FindStringExact returns -1 when no item matches. The selection is then cleared,
				// and no part of the test type is added.
				types.SelectedIndex = types.FindStringExact("Parte de teste");
				Click(dialog, "btnOk");
			});
		}

		/// <summary>
		/// Searches only the form's top-level controls, matching by caption such as "Yes". Every
		/// matching button gets clicked.
		/// </summary>
		private static void Answer(Form messageBox, string button)
		{
			foreach (Control control in messageBox.Controls)
				if (control is Button && control.Text == button)
					((Button)control).PerformClick();
		}

		/// <summary>
		/// Escolhe o arquivo no diálogo de arquivo do Mono (caixa do nome e botão Save/Open).
		/// </summary>
		private static Action<Form> FileName(string path, string button)
		{
			// Fills every top-level control whose type is exactly ComboBox and that is editable
			// (DropDownList ones are skipped) with the path. It then clicks the button captioned
			// Save or Open.
			return delegate(Form dialog)
			{
				foreach (Control control in dialog.Controls)
					if (control.GetType() == typeof(ComboBox) && ((ComboBox)control).DropDownStyle != ComboBoxStyle.DropDownList)
						control.Text = path;
				Answer(dialog, button);
			};
		}

		/// <summary>
		/// Arrasta a parte pelo título (os eventos do mouse que o título recebe), dy pixels abaixo.
		/// </summary>
		private static void Drag(SOLRITRAPartControl part, int dy)
		{
			// Indexing [0] throws when the part has no titlePanel. The three private handlers are
			// invoked in order: down, move and up. Down and up are at (10, 10), and only the move
			// is at (10, 10 + dy).
			Control title = part.Controls.Find("titlePanel", true)[0];
			foreach (string handler in new string[] { "titlePanel_MouseDown", "titlePanel_MouseMove", "titlePanel_MouseUp" })
				typeof(SOLRITRAPartControl).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(part,
					new object[] { title, new MouseEventArgs(MouseButtons.Left, 1, 10, handler == "titlePanel_MouseMove" ? 10 + dy : 10, 0) });
			// Lets the layout caused by the drag run before the tests compare panel positions.
			Application.DoEvents();
		}

		private static void Key(Form form, Keys key)
		{
			// Calls the protected Form.OnKeyDown, which raises KeyDown as a real key press would,
			// so the form's shortcut handling runs without keyboard input.
			typeof(Form).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { new KeyEventArgs(key) });
		}

		[Fact]
		public void Tabs_AreCreatedRenamedAndRemoved_AndTheDashboardIsKeptAfterReopening()
		{
			SOLRITRAPartsFormView form = Open();
			Assert.Equal("[Indicadores], Novo Cenário...", Tabs(form));

			// Index 1 is the "Novo Cenário..." tab. Selecting it opens the name dialog, and naming
			// it adds Vendas before that tab, selected.
			ModalSteps.Run(() => form.tabControl.SelectedIndex = 1, TabName("Vendas"));
			Assert.Equal("Indicadores, [Vendas], Novo Cenário...", Tabs(form));
			ModalSteps.Run(() => Click(form, "btnEditarGuia"), dialog =>
			{
				// The edit dialog comes filled with the current tab name.
				Assert.Equal("Vendas", ModalSteps.Find<TextBox>(dialog, "tbNome").Text);
				TabName("Vendas do mês")(dialog);
			});
			AddPart(form);
			SOLRITRAPartControl part = Assert.Single(Parts(form));
			Assert.Equal("Teste", ModalSteps.Find<Label>(part, "lbName").Text);
			ModalSteps.Run(() => part.btnAppearance.PerformClick(), dialog =>
			{
				// The default appearance box is ticked and then cleared around setting
				// pnlPrincipal to red. After reopening, the test expects the part's ColorTitle1 to
				// be red.
				CheckBox standard = ModalSteps.Find<CheckBox>(dialog, "chkDefaultAppear");
				standard.Checked = true;
				((SOLRITRAPartsFormAppearance)dialog).pnlPrincipal.BackColor = Color.Red;
				standard.Checked = false;
				Click(dialog, "btnOk");
			});
			AddPart(form);
			SOLRITRAPartControl second = Parts(form).Find(p => p != part);
			Assert.True(part.Parent.Top < second.Parent.Top);
			// Moving the title down by both parts' heights plus 20 pixels carries the first part
			// past the second, so their order swaps.
			Drag(part, part.Height + second.Height + 20);
			Assert.True(part.Parent.Top > second.Parent.Top);
			// The part is minimized before closing, and after reopening the test expects its
			// height to be 28.
			part.btnMinimize.PerformClick();
			Close(form);

			form = Open();
			Assert.Equal("[Indicadores], Vendas do mês, Novo Cenário...", Tabs(form));
			form.tabControl.SelectedIndex = 1;
			Assert.Equal(2, Parts(form).Count);
			// The parts are told apart by CODPART: 1 for the first one added, 2 for the second.
			part = Parts(form).Find(p => p.PartRow.CODPART == 1);
			second = Parts(form).Find(p => p.PartRow.CODPART == 2);
			Assert.IsType<TestePart>(part);
			Assert.True(part.Parent.Top > second.Parent.Top);
			Assert.Equal(Color.Red, part._cfgAppear.ColorTitle1);
			Assert.Equal(28, part.Height);

			ModalSteps.Run(() => Click(form, "btnRemoveTab"), messageBox => Answer(messageBox, "Yes"));
			Assert.Equal("[Indicadores], Novo Cenário...", Tabs(form));
			Close(form);
			form = Open();
			Assert.Equal("[Indicadores], Novo Cenário...", Tabs(form));
			Close(form);
		}

		[Fact]
		public void AnExportedScenario_IsBackAfterItsTabWasRemoved_WhenImported()
		{
			string file = Path.Combine(Path.GetTempPath(), "cenario-teste.xml");
			// The file is deleted first, so File.Exists after the export shows that this run wrote
			// it.
			File.Delete(file);
			SOLRITRAPartsFormView form = Open();
			ModalSteps.Run(() => form.tabControl.SelectedIndex = 1, TabName("Vendas"));
			AddPart(form);

			ModalSteps.Run(() => Click(form, "btnExport"), FileName(file, "Save"));
			Assert.True(File.Exists(file));
			ModalSteps.Run(() => Click(form, "btnRemoveTab"), messageBox => Answer(messageBox, "Yes"));
			Assert.Equal("[Indicadores], Novo Cenário...", Tabs(form));

			// Importing the exported file restores the removed Vendas tab together with its single
			// test part.
			ModalSteps.Run(() => Click(form, "btnImport"), FileName(file, "Open"));
			Assert.Equal("[Indicadores], Vendas, Novo Cenário...", Tabs(form));
			form.tabControl.SelectedIndex = 1;
			Assert.IsType<TestePart>(Assert.Single(Parts(form)));
			Close(form);

			// Read back from the server, the user has two tabs, Indicadores and the imported
			// Vendas. The tab at index 1 holds exactly one part.
			SOLRITRAPartsDetail saved = (SOLRITRAPartsDetail)new SOLRITRAPartsServer().ReadRecord(SOLRITRASession.Context, null, null);
			Assert.Equal(2, saved.GPartsUsr.Count);
			Assert.Single(saved.GPartsUsr[1].GetGPartsUsrPartRows());
		}

		[Fact]
		public void FullScreen_StartsFromItsPanel_AndF11OrEscReturns()
		{
			SOLRITRAPartsFormView form = Open();
			AddPart(form);
			SOLRITRAPartControl part = Parts(form)[0];
			Rectangle bounds = form.Bounds;

			Click(form, "btnToggleFullScreen");
			// The auto-change value is in seconds: 5 here becomes a 5000 ms interval on the
			// private rotation timer, read by reflection.
			ModalSteps.Find<SOLRITRATextBox>(form, "tbAutoChange").Text = "5";
			Click(form, "btnFullScreenOK");
			Assert.Equal(FormBorderStyle.None, form.FormBorderStyle);
			Assert.Equal(Screen.FromControl(form).Bounds, form.Bounds);
			// In full screen only the selected tab remains, the options panel is hidden and the
			// part's close button is disabled.
			Assert.Equal("[Indicadores]", Tabs(form));
			Assert.False(ModalSteps.Find<Panel>(form, "pnOptions").Visible);
			Assert.False(part.btnClose.Enabled);
			Timer rotation = (Timer)typeof(SOLRITRAPartsFormView).GetField("timerAutoChange", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
			Assert.True(rotation.Enabled);
			Assert.Equal(5000, rotation.Interval);

			// Esc undoes each of these: the border, the bounds saved before entering, the tabs and
			// the close button come back, and rotation stops.
			Key(form, Keys.Escape);
			Assert.Equal(FormBorderStyle.Sizable, form.FormBorderStyle);
			Assert.Equal(bounds, form.Bounds);
			Assert.Equal("[Indicadores], Novo Cenário...", Tabs(form));
			Assert.True(part.btnClose.Enabled);
			Assert.False(rotation.Enabled);

			// F11 toggles full screen both ways.
			Key(form, Keys.F11);
			Assert.Equal(FormBorderStyle.None, form.FormBorderStyle);
			Key(form, Keys.F11);
			Assert.Equal(FormBorderStyle.Sizable, form.FormBorderStyle);
			Close(form);
		}

		[Fact]
		public void APartWhoseTypeNoLongerExists_IsReported_AndRemovedWhenTheUserAsks()
		{
			// A tab with a part whose type name matches no class. On open, SOLRITRAPartsFormError
			// is expected to name that type.
			TestDatabase.Run("INSERT INTO GPARTSUSR (CODCOLIGADA, CODUSUARIO, CODGUIA, NOME) VALUES (1, 'mestre', 1, 'Indicadores')");
			TestDatabase.Run("INSERT INTO GPARTSUSRPART (CODCOLIGADA, CODUSUARIO, CODGUIA, CODPART, TIPOPART) VALUES (1, 'mestre', 1, 7, 'ParteQueNaoExiste')");
			string shown = null;
			SOLRITRAPartsFormView form = null;
			ModalSteps.Run(() => form = Open(), dialog =>
			{
				Assert.IsType<SOLRITRAPartsFormError>(dialog);
				shown = ModalSteps.Find<TextBox>(dialog, "vMessage").Text;
				dialog.Close();
			});
			Assert.Contains("ParteQueNaoExiste", shown);
			Close(form);
			// Closing the error dialog without ticking cRemoverPart keeps the part row stored.
			Assert.Single(((SOLRITRAPartsDetail)new SOLRITRAPartsServer().ReadRecord(SOLRITRASession.Context, null, null)).GPartsUsrPart.Rows);

			ModalSteps.Run(() => form = Open(), dialog =>
			{
				// With cRemoverPart ticked, the part is left off the form and its row is deleted.
				ModalSteps.Find<CheckBox>(dialog, "cRemoverPart").Checked = true;
				dialog.Close();
			});
			Assert.Empty(Parts(form));
			Close(form);
			Assert.Empty(((SOLRITRAPartsDetail)new SOLRITRAPartsServer().ReadRecord(SOLRITRASession.Context, null, null)).GPartsUsrPart.Rows);
		}

		[Fact]
		public void EachUserHasTheirOwnDashboard_AndAFileWithoutTabsIsNotImported()
		{
			SOLRITRAPartsFormView form = Open();
			ModalSteps.Run(() => form.tabControl.SelectedIndex = 1, TabName("Do mestre"));
			Close(form);
			// A tab saved for mestre must not show for user outro. The finally block restores
			// mestre even when an assertion fails, so the last check and later tests run as
			// mestre.
			SOLRITRASession.Context.CodUsuario = "outro";
			try
			{
				form = Open();
				Assert.Equal("[Indicadores], Novo Cenário...", Tabs(form));
				Close(form);

				string file = Path.Combine(Path.GetTempPath(), "cenario-vazio.xml");
				// A file holding only the root element has no tabs, and importing it must throw
				// with "não contém guias".
				File.WriteAllText(file, "<SOLRITRAPartsDetail />");
				SOLRITRAApplicationException e = Assert.Throws<SOLRITRAApplicationException>(() => new GlbActionProcImpCenario().Execute(file));
				Assert.Contains("não contém guias", e.Message);
			}
			finally
			{
				SOLRITRASession.Context.CodUsuario = "mestre";
			}
			form = Open();
			Assert.Equal("[Indicadores], Do mestre, Novo Cenário...", Tabs(form));
			Close(form);
		}
	}
}
