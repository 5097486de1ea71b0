/*
 * Lets the user type an action name and optional parameters and run that action. The constructor
 * builds a fixed dialog and splits the incoming text between the two boxes. The Executar button,
 * which is also the accept button, calls ExecuteAction. ExecuteAction creates the action through
 * SOLRITRABroker and runs it with or without the parameter text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyroTro.WinForms.ActionExecution
{
	/// <summary>
	/// Janela que executa uma action pelo nome, com parâmetros opcionais. Os parâmetros recebidos
	/// ("ACTION [PARÂMETROS]") preenchem os campos.
	/// </summary>
	public class ExecuteActionForm : SOLRITRAForm
	{
		private TextBox txtAction = new TextBox();
		private TextBox txtParams = new TextBox();
		private Button btnExecute = new Button();
		private Button btnClose = new Button();

		public ExecuteActionForm(string parameters)
		{
			Text = "Executar action";
			ClientSize = new Size(420, 120);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;

			AddLabel("Action:", 12, 15);
			txtAction.Name = "txtAction";
			txtAction.SetBounds(90, 12, 318, 20);
			AddLabel("Parâmetros:", 12, 45);
			txtParams.Name = "txtParams";
			txtParams.SetBounds(90, 42, 318, 20);
			btnExecute.Text = "Executar";
			btnExecute.SetBounds(252, 82, 75, 25);
			btnExecute.Click += new EventHandler(btnExecute_Click);
			btnClose.Text = "Fechar";
			btnClose.SetBounds(333, 82, 75, 25);
			btnClose.Click += delegate { Close(); };
			Controls.AddRange(new Control[] { txtAction, txtParams, btnExecute, btnClose });
			AcceptButton = btnExecute;

			// Splits at the first space after trimming: "ExemploProdutoAction a b" gives action
			// "ExemploProdutoAction" and parameters "a b". With no space the whole text is the
			// action name, and null gives two empty boxes.
			string text = (parameters ?? "").Trim();
			int space = text.IndexOf(' ');
			txtAction.Text = space < 0 ? text : text.Substring(0, space);
			txtParams.Text = space < 0 ? "" : text.Substring(space + 1).Trim();
		}

		private void AddLabel(string text, int left, int top)
		{
			Label label = new Label();
			label.Text = text;
			label.AutoSize = true;
			label.Location = new Point(left, top);
			Controls.Add(label);
		}

		private void btnExecute_Click(object sender, EventArgs e)
		{
			ExecuteAction();
		}

		/// <summary>
		/// Executa a action informada; um nome vazio ou desconhecido é avisado.
		/// </summary>
		public void ExecuteAction()
		{
			string actionName = txtAction.Text.Trim();
			if (actionName.Length == 0)
			{
				SOLRITRAMessage.ShowWarning("Informe o nome da action.");
				return;
			}
			SOLRITRAAction action;
			try
			{
				// Only a SOLRITRAApplicationException from creation is shown as a warning; any
				// other exception goes on to the caller.
				action = SOLRITRABroker.CreateAction(actionName);
			}
			catch (SOLRITRAApplicationException ex)
			{
				SOLRITRAMessage.ShowWarning(ex.Message);
				return;
			}
			// The parameters are trimmed both for this test and for the call, so a box holding
			// only blanks runs the action without parameters.
			if (txtParams.Text.Trim().Length == 0)
				action.Execute();
			else
				action.Execute(txtParams.Text.Trim());
		}
	}
}
