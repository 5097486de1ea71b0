using CyroTro.WinForms;

namespace CyroTro.Example
{
	/// <summary>
	/// Os produtos editados num formulário de navegação lateral (SOLRITRAFormEditNavBar): a barra
	/// à esquerda lista as páginas do produto (a dele e "Campos Complementares").
	/// </summary>
	[ActionInfo("Produtos (navegação lateral)", "X", 0)]
	public class ExemploProdutoNavBarAction : ExemploProdutoAction
	{
		public ExemploProdutoNavBarAction()
		{
			FormName = "ExemploProdutoNavBarForm";
		}
	}

	/// <summary>
	/// Os produtos editados num formulário de navegação por painel (SOLRITRAFormEditNavPanel).
	/// </summary>
	[ActionInfo("Produtos (painel de navegação)", "X", 0)]
	public class ExemploProdutoNavPanelAction : ExemploProdutoAction
	{
		public ExemploProdutoNavPanelAction()
		{
			FormName = "ExemploProdutoNavPanelForm";
		}
	}

	/// <summary>
	/// A edição do produto (os campos de ExemploProdutoForm) com a barra de navegação lateral.
	/// </summary>
	public class ExemploProdutoNavBarForm : SOLRITRAFormEditNavBar
	{
		public ExemploProdutoNavBarForm()
		{
			ExemploProdutoNav.Fill(this, bindingSource, pageMain);
		}
	}

	/// <summary>
	/// A edição do produto (os campos de ExemploProdutoForm) com o painel de navegação.
	/// </summary>
	public class ExemploProdutoNavPanelForm : SOLRITRAFormEditNavPanel
	{
		public ExemploProdutoNavPanelForm()
		{
			ExemploProdutoNav.Fill(this, bindingSource, pageMain);
		}
	}

	internal static class ExemploProdutoNav
	{
		/// <summary>A página do produto com os campos de ExemploProdutoForm, ligados ao seu esquema.</summary>
		internal static void Fill(System.Windows.Forms.Form form, SOLRITRABindingSource bindingSource, System.Windows.Forms.Control page)
		{
			ExemploProdutoForm.Bind(bindingSource);
			ExemploProdutoForm.AddFields(page, bindingSource);
			form.Text = "Produto";
			form.ClientSize = new System.Drawing.Size(720, 400);
		}
	}
}
