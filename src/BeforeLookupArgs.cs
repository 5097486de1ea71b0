using System;
using System.Collections;
using System.Collections.Generic;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Parâmetros que a action preenche antes de um lookup: valores por coluna que restringem a
	/// busca, um filtro extra e os dados do registro dono.
	/// </summary>
	public class BeforeLookupArgs : EventArgs
	{
		private BeforeLookupColumnValues _columnValues = new BeforeLookupColumnValues();

		public object OwnerData;

		/// <summary>
		/// Filtro somado ao do lookup ({ expressão, parâmetros... }); null quando não há.
		/// </summary>
		public object[] Filter;

		public BeforeLookupColumnValues ColumnValues
		{
			get { return _columnValues; }
		}
	}

	/// <summary>
	/// Valores por nome de coluna; um nome ainda não usado devolve uma lista vazia.
	/// </summary>
	public class BeforeLookupColumnValues
	{
		private Dictionary<string, BeforeLookupColumnValue> _items = new Dictionary<string, BeforeLookupColumnValue>(StringComparer.OrdinalIgnoreCase);

		public BeforeLookupColumnValue this[string columnName]
		{
			get
			{
				BeforeLookupColumnValue item;
				if (!_items.TryGetValue(columnName, out item))
				{
					item = new BeforeLookupColumnValue();
					_items[columnName] = item;
				}
				return item;
			}
		}
	}

	public class BeforeLookupColumnValue
	{
		private ArrayList _values = new ArrayList();

		public ArrayList Values
		{
			get { return _values; }
		}

		public void Add(object value)
		{
			_values.Add(value);
		}
	}
}
