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
			return CloseNext(action, form => true, form => form.Text + "|" + TextOf(form));
		}

		/// <summary>O texto da caixa de mensagem que a ação mostra (fechada em seguida).</summary>
		public static string Message(Action action)
		{
			return CloseNext(action, form => form.GetType().Name == "MessageBoxForm", ModalSteps.MessageOf);
		}

		private static string CloseNext(Action action, Predicate<Form> which, Func<Form, string> read)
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
					if (!before.Contains(form) && form.Modal && which(form))
					{
						timer.Stop();
						shown = read(form);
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
