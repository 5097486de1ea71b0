/*
 * Models a user-built filter as a flat list of conditions that form a tree through each
 * condition's Parent and Index. It turns that tree into display text, a parameterised SQL WHERE
 * fragment, or XML text for storage. SOLRITRAExpressionList owns the items and the :NOME
 * parameters, and each SOLRITRAFilterExpression asks the list for its siblings, children and
 * column types. The list's GetSQL and each expression's GetSQL call each other recursively to
 * descend into groups, filling one shared value list whose positions give the :FILTROn names.
 * FetchParams has to run, and the params need values, before SQL is built; otherwise a :NOME value
 * is bound as its literal text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Operadores de uma condição. Os nomes IS_* (os do construtor de filtros) são os mesmos
	/// operadores com outro nome.
	/// </summary>
	public enum SOLRITRAExpressionOperator
	{
		Equal,
		NotEqual,
		Greater,
		GreaterEqual,
		Less,
		LessEqual,
		Between,
		NotBetween,
		Like,
		NotLike,
		Begin,
		InValuesValues,
		InNotInValues,
		InSQLSQL,
		InNotInSQL,
		Null,
		NotNull,
		/// <summary>
		/// Not has no symbol of its own, so OperatorText shows its default text; in SQL it becomes
		/// NOT (FIELD = value).
		/// </summary>
		Not,
		IS_Equal = Equal,
		IS_NotEqual = NotEqual,
		IS_Less = Less,
		IS_LessEqual = LessEqual,
		IS_More = Greater,
		IS_MoreEqual = GreaterEqual,
		IS_Between = Between,
		IS_NotBetween = NotBetween,
		IS_Like = Like,
		IS_NotLike = NotLike,
		IS_Begin = Begin,
		IS_In = InValuesValues,
		IS_NotIn = InNotInValues,
		IS_Null = Null,
		IS_NotNull = NotNull
	}

	public enum SOLRITRAExpressionType
	{
		Expression,
		Group,
		lexExpression = Expression
	}

	public enum SOLRITRALogicOperator
	{
		And,
		Or
	}

	public enum SOLRITRAFilterAccessType
	{
		Global,
		User,
		Processo
	}

	/// <summary>
	/// Um parâmetro de filtro (valor escrito como :NOME), pedido ao usuário antes de o filtro ser
	/// aplicado.
	/// </summary>
	public class SOLRITRAFilterParam
	{
		private string _paramName;
		/// <summary>
		/// Stays null until the params dialog or the caller fills it; IsFilterValid fails while any
		/// param's Value converts to an empty string.
		/// </summary>
		public object Value;

		public SOLRITRAFilterParam(string paramName)
		{
			_paramName = paramName;
		}

		public string ParamName
		{
			get { return _paramName; }
		}
	}

	/// <summary>
	/// Uma condição (CAMPO operador valor) ou um grupo de condições entre parênteses.
	/// </summary>
	public class SOLRITRAFilterExpression
	{
		/// <summary>
		/// _list supplies sibling lookups and column types, a null _parent means top level, and
		/// _index orders an item only among children of the same parent.
		/// </summary>
		private SOLRITRAExpressionList _list;
		private SOLRITRAFilterExpression _parent;
		private int _index;
		public SOLRITRAExpressionType Type = SOLRITRAExpressionType.Expression;
		public SOLRITRALogicOperator LogicOperator = SOLRITRALogicOperator.And;
		public SOLRITRAExpressionOperator Operator = SOLRITRAExpressionOperator.Equal;
		public string FieldName = "";
		public object Value1;
		public object Value2;

		internal SOLRITRAFilterExpression(SOLRITRAExpressionList list, SOLRITRAFilterExpression parent)
		{
			_list = list;
			_parent = parent;
			// Counts the siblings already in the list, and SOLRITRAExpressionList.Add calls this
			// before adding the new item; with siblings at 0 and 1, the new one gets 2 and sorts
			// last.
			_index = list.Children(parent).Count;
		}

		/// <summary>
		/// O grupo em que a condição está; null no nível de cima. Um grupo não vai para dentro de
		/// si mesmo.
		/// </summary>
		public SOLRITRAFilterExpression Parent
		{
			get { return _parent; }
			set
			{
				// Walks up from the proposed parent. If this expression is one of its ancestors,
				// the move would form a cycle, so the assignment is silently ignored.
				for (SOLRITRAFilterExpression p = value; p != null; p = p._parent)
					if (p == this)
						return;
				_parent = value;
				// The moved expression goes after its new siblings, taking the number of children
				// the new parent already has.
				_index = _list.Children(value).Count;
			}
		}

		/// <summary>
		/// A posição entre os irmãos; mudá-la troca de lugar com o irmão que a tinha.
		/// </summary>
		public int Index
		{
			get { return _index; }
			set
			{
				// Swaps positions: with siblings A=0, B=1 and C=2, setting C.Index = 0 gives A the
				// old 2 and C the 0. The value is not range-checked, and if no sibling holds it,
				// only this item changes.
				foreach (SOLRITRAFilterExpression sibling in _list.Children(_parent))
					if (sibling != this && sibling._index == value)
						sibling._index = _index;
				_index = value;
			}
		}

		public string GetDisplayExpression()
		{
			if (Type == SOLRITRAExpressionType.Group)
				return "( )";
			// Trim drops the trailing space left when ValuesText is empty, as with the null
			// operators: "CAMPO é nulo".
			return string.Format("{0} {1} {2}", FieldName, OperatorText(), ValuesText()).Trim();
		}

		public string GetDisplayHintExpression()
		{
			return (LogicOperator == SOLRITRALogicOperator.And ? "E " : "OU ") + GetDisplayExpression();
		}

		private string OperatorText()
		{
			switch (Operator)
			{
				case SOLRITRAExpressionOperator.Equal: return "=";
				case SOLRITRAExpressionOperator.NotEqual: return "<>";
				case SOLRITRAExpressionOperator.Greater: return ">";
				case SOLRITRAExpressionOperator.GreaterEqual: return ">=";
				case SOLRITRAExpressionOperator.Less: return "<";
				case SOLRITRAExpressionOperator.LessEqual: return "<=";
				case SOLRITRAExpressionOperator.Between: return "entre";
				case SOLRITRAExpressionOperator.NotBetween: return "não entre";
				case SOLRITRAExpressionOperator.Like: return "contém";
				case SOLRITRAExpressionOperator.NotLike: return "não contém";
				case SOLRITRAExpressionOperator.Begin: return "começa com";
				case SOLRITRAExpressionOperator.InValuesValues:
				case SOLRITRAExpressionOperator.InSQLSQL: return "em";
				case SOLRITRAExpressionOperator.InNotInValues:
				case SOLRITRAExpressionOperator.InNotInSQL: return "não em";
				case SOLRITRAExpressionOperator.Null: return "é nulo";
				case SOLRITRAExpressionOperator.NotNull: return "não é nulo";
				default: return "não";
			}
		}

		private string ValuesText()
		{
			if (Operator == SOLRITRAExpressionOperator.Null || Operator == SOLRITRAExpressionOperator.NotNull)
				return "";
			if (Operator == SOLRITRAExpressionOperator.Between || Operator == SOLRITRAExpressionOperator.NotBetween)
				return string.Format("{0} e {1}", Value1, Value2);
			return Convert.ToString(Value1);
		}

		/// <summary>
		/// A condição em SQL; os valores vão para values com nomes :FILTRO1, :FILTRO2...
		/// </summary>
		internal string GetSQL(List<object> values, Dictionary<string, SOLRITRAFilterParam> parameters)
		{
			// A group adds no SQL of its own, only its children's SQL joined by the list and
			// wrapped in parentheses.
			if (Type == SOLRITRAExpressionType.Group)
				return "(" + _list.GetSQL(this, values, parameters) + ")";
			// Uma variável do calendário vale o primeiro e o último instante do seu período: "= $NoMes"
			// é "entre o dia 1 e o fim do mês".
			SOLRITRAExpressionOperator op = Operator;
			object value1 = Value1;
			object value2 = Value2;
			DateTime first, last;
			if (DateVariable(Value1, out first, out last))
			{
				// For "> $Hoje" the bound is the last tick of today, so only later days match, and
				// for "<= $Hoje" all of today is included; ">=" and "<" use the first instant.
				value1 = op == SOLRITRAExpressionOperator.Greater || op == SOLRITRAExpressionOperator.LessEqual ? last : first;
				if (op == SOLRITRAExpressionOperator.Equal || op == SOLRITRAExpressionOperator.NotEqual)
				{
					// Equality with a period becomes a range: "= $NoMes" turns into BETWEEN the
					// first instant of the month AND its last tick, and "<>" becomes NOT BETWEEN.
					op = op == SOLRITRAExpressionOperator.Equal ? SOLRITRAExpressionOperator.Between : SOLRITRAExpressionOperator.NotBetween;
					value2 = last;
				}
			}
			// Tested against the original Value2, so a date variable used as the upper end of
			// Between is replaced by the last tick of its period.
			if (DateVariable(Value2, out first, out last))
				value2 = last;
			// The switch reads op, not Operator, so a rewritten Equal reaches the Between
			// branches.
			switch (op)
			{
				case SOLRITRAExpressionOperator.Null:
					return FieldName + " IS NULL";
				case SOLRITRAExpressionOperator.NotNull:
					return FieldName + " IS NOT NULL";
				case SOLRITRAExpressionOperator.Between:
					return string.Format("{0} BETWEEN {1} AND {2}", FieldName, Value(value1, values, parameters), Value(value2, values, parameters));
				case SOLRITRAExpressionOperator.NotBetween:
					return string.Format("NOT ({0} BETWEEN {1} AND {2})", FieldName, Value(value1, values, parameters), Value(value2, values, parameters));
				case SOLRITRAExpressionOperator.Like:
					// The text is wrapped in % on both sides and bound as one value, so "abc"
					// matches anywhere in the field; Begin adds % only at the end.
					return string.Format("{0} LIKE {1}", FieldName, Value("%" + Convert.ToString(value1) + "%", values, parameters));
				case SOLRITRAExpressionOperator.NotLike:
					return string.Format("{0} NOT LIKE {1}", FieldName, Value("%" + Convert.ToString(value1) + "%", values, parameters));
				case SOLRITRAExpressionOperator.Begin:
					return string.Format("{0} LIKE {1}", FieldName, Value(Convert.ToString(value1) + "%", values, parameters));
				case SOLRITRAExpressionOperator.InValuesValues:
				case SOLRITRAExpressionOperator.InNotInValues:
					List<string> items = new List<string>();
					// "a;b" ou a lista da escolha de itens, "'a', 'b'".
					foreach (string item in Convert.ToString(value1).Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
						items.Add(Value(item.Trim(' ', '\''), values, parameters));
					return string.Format("{0} {1}IN ({2})", FieldName,
						op == SOLRITRAExpressionOperator.InNotInValues ? "NOT " : "", string.Join(", ", items.ToArray()));
				case SOLRITRAExpressionOperator.InSQLSQL:
					// The Value1 text is placed into the SQL as written, without binding, and
					// :NOME parameters are not resolved in it.
					return string.Format("{0} IN ({1})", FieldName, value1);
				case SOLRITRAExpressionOperator.InNotInSQL:
					return string.Format("{0} NOT IN ({1})", FieldName, value1);
				case SOLRITRAExpressionOperator.Not:
					return string.Format("NOT ({0} = {1})", FieldName, Value(value1, values, parameters));
				default:
					// Here op equals Operator, because op only ever changes to Between or
					// NotBetween, so OperatorText yields one of the six comparison symbols.
					return string.Format("{0} {1} {2}", FieldName, OperatorText(), Value(value1, values, parameters));
			}
		}

		/// <summary>
		/// As variáveis do calendário ($Hoje - 1, $Hoje, $Hoje + 1, $NaSemana, $NoMes, $NoAno): o
		/// primeiro e o último instante do dia ou do período.
		/// </summary>
		private static bool DateVariable(object value, out DateTime first, out DateTime last)
		{
			DateTime today = DateTime.Today;
			DateTime end;
			// Spaces are removed first, so "$Hoje - 1" and "$Hoje-1" match the same case; a null
			// value becomes an empty string and falls to default.
			switch (Convert.ToString(value).Replace(" ", ""))
			{
				case "$Hoje-1": first = today.AddDays(-1); end = today; break;
				case "$Hoje": first = today; end = today.AddDays(1); break;
				case "$Hoje+1": first = today.AddDays(1); end = today.AddDays(2); break;
				// DayOfWeek counts Sunday as 0, so the week runs from Sunday to Saturday; on a
				// Wednesday (3), first is three days back.
				case "$NaSemana": first = today.AddDays(-(int)today.DayOfWeek); end = first.AddDays(7); break;
				case "$NoMes": first = new DateTime(today.Year, today.Month, 1); end = first.AddMonths(1); break;
				case "$NoAno": first = new DateTime(today.Year, 1, 1); end = first.AddYears(1); break;
				default: first = last = DateTime.MinValue; return false;
			}
			// end is the first instant after the period, and one tick less is its last instant,
			// such as 23:59:59.9999999 today for $Hoje.
			last = end.AddTicks(-1);
			return true;
		}

		private string Value(object value, List<object> values, Dictionary<string, SOLRITRAFilterParam> parameters)
		{
			string text = value as string;
			// A ":NOME" text takes the parameter's value when FetchParams has listed that name;
			// otherwise the text itself is bound.
			if (text != null && text.StartsWith(":") && parameters.ContainsKey(text.Substring(1)))
				value = parameters[text.Substring(1)].Value;
			// Numa coluna de data o texto (digitado, ou relido do servidor de filtros) vai como data.
			DateTime date;
			// Parsing follows the current culture. Text that does not parse stays a string, and a
			// null ColumnType skips this step.
			if (value is string && _list.ColumnType(FieldName) == typeof(DateTime) && DateTime.TryParse((string)value, out date))
				value = date;
			values.Add(value);
			// Names are 1-based on the shared list, so :FILTRO1 is values[0]; the same list must
			// be passed through one whole GetSQLExpression for the names to stay unique.
			return ":FILTRO" + values.Count;
		}

		/// <summary>
		/// O texto é um valor aceito pelo tipo (vazio, se allowEmpty; um :PARAMETRO sempre).
		/// </summary>
		public static bool ValidateValueForDataType(string value, Type type, bool allowEmpty)
		{
			if (string.IsNullOrEmpty(value))
				return allowEmpty;
			DateTime first, last;
			// A parameter passes before any type check because its value is only known later; date
			// variables pass only for DateTime.
			if (value.StartsWith(":") || (type == typeof(DateTime) && DateVariable(value, out first, out last)))
				return true;
			try
			{
				// Any conversion failure is caught and reported as false, and the converted value
				// itself is discarded.
				Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}

	/// <summary>
	/// As condições de um filtro, em árvore (Parent, Index).
	/// </summary>
	public class SOLRITRAExpressionList : IEnumerable
	{
		/// <summary>
		/// _filter is read only by ColumnType and may be null. _items holds every condition at
		/// every depth in insertion order, and the tree exists only through each item's Parent and
		/// Index.
		/// </summary>
		private SOLRITRAFilter _filter;
		private List<SOLRITRAFilterExpression> _items = new List<SOLRITRAFilterExpression>();
		private List<SOLRITRAFilterParam> _params = new List<SOLRITRAFilterParam>();

		public SOLRITRAExpressionList(SOLRITRAFilter filter)
		{
			_filter = filter;
		}

		public int Count
		{
			get { return _items.Count; }
		}

		/// <summary>
		/// Indexes insertion order, whereas foreach enumerates the tree order.
		/// </summary>
		public SOLRITRAFilterExpression this[int index]
		{
			get { return _items[index]; }
		}

		public List<SOLRITRAFilterParam> Params
		{
			get { return _params; }
		}

		public SOLRITRAFilterExpression Add(SOLRITRAFilterExpression parent)
		{
			SOLRITRAFilterExpression expression = new SOLRITRAFilterExpression(this, parent);
			_items.Add(expression);
			return expression;
		}

		public SOLRITRAFilterExpression AddGroup(SOLRITRAFilterExpression parent)
		{
			SOLRITRAFilterExpression group = Add(parent);
			group.Type = SOLRITRAExpressionType.Group;
			return group;
		}

		/// <summary>
		/// Tira a condição e, sendo um grupo, as de dentro dele.
		/// </summary>
		public void Remove(SOLRITRAFilterExpression expression)
		{
			// Children returns a new list, so removing items while looping over it works;
			// descendants are removed before the group itself.
			foreach (SOLRITRAFilterExpression child in Children(expression))
				Remove(child);
			_items.Remove(expression);
		}

		public void Clear()
		{
			_items.Clear();
			// Parameters are cleared too, so FetchParams has to run again after new conditions are
			// loaded.
			_params.Clear();
		}

		public void Assign(SOLRITRAExpressionList source)
		{
			Clear();
			Dictionary<SOLRITRAFilterExpression, SOLRITRAFilterExpression> copies = new Dictionary<SOLRITRAFilterExpression, SOLRITRAFilterExpression>();
			// Pre-order guarantees that a parent is copied before its children, so
			// copies[item.Parent] always finds it. Siblings get fresh indexes 0, 1, 2 in order,
			// and Params stay empty because they are not copied.
			foreach (SOLRITRAFilterExpression item in source.Ordered(null))
			{
				SOLRITRAFilterExpression copy = Add(item.Parent == null ? null : copies[item.Parent]);
				copy.Type = item.Type;
				copy.LogicOperator = item.LogicOperator;
				copy.Operator = item.Operator;
				copy.FieldName = item.FieldName;
				copy.Value1 = item.Value1;
				copy.Value2 = item.Value2;
				copies.Add(item, copy);
			}
		}

		/// <summary>
		/// As condições em XML, como o servidor de filtros as guarda (os valores como texto).
		/// </summary>
		internal string ToText()
		{
			DataTable table = TextTable();
			List<SOLRITRAFilterExpression> ordered = Ordered(null);
			foreach (SOLRITRAFilterExpression item in ordered)
				table.Rows.Add(ordered.IndexOf(item.Parent), (int)item.Type, (int)item.LogicOperator, (int)item.Operator, item.FieldName,
					Text(item.Value1), Text(item.Value2));
			System.IO.StringWriter writer = new System.IO.StringWriter();
			table.WriteXml(writer);
			return writer.ToString();
		}

		/// <summary>
		/// Um valor como texto; uma data no formato ISO, que se lê igual em qualquer cultura.
		/// </summary>
		private static string Text(object value)
		{
			if (value is DateTime)
				return ((DateTime)value).ToString("s", CultureInfo.InvariantCulture);
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		internal void FromText(string text)
		{
			Clear();
			if (string.IsNullOrEmpty(text))
				return;
			DataTable table = TextTable();
			table.ReadXml(new System.IO.StringReader(text));
			List<SOLRITRAFilterExpression> added = new List<SOLRITRAFilterExpression>();
			foreach (DataRow row in table.Rows)
			{
				// Rows come back in the written pre-order, so added[parent] already holds the
				// parent.
				int parent = (int)row["PARENT"];
				SOLRITRAFilterExpression item = Add(parent < 0 ? null : added[parent]);
				item.Type = (SOLRITRAExpressionType)(int)row["TYPE"];
				item.LogicOperator = (SOLRITRALogicOperator)(int)row["LOGIC"];
				item.Operator = (SOLRITRAExpressionOperator)(int)row["OPERATOR"];
				item.FieldName = row["FIELD"] as string ?? "";
				// Values come back as strings, dates included, and Value converts them again when
				// the column is a DateTime; a missing value becomes an empty string.
				item.Value1 = row["VALUE1"] as string ?? "";
				item.Value2 = row["VALUE2"] as string ?? "";
				added.Add(item);
			}
		}

		private static DataTable TextTable()
		{
			// ToText and FromText share this schema, so ReadXml fills the same columns that
			// WriteXml wrote.
			DataTable table = new DataTable("EXPRESSION");
			table.Columns.Add("PARENT", typeof(int));
			table.Columns.Add("TYPE", typeof(int));
			table.Columns.Add("LOGIC", typeof(int));
			table.Columns.Add("OPERATOR", typeof(int));
			table.Columns.Add("FIELD", typeof(string));
			table.Columns.Add("VALUE1", typeof(string));
			table.Columns.Add("VALUE2", typeof(string));
			return table;
		}

		/// <summary>
		/// Toda condição tem campo e, quando o operador pede, valor; todo grupo tem condições; todo
		/// parâmetro lido tem valor.
		/// </summary>
		public bool IsFilterValid()
		{
			// Params come from the last FetchParams and are checked before the conditions.
			foreach (SOLRITRAFilterParam param in _params)
				if (string.IsNullOrEmpty(Convert.ToString(param.Value)))
					return false;
			foreach (SOLRITRAFilterExpression item in _items)
			{
				if (item.Type == SOLRITRAExpressionType.Group)
				{
					if (Children(item).Count == 0)
						return false;
				}
				else if (string.IsNullOrEmpty(item.FieldName))
					return false;
				else if (item.Operator != SOLRITRAExpressionOperator.Null && item.Operator != SOLRITRAExpressionOperator.NotNull &&
					string.IsNullOrEmpty(Convert.ToString(item.Value1)))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Junta em Params os valores escritos como :NOME, mantendo os valores já lidos.
		/// </summary>
		public void FetchParams()
		{
			// The list is rebuilt, so names no longer used are dropped, while names still in use
			// keep their old object and the value already entered.
			List<SOLRITRAFilterParam> old = _params;
			_params = new List<SOLRITRAFilterParam>();
			// Scans _items in insertion order, which sets the order of Params and of the dialog's
			// rows. A bare ":" is skipped, and a name found in several conditions yields one
			// param.
			foreach (SOLRITRAFilterExpression item in _items)
				foreach (object value in new object[] { item.Value1, item.Value2 })
				{
					string text = value as string;
					if (text == null || !text.StartsWith(":") || text.Length < 2)
						continue;
					string name = text.Substring(1);
					if (_params.Exists(p => p.ParamName == name))
						continue;
					SOLRITRAFilterParam param = old.Find(p => p.ParamName == name) ?? new SOLRITRAFilterParam(name);
					_params.Add(param);
				}
		}

		public string GetSQLExpression()
		{
			object[] values;
			// The values are collected and then discarded, but the SQL still names its :FILTROn
			// placeholders.
			return GetSQLExpression(out values);
		}

		public string GetSQLExpression(out object[] values)
		{
			List<object> list = new List<object>();
			Dictionary<string, SOLRITRAFilterParam> parameters = new Dictionary<string, SOLRITRAFilterParam>();
			foreach (SOLRITRAFilterParam param in _params)
				parameters[param.ParamName] = param;
			// Starts at the root (a null parent), and values[n-1] holds the value for :FILTROn; an
			// empty filter gives an empty string.
			string sql = GetSQL(null, list, parameters);
			values = list.ToArray();
			return sql;
		}

		public string GetDisplayExpression()
		{
			StringBuilder text = new StringBuilder();
			foreach (SOLRITRAFilterExpression item in Ordered(null))
			{
				// The first item's LogicOperator is never shown, and a group's children follow its
				// "( )" marker without parentheses, so this text does not show nesting.
				if (text.Length > 0)
					text.Append(item.LogicOperator == SOLRITRALogicOperator.And ? " E " : " OU ");
				text.Append(item.GetDisplayExpression());
			}
			return text.ToString();
		}

		internal string GetSQL(SOLRITRAFilterExpression parent, List<object> values, Dictionary<string, SOLRITRAFilterParam> parameters)
		{
			StringBuilder sql = new StringBuilder();
			foreach (SOLRITRAFilterExpression item in Children(parent))
			{
				// Only the first child's operator is dropped, and no extra parentheses are added,
				// so SQL precedence applies: A, OR B, AND C gives "A OR B AND C", read as A OR (B
				// AND C).
				if (sql.Length > 0)
					sql.Append(item.LogicOperator == SOLRITRALogicOperator.And ? " AND " : " OR ");
				sql.Append(item.GetSQL(values, parameters));
			}
			return sql.ToString();
		}

		/// <summary>
		/// O tipo da coluna na tabela do filtro; null quando não se sabe.
		/// </summary>
		internal Type ColumnType(string fieldName)
		{
			// Null when the filter, its DataTable or the column is absent; the field is then
			// treated as untyped.
			if (_filter == null || _filter.DataTable == null || !_filter.DataTable.Columns.Contains(fieldName))
				return null;
			return _filter.DataTable.Columns[fieldName].DataType;
		}

		internal List<SOLRITRAFilterExpression> Children(SOLRITRAFilterExpression parent)
		{
			// Scans every item on each call and returns a fresh list; List.Sort is not stable, so
			// siblings that share an Index have no fixed order.
			List<SOLRITRAFilterExpression> children = _items.FindAll(e => e.Parent == parent);
			children.Sort((a, b) => a.Index.CompareTo(b.Index));
			return children;
		}

		/// <summary>
		/// As condições em ordem, cada grupo seguido das suas.
		/// </summary>
		private List<SOLRITRAFilterExpression> Ordered(SOLRITRAFilterExpression parent)
		{
			// Depth-first pre-order: each item comes before all of its descendants, and they come
			// before its next sibling.
			List<SOLRITRAFilterExpression> result = new List<SOLRITRAFilterExpression>();
			foreach (SOLRITRAFilterExpression item in Children(parent))
			{
				result.Add(item);
				result.AddRange(Ordered(item));
			}
			return result;
		}

		public IEnumerator GetEnumerator()
		{
			// Enumerates a pre-order snapshot taken when enumeration starts.
			return Ordered(null).GetEnumerator();
		}
	}
}
