using System.ComponentModel;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Base dos controles de lookup: o BindingSource em que o lookup grava e os campos chave
	/// (separados por ';') que recebem o resultado.
	/// </summary>
	public class SOLRITRALookupBase : UserControl
	{
		private SOLRITRABindingSource _bindingSource;
		private string _keyFields;
		private string _lookupResultFields;

		/// <summary>
		/// Fonte cujo registro corrente recebe a chave escolhida; null desliga o controle.
		/// </summary>
		[DefaultValue(null)]
		public SOLRITRABindingSource BindingSource
		{
			get { return _bindingSource; }
			set
			{
				if (_bindingSource == value)
					return;
				if (_bindingSource != null)
					_bindingSource.CurrentChanged -= BindingSourceCurrentChanged;
				_bindingSource = value;
				if (_bindingSource != null)
					_bindingSource.CurrentChanged += BindingSourceCurrentChanged;
				OnBindingSourceChanged();
			}
		}

		[DefaultValue(null)]
		public string KeyFields
		{
			get { return _keyFields; }
			set
			{
				_keyFields = value;
				OnSettingsChanged();
			}
		}

		/// <summary>
		/// Campos lidos do resultado, por exemplo "CODCLIENTE;DESCRICAO".
		/// </summary>
		[DefaultValue(null)]
		public string LookupResultFields
		{
			get { return _lookupResultFields; }
			set
			{
				_lookupResultFields = value;
				OnSettingsChanged();
			}
		}

		/// <summary>
		/// Chamado quando o BindingSource é trocado ou muda de registro.
		/// </summary>
		protected virtual void OnBindingSourceChanged()
		{
		}

		/// <summary>
		/// Chamado quando KeyFields ou LookupResultFields mudam.
		/// </summary>
		protected virtual void OnSettingsChanged()
		{
		}

		private void BindingSourceCurrentChanged(object sender, System.EventArgs e)
		{
			OnBindingSourceChanged();
		}
	}
}
