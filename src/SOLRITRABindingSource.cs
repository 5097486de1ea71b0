using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
	/// <summary>
	/// BindingSource sobre DataSet/DataTable com ganchos de leitura, inclusão, edição, exclusão e
	/// gravação (os Custom* são atribuídos pelos formulários que falam com o servidor), ligação a
	/// um BindingSource mestre e o estado que os controles usam para se proteger.
	/// </summary>
	public class SOLRITRABindingSource : BindingSource
	{
		#region Ganchos
		// Campos públicos (não eventos): os formulários os atribuem com "=" e também com "+=".
		public EventHandler CustomRead;
		public EventHandler CustomInsert;
		public EventHandler CustomEdit;
		public EventHandler CustomDelete;
		public EventHandler CustomSave;
		public EventHandler CustomGetSchema;
		public EventHandler CustomCheckRequired;
		public CustomSearchEventHandler CustomSearch;
		public ConfirmDeletionEventHandler ConfirmDeletion;
		#endregion

		#region Eventos
		public event EventHandler BeforeRead;
		public event EventHandler AfterRead;
		public event EventHandler BeforeInsert;
		public event EventHandler AfterInsert;
		public event EventHandler BeforePost;
		public event EventHandler AfterPost;
		public event EventHandler BeforeSave;
		public event EventHandler AfterSave;
		public event EventHandler AfterDelete;
		/// <summary>
		/// O registro corrente mudou (posição ou lista).
		/// </summary>
		public event EventHandler AfterScroll;
		/// <summary>
		/// Os metadados podem ter mudado (depois de uma leitura ou da leitura do esquema); os
		/// controles ligados se reformatam.
		/// </summary>
		public event EventHandler UpdateFromMetaData;
		#endregion

		private SOLRITRABindingSource _masterBindingSource;
		private bool _allowEdit = true;
		private bool _allowEditPK = false;
		private bool _tableReadOnly = false;
		private bool _multiRecords = true;
		private bool _userBinding = false;
		private int _reading = 0;
		private int _settingValue = 0;
		private int _count = -1;

		public SOLRITRABindingSource()
		{
		}

		public SOLRITRABindingSource(IContainer container)
			: base(container)
		{
		}

		#region Propriedades
		[DefaultValue(null)]
		public SOLRITRABindingSource MasterBindingSource
		{
			get { return _masterBindingSource; }
			set { _masterBindingSource = value; }
		}

		[Browsable(false)]
		public bool IsMaster
		{
			get { return _masterBindingSource == null; }
		}

		/// <summary>
		/// Permite alterar registros existentes; registros novos podem ser editados sempre.
		/// </summary>
		[DefaultValue(true)]
		public new bool AllowEdit
		{
			get { return _allowEdit; }
			set { _allowEdit = value; }
		}

		[DefaultValue(false)]
		public bool AllowEditPK
		{
			get { return _allowEditPK; }
			set { _allowEditPK = value; }
		}

		[DefaultValue(false)]
		public bool TableReadOnly
		{
			get { return _tableReadOnly; }
			set { _tableReadOnly = value; }
		}

		/// <summary>
		/// Falso quando a fonte mostra um único registro (formulário de edição).
		/// </summary>
		[DefaultValue(true)]
		public bool MultiRecords
		{
			get { return _multiRecords; }
			set { _multiRecords = value; }
		}

		/// <summary>
		/// Ligado enquanto um formulário troca a fonte de dados por código.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool UserBinding
		{
			get { return _userBinding; }
			set { _userBinding = value; }
		}

		[Browsable(false)]
		public bool IsReading
		{
			get { return _reading > 0; }
		}

		[Browsable(false)]
		public bool IsSettingValue
		{
			get { return _settingValue > 0; }
		}

		[Browsable(false)]
		public DataTable Table
		{
			get
			{
				DataView view = DataView;
				if (view != null)
					return view.Table;
				return SOLRITRABindingUtils.GetDataTable(DataSource, DataMember);
			}
		}

		[Browsable(false)]
		public DataSet DataSet
		{
			get
			{
				DataTable table = Table;
				if (table != null && table.DataSet != null)
					return table.DataSet;
				object source = DataSource;
				while (source is BindingSource)
					source = ((BindingSource)source).DataSource;
				return source as DataSet;
			}
		}

		[Browsable(false)]
		public DataView DataView
		{
			get { return List as DataView; }
		}

		[Browsable(false)]
		public DataRowView DataRowView
		{
			get { return Position >= 0 && Position < Count ? Current as DataRowView : null; }
		}

		/// <summary>
		/// Linha corrente (desanexada enquanto é uma inclusão); null sem registro.
		/// </summary>
		[Browsable(false)]
		public DataRow Row
		{
			get
			{
				DataRowView view = DataRowView;
				return view != null ? view.Row : null;
			}
		}

		/// <summary>
		/// Verdadeiro no primeiro registro ou sem registros.
		/// </summary>
		[Browsable(false)]
		public bool BOF
		{
			get { return Count == 0 || Position <= 0; }
		}

		/// <summary>
		/// Verdadeiro no último registro ou sem registros.
		/// </summary>
		[Browsable(false)]
		public bool EOF
		{
			get { return Count == 0 || Position >= Count - 1; }
		}
		#endregion

		#region Operações
		public void Read()
		{
			_reading++;
			try
			{
				if (BeforeRead != null)
					BeforeRead(this, EventArgs.Empty);
				if (CustomRead != null)
					CustomRead(this, EventArgs.Empty);
				else
					ResetBindings(false);
			}
			finally
			{
				_reading--;
			}
			if (AfterRead != null)
				AfterRead(this, EventArgs.Empty);
			DoUpdateFromMetaData();
			DoAfterScroll();
		}

		public void Insert()
		{
			if (BeforeInsert != null)
				BeforeInsert(this, EventArgs.Empty);
			// The schema is read again for every insert: the server gives the metadata and the
			// defaults of a new record.
			if (CustomGetSchema != null)
			{
				CustomGetSchema(this, EventArgs.Empty);
				ResetBindings(true);
				DoUpdateFromMetaData();
			}
			if (CustomInsert != null)
				CustomInsert(this, EventArgs.Empty);
			else
				AddNew();
			if (AfterInsert != null)
				AfterInsert(this, EventArgs.Empty);
		}

		/// <summary>
		/// Inclui um registro e o torna o corrente: o AddNew do Mono deixa a posição onde estava e,
		/// numa lista vazia, não avisa que o novo é o corrente. Antes, como o CurrencyManager do
		/// .NET ao encerrar a edição, grava no registro corrente o que os controles ligados mostram:
		/// o do Mono não o faz, e o digitado numa caixa se perdia num botão de barra, que não tira
		/// o foco.
		/// </summary>
		public override object AddNew()
		{
			foreach (Binding binding in CurrencyManager.Bindings)
				if (binding.IsBinding && binding.DataSourceUpdateMode != DataSourceUpdateMode.Never)
					binding.WriteValue();
			object item = base.AddNew();
			if (Position == IndexOf(item))
				ResetBindings(false);
			else
				Position = IndexOf(item);
			return item;
		}

		public void Edit()
		{
			if (CustomEdit != null)
				CustomEdit(this, EventArgs.Empty);
			else if (DataRowView != null)
				DataRowView.BeginEdit();
		}

		/// <summary>
		/// Exclui o registro corrente depois da confirmação (ConfirmDeletion, ou a pergunta padrão).
		/// </summary>
		public void Delete()
		{
			if (Count == 0)
				return;
			if (ConfirmDeletion != null)
			{
				ConfirmDeletionEventArgs args = new ConfirmDeletionEventArgs(this);
				ConfirmDeletion(this, args);
				if (!args.CanDelete)
					return;
			}
			else if (!SOLRITRAMessage.ConfirmYES(Resources.SLibCaptionBindingConfirmaExclusaoRegistro))
				return;
			if (CustomDelete != null)
				CustomDelete(this, EventArgs.Empty);
			else
				RemoveCurrent();
			if (AfterDelete != null)
				AfterDelete(this, EventArgs.Empty);
		}

		public void Post()
		{
			Post(true);
		}

		/// <summary>
		/// Confirma a edição pendente; checkRequired roda antes a verificação de campos
		/// obrigatórios (CustomCheckRequired), que recusa lançando exceção.
		/// </summary>
		public void Post(bool checkRequired)
		{
			if (BeforePost != null)
				BeforePost(this, EventArgs.Empty);
			if (checkRequired && CustomCheckRequired != null && Row != null)
				CustomCheckRequired(this, EventArgs.Empty);
			EndEdit();
			if (AfterPost != null)
				AfterPost(this, EventArgs.Empty);
		}

		/// <summary>
		/// Confirma a edição e grava: pelo CustomSave quando houver, senão aceitando as alterações
		/// no próprio DataSet.
		/// </summary>
		public void Save()
		{
			if (BeforeSave != null)
				BeforeSave(this, EventArgs.Empty);
			Post();
			if (CustomSave != null)
				CustomSave(this, EventArgs.Empty);
			else if (DataSet != null)
				DataSet.AcceptChanges();
			else if (Table != null)
				Table.AcceptChanges();
			if (AfterSave != null)
				AfterSave(this, EventArgs.Empty);
		}

		public void First()
		{
			MoveFirst();
		}

		public void Last()
		{
			MoveLast();
		}

		/// <summary>
		/// Vai ao próximo registro (ou ao primeiro, com fromStart) cujo campo tem o valor, sem
		/// diferenciar maiúsculas; pelo CustomSearch quando houver. Falso quando não acha.
		/// </summary>
		public bool Locate(string field, string value, bool fromStart)
		{
			if (CustomSearch != null)
				return CustomSearch(this, new CustomSearchEventArgs(field, value, fromStart));
			if (Table == null || !Table.Columns.Contains(field))
				return false;
			for (int i = fromStart ? 0 : Position + 1; i < Count; i++)
			{
				DataRowView view = List[i] as DataRowView;
				if (view != null && string.Compare(Convert.ToString(view[field]), value, true) == 0)
				{
					Position = i;
					return true;
				}
			}
			return false;
		}

		public void Prior()
		{
			MovePrevious();
		}

		public void Next()
		{
			MoveNext();
		}

		/// <summary>
		/// Há edição pendente no registro corrente ou alterações não gravadas nos dados.
		/// </summary>
		public bool HasChanges()
		{
			DataRowView view = DataRowView;
			// Uma edição aberta sem valor alterado (o CurrencyManager do Mono abre a do registro
			// corrente a cada leitura) não tem a versão proposta.
			if (view != null && (view.IsNew || view.Row.HasVersion(DataRowVersion.Proposed)))
				return true;
			if (DataSet != null)
				return DataSet.HasChanges();
			return Table != null && Table.GetChanges() != null;
		}

		/// <summary>
		/// Descarta a edição pendente e marca os dados como não alterados.
		/// </summary>
		public void SetUnModified()
		{
			CancelEdit();
			if (DataSet != null)
				DataSet.AcceptChanges();
			else if (Table != null)
				Table.AcceptChanges();
		}

		public object[] GetPKValues()
		{
			DataRow row = Row;
			return row != null ? GetPKValues(row) : null;
		}

		/// <summary>
		/// Valores da chave primária da linha (os originais numa linha excluída).
		/// </summary>
		public object[] GetPKValues(DataRow row)
		{
			DataColumn[] keys = row.Table.PrimaryKey;
			object[] values = new object[keys.Length];
			DataRowVersion version = row.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default;
			for (int i = 0; i < keys.Length; i++)
				values[i] = row[keys[i].ColumnName, version];
			return values;
		}

		/// <summary>
		/// Filtro da chave primária da linha: { "A = :A AND B = :B", valorA, valorB }.
		/// </summary>
		public object[] GetPKFilter(DataRow row)
		{
			DataColumn[] keys = row.Table.PrimaryKey;
			object[] values = GetPKValues(row);
			object[] filter = new object[keys.Length + 1];
			StringBuilder expression = new StringBuilder();
			for (int i = 0; i < keys.Length; i++)
			{
				if (i > 0)
					expression.Append(" AND ");
				expression.AppendFormat("{0} = :{0}", keys[i].ColumnName);
				filter[i + 1] = values[i];
			}
			filter[0] = expression.ToString();
			return filter;
		}

		/// <summary>
		/// Grava o valor no campo do registro corrente e atualiza os controles ligados.
		/// </summary>
		public void SetFieldValue(string field, object value)
		{
			DataRowView view = DataRowView;
			if (view == null)
				return;
			_settingValue++;
			try
			{
				view[field] = value == null ? DBNull.Value : value;
			}
			finally
			{
				_settingValue--;
			}
			RefreshControls(new string[] { field });
		}

		/// <summary>
		/// Relê nos controles ligados a estes campos o valor do registro corrente.
		/// </summary>
		public void RefreshControls(string[] fields)
		{
			ResetCurrentItem();
			// Mono não relê os controles no ResetCurrentItem: cada ligação destes campos relê o valor.
			foreach (Binding binding in CurrencyManager.Bindings)
				foreach (string field in fields)
					if (string.Compare(binding.BindingMemberInfo.BindingField, field, true) == 0)
						binding.ReadValue();
		}
		#endregion

		/// <summary>
		/// Os campos de um detalhe (DataMember de outro BindingSource) vêm da relação também sem
		/// registro mestre: o Mono põe então uma lista sem os campos, e os grids ligados a ela
		/// ficariam sem colunas.
		/// </summary>
		public override PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			BindingSource master = DataSource as BindingSource;
			if (listAccessors == null && master != null && !string.IsNullOrEmpty(DataMember) && !(List is ITypedList))
				return master.GetItemProperties(new PropertyDescriptor[] { master.GetItemProperties(null)[DataMember] });
			return base.GetItemProperties(listAccessors);
		}

		#region Notificações
		/// <summary>
		/// O DataView do Mono anuncia de novo, como incluído, o registro novo quando ele é
		/// confirmado (a contagem não muda): os grids o mostrariam duas vezes. Numa lista refeita
		/// mais curta (um detalhe cujo mestre mudou) o CurrencyManager do Mono deixa a posição além
		/// do fim, e os grids falham ao ir a ela: avisado antes de que o último item saiu, ele a
		/// traz para o último.
		/// </summary>
		protected override void OnListChanged(ListChangedEventArgs e)
		{
			bool again = e.ListChangedType == ListChangedType.ItemAdded && Count == _count;
			_count = Count;
			if (e.ListChangedType != ListChangedType.ItemDeleted && CurrencyManager != null && Count > 0 && Position >= Count)
				base.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, Count - 1));
			if (!again)
				base.OnListChanged(e);
		}

		protected override void OnCurrentChanged(EventArgs e)
		{
			base.OnCurrentChanged(e);
			DoAfterScroll();
		}

		private void DoAfterScroll()
		{
			if (AfterScroll != null)
				AfterScroll(this, EventArgs.Empty);
		}

		private void DoUpdateFromMetaData()
		{
			if (UpdateFromMetaData != null)
				UpdateFromMetaData(this, EventArgs.Empty);
		}
		#endregion
	}
}
