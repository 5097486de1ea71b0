using System.Windows.Forms;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Um botão da MessageBoxEx: o texto mostrado, o valor devolvido por ShowEx e, se houver, o
	/// botão próprio que o representa no diálogo.
	/// </summary>
	public class MessageBoxExButton
	{
		private string _text;
		private string _value;
		private bool _isCancelButton;
		private Button _customButton;

		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}

		public string Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public bool IsCancelButton
		{
			get { return _isCancelButton; }
			set { _isCancelButton = value; }
		}

		public Button CustomButton
		{
			get { return _customButton; }
			set { _customButton = value; }
		}
	}
}
