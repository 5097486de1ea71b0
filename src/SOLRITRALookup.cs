using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Campo de lookup: mostra o campo de exibição do resultado (LookupField) e grava a chave
	/// (LookupKeyFields do resultado) nos KeyFields do registro corrente do BindingSource. A
	/// leitura, a conferência da chave digitada no registro e o diálogo são os de um
	/// SOLRITRALookupServer interno; o botão abre o diálogo e o texto digitado abre o
	/// autocompletar.
	/// </summary>
	public class SOLRITRALookup : SOLRITRALookupBase
	{
		private TextBox _textBox;
		private Button _button;
		private SOLRITRALookupServer _server = new SOLRITRALookupServer();
		private SOLRITRALookupAutoCompleteForm _autoComplete;
		private bool _showingText;
		private bool _settingValues;
		private Dictionary<string, object> _result = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		private string _action;
		private string _lookupKeyFields;
		private string _lookupField;
		private string _filter;
		private SOLRITRAStringList _lookupKeyConst;
		private object _ownerData;

		/// <summary>
		/// Disparado depois que um resultado de lookup é aplicado.
		/// </summary>
		public event EventHandler AfterLookup;

		/// <summary>
		/// Disparado antes que um resultado de lookup seja aplicado.
		/// </summary>
		public event BeforeLookupEventHandler BeforeLookup;

		private SOLRITRALinkedLabel _linkedLabel;
		private PropertyLabel _label;
		private bool _active = true;
		private string _dataServer;
		private DataTable _dataTable;
		private object[] _filterEx;
		private string _lookupSearchField;
		private int _autoCompleteWaitTime = 1;
		private int _autoCompleteMinWidth = 300;
		private int _autoCompleteFilterMinChars = 3;
		private bool _autoLoadView;
		private bool _enableAutoFilter;
		private bool _enableHyperLink;

		public SOLRITRALookup()
		{
			_linkedLabel = new SOLRITRALinkedLabel(this);
			_label = new PropertyLabel(_linkedLabel);
			_textBox = new TextBox();
			_textBox.Dock = DockStyle.Fill;
			_textBox.TextChanged += TextBoxTextChanged;
			_textBox.KeyDown += TextBoxKeyDown;
			_textBox.Leave += TextBoxLeave;
			_button = new Button();
			_button.Name = "buttonLookup";
			_button.Text = "...";
			_button.Dock = DockStyle.Right;
			_button.Width = 24;
			_button.Click += ButtonClick;
			Controls.Add(_textBox);
			Controls.Add(_button);
			Height = _textBox.Height;
			_server.LookupChanged += ServerLookupChanged;
			_server.BeforeLookup += ServerBeforeLookup;
			_server.AfterLookup += ServerAfterLookup;
			// Lido o resultado, o texto muda antes que uma chave sem registro seja recusada.
			_server.ValidateLookupResultData += ServerLookupChanged;
			_server.EnableAutoFilter = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_autoComplete != null)
					_autoComplete.Dispose();
				_server.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Propriedades
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PropertyLabel Label
		{
			get { return _label; }
		}

		/// <summary>
		/// Desligado, o controle não faz lookup.
		/// </summary>
		[DefaultValue(true)]
		public bool Active
		{
			get { return _active; }
			set
			{
				_active = value;
				_server.Active = value;
			}
		}

		/// <summary>
		/// Servidor de dados do lookup, quando não vem da action.
		/// </summary>
		[DefaultValue(null)]
		public string DataServer
		{
			get { return _dataServer; }
			set
			{
				_dataServer = value;
				_server.DataServer = value;
			}
		}

		/// <summary>
		/// Tabela de onde o lookup escolhe, quando não vem de um servidor.
		/// </summary>
		[DefaultValue(null)]
		public DataTable DataTable
		{
			get { return _dataTable; }
			set
			{
				_dataTable = value;
				_server.DataTable = value;
			}
		}

		/// <summary>
		/// Filtro somado ao do lookup ({ expressão, valores... }).
		/// </summary>
		[DefaultValue(null)]
		public object[] FilterEx
		{
			get { return _filterEx; }
			set
			{
				_filterEx = value;
				_server.FilterEx = value;
			}
		}

		/// <summary>
		/// Campo em que o diálogo de lookup começa a pesquisa.
		/// </summary>
		[DefaultValue(null)]
		public string LookupSearchField
		{
			get { return _lookupSearchField; }
			set { _lookupSearchField = value; }
		}

		[DefaultValue(32767)]
		public int MaxLength
		{
			get { return _textBox.MaxLength; }
			set { _textBox.MaxLength = value; }
		}

		/// <summary>
		/// Segundos sem digitar antes de o autocompletar pesquisar.
		/// </summary>
		[DefaultValue(1)]
		public int AutoCompleteWaitTime
		{
			get { return _autoCompleteWaitTime; }
			set { _autoCompleteWaitTime = value; }
		}

		[DefaultValue(300)]
		public int AutoCompleteMinWidth
		{
			get { return _autoCompleteMinWidth; }
			set { _autoCompleteMinWidth = value; }
		}

		/// <summary>
		/// Mínimo de caracteres digitados para o autocompletar pesquisar.
		/// </summary>
		[DefaultValue(3)]
		public int AutoCompleteFilterMinChars
		{
			get { return _autoCompleteFilterMinChars; }
			set { _autoCompleteFilterMinChars = value; }
		}
		/// <summary>
		/// Nome da action de lookup.
		/// </summary>
		[DefaultValue(null)]
		public string Action
		{
			get { return _action; }
			set
			{
				_action = value;
				_server.Action = value;
			}
		}

		/// <summary>
		/// Campos chave do resultado, na ordem dos KeyFields.
		/// </summary>
		[DefaultValue(null)]
		public string LookupKeyFields
		{
			get { return _lookupKeyFields; }
			set
			{
				_lookupKeyFields = value;
				_server.LookupKeyFields = value;
			}
		}

		/// <summary>
		/// Campo do resultado mostrado no controle.
		/// </summary>
		[DefaultValue(null)]
		public string LookupField
		{
			get { return _lookupField; }
			set { _lookupField = value; }
		}

		[DefaultValue(null)]
		public string Filter
		{
			get { return _filter; }
			set
			{
				_filter = value;
#pragma warning disable 618
				_server.Filter = value;
#pragma warning restore 618
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SOLRITRAStringList LookupKeyConst
		{
			get { return _lookupKeyConst; }
			set
			{
				_lookupKeyConst = value;
				_server.LookupKeyConst = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object OwnerData
		{
			get { return _ownerData; }
			set
			{
				_ownerData = value;
				_server.OwnerData = value;
			}
		}

		/// <summary>
		/// O diálogo de lookup já abre com a visão carregada.
		/// </summary>
		[DefaultValue(false)]
		public bool AutoLoadView
		{
			get { return _autoLoadView; }
			set
			{
				_autoLoadView = value;
				_server.AutoLoadView = value;
			}
		}

		[DefaultValue(false)]
		public bool EnableAutoFilter
		{
			get { return _enableAutoFilter; }
			set
			{
				_enableAutoFilter = value;
				_server.EnableAutoFilter = value;
			}
		}

		[DefaultValue(false)]
		public bool EnableHyperLink
		{
			get { return _enableHyperLink; }
			set { _enableHyperLink = value; }
		}

		/// <summary>
		/// Largura da caixa de texto; o resto do controle fica livre.
		/// </summary>
		public int TextBoxWidth
		{
			get { return _textBox.Width; }
			set
			{
				_textBox.Dock = DockStyle.Left;
				_textBox.Width = value;
			}
		}

		[DefaultValue(false)]
		public bool ReadOnly
		{
			get { return !Enabled; }
			set { Enabled = !value; }
		}
		#endregion

		#region Resultado
		/// <summary>
		/// Valor do campo no último resultado; sem resultado, o campo chave vem do registro
		/// corrente.
		/// </summary>
		public object GetLookupResultData(string field)
		{
			object value = string.IsNullOrEmpty(field) ? null : _server.GetLookupResultData(field);
			if (value != null)
				return value;
			if (!string.IsNullOrEmpty(field) && _result.TryGetValue(field, out value))
				return value;
			string keyField = GetKeyField(field);
			if (keyField != null && BindingSource != null && BindingSource.Row != null && BindingSource.Table.Columns.Contains(keyField))
				return BindingSource.Row[keyField];
			return DBNull.Value;
		}

		/// <summary>
		/// Aplica a chave como resultado do lookup: grava-a no registro corrente e a mostra. DBNull
		/// limpa o campo. Com vários valores, cada um vai para o campo chave da sua posição.
		/// </summary>
		public void SetLookupValues(params object[] values)
		{
			if (BeforeLookup != null)
				BeforeLookup(this, new BeforeLookupEventArgs(_ownerData));
			_result.Clear();
			// A gravação da chave faz o lookup interno conferi-la; os eventos dele não se repetem aqui.
			_settingValues = true;
			try
			{
				string[] keys = Split(_lookupKeyFields);
				string[] fields = Split(KeyFields);
				int first = values.Length > 1 ? 0 : Math.Max(keys.Length, fields.Length) - 1;
				for (int i = 0; i < values.Length; i++)
				{
					if (first + i < keys.Length)
						_result[keys[first + i]] = values[i];
					if (first + i < fields.Length && BindingSource != null && BindingSource.Row != null)
						BindingSource.SetFieldValue(fields[first + i], values[i]);
				}
			}
			finally
			{
				_settingValues = false;
			}
			if (!string.IsNullOrEmpty(_lookupField) && values.Length == 1)
				_result[_lookupField] = values[0];
			ShowText();
			if (AfterLookup != null)
				AfterLookup(this, EventArgs.Empty);
		}
		#endregion

		/// <summary>
		/// Limpa o resultado e os campos chave.
		/// </summary>
		public void Clear()
		{
			SetLookupValues(DBNull.Value);
		}

		#region Auxiliares
		/// <summary>
		/// Título e tamanho do campo lidos dos metadados da primeira coluna de KeyFields.
		/// </summary>
		public void UpdateFromMetaData()
		{
			if (BindingSource == null || BindingSource.Table == null || string.IsNullOrEmpty(KeyFields))
				return;
			DataColumn column = BindingSource.Table.Columns[KeyFields.Split(';')[0]];
			if (column == null)
				return;
			string caption = DataProps.GetControlCaption(column);
			if (caption != null)
				Label.Caption = caption;
			if (column.MaxLength > 0)
				MaxLength = column.MaxLength;
		}

		protected override void OnBindingSourceChanged()
		{
			_result.Clear();
			StartLookup();
			ShowText();
		}

		protected override void OnSettingsChanged()
		{
			SyncServer();
		}

		/// <summary>
		/// Passa ao lookup interno os campos e o BindingSource; ligado ao BindingSource, ele confere
		/// a chave digitada no registro e lê o resultado.
		/// </summary>
		private void SyncServer()
		{
			if (_server.KeyFields != KeyFields)
				_server.KeyFields = KeyFields;
			if (!string.IsNullOrEmpty(LookupResultFields) && _server.LookupResultFields != LookupResultFields)
				_server.LookupResultFields = LookupResultFields;
			if (_server.BindingSource != BindingSource)
				_server.BindingSource = BindingSource;
		}

		/// <summary>
		/// O lookup interno pronto para pesquisar; null quando não há de onde ler. Um lookup ainda
		/// sem origem (o da célula do grid editável) deixa o dono informá-la no BeforeLookup.
		/// </summary>
		private SOLRITRALookupServer StartLookup()
		{
			if (!HasSource() && BeforeLookup != null)
				BeforeLookup(this, new BeforeLookupEventArgs(_ownerData));
			SyncServer();
			return _active && HasSource() ? _server : null;
		}

		private bool HasSource()
		{
			return !string.IsNullOrEmpty(_action) || !string.IsNullOrEmpty(_dataServer) || _dataTable != null;
		}

		private string SearchField()
		{
			if (!string.IsNullOrEmpty(_lookupSearchField))
				return _lookupSearchField;
			if (!string.IsNullOrEmpty(_lookupField))
				return _lookupField;
			string[] keys = Split(_lookupKeyFields);
			return keys.Length > 0 ? keys[keys.Length - 1] : null;
		}

		/// <summary>
		/// Mostra o campo exibido do resultado; uma chave sem registro no lookup mostra a marca de
		/// valor inválido.
		/// </summary>
		private void ShowText()
		{
			object value = GetLookupResultData(_lookupField);
			string text = value == DBNull.Value ? "" : Convert.ToString(value);
			string[] fields = Split(KeyFields);
			if (text == "" && fields.Length > 0 && HasSource() && BindingSource != null && BindingSource.Row != null
				&& BindingSource.Table.Columns.Contains(fields[fields.Length - 1])
				&& !_server.IsNullOrDbNull(BindingSource.Row[fields[fields.Length - 1]]))
				text = "(" + Properties.Resources.SLibSOLRITRALookupValorInvalido + ")";
			_showingText = true;
			try
			{
				_textBox.Text = text;
			}
			finally
			{
				_showingText = false;
			}
		}
		/// <summary>
		/// Campo do registro que corresponde ao campo do resultado (mesma posição em KeyFields).
		/// </summary>
		private string GetKeyField(string field)
		{
			string[] keys = Split(_lookupKeyFields);
			string[] fields = Split(KeyFields);
			for (int i = 0; i < keys.Length && i < fields.Length; i++)
				if (string.Compare(keys[i], field, true) == 0)
					return fields[i];
			return null;
		}

		private static string[] Split(string fields)
		{
			return string.IsNullOrEmpty(fields) ? new string[0] : fields.Split(';');
		}
		#endregion

		#region Diálogo e autocompletar
		private void ButtonClick(object sender, EventArgs e)
		{
			HideAutoComplete();
			SOLRITRALookupServer server = StartLookup();
			if (server != null)
				server.GetLookupView(SearchField());
		}

		/// <summary>
		/// O texto digitado pelo usuário abre a lista do autocompletar, que pesquisa pelo campo de
		/// pesquisa (ou o exibido) a partir do mínimo de caracteres.
		/// </summary>
		private void TextBoxTextChanged(object sender, EventArgs e)
		{
			if (_showingText || DesignMode)
				return;
			SOLRITRALookupServer server = StartLookup();
			if (server == null)
				return;
			if (_autoComplete == null)
				_autoComplete = new SOLRITRALookupAutoCompleteForm(this, server);
			_autoComplete.SetAutoComplete(SearchField(), _textBox.Text, AutoCompleteFilterMinChars, Split(LookupResultFields));
			// Sob a caixa (a posição vale depois de a lista aparecer).
			_autoComplete.Location = PointToScreen(new Point(0, Height));
			// A lista aparece sem tirar o foco da digitação.
			Form form = FindForm();
			if (form != null)
				form.Activate();
			_textBox.Focus();
		}

		private void TextBoxKeyDown(object sender, KeyEventArgs e)
		{
			if (_autoComplete == null || !_autoComplete.Visible)
				return;
			e.Handled = true;
			switch (e.KeyCode)
			{
				case Keys.Down: _autoComplete.Next(); break;
				case Keys.Up: _autoComplete.Prior(); break;
				case Keys.PageDown: _autoComplete.NextPage(); break;
				case Keys.PageUp: _autoComplete.PriorPage(); break;
				case Keys.Enter:
					if (_autoComplete.PerformSelect())
						HideAutoComplete();
					break;
				case Keys.Escape:
					HideAutoComplete();
					ShowText();
					break;
				default: e.Handled = false; break;
			}
		}

		/// <summary>
		/// Ao sair, um texto digitado e não escolhido volta a ser o do resultado.
		/// </summary>
		private void TextBoxLeave(object sender, EventArgs e)
		{
			if (_autoComplete != null && _autoComplete.Visible)
				BeginInvoke((MethodInvoker)delegate
				{
					if (!_autoComplete.ContainsFocus)
					{
						HideAutoComplete();
						ShowText();
					}
				});
			else
				ShowText();
		}

		private void HideAutoComplete()
		{
			if (_autoComplete != null && _autoComplete.Visible)
				_autoComplete.Hide();
		}

		private void ServerLookupChanged(object sender, EventArgs e)
		{
			ShowText();
		}

		private void ServerBeforeLookup(object sender, BeforeLookupEventArgs e)
		{
			if (!_settingValues && BeforeLookup != null)
				BeforeLookup(this, e);
		}

		private void ServerAfterLookup(object sender, EventArgs e)
		{
			if (!_settingValues && AfterLookup != null)
				AfterLookup(this, EventArgs.Empty);
		}
		#endregion
	}
}
