/*
 * Checks that a message box with three custom buttons and a check box returns the value paired
 * with the clicked button, and keeps the check box state after it closes.
 */
using System.Windows.Forms;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
	public class MessageBoxExTests
	{
		[Fact]
		public void ShowEx_WithThreeCustomButtons_ReturnsTheClickedValue_AndTheCheckState()
		{
			MessageBoxEx box = new MessageBoxEx();
			box.Caption = "Arquivo existente";
			box.Text = "O arquivo já existe.";
			box.Icon = MessageBoxIcon.Question;
			box.AddButton("Substituir", "S");
			box.AddButton("Manter os dois", "M");
			box.AddButton("Pular", "P");
			box.EnableCheck("Fazer isso para todos");
			string result = null;

			// The step runs on the shown dialog. It ticks chkCheck first and then clicks the
			// button whose paired value "M" is expected back from ShowEx.
			ModalSteps.Run(() => result = box.ShowEx(), form =>
			{
				ModalSteps.Find<CheckBox>(form, "chkCheck").Checked = true;
				ModalSteps.FindButton(form, "Manter os dois").PerformClick();
			});

			Assert.Equal("M", result);
			Assert.True(box.CheckValue);
		}
	}
}
