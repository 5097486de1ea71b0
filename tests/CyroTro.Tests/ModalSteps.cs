using System;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CyroTro.Tests
{
	/// <summary>
	/// Enquanto a ação roda, cada diálogo modal novo que aparece recebe o próximo passo (na
	/// ordem); o passo clica, preenche ou fecha o diálogo.
	/// </summary>
	internal static class ModalSteps
	{
		/// <summary>
		/// Lança InvalidOperationException quando um passo falha ou quando nem todos os diálogos
		/// apareceram.
		/// </summary>
		public static void Run(Action action, params Action<Form>[] steps)
		{
			List<Form> handled = new List<Form>();
			foreach (Form form in Application.OpenForms)
				handled.Add(form);
			int next = 0;
			Exception failure = null;
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				if (next >= steps.Length)
					return;
				foreach (Form form in Application.OpenForms)
					if (!handled.Contains(form) && form.Modal && form.Visible)
					{
						handled.Add(form);
						Action<Form> step = steps[next++];
						// Fora do Tick: um passo que abre outro diálogo não prende o timer.
						form.BeginInvoke((MethodInvoker)delegate { try { step(form); } catch (Exception e) { failure = e; form.Close(); } });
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
			if (failure != null)
				throw new InvalidOperationException("Falha num passo do diálogo.", failure);
			if (next < steps.Length)
				throw new InvalidOperationException(string.Format("Só {0} de {1} diálogos apareceram.", next, steps.Length));
		}

		public static T Find<T>(Control parent, string name) where T : Control
		{
			Control[] found = parent.Controls.Find(name, true);
			return found.Length > 0 ? found[0] as T : null;
		}

		/// <summary>O primeiro controle do tipo, em profundidade.</summary>
		public static T Find<T>(Control parent) where T : Control
		{
			foreach (Control child in parent.Controls)
			{
				T found = child as T ?? Find<T>(child);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>A caixa de mensagem do Mono desenha o texto, que fica num campo dela.</summary>
		public static string MessageOf(Form messageBox)
		{
			return (string)messageBox.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(messageBox);
		}

		public static string TextOf(Control control)
		{
			string text = control.Text + "|";
			foreach (Control child in control.Controls)
				text += TextOf(child);
			return text;
		}

		public static Button FindButton(Control parent, string text)
		{
			foreach (Control child in parent.Controls)
			{
				if (child is Button && child.Text == text)
					return (Button)child;
				Button inner = FindButton(child, text);
				if (inner != null)
					return inner;
			}
			return null;
		}
	}
}
