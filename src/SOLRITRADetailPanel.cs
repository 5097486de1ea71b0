using System.ComponentModel;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Lugar de uma grade de detalhe num formulário de edição: a relação (DataSource/DataMember)
	/// que ela mostra; o formulário de edição põe nele a visão do detalhe.
	/// </summary>
	public class SOLRITRADetailPanel : Panel
	{
		private object _dataSource;
		private string _dataMember = "";
		private SOLRITRAFormGridView _formView;
		private SOLRITRABindingSource _bindingSource;

		[AttributeProvider(typeof(IListSource))]
		public object DataSource
		{
			get { return _dataSource; }
			set { _dataSource = value; }
		}

		public string DataMember
		{
			get { return _dataMember; }
			set { _dataMember = value; }
		}

		[Browsable(false)]
		public SOLRITRAFormGridView FormView
		{
			get { return _formView; }
		}

		[Browsable(false)]
		public SOLRITRABindingSource BindingSource
		{
			get { return _bindingSource; }
		}

		public void SetFormView(SOLRITRAFormGridView formView)
		{
			_formView = formView;
		}

		public void SetBindingSource(SOLRITRABindingSource bindingSource)
		{
			_bindingSource = bindingSource;
		}
	}
}
