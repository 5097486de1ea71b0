/*
 * Shows an exception in a fixed-size modal dialog. The static Show builds the form, fills the
 * three read-only boxes through SetMessage, and disposes the form once ShowDialog returns. The
 * details and technical boxes start hidden, and the Details button toggles them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Diálogo de erro: a mensagem, e sob "Detalhes" as mensagens internas e o texto técnico.
	/// </summary>
	public class SOLRITRAFormError : Form
	{
		protected TextBox vMessage;
		protected TextBox vDetails;
		protected TextBox vTechInfo;
		private Button btnOK;
		private Button btnDetails;

		public SOLRITRAFormError()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.vMessage = new TextBox();
			this.vDetails = new TextBox();
			this.vTechInfo = new TextBox();
			this.btnOK = new Button();
			this.btnDetails = new Button();
			this.SuspendLayout();
			this.vMessage.Location = new Point(12, 12);
			this.vMessage.Multiline = true;
			this.vMessage.Name = "vMessage";
			this.vMessage.ReadOnly = true;
			this.vMessage.Size = new Size(591, 60);
			this.vMessage.TabStop = false;
			this.vDetails.Location = new Point(12, 112);
			this.vDetails.Multiline = true;
			this.vDetails.Name = "vDetails";
			this.vDetails.ReadOnly = true;
			this.vDetails.ScrollBars = ScrollBars.Vertical;
			this.vDetails.Size = new Size(591, 80);
			this.vDetails.Visible = false;
			this.vTechInfo.Location = new Point(12, 198);
			this.vTechInfo.Multiline = true;
			this.vTechInfo.Name = "vTechInfo";
			this.vTechInfo.ReadOnly = true;
			this.vTechInfo.ScrollBars = ScrollBars.Both;
			this.vTechInfo.Size = new Size(591, 160);
			this.vTechInfo.Visible = false;
			this.vTechInfo.WordWrap = false;
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(528, 80);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnDetails.Location = new Point(428, 80);
			this.btnDetails.Name = "btnDetails";
			this.btnDetails.Size = new Size(94, 23);
			this.btnDetails.Text = "Detalhes >>";
			this.btnDetails.Click += new EventHandler(this.btnDetails_Click);
			this.AcceptButton = this.btnOK;
			this.ClientSize = new Size(616, 112);
			this.Controls.Add(this.vMessage);
			this.Controls.Add(this.vDetails);
			this.Controls.Add(this.vTechInfo);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnDetails);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SOLRITRAFormError";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Erro";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Sem mensagem própria mostra a da exceção; sem detalhes, as mensagens internas.
		/// </summary>
		protected void SetMessage(Exception e, string message, string details)
		{
			vMessage.Text = string.IsNullOrEmpty(message) ? e.Message : message;
			vDetails.Text = string.IsNullOrEmpty(details) ? SOLRITRAException.GetInnerMessages(e) : details;
			vTechInfo.Text = SOLRITRAException.GetExceptionText(e);
		}

		private void btnDetails_Click(object sender, EventArgs e)
		{
			// Both boxes share one state. The 370 height covers vTechInfo, which ends at 198 + 160
			// = 358, plus a margin; 112 ends just below the buttons.
			bool show = !vTechInfo.Visible;
			vDetails.Visible = show;
			vTechInfo.Visible = show;
			btnDetails.Text = show ? "Detalhes <<" : "Detalhes >>";
			ClientSize = new Size(ClientSize.Width, show ? 370 : 112);
		}

		public static DialogResult Show(Exception e)
		{
			// Empty strings make SetMessage fall back to the exception's message and its inner
			// messages.
			return Show(e, "", "");
		}

		public static DialogResult Show(Exception e, string message, string details)
		{
			using (SOLRITRAFormError form = new SOLRITRAFormError())
			{
				form.SetMessage(e, message, details);
				return form.ShowDialog();
			}
		}
	}
}
