using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace CyroTro.WinForms.Service
{
	/// <summary>
	/// O conteúdo da lista de uma célula de lookup do grid editável: um campo de lookup sobre o
	/// registro corrente do BindingSource do grid.
	/// </summary>
	public class SOLRITRAPopupContainerControlLookup : PopupContainerControl
	{
		private SOLRITRALookup _lookupControl;
		private string _fieldLookupName;
		private string _fieldDescName;

		public SOLRITRAPopupContainerControlLookup()
		{
			_lookupControl = new SOLRITRALookup();
			// A altura do lookup, lida antes que o Dock o estique até a do painel.
			Height = _lookupControl.Height;
			_lookupControl.Dock = DockStyle.Fill;
			Controls.Add(_lookupControl);
		}

		public SOLRITRALookup LookupControl
		{
			get { return _lookupControl; }
		}

		/// <summary>
		/// Coluna do grid que recebe a chave do lookup.
		/// </summary>
		public string FieldLookupName
		{
			get { return _fieldLookupName; }
			set { _fieldLookupName = value; }
		}

		/// <summary>
		/// Coluna de descrição em que o editor da lista está (ColProps.DescName), quando há.
		/// </summary>
		public string FieldDescName
		{
			get { return _fieldDescName; }
			set { _fieldDescName = value; }
		}

		/// <summary>
		/// Ao entrar no editor da célula o lookup passa a mostrar o registro corrente.
		/// </summary>
		public void OwnerEdit_Enter(object sender, EventArgs e)
		{
			SOLRITRABindingSource bindingSource = _lookupControl.BindingSource;
			_lookupControl.BindingSource = null;
			_lookupControl.BindingSource = bindingSource;
		}
	}
}
