using System.Drawing;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Leva um formulário para a tela cheia (sem borda, cobrindo a tela) e o devolve ao estado
	/// anterior.
	/// </summary>
	public class SOLRITRAFormState
	{
		private bool _maximized;
		private FormWindowState _windowState;
		private FormBorderStyle _borderStyle;
		private Rectangle _bounds;
		private bool _topMost;

		public void Maximize(Form form)
		{
			if (_maximized)
				return;
			_windowState = form.WindowState;
			_borderStyle = form.FormBorderStyle;
			_topMost = form.TopMost;
			// Um formulário maximizado guarda como Bounds o tamanho que terá ao ser restaurado.
			form.WindowState = FormWindowState.Normal;
			_bounds = form.Bounds;
			form.FormBorderStyle = FormBorderStyle.None;
			form.TopMost = true;
			form.Bounds = Screen.FromControl(form).Bounds;
			_maximized = true;
		}

		public void Restore(Form form)
		{
			if (!_maximized)
				return;
			form.TopMost = _topMost;
			form.FormBorderStyle = _borderStyle;
			form.Bounds = _bounds;
			form.WindowState = _windowState;
			_maximized = false;
		}
	}
}
