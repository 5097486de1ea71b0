using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CyroTro.Tests
{
	/// <summary>
	/// Fecha o próximo diálogo modal que a ação abrir, e devolve o texto dele.
	/// </summary>
	internal static class ModalDialogs
	{
		public static string CloseNext(Action action)
		{
			string shown = null;
			List<Form> before = new List<Form>();
			foreach (Form form in Application.OpenForms)
				before.Add(form);
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
					if (!before.Contains(form) && form.Modal)
					{
						timer.Stop();
						shown = form.Text + "|" + TextOf(form);
						form.Close();
						return;
					}
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				timer.Stop();
				timer.Dispose();
			}
			return shown;
		}

		private static string TextOf(Control control)
		{
			string text = "";
			foreach (Control child in control.Controls)
				text += child.Text + "|" + TextOf(child);
			return text;
		}
	}
}
