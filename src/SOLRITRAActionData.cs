using System;
using System.ComponentModel;
using CyroTro.Client;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Base das actions de dados: direitos sobre os registros, módulo, campos mestre/detalhe,
	/// actions de detalhe, extensoras e de processo, e a abertura de um registro pela chave.
	/// </summary>
	public class SOLRITRAActionData : SOLRITRAAction
	{
		private bool _allowInsert = true;
		private bool _allowEdit = true;
		private bool _allowDelete = true;
		private bool _allowPrint = true;
		private bool _allowView = true;
		private string _module;
		private string _searchField = "";
		private string _masterFields = "";
		private string _detailFields = "";
		private string _detailsRequired = "";
		private string _recordNotFoundMessage = "";
		private SOLRITRAFormData _masterForm;
		private SOLRITRASecurity _securityControl;
		private SOLRITRADetailActionList _detailActions = new SOLRITRADetailActionList();
		private SOLRITRAExtenderActionList _extenderActions = new SOLRITRAExtenderActionList();
		private SOLRITRAProcessList _processActions = new SOLRITRAProcessList();

		[DefaultValue(true)]
		public bool AllowInsert
		{
			get { return _allowInsert; }
			set { _allowInsert = value; }
		}

		[DefaultValue(true)]
		public bool AllowEdit
		{
			get { return _allowEdit; }
			set { _allowEdit = value; }
		}

		[DefaultValue(true)]
		public bool AllowDelete
		{
			get { return _allowDelete; }
			set { _allowDelete = value; }
		}

		[DefaultValue(true)]
		public bool AllowPrint
		{
			get { return _allowPrint; }
			set { _allowPrint = value; }
		}

		[DefaultValue(true)]
		public bool AllowView
		{
			get { return _allowView; }
			set { _allowView = value; }
		}

		/// <summary>
		/// Módulo (sistema) da action; sem valor próprio, o do ActionInfo.
		/// </summary>
		public string Module
		{
			get
			{
				if (_module != null)
					return _module;
				ActionInfoAttribute info = ActionInfoAttribute.GetInstanceAttribute(GetType());
				return info != null ? info.Module : "";
			}
			set { _module = value; }
		}

		public string SearchField
		{
			get { return _searchField; }
			set { _searchField = value; }
		}

		public string MasterFields
		{
			get { return _masterFields; }
			set { _masterFields = value; }
		}

		public string DetailFields
		{
			get { return _detailFields; }
			set { _detailFields = value; }
		}

		/// <summary>
		/// Actions (separadas por ';') cujos detalhes são obrigatórios no registro.
		/// </summary>
		public string DetailsRequired
		{
			get { return _detailsRequired; }
			set { _detailsRequired = value; }
		}

		public string RecordNotFoundMessage
		{
			get { return _recordNotFoundMessage; }
			set { _recordNotFoundMessage = value; }
		}

		/// <summary>
		/// Os direitos do usuário sobre os filtros da action; null quando não há controle.
		/// </summary>
		[Browsable(false)]
		public SOLRITRASecurity SecurityControl
		{
			get { return _securityControl; }
			set { _securityControl = value; }
		}

		[Browsable(false)]
		public SOLRITRAFormData MasterForm
		{
			get { return _masterForm; }
			set { _masterForm = value; }
		}

		[Browsable(false)]
		public SOLRITRADetailActionList DetailActions
		{
			get { return _detailActions; }
		}

		[Browsable(false)]
		public SOLRITRAExtenderActionList ExtenderActions
		{
			get { return _extenderActions; }
		}

		[Browsable(false)]
		public SOLRITRAProcessList ProcessActions
		{
			get { return _processActions; }
		}

		/// <summary>
		/// Abre o registro da chave pk (ou um novo, com pk nulo).
		/// </summary>
		public void Execute(object[] pk)
		{
			try
			{
				if (CheckExecution())
					DoExecute(pk);
			}
			catch (SOLRITRAAbortException)
			{
			}
		}

		protected virtual void DoExecute(object[] pk)
		{
		}

		/// <summary>
		/// Ponto em que a action acrescenta seus processos antes de o menu ser montado.
		/// </summary>
		public virtual void RegisterCustomActions()
		{
		}
	}
}
