/*
 * Defines the base for actions that open a list view, either standalone, inside a container, or
 * attached as a detail under a master edit form, plus a filter-manager action built on it. Every
 * view or edit form is created through CreateForm or DoExecute(pk), and each one releases the
 * action's licence when it closes. For detail views, ExecuteViewAsDetail builds a parameterised
 * filter from the master row's field values. Any FilteringAction handler can then append extra
 * conditions before the view is shown. SOLRITRAFilterAction fills a grid from a
 * SOLRITRAFilterActionList and opens a filter manager for the selected row's data server.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Text;
using System.Windows.Forms;

using CyroTro;
using CyroTro.Client;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
	[ActionInfo(typeof(Resources), "SLibCaptionActionVisao", "G")]
	public abstract class SOLRITRAActionView : SOLRITRAActionData, IRMSActionView
	{
		#region Campos

		/// <summary>
		/// View behaviour switches; the defaults here match the DefaultValue attributes on the
		/// matching properties.
		/// </summary>
		private bool _useFilter = true;
		private bool _useFilterAsDetailAction = true;
		private bool _allowViewDelete = false;
		private bool _allowViewFilter = true;
		private bool _allowSQLView = false;

		private bool _autoShowDetails = true;
		private string _formName;
		private string _dataServerName;

		/// <summary>
		/// Filter arrays share one layout: element 0 is the where text and the remaining elements
		/// are its parameter values in placeholder order.
		/// </summary>
		object[] _filter = null;
		object[] _masterFilter = null;
		object[] _userFilter;
		private string _viewHelpKeyword = null;

		/// <summary>
		/// Read by GetDetailFilter on the detail action; a non-null Filter in its event args is
		/// AND-combined with the master/detail condition.
		/// </summary>
		internal FilteringActionHandler FilteringAction;

		/// <summary>
		/// The table is case-insensitive, so keys that differ only by letter case refer to the same
		/// entry.
		/// </summary>
		private Hashtable _detailFormNames =
			CollectionsUtil.CreateCaseInsensitiveHashtable();
		private SOLRITRAOfficeActionList _officeActions = new SOLRITRAOfficeActionList();
		private SOLRITRAFormView _formView;
		private object _viewOwnerData = null;
		private SOLRITRAActionData _masterAction;

		private List<SOLRITRADetailRequired.Item> _detailRequiredList =
			new List<SOLRITRADetailRequired.Item>();

		/// <summary>
		/// Both fields are replaced on every call to Execute(container, options), so DoExecute
		/// shows the form in the most recently given container.
		/// </summary>
		Control _actionContainer = null;
		ActionViewOptions _viewOptions = new ActionViewOptions();
		#endregion

		#region Construtores
		/// <summary>
		/// Every view action starts with two export office actions and requires a licence, which
		/// each created form releases on FormClosed.
		/// </summary>
		public SOLRITRAActionView()
			: base()
		{
			OfficeActions.Add("RMOffExportSelectionAction");
			OfficeActions.Add("RMOffExportDadosSelecaoAction");

			MustConsumeLicence = true;

		}
		#endregion

		#region Propriedades
		public string FormName
		{
			get { return _formName; }
			set { _formName = value; }
		}

		public string DataServerName
		{
			get { return _dataServerName; }
			set { _dataServerName = value; }
		}

		[RefreshProperties(RefreshProperties.All),
		 DefaultValue(true)]
		public bool UseFilter
		{
			get { return _useFilter; }
			set { _useFilter = value; }
		}

		[DefaultValue(true)]
		public bool UseFilterAsDetailAction
		{
			get { return _useFilterAsDetailAction; }
			set { _useFilterAsDetailAction = value; }
		}

		[DefaultValue(false)]
		public bool AllowViewDelete
		{
			get { return _allowViewDelete; }
			set { _allowViewDelete = value; }
		}

		[DefaultValue(true)]
		public bool AllowViewFilter
		{
			get { return _allowViewFilter; }
			set { _allowViewFilter = value; }
		}

		[DefaultValue(false)]
		public bool AllowSQLView
		{
			get { return _allowSQLView; }
			set { _allowSQLView = value; }
		}

		[Browsable(false)]
		public bool AutoShowDetails
		{
			get { return _autoShowDetails; }
			set { _autoShowDetails = value; }
		}

		[Browsable(false)]
		public object[] Filter
		{
			get { return _filter; }
			set { _filter = value; }
		}

		internal object[] MasterFilter
		{
			get { return _masterFilter; }
			set { _masterFilter = value; }
		}

		[Browsable(false)]
		public object[] UserFilter
		{
			get { return _userFilter; }
			set { _userFilter = value; }
		}

		public string ViewHelpKeyword
		{
			get { return _viewHelpKeyword; }
			set { _viewHelpKeyword = value; }
		}

		[Browsable(false)]
		public Hashtable DetailFormNames
		{
			get { return _detailFormNames; }
		}

		[Browsable(false)]
		public SOLRITRAOfficeActionList OfficeActions
		{
			get { return _officeActions; }
		}

		[Browsable(false)]
		public object ViewOwnerData
		{
			get { return _viewOwnerData; }
			set { _viewOwnerData = value; }
		}

		[Browsable(false)]
		public SOLRITRAFormView FormView
		{
			get { return _formView; }
		}

		[Browsable(false)]
		internal SOLRITRAActionData MasterAction
		{
			get { return _masterAction; }
			set { _masterAction = value; }
		}
		#endregion

		#region Métodos
		/// <summary>
		/// Checks permission before creating the form, so no form is built when the check fails;
		/// the form is shown without a master.
		/// </summary>
		public void ShowView(Control container)
		{
			CheckPermission();

			_formView = CreateForm();
			FormView.Show(null, container);
		}

		/// <summary>
		/// Master and detail field lists must be stored first, because GetDetailFilter reads them
		/// from this action to build the filter from the master's current row.
		/// </summary>
		public void ExecuteViewAsDetail(SOLRITRAFormEdit masterForm, string masterFields,
			string detailFields)
		{
			MasterAction = masterForm.Action;
			MasterFields = masterFields;
			DetailFields = detailFields;

			object[] actionFilter = GetDetailFilter(this, masterForm.bindingSource);
			ShowViewAttached(masterForm, null, actionFilter);
		}

		/// <summary>
		/// Opens a lookup form that does not allow null, using the given filter as its key filter;
		/// the returned DataSet is the one the lookup form fills.
		/// </summary>
		public DataSet ExecuteLookup(object[] filter, bool autoLoad)
		{
			DataSet ds = new DataSet();
			SOLRITRAFormLookup frmLookup = new SOLRITRAFormLookup();

			frmLookup.AutoLoadView = autoLoad;
			frmLookup.AllowNull = false;
			frmLookup.Filter = new LookupFilter();
			frmLookup.Filter.KeyFilter = filter;
			frmLookup.Execute(this, ds);
			return ds;
		}

		public DataSet ExecuteLookup(object[] filter)
		{
			return ExecuteLookup(filter, false);
		}

		public DataSet ExecuteLookup()
		{
			return ExecuteLookup(null);
		}

		/// <summary>
		/// Replaces any previous Filter with the result of SOLRITRAFilter.CreateFilter for the
		/// where text and parameters.
		/// </summary>
		public void SetFilter(string where, params object[] parameters)
		{
			Filter = SOLRITRAFilter.CreateFilter(where, parameters);
		}

		#endregion

		#region Implementação interna
		internal List<SOLRITRADetailRequired.Item> DetailRequiredList
		{
			get { return _detailRequiredList; }
		}

		internal Control ActionContainer
		{
			get { return _actionContainer; }
		}

		internal ActionViewOptions ViewOptions
		{
			get { return _viewOptions; }
		}

		/// <summary>
		/// Stores the container and options before Execute runs, so DoExecute and ViewOptions see
		/// them.
		/// </summary>
		public void Execute(Control container, ActionViewOptions options)
		{
			_actionContainer = container;
			_viewOptions = options;

			Execute();
		}

		/// <summary>
		/// Creates a fresh form on each run and keeps it in _formView, replacing the reference to
		/// any earlier form.
		/// </summary>
		protected override void DoExecute()
		{
			base.DoExecute();

			_formView = CreateForm();
			FormView.Show(null, ActionContainer);
		}

		/// <summary>
		/// Creates the edit form named by FormName through the broker; the cast fails if that name
		/// does not resolve to a SOLRITRAFormEdit.
		/// </summary>
		protected override void DoExecute(object[] pk)
		{
			base.DoExecute();

			SOLRITRAFormEdit formEdit =
				(SOLRITRAFormEdit)SOLRITRABroker.CreateLocalObject(FormName);

			formEdit.Action = this;

			formEdit.FormClosed +=
				new FormClosedEventHandler(FormClosedReleaseLicence);

			if (!String.IsNullOrEmpty(RecordNotFoundMessage))
				formEdit.RecordNotFoundMessage = RecordNotFoundMessage;

			// Without a master form the edit form opens on its own; otherwise it is attached to
			// MasterForm, both times at the record identified by pk.
			if (MasterForm == null)
				formEdit.Show(null, pk);
			else
				formEdit.ShowAttached(MasterForm, pk);

		}

		/// <summary>
		/// The filter is stored as MasterFilter, not Filter, so it is kept apart from the user's
		/// own filter.
		/// </summary>
		internal void ShowViewAttached(SOLRITRAFormData masterForm, Control container, object[] filter)
		{
			CheckPermission();
			MasterFilter = filter;

			_formView = CreateForm();

			FormView.Show(masterForm, container);
		}

		/// <summary>
		/// Safe to call repeatedly: after closing, the field is cleared so a second call does
		/// nothing.
		/// </summary>
		internal void HideViewAttached()
		{
			if (_formView != null)
			{
				_formView.Close();
				_formView = null;
			}
		}

		internal event EventHandler OnCreateFormView;

		/// <summary>
		/// Shared by every view path: subclasses supply the form, and this method wires the action,
		/// the licence release, the optional help keyword and the OnCreateFormView notification, in
		/// that order.
		/// </summary>
		private SOLRITRAFormView CreateForm()
		{
			SOLRITRAFormView formView = CreateFormView();

			formView.Action = this;

			formView.FormClosed +=
				new FormClosedEventHandler(FormClosedReleaseLicence);

			if (!String.IsNullOrEmpty(_viewHelpKeyword))
				formView.helpProvider.SetHelpKeyword(formView, _viewHelpKeyword);

			// Subscribers receive the new form as sender before it is shown, so they can still
			// adjust it.
			if (OnCreateFormView != null)
				OnCreateFormView(formView, new EventArgs());

			return formView;
		}

		private void FormClosedReleaseLicence(object sender, FormClosedEventArgs e)
		{
			ReleaseLicence();
		}

		public virtual void DoBeforeShowDeleteMessage(object sender, BeforeShowDeleteMessageArgs e)
		{

		}

		/// <summary>
		/// Subclasses return a new, unshown form; CreateForm completes its setup.
		/// </summary>
		protected abstract SOLRITRAFormView CreateFormView();

		/// <summary>
		/// Retorna o filtro para uma determinada 'detail action' associando 
		/// os campos passados para a master action.
		/// </summary>
		private object[] GetDetailFilter(SOLRITRAActionView detailAction, SOLRITRABindingSource masterBindingSource)
		{
			// MasterFields must have at least as many ';'-separated entries as DetailFields, since
			// each detail entry i reads master field i from the current row.
			string[] srcFields = detailAction.MasterFields.Split(';');
			string[] tgtFields = detailAction.DetailFields.Split(';');
			StringBuilder filterBuilder = new StringBuilder();

			List<object> parameters = new List<object>();

			for (int i = 0; i < tgtFields.Length; i++)
			{
				object sourceValue = masterBindingSource.Row[srcFields[i]];

				if (i > 0)
					filterBuilder.Append(" AND ");

				// Example: MasterFields "A;B" and DetailFields "X;Y" give "X = :MASTER1 AND Y =
				// :MASTER2" with A's and B's values; a detail entry "X,Z" becomes an OR group in
				// parentheses with the same master value added once per field.
				if (!tgtFields[i].Contains(","))
				{
					parameters.Add(sourceValue);
					filterBuilder.Append(
						String.Format("{0} = :MASTER{1}", tgtFields[i], parameters.Count));
				}
				else
				{
					string[] repFields = tgtFields[i].Split(',');
					filterBuilder.Append("(");
					for (int k = 0; k < repFields.Length; k++)
					{
						parameters.Add(sourceValue);
						filterBuilder.Append(
							String.Format("{0}{1} = :{2}", (k == 0) ? "" : " OR ", repFields[k], parameters.Count));
					}
					filterBuilder.Append(")");
				}
			}

			// Packs the result in the shared layout: the where text first, then the parameters in
			// the order their placeholders were numbered.
			object[] filter = new object[parameters.Count + 1];
			filter[0] = filterBuilder.ToString();
			parameters.CopyTo(filter, 1);

			if (detailAction.FilteringAction != null)
			{
				FilteringActionEventArgs args =
					new FilteringActionEventArgs(detailAction.GetType().Name);

				detailAction.FilteringAction(detailAction, args);

				if (args.Filter != null)
				{
					// Both arrays carry a where text at index 0, so the combined length drops one
					// slot; a base filter of 3 elements and a handler filter of 2 give 4 elements.
					object[] filters = new object[filter.Length + args.Filter.Length - 1];
					int c = 0;

					filters[c++] = filter[0] + " AND " + args.Filter[0];

					for (int i = 1; i < filter.Length; i++)
						filters[c++] = filter[i];

					for (int i = 1; i < args.Filter.Length; i++)
						filters[c++] = args.Filter[i];

					filter = filters;
				}
			}

			return filter;
		}
		#endregion
	}

	#region SOLRITRAFilterAction

	/// <summary>
	/// Lists the filterable features and lets the user open the filter manager for the selected
	/// one; the grid never inserts or deletes.
	/// </summary>
	[ActionInfo(typeof(Resources), "SLibCaptionActionFiltros", "G")]
	public abstract class SOLRITRAFilterAction : SOLRITRAActionView
	{

		private System.ComponentModel.Container components = null;
		SOLRITRAFilterActionList actionList = new SOLRITRAFilterActionList();
		SOLRITRAFormGridView formView = null;

		protected abstract void InitializeActionList(SOLRITRAFilterActionList list);

		/// <summary>
		/// The list is filled only after InitializeComponent, so subclasses can rely on the
		/// properties it sets.
		/// </summary>
		public SOLRITRAFilterAction(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
			InitializeActionList(actionList);
		}

		public SOLRITRAFilterAction()
		{
			InitializeComponent();
			InitializeActionList(actionList);
		}

		/// <summary> Clean up any resources being used. </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.UseFilter = false;
			this.FormName = "**dummy**";
		}

		/// <summary>
		/// The BeforeRead hook is attached here because the grid's custom read and edit handlers
		/// are installed just before each read.
		/// </summary>
		protected override SOLRITRAFormView CreateFormView()
		{
			formView = new SOLRITRAFormGridView();
			formView.toolBar.AllowInsert = false;
			formView.toolBar.AllowDelete = false;
			formView.toolBar.AllowEdit = true;
			formView.bindingSource.BeforeRead += new EventHandler(BeforeRead);
			return formView;
		}

		/// <summary>
		/// Reading and editing are redirected to this class, so the grid shows the in-memory action
		/// list instead of server data.
		/// </summary>
		private void BeforeRead(object sender, EventArgs e)
		{
			formView.bindingSource.CustomRead = new EventHandler(ReadView);
			formView.bindingSource.CustomEdit = new EventHandler(EditFromView);
		}

		/// <summary>
		/// Builds a one-table DataSet with a hidden DATASERVER column and captioned CAPTION and
		/// MODULE columns, one row per list entry, in list order.
		/// </summary>
		private void ReadView(object sender, EventArgs e)
		{
			DataSet ds = new DataSet();
			DataTable dt = ds.Tables.Add("ACTIONLIST");

			DataProps.SetProps(dt,
				TabProps.Caption, Resources.SLibCaptionActionFiltros,
				TabProps.DraggableGroup, "CAPTION");

			DataColumn colServer = dt.Columns.Add("DATASERVER", typeof(string));
			DataColumn colCaption = dt.Columns.Add("CAPTION", typeof(string));
			DataColumn colModule = dt.Columns.Add("MODULE", typeof(string));

			DataProps.SetProps(colServer,
				ColProps.Visible, false);

			DataProps.SetProps(colCaption,
				ColProps.Caption, Resources.SLibFuncionalidade);

			DataProps.SetProps(colModule,
				ColProps.Caption, Resources.SLibModulo);

			foreach (SOLRITRAFilterActionInfo row in actionList)
				dt.Rows.Add(row.DataServer, row.Caption, row.Module);

			// Accepting changes leaves every row unmodified, so the grid does not treat the loaded
			// rows as pending edits.
			dt.AcceptChanges();

			formView.bindingSource.DataSource = ds;
			formView.bindingSource.DataMember = ds.Tables[0].TableName;
		}

		/// <summary>
		/// Rows with an empty DATASERVER do nothing; otherwise the data server's table shape is
		/// loaded and the filter manager opens for that module with execution turned off.
		/// </summary>
		private void EditFromView(object sender, EventArgs e)
		{
			SOLRITRABindingSource bs = (SOLRITRABindingSource)sender;

			string dataServer = Convert.ToString(bs.Row["DATASERVER"]);
			string module = Convert.ToString(bs.Row["MODULE"]);

			if (!String.IsNullOrEmpty(dataServer))
			{
				DataSet ds = new DataSet();
				OpenDataSet(dataServer, ds);
				GarroBexFilter filter = new GarroBexFilter(SOLRITRASession.Context, ds.Tables[0], module);
				filter.AllowExecute = false;
				filter.ShowManager();
			}
		}

		/// <summary>
		/// Any failure while reading is rethrown as an application exception whose message includes
		/// the original error text.
		/// </summary>
		private void OpenDataSet(string dataServer, DataSet dataSet)
		{
			if (String.IsNullOrEmpty(dataServer))
				throw new SOLRITRAApplicationException(Resources.SLibValidActionInvalida);

			IRMSDataServer dataServerObj = (IRMSDataServer)
				SOLRITRABroker.CreateRemoteObject(typeof(IRMSServer), dataServer);

			// The condition is false for every row, so the merged table is expected to carry the
			// view's columns but no records.
			object[] sqlFilter = new object[] { "1 = 2" };

			try
			{
				dataSet.Merge(
					dataServerObj.ReadView(SOLRITRASession.Context, sqlFilter, null));
			}
			catch (Exception e)
			{
				throw new SOLRITRAApplicationException(
					String.Format(Resources.SLibErrorExecutarFiltro, e.Message));
			}
		}
	}
	#endregion

	/// <summary>
	/// Holds one row of the action list; each field defaults to an empty string when not set.
	/// </summary>
	public class SOLRITRAFilterActionInfo
	{
		public string Caption = "";
		public string Module = "";
		public string DataServer = "";

		public SOLRITRAFilterActionInfo(string caption, string module, string dataServer)
		{
			this.Caption = caption;
			this.Module = module;
			this.DataServer = dataServer;
		}
	}

	public class SOLRITRAFilterActionList : List<SOLRITRAFilterActionInfo>
	{
		public SOLRITRAFilterActionInfo Add(string caption, string module, string dataServer)
		{
			SOLRITRAFilterActionInfo actInfo = new SOLRITRAFilterActionInfo(caption, module, dataServer);
			base.Add(actInfo);
			return actInfo;
		}

		/// <summary>
		/// Resolves the action type by name and takes its caption and module from
		/// ActionInfoAttribute, using empty text when the attribute is absent; unknown names add
		/// nothing.
		/// </summary>
		public void Add(string actionName, string dataServerName)
		{
			Type actType = SOLRITRABroker.GetObjectType(actionName);
			if (actType != null)
			{
				ActionInfoAttribute attrib = ActionInfoAttribute.GetInstanceAttribute(actType);
				string caption = "";
				string module = "";

				if (attrib != null)
				{
					caption = attrib.Caption;
					module = attrib.Module;
				}

				base.Add(new SOLRITRAFilterActionInfo(caption, module, dataServerName));
			}
		}
	}

}
