/*
 * Builds and shows a message dialog with an optional icon, a word-wrapped message, an optional
 * check box and a row of buttons. The caller sets the properties and fills Buttons before showing
 * it. OnLoad then creates the buttons, shows the close box only when a cancel button exists, and
 * lays out every control, sizing the form to fit. Each button carries its MessageBoxExButton in
 * Tag, so a click copies that item's Value into _result. A close with no answer and no cancel
 * button is refused.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
	/// <summary>
	/// O diálogo da MessageBoxEx: ícone, mensagem, botões na ordem em que foram incluídos e uma
	/// caixa de marcação opcional. Result é o valor do botão clicado (ou do botão de cancelar,
	/// quando o diálogo é fechado por Esc ou pelo X) e continua legível depois do Dispose.
	/// </summary>
	public class MessageBoxExForm : Form
	{
		private const int Margem = 12;
		private const int LarguraBotao = 75;
		private const int AlturaBotao = 23;

		/// <summary>
		/// Read only by CreateButtons during OnLoad, so items added after the form loads get no
		/// button.
		/// </summary>
		private List<MessageBoxExButton> _buttons = new List<MessageBoxExButton>();
		private MessageBoxExButton _customCancelButton;
		/// <summary>
		/// Stays null until a button is clicked or a cancel close fills it; OnFormClosing treats
		/// null as a close with no answer.
		/// </summary>
		private string _result;
		private Icon _customIcon;
		private MessageBoxIcon _standardIcon = MessageBoxIcon.None;

		private PictureBox picIcon;
		private Label lblMessage;
		private CheckBox chkCheck;
		private FlowLayoutPanel pnlButtons;

		public MessageBoxExForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.picIcon = new PictureBox();
			this.lblMessage = new Label();
			this.chkCheck = new CheckBox();
			this.pnlButtons = new FlowLayoutPanel();
			this.SuspendLayout();
			this.picIcon.Location = new Point(Margem, Margem);
			this.picIcon.Name = "picIcon";
			this.picIcon.Size = new Size(32, 32);
			this.picIcon.Visible = false;
			this.lblMessage.AutoSize = false;
			this.lblMessage.Location = new Point(Margem, Margem);
			this.lblMessage.Name = "lblMessage";
			this.chkCheck.AutoSize = true;
			this.chkCheck.Name = "chkCheck";
			this.chkCheck.Visible = false;
			this.pnlButtons.AutoSize = true;
			this.pnlButtons.FlowDirection = FlowDirection.LeftToRight;
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.WrapContents = false;
			this.Controls.Add(this.picIcon);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.chkCheck);
			this.Controls.Add(this.pnlButtons);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MessageBoxExForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		public string Caption
		{
			set { Text = value; }
		}

		public string Message
		{
			set { lblMessage.Text = value; }
		}

		public Icon CustomIcon
		{
			set { _customIcon = value; }
		}

		public MessageBoxIcon StandardIcon
		{
			set { _standardIcon = value; }
		}

		public bool AllowCheck
		{
			get { return chkCheck.Visible; }
			set { chkCheck.Visible = value; }
		}

		public string CheckText
		{
			get { return chkCheck.Text; }
			set { chkCheck.Text = value; }
		}

		public bool CheckValue
		{
			get { return chkCheck.Checked; }
			set { chkCheck.Checked = value; }
		}

		public List<MessageBoxExButton> Buttons
		{
			get { return _buttons; }
		}

		public MessageBoxExButton CustomCancelButton
		{
			set { _customCancelButton = value; }
		}

		public string Result
		{
			get { return _result; }
		}

		/// <summary>
		/// Sem botão de cancelar o diálogo só fecha por um dos botões.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			CreateButtons();
			ControlBox = _customCancelButton != null;
			DoLayout();
			base.OnLoad(e);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// A close with no answer takes the cancel button's value. Without a cancel button, a
			// user close (X or Alt+F4) is stopped, while a close for another reason goes through
			// with Result still null.
			if (_result == null && _customCancelButton != null)
				_result = _customCancelButton.Value;
			else if (_result == null && e.CloseReason == CloseReason.UserClosing)
				e.Cancel = true;
			base.OnFormClosing(e);
		}

		private void CreateButtons()
		{
			// Sem nenhum botão incluído, o diálogo mostra "Ok".
			if (_buttons.Count == 0)
			{
				MessageBoxExButton ok = new MessageBoxExButton();
				ok.Text = Properties.Resources.SLibMsgBoxExOk;
				ok.Value = MessageBoxExResult.Ok;
				_buttons.Add(ok);
			}
			foreach (MessageBoxExButton item in _buttons)
			{
				// A caller-supplied button keeps its own text and size; only generated buttons get
				// Text and the 75x23 size.
				Button button = item.CustomButton;
				if (button == null)
				{
					button = new Button();
					button.Text = item.Text;
					button.Size = new Size(LarguraBotao, AlturaBotao);
					button.UseVisualStyleBackColor = true;
				}
				button.Tag = item;
				button.Click += new EventHandler(button_Click);
				pnlButtons.Controls.Add(button);
				if (item == _customCancelButton)
					CancelButton = button;
			}
			// The first button in insertion order answers Enter; the list is never empty here
			// because of the default Ok.
			AcceptButton = (IButtonControl)pnlButtons.Controls[0];
		}

		private void button_Click(object sender, EventArgs e)
		{
			_result = ((MessageBoxExButton)((Control)sender).Tag).Value;
			// Setting DialogResult closes the modal form; OnFormClosing then finds _result already
			// set.
			DialogResult = DialogResult.OK;
		}

		private Image IconImage()
		{
			if (_customIcon != null)
				return _customIcon.ToBitmap();
			switch (_standardIcon)
			{
				case MessageBoxIcon.Error:
					return SystemIcons.Error.ToBitmap();
				case MessageBoxIcon.Question:
					return SystemIcons.Question.ToBitmap();
				case MessageBoxIcon.Warning:
					return SystemIcons.Warning.ToBitmap();
				case MessageBoxIcon.Information:
					return SystemIcons.Information.ToBitmap();
				default:
					return null;
			}
		}

		private void DoLayout()
		{
			Image image = IconImage();
			picIcon.Image = image;
			picIcon.Visible = image != null;
			// With the 32-pixel icon at 12, the text starts at 12 + 32 + 12 = 56; without an icon
			// it starts at 12.
			int left = image != null ? picIcon.Right + Margem : Margem;

			Size text = TextRenderer.MeasureText(lblMessage.Text ?? "", Font, new Size(400, 0), TextFormatFlags.WordBreak);
			lblMessage.Font = Font;
			lblMessage.Location = new Point(left, Margem);
			// The text wraps at a 400-pixel width, and the label is at least as tall as the icon.
			lblMessage.Size = new Size(text.Width + 4, Math.Max(text.Height, image != null ? 32 : 0));

			int top = lblMessage.Bottom + Margem;
			if (chkCheck.Visible)
			{
				chkCheck.Location = new Point(left, top);
				top = chkCheck.Bottom + Margem;
			}
			Size buttons = pnlButtons.GetPreferredSize(Size.Empty);
			// For example, label right 300 and buttons 160 wide: width = max(300, 172) + 12 = 312,
			// so the buttons start at 312 - 12 - 160 = 140.
			int width = Math.Max(Math.Max(lblMessage.Right, chkCheck.Visible ? chkCheck.Right : 0), buttons.Width + Margem) + Margem;
			pnlButtons.Location = new Point(width - Margem - buttons.Width, top);
			ClientSize = new Size(Math.Max(width, 200), top + buttons.Height + Margem);
			// Set again after ClientSize because the 200-pixel minimum can widen the form, and the
			// buttons must stay flush right.
			pnlButtons.Left = ClientSize.Width - Margem - buttons.Width;
		}
	}
}
