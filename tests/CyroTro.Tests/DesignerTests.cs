/*
 * Checks the designer's update-properties dialog against the minimal selection service
 * TestSelection. The test changes a bound text box's caption and name by hand, then runs the
 * dialog with that box selected and accepts it. It expects the caption restored from the NOME
 * column metadata and the name to become c followed by the column name, with the selection left as
 * it was.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Data;
using System.Windows.Forms;
using CyroTro.Designers;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
	/// <summary>
	/// A seleção de um designer, com um só componente.
	/// </summary>
	internal class TestSelection : ISelectionService
	{
		/// <summary>
		/// The whole selection lives in this collection: PrimarySelection is its first item or
		/// null, and passing null to SetSelectedComponents empties it. The overload that takes a
		/// selection type ignores the type.
		/// </summary>
		internal ICollection Selected = new object[0];

		public object PrimarySelection
		{
			get { foreach (object item in Selected) return item; return null; }
		}

		public int SelectionCount
		{
			get { return Selected.Count; }
		}

		public event EventHandler SelectionChanged;
		public event EventHandler SelectionChanging;

		public bool GetComponentSelected(object component)
		{
			return new ArrayList(Selected).Contains(component);
		}

		public ICollection GetSelectedComponents()
		{
			return Selected;
		}

		public void SetSelectedComponents(ICollection components)
		{
			Selected = components ?? new object[0];
		}

		public void SetSelectedComponents(ICollection components, SelectionTypes selectionType)
		{
			SetSelectedComponents(components);
		}
	}

	public class DesignerTests
	{
		[Fact]
		public void UpdateProperties_ReappliesTheMetadataDefaults_ToTheSelectedControl()
		{
			DataTable table = new DataTable("CLIENTE");
			DataProps.SetProps(table.Columns.Add("NOME", typeof(string)), ColProps.Label, "Nome do cliente", ColProps.Length, 40);
			table.Rows.Add("Ana");
			SOLRITRABindingSource bs = new SOLRITRABindingSource { DataSource = table };
			SOLRITRATextBox nome = new SOLRITRATextBox();
			SOLRITRATextBox outro = new SOLRITRATextBox();
			using (Form form = new Form())
			{
				form.Controls.Add(nome);
				form.Controls.Add(outro);
				nome.DataBindings.Add("Text", bs, "NOME");
				form.Show();
				nome.Label.Caption = "Digitado à mão";
				nome.Name = "textBox1";
				TestSelection selection = new TestSelection();
				selection.Selected = new object[] { nome };

				ModalSteps.Run(() => new FormUpdateProperties().UpdateProperties(form, selection),
					dialog => ModalSteps.Find<Button>(dialog, "btnOK").PerformClick());

				Assert.Equal("Nome do cliente", nome.Label.Caption);
				Assert.Equal("cNOME", nome.Name);
				Assert.Same(nome, selection.PrimarySelection);
			}
		}
	}
}
