using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using CyroTro.Client;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Os filtros de uma tabela de uma aplicação: a lista dos filtros guardados (no servidor de
	/// filtros, quando há um), o filtro selecionado e a montagem dos filtros passados aos
	/// servidores de dados: { expressão SQL com :NOME, valor1, valor2, ... }.
	/// </summary>
	public class SOLRITRAFilter
	{
		private int _codColigada;
		private string _codUsuario = "";
		private string _codAplicacao = "";
		private string _tableName = "";
		private DataTable _dataTable;
		private SOLRITRAFilterItemList _items;
		private SOLRITRAFilterItem _selectedFilter;

		public event EventHandler FilterChanged;

		public SOLRITRAFilter()
		{
			_items = new SOLRITRAFilterItemList(this);
		}

		public SOLRITRAFilter(SOLRITRAContext context, DataTable table, string codAplicacao)
			: this(context.CodColigada, context.CodUsuario, codAplicacao, context.CodSistema, table, false)
		{
		}

		public SOLRITRAFilter(SOLRITRAContext context, DataTable table)
			: this(context, table, context.CodSistema)
		{
		}

		public SOLRITRAFilter(int codColigada, string codUsuario, string codAplicacao, string codAplicacaoContext, DataTable table, bool userOnly)
			: this()
		{
			_codColigada = codColigada;
			_codUsuario = codUsuario;
			_codAplicacao = string.IsNullOrEmpty(codAplicacao) ? codAplicacaoContext : codAplicacao;
			DataTable = table;
			LoadServerFilterList();
		}

		public string CodAplicacao
		{
			get { return _codAplicacao; }
			set { _codAplicacao = value; }
		}

		public int CodColigada
		{
			get { return _codColigada; }
			set { _codColigada = value; }
		}

		public string CodUsuario
		{
			get { return _codUsuario; }
			set { _codUsuario = value; }
		}

		public string TableName
		{
			get { return _tableName; }
			set { _tableName = value; }
		}

		public DataTable DataTable
		{
			get { return _dataTable; }
			set
			{
				_dataTable = value;
				if (value != null)
					_tableName = value.TableName;
			}
		}

		public SOLRITRAFilterItemList Items
		{
			get { return _items; }
		}

		/// <summary>
		/// Trocar o filtro valida o novo (IsFilterValid) e avisa FilterChanged; o mesmo filtro de
		/// novo não faz nada.
		/// </summary>
		public SOLRITRAFilterItem SelectedFilter
		{
			get { return _selectedFilter; }
			set
			{
				if (value == _selectedFilter)
					return;
				IsFilterValid(value);
				_selectedFilter = value;
				OnFilterChanged();
			}
		}

		protected virtual void IsFilterValid(SOLRITRAFilterItem NewFilter)
		{
			if (NewFilter != null && !NewFilter.Expression.IsFilterValid())
				throw new SOLRITRAApplicationException(string.Format("O filtro \"{0}\" não é válido.", NewFilter.Name));
		}

		public void RefreshFilter()
		{
			OnFilterChanged();
		}

		protected void OnFilterChanged()
		{
			if (FilterChanged != null)
				FilterChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// O filtro da lista com o código dado; null quando não há.
		/// </summary>
		public SOLRITRAFilterItem GetFilter(int id)
		{
			foreach (SOLRITRAFilterItem item in _items)
				if (item.ID == id)
					return item;
			return null;
		}

		/// <summary>
		/// Relê os filtros guardados da tabela no servidor de filtros; sem servidor ou sem alias,
		/// a lista é a desta sessão.
		/// </summary>
		public void LoadServerFilterList()
		{
			IRMSFilterServer server = Server;
			if (server == null)
				return;
			_items.Clear();
			foreach (DataRow row in server.GetFilterList(_codColigada, _codUsuario, _codAplicacao, _tableName).Rows)
			{
				SOLRITRAFilterItem item = new SOLRITRAFilterItem(_items);
				item.Load(row);
				_items.Add(item);
			}
		}

		internal static IRMSFilterServer Server
		{
			get { return string.IsNullOrEmpty(SOLRITRASession.Context.Alias) ? null : SOLRITRABroker.CreateFilterServer("SOLRITRAFilterServer"); }
		}

		public SOLRITRAFilterItem CopyServerItem(SOLRITRAFilterItem item, string newName)
		{
			return CopyServerItem(item, newName, _codColigada, false);
		}

		/// <summary>
		/// Grava uma cópia do filtro com o nome dado na coligada dada; replaceExisting troca um
		/// filtro de mesmo nome que já exista lá.
		/// </summary>
		public SOLRITRAFilterItem CopyServerItem(SOLRITRAFilterItem item, string name, int codColigada, bool replaceExisting)
		{
			SOLRITRAFilterItem copy = new SOLRITRAFilterItem(_items);
			copy.Name = name;
			copy.Image = item.Image;
			copy.ShowOnToolBar = item.ShowOnToolBar;
			copy.FilterAccessType = item.FilterAccessType;
			copy.Expression.Assign(item.Expression);
			copy.Save(codColigada, replaceExisting);
			if (codColigada == _codColigada)
				_items.Add(copy);
			return copy;
		}

		/// <summary>
		/// A definição de filtro da coluna; null quando não há (a tabela não traz definições).
		/// </summary>
		public SOLRITRAFilterDefs GetFilterDef(string columnName)
		{
			return null;
		}

		/// <summary>
		/// As consultas SQL que podem dar valores a um filtro; sem servidor, nenhuma.
		/// </summary>
		public DataTable GetSQLQueryList()
		{
			DataTable table = new DataTable("GCONSSQL");
			table.Columns.Add("TITULO", typeof(string));
			table.Columns.Add("CODIGO", typeof(string));
			table.Columns.Add("CODCOLIGADA", typeof(int));
			table.Columns.Add("CODSENTENCA", typeof(string));
			table.Columns.Add("APLICACAO", typeof(string));
			return table;
		}

		public static object[] CreateFilter(string expression, params object[] values)
		{
			object[] filter = new object[(values == null ? 0 : values.Length) + 1];
			filter[0] = expression;
			if (values != null)
				values.CopyTo(filter, 1);
			return filter;
		}

		/// <summary>
		/// "(a) AND (b)" com os valores de a seguidos dos de b; nunca null, a expressão em [0].
		/// </summary>
		public static object[] ConcatFilters(object[] first, object[] second)
		{
			string a = first != null && first.Length > 0 ? Convert.ToString(first[0]) : "";
			string b = second != null && second.Length > 0 ? Convert.ToString(second[0]) : "";
			List<object> filter = new List<object>();
			if (a.Length > 0 && b.Length > 0)
				filter.Add("(" + a + ") AND (" + b + ")");
			else
				filter.Add(a.Length > 0 ? a : b);
			if (first != null)
				for (int i = 1; i < first.Length; i++)
					filter.Add(first[i]);
			if (second != null)
				for (int i = 1; i < second.Length; i++)
					filter.Add(second[i]);
			return filter.ToArray();
		}

		/// <summary>
		/// "CAMPO1 = :CAMPO1 AND ..." com os valores da lista de nomes e valores.
		/// </summary>
		public static object[] ConvertFilter(SOLRITRAStringList list)
		{
			if (list == null || list.Count == 0)
				return null;
			StringBuilder expression = new StringBuilder();
			List<object> values = new List<object>();
			for (int i = 0; i < list.Count; i++)
			{
				if (expression.Length > 0)
					expression.Append(" AND ");
				string name = list.GetKey(i);
				expression.AppendFormat("{0} = :{0}", name);
				values.Add(list[name]);
			}
			return CreateFilter(expression.ToString(), values.ToArray());
		}
	}

	/// <summary>
	/// Os filtros guardados de um SOLRITRAFilter.
	/// </summary>
	public class SOLRITRAFilterItemList : IEnumerable
	{
		private SOLRITRAFilter _filter;
		private List<SOLRITRAFilterItem> _items = new List<SOLRITRAFilterItem>();

		public SOLRITRAFilterItemList(SOLRITRAFilter filter)
		{
			_filter = filter;
		}

		public SOLRITRAFilter Filter
		{
			get { return _filter; }
		}

		public int Count
		{
			get { return _items.Count; }
		}

		public SOLRITRAFilterItem this[int index]
		{
			get { return _items[index]; }
		}

		public void Add(SOLRITRAFilterItem item)
		{
			if (!_items.Contains(item))
				_items.Add(item);
		}

		/// <summary>
		/// Na ordem dos nomes.
		/// </summary>
		public void InsertInOrder(SOLRITRAFilterItem item)
		{
			int i = 0;
			while (i < _items.Count && string.Compare(_items[i].Name, item.Name, true) < 0)
				i++;
			_items.Insert(i, item);
		}

		/// <summary>
		/// Tira o filtro da lista e o apaga do servidor de filtros.
		/// </summary>
		public void Remove(SOLRITRAFilterItem item)
		{
			_items.Remove(item);
			item.Delete();
		}

		public void Clear()
		{
			_items.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return _items.GetEnumerator();
		}
	}

	/// <summary>
	/// Um filtro guardado: nome, imagem, acesso e a árvore de condições.
	/// </summary>
	public class SOLRITRAFilterItem
	{
		private static int _lastId;
		private SOLRITRAFilterItemList _items;
		private int _id;
		private string _name = "";
		private byte[] _image;
		private bool _showOnToolBar;
		private SOLRITRAFilterAccessType _filterAccessType = SOLRITRAFilterAccessType.User;
		private SOLRITRAExpressionList _expression;

		public SOLRITRAFilterItem(SOLRITRAFilterItemList items)
		{
			_items = items;
			_expression = new SOLRITRAExpressionList(items.Filter);
		}

		/// <summary>
		/// 0 enquanto o filtro não foi gravado.
		/// </summary>
		public int ID
		{
			get { return _id; }
		}

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public byte[] Image
		{
			get { return _image; }
			set { _image = value; }
		}

		public bool ShowOnToolBar
		{
			get { return _showOnToolBar; }
			set { _showOnToolBar = value; }
		}

		public SOLRITRAFilterAccessType FilterAccessType
		{
			get { return _filterAccessType; }
			set { _filterAccessType = value; }
		}

		public SOLRITRAExpressionList Expression
		{
			get { return _expression; }
		}

		/// <summary>
		/// Um nome que outro filtro da tabela já tem é recusado (SOLRITRAException): gravar não
		/// apaga o outro.
		/// </summary>
		public void Save()
		{
			Save(_items.Filter.CodColigada, false);
		}

		/// <summary>
		/// Grava o filtro no servidor de filtros (na coligada dada); sem servidor, o filtro só
		/// recebe um código e vive enquanto a lista vive.
		/// </summary>
		internal void Save(int codColigada, bool replaceExisting)
		{
			IRMSFilterServer server = SOLRITRAFilter.Server;
			if (server == null)
			{
				if (_id == 0)
					_id = ++_lastId;
				return;
			}
			SOLRITRAFilter filter = _items.Filter;
			_id = server.SaveFilter(codColigada == filter.CodColigada ? _id : 0, codColigada, filter.CodUsuario, filter.CodAplicacao,
				filter.TableName, _name, (int)_filterAccessType, _showOnToolBar, _image, _expression.ToText(), replaceExisting);
		}

		internal void Delete()
		{
			IRMSFilterServer server = SOLRITRAFilter.Server;
			if (server != null && _id != 0)
				server.DeleteFilter(_id);
		}

		internal void Load(DataRow row)
		{
			_id = Convert.ToInt32(row["ID"]);
			_name = Convert.ToString(row["NOME"]);
			_filterAccessType = (SOLRITRAFilterAccessType)Convert.ToInt32(row["ACESSO"]);
			_showOnToolBar = Convert.ToInt32(row["MOSTRABARRA"]) != 0;
			_image = row["IMAGEM"] as byte[];
			_expression.FromText(row["EXPRESSAO"] as string);
		}
	}
}
