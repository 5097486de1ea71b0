using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CyroTro.WinForms;
using Xunit;

namespace CyroTro.Tests
{
	public class HelpTestForm : SOLRITRAForm
	{
		internal string HelpFile;

		protected override string GetHelpFileName()
		{
			HelpFile = base.GetHelpFileName();
			return HelpFile;
		}
	}

	public class RecordingHelpProvider : SOLRITRAHelpProvider.SOLRITRAHelpProvider
	{
		internal string Keyword;

		public override string GetHelpKeyword(Control ctl)
		{
			Keyword = base.GetHelpKeyword(ctl);
			return Keyword;
		}
	}

	public class HelpTests
	{
		/// <summary>
		/// F1 chega ao formulário como pedido de ajuda (WM_HELP no Windows; o Mono não o gera, e o
		/// seu Help.ShowHelp com HelpNavigator é vazio): o teste faz o pedido e vê o arquivo e a
		/// palavra-chave que vão para Help.ShowHelp.
		/// </summary>
		[Fact]
		public void HelpRequest_OnAFormWithAKeyword_UsesTheHelpFileOfItsNamespace_AndTheKeyword()
		{
			using (HelpTestForm form = new HelpTestForm())
			{
				RecordingHelpProvider provider = new RecordingHelpProvider();
				form.helpProvider = provider;
				provider.SetHelpKeyword(form, "800000015");
				HelpEventArgs help = new HelpEventArgs(Point.Empty);

				typeof(Control).GetMethod("OnHelpRequested", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { help });

				Assert.Equal("..\\GARMEREL.Net\\CyroTro-Tests.CHM", form.HelpFile);
				Assert.Equal("800000015", provider.Keyword);
				Assert.True(help.Handled);
			}
		}
	}
}
