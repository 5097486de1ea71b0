using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Detalhe editado como lista de registros escolhidos por lookup: a grade do detalhe
	/// (DataSource/DataMember) e a inclusão pelo diálogo de lookup da action Action; cada registro
	/// escolhido vira uma linha do detalhe (colunas de mesmo nome).
	/// </summary>
	public class SOLRITRALookupMultiRecords : UserControl
	{
		private object _dataSource;
		private string _dataMember = "";
		private string _lookupEditFormName = "";
		private string _resultFields = "";
		private SOLRITRAActionView _action;
		private SOLRITRAFormGridView _formView = new SOLRITRAFormGridView();
		private SOLRITRAFormLookup _formLookup = new SOLRITRAFormLookup();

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

		/// <summary>
		/// Formulário que edita um registro do detalhe.
		/// </summary>
		public string LookupEditFormName
		{
			get { return _lookupEditFormName; }
			set { _lookupEditFormName = value; }
		}

		/// <summary>
		/// Colunas do registro escolhido copiadas para o detalhe (separadas por ';'); vazio copia
		/// as de mesmo nome.
		/// </summary>
		public string ResultFields
		{
			get { return _resultFields; }
			set { _resultFields = value; }
		}

		/// <summary>
		/// Action de lookup que oferece os registros.
		/// </summary>
		[Browsable(false)]
		public SOLRITRAActionView Action
		{
			get { return _action; }
			set { _action = value; }
		}

		[Browsable(false)]
		public SOLRITRAFormGridView FormView
		{
			get { return _formView; }
		}

		[Browsable(false)]
		public SOLRITRAFormLookup FormLookup
		{
			get { return _formLookup; }
		}

		[Browsable(false)]
		public SOLRITRABindingSource BindingSource
		{
			get { return _formView.bindingSource; }
		}

		/// <summary>
		/// Action de lookup, pelo nome (Initialize a cria).
		/// </summary>
		public string ActionName { get; set; }

		public object[] Filter { get; set; }

		public string KeyFields { get; set; }

		public string LookupKeyFields { get; set; }

		public string LookupSearchField { get; set; }

		public string MapFields { get; set; }

		/// <summary>
		/// Cria a action de ActionName, quando há uma com esse nome.
		/// </summary>
		public void Initialize()
		{
			if (_action == null && SOLRITRABroker.IsObjectValid(ActionName))
				_action = SOLRITRABroker.CreateAction(ActionName) as SOLRITRAActionView;
		}

		public LookupFilter GetLookupFilter()
		{
			return new LookupFilter();
		}

		/// <summary>
		/// Acrescenta ao detalhe uma linha por registro escolhido.
		/// </summary>
		public void UpdateLookupMultiRecordsView(DataTable chosen)
		{
			DataTable detail = BindingSource.Table;
			if (detail == null)
				return;
			foreach (DataRow row in chosen.Rows)
			{
				DataRow newRow = detail.NewRow();
				if (string.IsNullOrEmpty(_resultFields))
					DataSetUtils.MoveByName(row, newRow);
				else
					foreach (string field in _resultFields.Split(';'))
						if (detail.Columns.Contains(field) && chosen.Columns.Contains(field))
							newRow[field] = row[field];
				detail.Rows.Add(newRow);
			}
		}
	}
}
