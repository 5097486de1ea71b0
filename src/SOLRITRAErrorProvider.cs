using System.Drawing;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Marca de erro de um único controle: o ícone ao lado dele ou, com ShowIcon falso, o fundo
	/// destacado.
	/// </summary>
	public class SOLRITRAErrorProvider : ErrorProvider
	{
		public enum ErrorTypes
		{
			Error
		}

		private Control _control;
		private ErrorTypes _errorType = ErrorTypes.Error;
		private bool _showIcon = true;
		private bool _marked = false;
		private Color _backColor;

		public SOLRITRAErrorProvider(Control control)
		{
			_control = control;
			BlinkStyle = ErrorBlinkStyle.NeverBlink;
		}

		public ErrorTypes ErrorType
		{
			get { return _errorType; }
			set
			{
				_errorType = value;
				Icon = SystemIcons.Error;
			}
		}

		public bool ShowIcon
		{
			get { return _showIcon; }
			set { _showIcon = value; }
		}

		public void SetError(string errorText)
		{
			if (_showIcon)
				SetError(_control, errorText);
			else if (!_marked)
			{
				_backColor = _control.BackColor;
				_control.BackColor = Color.MistyRose;
				_marked = true;
			}
		}

		/// <summary>
		/// O texto de erro em vigor; vazio quando não há erro.
		/// </summary>
		public string ErrorText
		{
			get { return GetError(_control); }
		}

		public new void Clear()
		{
			SetError(_control, "");
			if (_marked)
			{
				_control.BackColor = _backColor;
				_marked = false;
			}
		}
	}
}
