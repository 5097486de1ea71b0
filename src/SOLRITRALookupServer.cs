/*
 * Keeps one or more key fields on the current item of a binding source in step with a lookup
 * source, which is a named action, a data server or an in-memory DataTable. It reads result fields
 * for the current keys and can write chosen values back. It hooks the binding source's
 * CurrentChanged, ListChanged and data-source events and, when the source exposes a DataTable,
 * that table's ColumnChanged. Those handlers lead into GetLookupValues, which builds a filter from
 * the key values, fills lookupResultData and raises LookupChanged and AfterLookup. GetLookupView
 * and ReadLookupView serve the interactive picker, and UpdateLookupViewResult copies a picked row
 * back into the keys. A skipChanged counter mutes change handling while the component writes keys
 * itself, and cachedValues lets ListChanged tell which key changed when no DataTable is bound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Resources;

using CyroTro.Client;
using CyroTro.Report;
using CyroTro.Localization;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Handlers get arguments built from OwnerData; they can add values to ColumnValues and set a
	/// Filter, which GetLookupFilter appends to the lookup filter.
	/// </summary>
	public delegate void BeforeLookupEventHandler(object sender, BeforeLookupEventArgs e);
	/// <summary>
	/// KeyFields and LookupKeyFields are ';'-separated lists paired by position. The last pair is
	/// the one actually looked up, and the earlier pairs act as parent filters.
	/// </summary>
	public class SOLRITRALookupServer : Component
	{
		/// <summary>
		/// Raised inside GetLookupValues when doGetKeys is true. Setting Handled replaces the key
		/// values, the lookup field names and the field type, and a null value list or name list
		/// then throws.
		/// </summary>
		public delegate void GetKeyFieldValuesEventHandler(object sender, GetKeyFieldValuesEventArgs e);
		public delegate void LookupViewEventHandler(object sender, LookupViewEventArgs e);

		/// <summary>
		/// Raised by OnLookupChanged on every result change, including clears. AfterLookup below is
		/// raised only when the caller asks for it.
		/// </summary>
		[Category("Fabrikam Componentes"), Description("Evento chamado após buscar os valores de lookup")]
		public event EventHandler LookupChanged;
		
		[Category("Fabrikam Componentes"), Description("Evento chamado após o usuário fazer uma pesquisa de lookup")]
		public event EventHandler AfterLookup;
		
		[Category("Fabrikam Componentes"), Description("Evento chamado antes do usuário fazer uma pesquisa de lookup")]
		public event BeforeLookupEventHandler BeforeLookup;
		
		/// <summary>
		/// Raised by GetLookupViewFilter before it builds the picker filter. Its arguments are not
		/// read back afterwards.
		/// </summary>
		[Category("Fabrikam Componentes"), Description("Evento chamado antes de abrir janela de visão de lookup")]
		private event LookupViewEventHandler LookupView;

		[Category("Fabrikam Componentes"), Description("Evento chamado antes de executar lookup para informar os valores das foreign keys")]
		public event GetKeyFieldValuesEventHandler GetKeys;

		[Category("Fabrikam Componentes"), Description("Evento chamado quando a fonte do lookup muda.")]
		public event EventHandler LookupSourceChanged;

		/// <summary>
		/// Raised right after DoReadLookupValues fills the results. Handlers can read the fresh
		/// values through GetLookupResultData before they are checked and copied into the key
		/// fields.
		/// </summary>
		[Category("Fabrikam Componentes"), Description("Evento chamado para validar o resultado do lookup.")]
		public event EventHandler ValidateLookupResultData;

		/// <summary>
		/// Raised through DoSettingsChanged when LookupKeyFields, LookupResultFields, Action,
		/// DataServer, DataTable, Filter, FilterEx or the LookupKeyConst list changes.
		/// </summary>
		[Category("Fabrikam Componentes"), Description("Evento chamado quando o lookup tem as suas configurações alteradas")]
		public event EventHandler LookupSettingsChanged;
		
		#region Fields
		private System.ComponentModel.Container components = null;
		private SOLRITRABindingSource _bindingSource = null;
		private DataTable _dataTable = null;
		private bool _active = true;
		private string _keyFields;
		private string _lookupKeyFields;
		private string[] _lookupResultFields;
		private string _filter = "";
		private bool _autoLoadView = false;
		private bool _allowInsert = true;
		private bool _allowEdit = true;
		private bool _enableAutoFilter = true;
		private object _dataSourceNullValue = null;
		private object _ownerData = null;
		private bool _allowClear = true;
		private string _action;
		private string _dataServer;
		private SOLRITRAStringList _lookupKeyConst = null;
		private bool _showErrorMessages = true;
		/// <summary>
		/// Maps each lookup field name to the last value read for it. An empty dictionary means
		/// there was no match or the result was cleared. Keys are matched case-sensitively.
		/// </summary>
		private Dictionary<string, object> lookupResultData = new Dictionary<string, object>();
		private bool _autoCompleteEnabled = true;
		private int _autoCompleteFilterMinChars = 3;
		private int _autoCompleteCodeFilterMinChars = 2;
		private int _autoCompleteWaitTime = 3;
		private bool _useLike = true;
		/// <summary>
		/// Snapshot of the key field values, one entry per KeyFields item, taken by
		/// SaveCurrentValues and compared by GetChangedColumn.
		/// </summary>
		private object[] cachedValues = null;
		/// <summary>
		/// The table whose ColumnChanged is hooked. It is kept so the handler can be removed even
		/// after BindingSource.Table points elsewhere.
		/// </summary>
		private DataTable wiredTable = null;
		/// <summary>
		/// Nesting counter raised around writes the component makes itself. While it is nonzero,
		/// OnCurrentChanged, OnListChanged and DoColumnChanged do nothing.
		/// </summary>
		private int skipChanged = 0;
		/// <summary>
		/// Action built by CreateAction from the Action name. It is reset to null whenever Action
		/// or DataServer changes so the next use rebuilds it.
		/// </summary>
		private SOLRITRAActionView lookupAction = null;
		/// <summary>
		/// Set by CreateAction from the action's FormName, so HasDialog reports false until an
		/// action has been created.
		/// </summary>
		private bool _hasDialog = false;
		#endregion

		#region Construtores
		public SOLRITRALookupServer(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		public SOLRITRALookupServer()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Outside design mode, clearing BindingSource runs the setter, which unhooks every handler
		/// so the binding source stops calling into this component. Its call to GetLookupValues
		/// then finds no current item and clears the result.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				BindingSource = null;
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Returns null both when the field was not read and when its value was null, so callers
		/// cannot tell the two apart.
		/// </summary>
		public object GetLookupResultData(string fieldName)
		{
			if (lookupResultData.ContainsKey(fieldName))
				return lookupResultData[fieldName];
			else
				return null;
		}

		#region Propriedades
		#region Private
		/// <summary>
		/// Used by the change check in GetLookupValues. When false, the next detected key change
		/// skips the query and the flag is set back to true.
		/// </summary>
		private bool typeNotNullExecuteLookup = true;
		#endregion
		#region Public
		[Category("Fabrikam Componentes")]
		public SOLRITRABindingSource BindingSource
		{
			get
			{
				return _bindingSource;
			}
			set
			{
				// The old source is unhooked before the field is replaced, and the new one is
				// hooked afterwards. WireBindingSource also runs an initial non-validating lookup.
				UnWireBindingSource();
				_bindingSource = value;
				WireBindingSource();
			}
		}

		[Category("Fabrikam Componentes")]
		[Description("Campos da tabela de origem cujos valores serão enviados para busca do Lookup")]
		public string KeyFields
		{
			get
			{
				return _keyFields;
			}
			set
			{
				 _keyFields = value;
				// Re-snapshots the current key values so GetChangedColumn compares against the new
				// field list. No settings event is raised.
				SaveCurrentValues();
			}
		}

		[Category("Fabrikam Componentes")]
		[Description("Campos chave da tabela de Lookup")]
		public string LookupKeyFields
		{
			get
			{
				return _lookupKeyFields;
			}
			set 
			{
				if (string.Compare(_lookupKeyFields, value) != 0)
				{
					_lookupKeyFields = value;
					DoSettingsChanged();
				}
			}
		}

		[Category("Fabrikam Componentes")]
		[Description("Campos da tabela de Lookup cujos valores serão retornados.")]
		public string LookupResultFields
		{
			get
			{
				// Joined with ';' so that "NAME;CODE" round-trips through the setter. A null list
				// reads as "".
				return (_lookupResultFields == null ? "" : string.Join(";", _lookupResultFields));
			}
			set
			{
				if (_lookupResultFields != value.Split(';'))
				{
					_lookupResultFields = value.Split(';');
					DoSettingsChanged();
				}
			}
		}

		[Category("Fabrikam Componentes"), DefaultValue(""), RefreshProperties(RefreshProperties.All), Description("Action de Lookup")]
		public string Action
		{
			get
			{
				return _action;
			}
			set
			{
				if (string.Compare(_action, value) != 0)
				{
					_action = value;
					// Action and DataServer exclude each other: a non-empty value for one blanks
					// the other. Both setters drop the cached action and dialog flag so
					// CreateAction rebuilds them.
					if (!String.IsNullOrEmpty(_action))
						_dataServer = "";
					lookupAction = null;
					_hasDialog = false;
					DoSettingsChanged();
				}
			}
		}

		[Category("Fabrikam Componentes"), DefaultValue(""), RefreshProperties(RefreshProperties.All), Description("DataServer de Lookup.")]
		public string DataServer
		{
			get
			{
				return _dataServer;
			}
			set
			{
				if (string.Compare(_dataServer, value) != 0)
				{
					_dataServer = value;
					if (!String.IsNullOrEmpty(_dataServer))
						_action = "";
					lookupAction = null;
					_hasDialog = false;
					DoSettingsChanged();
				}
			}
		}

		[Category("Fabrikam Componentes"), RefreshProperties(RefreshProperties.All), Description("DataTable de Lookup.")]
		public DataTable DataTable
		{
			get
			{
				return _dataTable;
			}
			set
			{
				// Tables are compared by content through IsTablesEqual, so assigning an equal copy
				// raises nothing. A non-null table blanks Action and DataServer and runs a
				// non-validating lookup at once.
				if (!IsTablesEqual(_dataTable, value))
				{
					_dataTable = value;
					if (_dataTable != null)
					{
						Action = "";
						DataServer = "";
						GetLookupValues(false);
					}
					DoSettingsChanged();
				}
			}
		}

		/// <summary>
		/// Checks null against non-null, then row and column counts, then compares the XML each
		/// table serialises to. Any difference in names, values or row order makes the tables
		/// different.
		/// </summary>
		private bool IsTablesEqual(DataTable table1, DataTable table2)
		{
			if ((table1 == null && table2 != null) || (table1 != null && table2 == null))
				return false;
			else if (table1 == null && table2 == null)
				return true;
			else if (table1.Rows.Count != table2.Rows.Count || table1.Columns.Count != table2.Columns.Count)
				return false; //Se nao tiver mesma quantidade de linhas e colunas sao diferentes
			else
			{
				// DataTable.WriteXml needs a table name. Unnamed tables are therefore copied and
				// given a fixed name, which leaves the caller's table unrenamed.
				if (String.IsNullOrEmpty(table1.TableName))
				{
					table1 = table1.Copy();
					table1.TableName = "LOOKUP";
				}

				if (String.IsNullOrEmpty(table2.TableName))
				{
					table2 = table2.Copy();
					table2.TableName = "LOOKUP";
				}

				StringBuilder sb1 = new StringBuilder();
				using (StringWriter sw1 = new StringWriter(sb1))
					table1.WriteXml(sw1);
				StringBuilder sb2 = new StringBuilder();
				using (StringWriter sw2 = new StringWriter(sb2))
					table2.WriteXml(sw2);
				return string.Compare(sb1.ToString(), sb2.ToString()) == 0;
			}
		}

		[Category("Fabrikam Componentes"), Description(""), DefaultValue(true)]
		public bool Active
		{
			get
			{
				return _active;
			}
			set
			{
				// When false, GetLookupValues only clears the result, and both OnCurrentChanged
				// and DoColumnChanged do nothing.
				_active = value;
			}
		}

		[Category("Fabrikam Componentes"), Description(""), DefaultValue("")]
		[Obsolete("Usar a propriedade FilterEx")]
		public string Filter
		{
			get
			{
				return _filter;
			}
			set
			{
				if (string.Compare(_filter, value) != 0)
				{
					_filter = value;
					DoSettingsChanged();
				}
			}
		}

		private object[] _filterEx;
		[Category("Fabrikam Componentes"), Description("")]
		public object[] FilterEx
		{
			get {
				return _filterEx;
			}
			set {
				// Compared by reference: assigning a new array with the same items raises the
				// settings event, while editing the current array in place does not.
				if (_filterEx != value)
				{
					_filterEx = value;
					DoSettingsChanged();
				}
			}
		}

		[Category("Fabrikam Componentes"), DefaultValue(false), Description("O diálogo de filtro deve ser aberto já com os registros?")]
		public bool AutoLoadView
		{
			get
			{
				return _autoLoadView;
			}
			set
			{
				_autoLoadView = value;
			}
		}

		[Category("Fabrikam Componentes"), DefaultValue(true), Description("Habilita a insersão de registros?")]
		public bool AllowInsert
		{
			get
			{
				return _allowInsert;
			}
			set
			{
				_allowInsert = value;
			}
		}

		[Category("Fabrikam Componentes"), DefaultValue(true), Description("Habilita a edição de registros?")]
		public bool AllowEdit
		{
			get
			{
				return _allowEdit;
			}
			set
			{
				_allowEdit = value;
			}
		}

		[Category("Fabrikam Componentes"), DefaultValue(true), Description("Habilita o filtro automático da visão pela chave?")]
		public bool EnableAutoFilter
		{
			get
			{
				return _enableAutoFilter;
			}
			set
			{
				_enableAutoFilter = value;
			}
		}

		/// <summary>
		/// IsNullOrDbNull compares against this value's string form, and SetCurrentValue writes it
		/// in place of null. For example, with 0 here a key of 0 counts as empty.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public object DataSourceNullValue
		{
			get
			{
				return _dataSourceNullValue;
			}
			set
			{
				_dataSourceNullValue = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public object OwnerData
		{
			get
			{
				return _ownerData;
			}
			set
			{
				_ownerData = value;
			}
		}

		[Category("Fabrikam Componentes"), DefaultValue(true), Description("Permitir limpar o valor do lookup na visão?")]
		public bool AllowClear
		{
			get
			{
				return _allowClear;
			}
			set
			{
				_allowClear = value;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SOLRITRAStringList LookupKeyConst
		{
			get
			{
				// Created on first read so the getter never returns null. Changes to its items
				// raise LookupSettingsChanged.
				if (_lookupKeyConst == null)
				{
					_lookupKeyConst = new SOLRITRAStringList();
					_lookupKeyConst.ListChanged += new EventHandler(OnLookupKeyConstChanged);
				}
				return _lookupKeyConst;
			}
			set
			{
				// The subscription moves from the old list to the new one. Removal works with a
				// fresh delegate because delegates on the same target and method compare equal.
				if (_lookupKeyConst != null)
					_lookupKeyConst.ListChanged -= new EventHandler(OnLookupKeyConstChanged);
				_lookupKeyConst = value;
				if (_lookupKeyConst != null)
					_lookupKeyConst.ListChanged += new EventHandler(OnLookupKeyConstChanged);
			}
		}
		private void OnLookupKeyConstChanged(object sender, EventArgs e)
		{
			DoSettingsChanged();
		}

		[Category("Fabrikam Componentes"), DefaultValue(true)]
		public bool ShowErrorMessages
		{
			get { return _showErrorMessages; }
			set { _showErrorMessages = value; }
		}

		[Category("Fabrikam Componentes"), DefaultValue(true)]
		public bool AutoCompleteEnabled
		{
			get { return _autoCompleteEnabled; }
			set { _autoCompleteEnabled = value; }
		}

		[Category("Fabrikam Componentes"), DefaultValue(3)]
		public int AutoCompleteFilterMinChars
		{
			get { return _autoCompleteFilterMinChars; }
			// Zero or negative values are ignored, and the previous value is kept.
			set { if (value > 0) _autoCompleteFilterMinChars = value; }
		}

		[Category("Fabrikam Componentes"), DefaultValue(2)]
		public int AutoCompleteCodeFilterMinChars
		{
			get { return _autoCompleteCodeFilterMinChars; }
			set { if (value > 0) _autoCompleteCodeFilterMinChars = value; }
		}

		[Category("Fabrikam Componentes"), DefaultValue(3)]
		public int AutoCompleteWaitTime
		{
			get { return _autoCompleteWaitTime; }
			// Negative values are ignored, while zero is accepted.
			set { if (value >= 0) _autoCompleteWaitTime = value; }
		}
		#endregion
		#endregion

		#region Methods
		#region Public
		/// <summary>
		/// Clears only the result and raises LookupChanged and AfterLookup. The key field values on
		/// the current item are left as they are.
		/// </summary>
		public void ClearLookup()
		{
			ClearLookup(true);
		}

		/// <summary>
		/// Opens the action's edit form for the record the keys point at, then rereads the lookup.
		/// It returns silently when any key field is empty or equals DataSourceNullValue.
		/// </summary>
		public void ShowRecord()
		{
			string[] keyFields = _keyFields.Split(';');

			if (GetCurrent() != null && keyFields.Length > 0)
			{
				object[] filter = new object[keyFields.Length];
				object keyValue;
				for (int i = 0; i < keyFields.Length; i++)
				{
					keyValue = GetCurrentValue(keyFields[i]);
					if (!IsNullOrDbNull(keyValue))
						filter[i] = keyValue;
					else return; 
				}

				//Abre visão
				SOLRITRAActionView action = CreateAction();
				// Throws when the action has no form name or the broker does not know the form.
				if (string.IsNullOrEmpty(action.FormName) || !SOLRITRABroker.IsObjectValid(action.FormName))
					throw new SOLRITRALookupException(CyroTro.WinForms.Properties.Resources.SLibSOLRITRALookupSemJanelaEdicao);

				action.Execute(filter);
				// Clearing first makes the change check in GetLookupValues see old values of null.
				// Any non-empty key then differs, so edits made in the form are read back.
				lookupResultData.Clear();
				GetLookupValues(false, false, false);
			}
		}

		/// <summary>
		/// Opens the picker with no starting search value.
		/// </summary>
		public bool GetLookupView(string searchField)
		{
			return GetLookupView(searchField, null);
		}

		/// <summary>
		/// Builds the picker filter, configures and runs the lookup form against the action or the
		/// DataTable, and on confirmation copies row 0 of the filled dataset back. It returns false
		/// when the form reports no confirmation.
		/// </summary>
		public bool GetLookupView(string searchField, object defaultValue)
		{
			SOLRITRAActionView action = CreateAction();
			BeforeLookupEventArgs args = new BeforeLookupEventArgs(OwnerData);
			LookupFilter lf = GetLookupViewFilter(action, args, searchField, defaultValue);

			bool allowNull = true;
			// Clearing is offered only if AllowClear is set and the last key column either accepts
			// DBNull or is unknown. A non-nullable int key column, for example, forbids clearing.
			string[] keyFields = _keyFields.Split(';');
			if (keyFields.Length > 0)
			{
				string fieldName = keyFields[keyFields.Length - 1];
				if (GetDataColumn(fieldName) != null && !GetDataColumn(fieldName).AllowDBNull)
					allowNull = false;
			}

			DataSet dataSet = new DataSet();
			SOLRITRAFormLookup formLookup = new SOLRITRAFormLookup();
			formLookup.SearchField = searchField;
			formLookup.Filter = lf;
			formLookup.AutoLoadView = this.AutoLoadView;
			formLookup.AllowNull = allowNull && this.AllowClear;
			formLookup.OwnerData = args.OwnerData;
			formLookup.DefaultValue = defaultValue;
			formLookup.AllowInsert = AllowInsert;
			formLookup.AllowEdit = AllowEdit;

			bool ok = false;

			// An assigned DataTable takes precedence over Action and DataServer.
			if (DataTable == null)
				ok = formLookup.Execute(action, dataSet);
			else
				ok = formLookup.Execute(DataTable, dataSet);
			
			if (ok)
				return UpdateLookupViewResult(dataSet, 0);

			return false;
		}

		internal bool UseLike
		{
			get
			{
				return _useLike;
			}
			set
			{
				_useLike = value;
			}
		}

		/// <summary>
		/// Returns the same rows the picker would show for a search value, in a dataset named
		/// LookupDataSet. It reads through the data client or filters the local DataTable.
		/// </summary>
		public DataSet ReadLookupView(string searchField, string searchValue)
		{
			DataSet ds = new DataSet("LookupDataSet");

			SOLRITRAActionView action = CreateAction();
			BeforeLookupEventArgs args = new BeforeLookupEventArgs(OwnerData);
			LookupFilter lf = GetLookupViewFilter(action, args, searchField, searchValue);

			if (DataTable == null)
			{
				SOLRITRADataClient dc = new SOLRITRADataClient(action.DataServerName);
				dc.ActionModule = action.Module;
				dc.ReadLookupView(ds, lf.GetFilter(), args.OwnerData);
			}
			else
			{
				DataRow[] rows = null;
				string filter = lf.GetDataTableFilter();
				// When the filter is blank, every row of the local table is copied.
				if (!String.IsNullOrEmpty(filter.Trim()))
					rows = DataTable.Select(filter);
				else
				{
					int i = 0;
					rows = new DataRow[DataTable.Rows.Count];
					foreach (DataRow r in DataTable.Rows)
						rows[i++] = r;
				}

				// Clone copies only the schema. Rows are added through ItemArray so they are
				// independent of the source table, and AcceptChanges leaves them unchanged.
				if (ds.Tables.Count == 0)
					ds.Tables.Add(DataTable.Clone());
				else
					ds.Tables[0].Rows.Clear();

				foreach (DataRow r in rows)
					ds.Tables[0].Rows.Add(r.ItemArray);
				ds.AcceptChanges();
			}

			return ds;
		}

		/// <summary>
		/// Combines the parent-key filter (which raises BeforeLookup), LookupKeyConst, Filter and
		/// FilterEx with a state filter for the search value. A state filter is added only when
		/// both the field and the value are non-empty.
		/// </summary>
		private LookupFilter GetLookupViewFilter(SOLRITRAActionView action, BeforeLookupEventArgs args, string searchField, object defaultValue)
		{
			LookupViewEventArgs lookupViewArgs = new LookupViewEventArgs();
			OnLookupView(this, lookupViewArgs);

			LookupFilter lf = new LookupFilter();
			lf.KeyFilter = GetLookupFilter(action, args);
			lf.LookupKeyConst = LookupKeyConst;
			lf.Filter = this.Filter;
			lf.FilterEx = this.FilterEx;

			if ((!String.IsNullOrEmpty(searchField)) && !String.IsNullOrEmpty(Convert.ToString(defaultValue)))
			{
				// DateTime values are matched exactly. Anything else becomes a prefix LIKE:
				// searchField NAME with value "Jo" gives "NAME Like :LKPSTATEFILTER" with "Jo%".
				if (defaultValue != null && defaultValue.GetType() == typeof(DateTime))
					lf.StateFilter = SOLRITRAFilter.CreateFilter(string.Format("{0} = :LKPSTATEFILTER", searchField), new object[] { defaultValue });
				else
					lf.StateFilter = SOLRITRAFilter.CreateFilter(string.Format("{0} Like :LKPSTATEFILTER", searchField), new object[] { string.Format("{0}%", defaultValue) });
			}

			return lf; 
		}

		/// <summary>
		/// Copies the chosen row's lookup fields into the result and writes them into the key
		/// fields. It then rereads through GetLookupValues and raises LookupChanged and
		/// AfterLookup. A dataset with no tables clears the last key field instead; both branches
		/// return true.
		/// </summary>
		internal bool UpdateLookupViewResult(DataSet lookupDataSet, int selectedRow)
		{
			if (lookupDataSet.Tables.Count > 0)
			{
				string[] fields = GetLookupFields();
				lookupResultData.Clear();
				if (lookupDataSet.Tables[0] != null && lookupDataSet.Tables[0].Rows.Count > selectedRow)
				{
					bool ok = false;
					foreach (string fl in fields)
					{
						// Columns are matched by name or by their Field property,
						// case-insensitively. A field with no matching column yields null.
						object val = GetViewFieldValue(fl, lookupDataSet, selectedRow);
						lookupResultData[fl] = val;
						if (string.Compare(fl, fields[fields.Length - 1]) == 0)
							ok = true;
					}

					//Se não retornou o ultimo campo, é porque a visao retornou outro campo que não do datasource.
					//Obrigar a atualizar o foco no campo de pesquisa
					if (!ok)
						lookupResultData.Clear();
				}

				// Only non-null values for LookupKeyFields are written to the keys. The result is
				// then cleared so the following reread sees every key as changed and queries
				// afresh.
				UpdateKeyFields();
				lookupResultData.Clear();
				GetLookupValues(false, false);
				// Raised with AfterLookup once the reread results are in place.
				OnLookupChanged(true);
				return true;
			}
			else
			{
				ClearLookupFields();
				return true;
			}
		}

		/// <summary>
		/// True when the binding source exposes a DataTable. Key edits then arrive through
		/// ColumnChanged; otherwise they arrive through ListChanged and cachedValues.
		/// </summary>
		internal bool IsDataAware()
		{
			if (BindingSource != null && BindingSource.Table != null)
				return true;
			else
				return false;
		}

		internal DataColumn GetDataColumn(string colName)
		{
			if (IsDataAware())
				return BindingSource.Table.Columns[colName];
			else
				return null;
		}

		/// <summary>
		/// Returns the column of the last key field. It is null when no DataTable is bound or the
		/// column does not exist, since DataColumnCollection returns null for unknown names.
		/// </summary>
		internal DataColumn GetDataColumn()
		{
			if (KeyFields != null)
			{
				string[] keyFieldsArray = KeyFields.Split(';');
				if (keyFieldsArray.Length > 0)
					return GetDataColumn(keyFieldsArray[keyFieldsArray.Length - 1]);
			}

			return null;
		}

		internal void GetLookupValues(bool doValidation)
		{
			GetLookupValues(doValidation, true, true);
		}

		internal void GetLookupValues(bool doValidation, bool doGetKeys)
		{
			GetLookupValues(doValidation, doGetKeys, true);
		}

		/// <summary>
		/// doValidation marks a user edit of the last key: it filters by parent keys, may match by
		/// LIKE, rewrites the keys, throws on no match and may open the picker. Without it, an
		/// exact key filter is used and no invalid-value error is raised. doGetKeys raises GetKeys,
		/// and doLike permits LIKE.
		/// </summary>
		internal void GetLookupValues(bool doValidation, bool doGetKeys, bool doLike)
		{
			// With nothing to look up (inactive, fields or source unset, or no current item), the
			// result is cleared without AfterLookup.
			if (!_active ||
				 String.IsNullOrEmpty(_keyFields) ||
				 String.IsNullOrEmpty(_lookupKeyFields) ||
				 (String.IsNullOrEmpty(_action) && String.IsNullOrEmpty(_dataServer) && _dataTable == null) ||
				 GetCurrent() == null)
			{
				ClearLookup(false);
				return;
			}

			//Pega os valores das Foreign Keys e faz lookup
			string[] dataFields = _keyFields.Split(';');
			string[] lkFields = _lookupKeyFields.Split(';');
			object[] filter = GetKeyFieldValues(dataFields);
			bool handled = false;
			// The type comes from the last key's property descriptor. A null type disables LIKE
			// matching below.
			Type fieldType = GetFieldDataType(dataFields[dataFields.Length - 1]);
			if (GetKeys != null && doGetKeys)
			{
				GetKeyFieldValuesEventArgs e = new GetKeyFieldValuesEventArgs();
				e.LookupKeyFields = lkFields;
				e.KeyFieldValues = filter;
				e.FieldType = fieldType;
				GetKeys(this, e);
				handled = e.Handled;

				if (handled)
				{
					if (e.FieldType != null)
						fieldType = e.FieldType;
					filter = e.KeyFieldValues;
					if (filter == null)
						throw new SOLRITRALookupException(CyroTro.WinForms.Properties.Resources.SLibValidLkpSemRetornoValoresForeignkey);

					lkFields = e.LookupKeyFields;
					if (lkFields == null)
						throw new SOLRITRALookupException(CyroTro.WinForms.Properties.Resources.SLibValidLkpSemRetornoNomesForeignKey);
				}
			}

			// Only the last key value decides whether to query. With KeyFields "COMPANY;CODE" and
			// CODE empty, no lookup runs even if COMPANY is set.
			bool doFilter = filter != null && !(this.IsNullOrDbNull(filter[filter.Length - 1]));
			
			// An empty last key clears the result. When validating, BeforeLookup is still raised
			// so handlers see the change.
			if (!doFilter)
			{
				//Apenas limpa se vier do botão
				if (doValidation)
				{
					if (doGetKeys)
						ClearLookupFields();

					//Dispara Evento antes de Pesquisar
					BeforeLookupEventArgs args = new BeforeLookupEventArgs(OwnerData);
					OnBeforeLookup(args, null);
				}
				
				ClearLookup(doValidation);
				return;
			}

			//Verifica se as Foreign Keys são diferentes das atuais. 
			//Se a chave vier do evento GetKeys, mantem para procurar novamente.
			if (!handled)
			{
				// Compares each new key value with the stored result for its paired lookup field
				// and stops at the first mismatch. Keys [1, 25] against results COMPANY=1 and
				// CODE=25 match, so the cached result stands and only LookupChanged is raised.
				bool allKeysChanged = false;
				for (int i = 0; i < lkFields.Length; i++)
				{
					object oldResultData = GetLookupResultData(lkFields[i]);
					//valores atuais de chaves de lookup e o valor de lookup atual
					string newLookupResultData = Convert.ToString(filter[i]); //pega o valor novo a partir da tabela
					if (String.Compare(newLookupResultData, Convert.ToString(oldResultData)) != 0)
					{
						//vai procurar o valor em base para pegar os códigos antigos, mas no caso de nulo não eh problema
						if (typeNotNullExecuteLookup)
						{
							allKeysChanged = true;
							// When the current item is not a DataRowView and, while validating,
							// the new value is "0" with no previous result, the flag is set false.
							// This change is still queried, but the next detected change is not.
							if (!(GetCurrent() is DataRowView))
								typeNotNullExecuteLookup = !((newLookupResultData == "0" && oldResultData == null) && doValidation);
						}
						else
							typeNotNullExecuteLookup = true;
						break; //achei algum campo que mudou, tornando necessario realizar a busca de valores no banco de dados
					}
				}
				if (!allKeysChanged)
				{
					//Não mudou nenhuma vinculação, soh dispara evento do datasource.
					OnLookupChanged(doValidation);
					return;
				}
			}

			SOLRITRAActionView action = CreateAction();

			LookupFilter lf = new LookupFilter();
			object ownerData = null;
			// Validating reads use the parent-key filter plus Filter, FilterEx and constants, with
			// BeforeLookup raised. They also pass the handlers' OwnerData on to the read.
			if (doValidation)
			{
				BeforeLookupEventArgs args = new BeforeLookupEventArgs(OwnerData);
				lf.KeyFilter = GetLookupFilter(action, args);
				lf.Filter = this.Filter;
				lf.FilterEx = this.FilterEx;
				lf.LookupKeyConst = LookupKeyConst;

				if (lkFields.Length > 0)
				{
					string fl = lkFields[lkFields.Length - 1];
					object value = filter[filter.Length - 1];
					// A string key with LIKE allowed gives a prefix match: typed "12" becomes
					// "CODE LIKE :PLKPSTATEFILTER" with "12%". Any other key is matched by
					// equality.
					if (!IsNullOrDbNull(Convert.ToString(value)))
						if(doLike && _useLike && fieldType == typeof(string))
							lf.StateFilter = SOLRITRAFilter.CreateFilter(string.Format("{0} LIKE :PLKPSTATEFILTER", fl), new object[] { string.Format("{0}%", value) });
						else
							lf.StateFilter = SOLRITRAFilter.CreateFilter(string.Format("{0} = :PLKPSTATEFILTER", fl), new object[] { value });	
				}
				
				ownerData = args.OwnerData;
			}
			else
			{
				// Non-validating reads match every non-empty key exactly through GetKeyFilter.
				// Filter and FilterEx are not applied, and BeforeLookup is not raised.
				lf.KeyFilter = GetKeyFilter(lkFields, filter);
				lf.LookupKeyConst = LookupKeyConst;
				ownerData = OwnerData;
			}

			string[] lookupFields = GetLookupFields();
			// The owner data and the action name are packed together through
			// SOLRITRAOwnerData.Pack before being sent with the read.
			object[] packedOwnerData = (object[])SOLRITRAOwnerData.Pack(null, ownerData);
			packedOwnerData = (object[])SOLRITRAOwnerData.Pack(packedOwnerData, SOLRITRAUtils.GetNameAction(Action));
			DoReadLookupValues(action, lookupFields, lf, packedOwnerData, doValidation);

			if (ValidateLookupResultData != null)
				ValidateLookupResultData(this, EventArgs.Empty);

			// The stored result for the last lookup key is compared with the typed value of the
			// last key field to tell a full match from a partial one.
			string fieldName = lkFields[lkFields.Length - 1];
			object result = GetLookupResultData(fieldName);
			object value1 = filter[dataFields.Length - 1];

			// A validating read that matched rewrites the keys with the looked-up values. A LIKE
			// match of "12%" that finds "1234" writes "1234" into the key.
			if ((!IsNullOrDbNull(result)) && doValidation)
				UpdateKeyFields();

			if (doValidation)
			{
				// No values at all means the typed key matched nothing, and an invalid-value error
				// naming the column's caption is thrown.
				if (lookupResultData.Count == 0)
				{
					string caption = GetColumnCaption(Convert.ToString(dataFields[dataFields.Length - 1]));
					
					if (!IsDataAware())
						ClearLookupFields();
						
					//Se nao estiver em um binding source nao da o evento Format
					throw new SOLRITRALookupException(string.Format(CyroTro.WinForms.Properties.Resources.SLibValidValorInvalidoParaCampo, caption));
				}
				else if ((!String.IsNullOrEmpty(Convert.ToString(value1))) && (result == null))
				{
					if (GetLookupView(fieldName, value1))
						return; //Quando nao tiver valor buscado, abre a visao

					string caption = GetColumnCaption(Convert.ToString(dataFields[dataFields.Length - 1]));
					
					if (!IsDataAware())
						ClearLookupFields();
						
					//Se nao estiver em um binding source nao da o evento Format
					throw new SOLRITRALookupException(string.Format(CyroTro.WinForms.Properties.Resources.SLibValidValorInvalidoParaCampo, caption));
				}
			}

			OnLookupChanged(doValidation);
		}

		/// <summary>
		/// Fills the result either from the data client, whose values are positional to fields, or
		/// from the local DataTable. The local path needs exactly one matching row; zero or several
		/// matches leave the result empty.
		/// </summary>
		private void DoReadLookupValues(SOLRITRAActionView action, string[] fields, LookupFilter filter, object ownerData, bool isValidating)
		{
			lookupResultData.Clear();
			if (DataTable == null)
			{
				SOLRITRADataClient dc = new SOLRITRADataClient(action.DataServerName);
				dc.ActionModule = action.Module;
				object[] values = dc.ReadLookupValues(fields, filter.GetFilter(), ownerData, isValidating);
				if (values != null)
					for (int i = 0; i < values.Length; i++)
						lookupResultData[fields[i]] = values[i];
			}
			else
			{
				DataRow[] rows = null;
				string filterString = filter.GetDataTableFilter();
				if (!String.IsNullOrEmpty(filterString.Trim()))
					rows = DataTable.Select(filterString);
				else
				{
					int i = 0;
					rows = new DataRow[DataTable.Rows.Count];
					foreach (DataRow r in DataTable.Rows)
						rows[i++] = r;
				}

				if (rows.Length == 1)
				{
					for (int i = 0; i < fields.Length; i++)
					{
						string fl = fields[i];
						foreach (DataColumn col in DataTable.Columns)
						{
							// Columns are matched by name or by their Field property,
							// case-insensitively. A field with no matching column gets no entry at
							// all.
							if (String.Compare(col.ColumnName, fl, true) == 0 ||
								 (String.Compare(Convert.ToString(DataProps.GetProps(col, ColProps.Field)), fl, true) == 0))
							{
								lookupResultData[fl] = rows[0][col];
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Asks the action's data server for its lookup options, passing no argument.
		/// </summary>
		internal Hashtable GetLookupOptions()
		{
			SOLRITRAActionView action = CreateAction();

			SOLRITRADataClient dc = new SOLRITRADataClient(action.DataServerName);
			dc.ActionModule = action.Module;

			return dc.GetLookupOptions(null);
		}

		internal object GetCurrent()
		{
			if (_bindingSource != null)
				return _bindingSource.Current;
			else
				return null;
		}

		/// <summary>
		/// Compares string forms. Null, DBNull and "" all convert to "", so they count as empty, as
		/// does any value whose text equals DataSourceNullValue's text.
		/// </summary>
		internal bool IsNullOrDbNull(object value)
		{
			string valueStr = Convert.ToString(value);

			return (String.IsNullOrEmpty(valueStr) || (String.Compare(valueStr, Convert.ToString(_dataSourceNullValue)) == 0));
		}

		/// <summary>
		/// Returns null when there is no current item, no such property, or the descriptor lookup
		/// throws.
		/// </summary>
		internal Type GetFieldDataType(string propName)
		{
			if (GetCurrent() != null)
			{
				try
				{
					PropertyDescriptor pd = GetPropertyDescriptor(propName);
					if (pd != null)
						return pd.PropertyType;
				}
				catch {}
			}

			return null;
		}

		/// <summary>
		/// Null and DBNull are turned into DataSourceNullValue, or into DBNull on DataTable sources
		/// and null elsewhere. A failed write of DBNull is ignored, and any other failed write is
		/// rethrown. Nothing happens without a current item or a matching property.
		/// </summary>
		internal void SetCurrentValue(string propName, object propValue)
		{
			if (GetCurrent() != null)
			{
				PropertyDescriptor pd = GetPropertyDescriptor(propName);
				if (pd != null)
				{
					if (propValue == null || (propValue == DBNull.Value))
						if (_dataSourceNullValue == null)
							propValue = IsDataAware() ? DBNull.Value : null;
						else
							propValue = _dataSourceNullValue;
					try
					{
						pd.SetValue(GetCurrent(), propValue);
					}
					catch 
					{
						if (propValue != DBNull.Value) throw;
					}
				}
			}
		}

		internal void SetCurrentValueNull(string propName)
		{
			SetCurrentValue(propName, null);
		}

		/// <summary>
		/// Returns null when there is no current item or property, or when the getter throws.
		/// </summary>
		internal object GetCurrentValue(string propName)
		{
			if (GetCurrent() != null)
			{
				try
				{
					PropertyDescriptor pd = GetPropertyDescriptor(propName);
					if (pd != null)
						return pd.GetValue(GetCurrent());
				}
				catch {}
			}

			return null;
		}

		internal void DoLookupChanged()
		{
			OnLookupChanged(false);
		}

		internal bool HasDialog()
		{
			return _hasDialog;
		}

		#endregion
		#region Private

		#region Eventos de DataSource
		/// <summary>
		/// A new data source or data member can change the bound table, so ColumnChanged is hooked
		/// again.
		/// </summary>
		private void OnBindingSourceDataChanged(object sender, EventArgs e)
		{
			WireDataTable();
		}

		/// <summary>
		/// The snapshot is taken first so later ListChanged checks compare against this item.
		/// Errors are shown with Action or DataServer and KeyFields appended, and they are not
		/// rethrown.
		/// </summary>
		private void OnCurrentChanged(object sender, EventArgs e) 
		{ 
			SaveCurrentValues();

			//Buscar valores de lookup a partir da chave digitada 
			//eh chamada pelo evento CurrentChanged em vez do Validated, pois possui execução
			//assincrona e, em alguns momentos o foco nao eh repassado corretamente.
			//Ocorre o bug em que, ao tentar sair de um componente de lookup pego por hotkey, o foco eh mantido no componente
			//anterior, porem na realidade o valor do lookup foi setado no novo componente. Ao dar save, o valor estava diferente 
			//do esperado
			//O enableValidate deve ser false quando a mudança for válida 
			if (!SkipChanged && _active)
			{
				try
				{
					GetLookupValues(false);
				}
				catch (Exception ex)
				{
					string innerMessage = SOLRITRAException.GetInnerMessages(ex);

					if (!String.IsNullOrEmpty(innerMessage))
						innerMessage = innerMessage + Environment.NewLine + Environment.NewLine;
					if (!String.IsNullOrEmpty(Action))
						innerMessage = innerMessage + "Action: " + Action;
					else
						innerMessage = innerMessage + "DataServer: " + DataServer;
					innerMessage = innerMessage + Environment.NewLine + "KeyFields: " + KeyFields;

					if (ShowErrorMessages)
						SOLRITRAFormError.Show(ex, "", innerMessage);
				}
			}
		}

		/// <summary>
		/// ColumnChanged fires for every row of the table, so only edits to the binding source's
		/// current row are handled.
		/// </summary>
		private void OnColumnChanged(object sender, System.Data.DataColumnChangeEventArgs e)
		{
			if (e.Row.Equals(BindingSource.Row))
				DoColumnChanged(e.Column.ColumnName);
		}

		/// <summary>
		/// On non-DataTable sources, finds the key that changed by comparing with cachedValues and
		/// then re-snapshots. The snapshot runs even while change handling is muted, so values the
		/// component writes are not later taken for user edits.
		/// </summary>
		private void OnListChanged(object sender, ListChangedEventArgs e)
		{
			//Caso em que DataSource nao foi informado ou nao eh BindingSource
			if (!IsDataAware())
			{
				string colName = "";
				if (e.ListChangedType == ListChangedType.ItemChanged && !SkipChanged && _active)
				{
					colName = GetChangedColumn();
					if (!String.IsNullOrEmpty(colName))
					{
						DoColumnChanged(colName);
					}
				}

				SaveCurrentValues();
			}
		}
		#endregion

		private object GetViewFieldValue(string field, DataSet dataSet, int selectedRow)
		{
			DataTable table = dataSet.Tables[0];
			foreach (DataColumn col in table.Columns)
			{
				if (String.Compare(col.ColumnName, field, true) == 0 ||
					 (String.Compare(Convert.ToString(DataProps.GetProps(col, ColProps.Field)), field, true) == 0))
				{
					return table.Rows[selectedRow][col];
				}
			}
			return null;
				
		}

		/// <summary>
		/// Returns the filter text followed by its parameters, skipping empty values and numbering
		/// parameters consecutively. For [COMPANY, CODE] with [1, 25] the text is "(COMPANY = :P1)
		/// AND (CODE = :P2)" with 1 and 25. With COMPANY empty it is "(CODE = :P1)" with 25.
		/// </summary>
		private object[] GetKeyFilter(string[] fields, object[] values)
		{
			int valuesCount = 0;
			foreach (object value in values)
				if (!IsNullOrDbNull(value))
					valuesCount++;

			object[] objects = new object[valuesCount + 1];
			string strFilter = "";
			int i = 1;
			for (int j = 0; j < values.Length; j++)
				if (!IsNullOrDbNull(values[j]))
				{
					objects[i++] = values[j];
					string fieldPattern = "{0}({1} = :P{2})";
					strFilter += string.Format(fieldPattern, (strFilter != "") ? " AND " : "", fields[j], (i - 1));
				}
			objects[0] = strFilter;
			return objects;
		}
		

		/// <summary>
		/// Raises BeforeLookup first, which fills ColumnValues with the parent key values. For each
		/// key pair except the last, non-empty values are ORed, and the pairs are ANDed. COMPANY
		/// values [1, 2] give "(COMPANY = :P1 OR COMPANY = :P2)" with parameters 1 and 2.
		/// </summary>
		private object[] GetLookupFilter(SOLRITRAActionView action, BeforeLookupEventArgs Args)
		{
			OnBeforeLookup(Args, action);
			string strfilter = "";
			ArrayList objValues = new ArrayList();
			if (_enableAutoFilter)
			{
				String[] itemsData = _keyFields.Split(';');
				String[] itemsLookup = _lookupKeyFields.Split(';');
				if (itemsData.Length > 0 && GetCurrent() != null)
				{
					string fields = "";
					for (int i = 0; i < itemsData.Length - 1; i++)
					{
						string subFilter = "";
						for (int x = 0; x < Args.ColumnValues[itemsLookup[i]].Values.Count; x++)
						{
							string value = Convert.ToString(Args.ColumnValues[itemsLookup[i]].Values[x]);
							if (!IsNullOrDbNull(value))
							{
								objValues.Add(value);
								subFilter += (subFilter != "") ? " OR " : "";
								subFilter += string.Format("{0} = :P{1}", itemsLookup[i], objValues.Count);
							}
						}
						if (subFilter != "")
						{
							fields += (fields != "") ? " AND " : "";
							fields += string.Format("({0})", subFilter);
						}
					}
					if (!String.IsNullOrEmpty(fields))
					{
						if (!String.IsNullOrEmpty(strfilter))
							strfilter = string.Format("({0}) AND ({1})", fields, strfilter);
						else
							strfilter = fields;
					}
				}
			}

			object[] objFilter = new object[objValues.Count + 1];
			objFilter[0] = strfilter;
			objValues.CopyTo(objFilter, 1);

			// Filters supplied by BeforeLookup handlers are appended to the automatic one.
			if (Args.Filter != null && Args.Filter.Length > 0)
				objFilter = SOLRITRAFilter.ConcatFilters(objFilter, Args.Filter);

			return objFilter;
		}

		/// <summary>
		/// Refreshes the controls bound to the key fields with change handling muted, so the
		/// refresh does not start another lookup. The finally block keeps the counter balanced when
		/// refreshing throws.
		/// </summary>
		internal void ResetBindings()
		{
			IncreaseSkipChanged();
			try
			{
				if (!String.IsNullOrEmpty(_keyFields))
					if (BindingSource != null)
						BindingSource.RefreshControls(_keyFields.Split(';'));
			}		
			finally
			{
				DecreaseSkipChanged();
			}
		}

		/// <summary>
		/// Action-based actions are created once and cached. For a DataServer a new generic
		/// grid-view action is built on every call, is not cached, and never reports a dialog.
		/// </summary>
		private SOLRITRAActionView CreateAction()
		{
			if (lookupAction == null)
			{
				if (!String.IsNullOrEmpty(Action))
				{
					lookupAction = (SOLRITRAActionView)SOLRITRABroker.CreateAction(Action);
					_hasDialog = !String.IsNullOrEmpty(lookupAction.FormName);
				}
				else
				{
					SOLRITRAActionView action = (SOLRITRAActionView)SOLRITRABroker.CreateAction("SOLRITRAActionGridView");
					action.DataServerName = DataServer;
					_hasDialog = false;
					return action;
				}
			}

			return lookupAction;
		}
		
		/// <summary>
		/// Membership test that ignores case.
		/// </summary>
		private bool ArrayContaints(string[] array, string value)
		{
			foreach (string item in array)
			{
				if (String.Compare(item, value, true) == 0)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Lists the result fields first, then any lookup key fields not already listed. Results
		/// "NAME;CODE" with keys "COMPANY;CODE" give NAME, CODE, COMPANY.
		/// </summary>
		private string[] GetLookupFields()
		{
			List<string> result = new List<string>();
			string item;
			if (_lookupResultFields != null)
				foreach (string item2 in _lookupResultFields)
				{
					item = item2;
					result.Add(item);
				}

			if (!String.IsNullOrEmpty(_lookupKeyFields))
			{
				foreach (string item2 in _lookupKeyFields.Split(';'))
				{
					item = item2;
					if (!result.Contains(item))
						result.Add(item);
				}
			}

			return result.ToArray();
		}

		#region Wire/UnWire
		/// <summary>
		/// The table handler is removed before the binding source handlers. In design mode nothing
		/// is hooked or unhooked.
		/// </summary>
		private void UnWireBindingSource()
		{
			if (DesignMode)
				return;

			UnWireDataTable();
			if (_bindingSource != null)
			{
				_bindingSource.CurrentChanged -= new EventHandler(OnCurrentChanged);
				_bindingSource.DataSourceChanged -= new EventHandler(OnBindingSourceDataChanged);
				_bindingSource.DataMemberChanged -= new EventHandler(OnBindingSourceDataChanged);
				_bindingSource.ListChanged -= new ListChangedEventHandler(OnListChanged);
			}
		}

		/// <summary>
		/// Without a DataTable, values are snapshotted so ListChanged has a baseline. The lookup
		/// runs even when the source is null, which clears the result.
		/// </summary>
		private void WireBindingSource()
		{
			if (DesignMode)
				return;

			if (_bindingSource != null)
			{
				_bindingSource.CurrentChanged += new EventHandler(OnCurrentChanged);
				_bindingSource.DataSourceChanged += new EventHandler(OnBindingSourceDataChanged);
				_bindingSource.DataMemberChanged += new EventHandler(OnBindingSourceDataChanged);
				_bindingSource.UpdateFromMetaData += new EventHandler(OnBindingSourceUpdateFromMetaData);
				_bindingSource.ListChanged += new ListChangedEventHandler(OnListChanged);
				if (!IsDataAware())
				{
					SaveCurrentValues();
				}
				WireDataTable();
			}			
			GetLookupValues(false);
		}

		private void OnBindingSourceUpdateFromMetaData(object sender, EventArgs e)
		{
			if (DesignMode)
				return;

			if (LookupSourceChanged != null)
				LookupSourceChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Hooks again only when the table actually changed, so repeated data-source events do not
		/// stack handlers.
		/// </summary>
		private void WireDataTable()
		{
			if (DesignMode)
				return;

			if (wiredTable != BindingSource.Table)
			{
				UnWireDataTable();
				if (IsDataAware())
				{
					wiredTable = BindingSource.Table;
					wiredTable.ColumnChanged += new DataColumnChangeEventHandler(OnColumnChanged);
				}
				else
					wiredTable = null;
			}

			//o evento de LookupSourceChanged eh disparado no wire do datatable tambem, para que os lookups
			//dependentes realizem novas pesquisas quando o datatable mudar.
			if (LookupSourceChanged != null)
				LookupSourceChanged(this, EventArgs.Empty);

		}

		private void UnWireDataTable()
		{
			if (DesignMode)
				return;

			if (wiredTable != null)
			{
				wiredTable.ColumnChanged -= new DataColumnChangeEventHandler(OnColumnChanged);
				wiredTable = null;
			}
		}
		#endregion
		
		/// <summary>
		/// Sets the snapshot to null when there is no current item or KeyFields is empty.
		/// </summary>
		private void SaveCurrentValues()
		{
			if (GetCurrent() == null || String.IsNullOrEmpty(_keyFields))
				cachedValues = null;
			else
			{
				string[] colNames = _keyFields.Split(';');
				cachedValues = new object[colNames.Length];
				for (int i = 0; i < colNames.Length; i++)
					cachedValues[i] = GetCurrentValue(colNames[i]);
			}
		}

		/// <summary>
		/// Returns the first key whose string form differs from the snapshot, or "" when none
		/// differs or no snapshot exists. A snapshot [1, 25] against current [1, 26] returns the
		/// second key field.
		/// </summary>
		private string GetChangedColumn()
		{
			if (cachedValues != null && GetCurrent() != null && !String.IsNullOrEmpty(_keyFields))
			{
				string[] colNames = _keyFields.Split(';');
				for (int i = 0; i < colNames.Length; i++)
					if (String.Compare(Convert.ToString(cachedValues[i]), Convert.ToString(GetCurrentValue(colNames[i]))) != 0)
						return colNames[i];
			}
			return "";
		}

		private void DoSettingsChanged()
		{
			if (LookupSettingsChanged != null)
				LookupSettingsChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// A change to the last key runs a validating lookup, with LIKE unless the binding source
		/// is itself setting the value. A change to an earlier key clears every key after it and
		/// the result. With KeyFields "COMPANY;BRANCH;CODE", editing COMPANY sets BRANCH and CODE
		/// to null.
		/// </summary>
		private void DoColumnChanged(string ColumnName)
		{
			if (!Active)
				return;

			if (String.IsNullOrEmpty(_keyFields))
				return;

			string[] keyFieldsArray = _keyFields.Split(';');
			if (!SkipChanged && keyFieldsArray.Length > 0 && ArrayContaints(keyFieldsArray, ColumnName))
			{
				//Foi alterada a última coluna da foreign key...
				if (String.Compare(ColumnName, keyFieldsArray[keyFieldsArray.Length - 1], true) == 0)
				{
					try
					{
						GetLookupValues(true, true, !BindingSource.IsSettingValue);
					}
					catch (Exception ex)
					{
						// The error is shown when allowed and then rethrown to the code that
						// changed the column.
						if (ShowErrorMessages)
							SOLRITRAMessage.ShowError(ex.Message);
						throw;
					}
				}
				else
				{
					//Pra cima: Setar as colunas anteriores que não possuirem valor para NULL e limpar os lookups
					BeforeLookupEventArgs args = new BeforeLookupEventArgs(OwnerData);
					OnBeforeLookup(args, null);

					bool clearNext = false;
					for (int i = 0; i < keyFieldsArray.Length; i++)
					{
						if (clearNext)
							if (!IsNullOrDbNull(GetCurrentValue(keyFieldsArray[i])))
								SetCurrentValueNull(keyFieldsArray[i]);

						if (String.Compare(keyFieldsArray[i], ColumnName, true) == 0)
							clearNext = true;
					}

					ResetBindings();
					ClearLookup(true);
				}
			}
		}

		/// <summary>
		/// Sets only the last key field to null, ignoring any error, and then refreshes the bound
		/// controls.
		/// </summary>
		private void ClearLookupFields()
		{
			string[] keyFieldsArray = _keyFields.Split(';');
			if (keyFieldsArray.Length > 0)
			{
				try
				{
					string lastKeyField = keyFieldsArray[keyFieldsArray.Length - 1];
					if (!IsNullOrDbNull(GetCurrentValue(lastKeyField)))
						SetCurrentValueNull(keyFieldsArray[keyFieldsArray.Length - 1]);
				}
				catch { }

				ResetBindings();
			}
		}

		private void ClearLookup(bool doEvents)
		{
			lookupResultData.Clear();
			OnLookupChanged(doEvents);
		}

		/// <summary>
		/// Returns null when there is no current item. Otherwise it returns one value per data
		/// field, in order.
		/// </summary>
		private object[] GetKeyFieldValues(string[] dataFields)
		{
			object[] filter = null;

			if (GetCurrent() != null && dataFields.Length > 0)
			{
				filter = new object[dataFields.Length];
				int i = 0;

				foreach (string field in dataFields)
					filter[i++] = GetCurrentValue(field);
			}

			return filter;
		}

		/// <summary>
		/// Prefers the currency manager's item properties and falls back to the current item's type
		/// descriptor. Names are found ignoring case.
		/// </summary>
		private PropertyDescriptor GetPropertyDescriptor(string propName)
		{
			PropertyDescriptor pd = null;
			if (BindingSource.CurrencyManager != null)
				pd = BindingSource.CurrencyManager.GetItemProperties().Find(propName, true);
			else
				pd = TypeDescriptor.GetProperties(GetCurrent()).Find(propName, true);

			return pd;
		}

		/// <summary>
		/// Uses the DataColumn caption, then the property's Description attribute, and finally the
		/// plain name.
		/// </summary>
		private string GetColumnCaption(string colName)
		{
			string strCaption = "";
			
			DataColumn col = GetDataColumn(colName);
			if (col != null)
				strCaption = col.Caption;
			else
			{
				PropertyDescriptor pd = GetPropertyDescriptor(colName);
				if (pd != null)
				{
					Attribute attr = pd.Attributes[typeof(DescriptionAttribute)];
					if (attr != null)
						strCaption = ((DescriptionAttribute)attr).Description;
				}
			}

			if (String.IsNullOrEmpty(strCaption))
				strCaption = colName;
			return strCaption;
		}

		private void IncreaseSkipChanged()
		{
			skipChanged++;
		}
		
		/// <summary>
		/// The counter never goes below zero, even if decrements outnumber increments.
		/// </summary>
		private void DecreaseSkipChanged()
		{
			if (skipChanged > 0)
				skipChanged--;
		}

		private bool SkipChanged
		{
			get
			{
				return skipChanged != 0;
			}
		}

		/// <summary>
		/// Pairs KeyFields with LookupKeyFields by position and writes only non-null results that
		/// differ from the current value. Change handling is muted during the writes, and the
		/// controls are refreshed only if something changed.
		/// </summary>
		private void UpdateKeyFields()
		{
			IncreaseSkipChanged();
			try
			{
				string[] dataFields = (KeyFields).Split(';');
				string[] lookupFields = (LookupKeyFields).Split(';');
				bool changed = false;
				int i = 0;
				foreach (string fieldName in dataFields)
				{
					string lkFieldName = lookupFields[i++];
					object lkValue = GetLookupResultData(lkFieldName);
					if (lkValue != null && String.Compare(Convert.ToString((GetCurrentValue(fieldName))), Convert.ToString(lkValue)) != 0)
					{
						SetCurrentValue(fieldName, lkValue);
						changed = true;
					}
				}
				if (changed)
					ResetBindings();
			}
			finally
			{
				DecreaseSkipChanged();
			}
		}

		/// <summary>
		/// Adds the current parent key value for every pair except the last to the arguments'
		/// ColumnValues. It then lets the action and the BeforeLookup handlers adjust the
		/// arguments, in that order.
		/// </summary>
		private void OnBeforeLookup(BeforeLookupEventArgs Args, SOLRITRAAction Action)
		{
			if (_enableAutoFilter)
			{
				String[] itemsData = _keyFields.Split(';');
				String[] itemsLookup = _lookupKeyFields.Split(';');
				if (itemsData.Length > 0 && GetCurrent() != null)
				{
					for (int i = 0; i < itemsData.Length - 1; i++)
					{
						Args.ColumnValues[itemsLookup[i]].Values.Add(GetCurrentValue(itemsData[i]));
					}
				}
			}

			if (Action != null)
				Action.BeforeLookup(Args);

			if (BeforeLookup != null)
				BeforeLookup(this, Args);
		}

		/// <summary>
		/// LookupChanged always fires, and AfterLookup fires only when requested.
		/// </summary>
		private void OnLookupChanged(bool doAfterLookup)
		{
			if (LookupChanged != null)
				LookupChanged(this, EventArgs.Empty);

			if (doAfterLookup && AfterLookup != null)
				AfterLookup(this, EventArgs.Empty);
		}

		private void OnLookupView(object sender, LookupViewEventArgs e)
		{
			if (LookupView != null)
				LookupView(sender, e);
		}
		#endregion
		#endregion
	}
}
