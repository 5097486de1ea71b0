using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Janela de espera: executa o trabalho em outra thread e só retorna quando ele termina; uma
	/// exceção do trabalho é relançada para quem chamou.
	/// </summary>
	public class SOLRITRAWaitForm : Form
	{
		private Label lblText;
		private Label lblWait;
		private EventHandler _work;
		private Exception _error;

		private SOLRITRAWaitForm(string text, string caption, string waitText, EventHandler work)
		{
			_work = work;
			lblText = new Label();
			lblText.Location = new Point(12, 15);
			lblText.Size = new Size(330, 20);
			lblText.Text = text;
			lblWait = new Label();
			lblWait.Location = new Point(12, 40);
			lblWait.Size = new Size(330, 20);
			lblWait.Text = waitText;
			Controls.Add(lblText);
			Controls.Add(lblWait);
			ClientSize = new Size(354, 72);
			ControlBox = false;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			Text = caption;
			Shown += new EventHandler(SOLRITRAWaitForm_Shown);
		}

		public static void ExecuteAsync(string text, string caption, string waitText, EventHandler work)
		{
			using (SOLRITRAWaitForm form = new SOLRITRAWaitForm(text, caption, waitText, work))
			{
				form.ShowDialog();
				if (form._error != null)
					throw form._error;
			}
		}

		/// <summary>
		/// O trabalho roda na thread desta janela, depois de ela aparecer: quem chama mexe nos
		/// próprios controles dentro dele (a árvore do wizard de importação).
		/// </summary>
		private void SOLRITRAWaitForm_Shown(object sender, EventArgs e)
		{
			BeginInvoke(new MethodInvoker(delegate
			{
				Refresh();
				try
				{
					_work(this, EventArgs.Empty);
				}
				catch (Exception error)
				{
					_error = error;
				}
				Close();
			}));
		}
	}
}
