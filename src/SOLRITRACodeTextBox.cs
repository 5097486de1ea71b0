using System.ComponentModel;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Código estruturado (por exemplo "99.999.9999"): os separadores da máscara entram sozinhos
	/// ao digitar e, ao sair, cada grupo digitado pela metade é completado com zeros.
	/// </summary>
	[Description("SOLRITRACodeTextBox")]
	public class SOLRITRACodeTextBox : SOLRITRATextBox
	{
		private string _inputMask = "";

		public SOLRITRACodeTextBox()
		{
		}

		public SOLRITRACodeTextBox(IContainer container)
		{
			if (container != null)
				container.Add(this);
		}

		/// <summary>
		/// Máscara do código: '9', '0' e '#' são dígitos; os demais caracteres são separadores.
		/// </summary>
		[Category("GARMEREL Sistemas")]
		[DefaultValue("")]
		public string InputMask
		{
			get { return _inputMask; }
			set { _inputMask = value ?? ""; }
		}

		private static bool IsDigitPlace(char c)
		{
			return c == '9' || c == '0' || c == '#';
		}

		public override void UpdateFromMetaData()
		{
			base.UpdateFromMetaData();
			if (MainColumn != null && (CyroTro.ControlType)DataProps.GetProps(MainColumn, ColProps.ControlType) == CyroTro.ControlType.Code)
				InputMask = System.Convert.ToString(DataProps.GetProps(MainColumn, ColProps.Mask));
		}

		/// <summary>
		/// Só aceita dígito onde a máscara pede dígito; na posição de um separador, o separador é
		/// posto antes do dígito digitado.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (_inputMask.Length > 0 && !char.IsControl(e.KeyChar) && SelectionLength == 0 && SelectionStart == Text.Length)
			{
				int position = Text.Length;
				if (position >= _inputMask.Length)
					e.Handled = true;
				else if (IsDigitPlace(_inputMask[position]))
					e.Handled = !char.IsDigit(e.KeyChar);
				else if (e.KeyChar != _inputMask[position])
				{
					if (char.IsDigit(e.KeyChar) && position + 1 < _inputMask.Length && IsDigitPlace(_inputMask[position + 1]))
					{
						Text = Text + _inputMask[position];
						SelectionStart = Text.Length;
					}
					else
						e.Handled = true;
				}
				if (e.Handled)
					return;
			}
			base.OnKeyPress(e);
		}

		/// <summary>
		/// Ao sair completa o código com zeros pela regra de SOLRITRAControls.CompleteMask: com
		/// "99-9999", "12-34" vira "12-0034".
		/// </summary>
		protected override void OnValidating(CancelEventArgs e)
		{
			if (_inputMask.Length > 0 && !string.IsNullOrEmpty(Text))
				Text = SOLRITRAControls.CompleteMask(_inputMask, Text, true);
			base.OnValidating(e);
		}
	}
}
