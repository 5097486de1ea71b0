using System;
using System.Collections.Specialized;

namespace CyroTro
{
	/// <summary>
	/// Lista de pares nome, valor (constantes de filtro e de lookup), na ordem em que foram
	/// incluídos; avisa cada mudança por ListChanged.
	/// </summary>
	[Serializable]
	public class SOLRITRAStringList : NameObjectCollectionBase
	{
		[NonSerialized]
		private EventHandler _listChanged;

		public event EventHandler ListChanged
		{
			add { _listChanged += value; }
			remove { _listChanged -= value; }
		}

		public void Add(string name, object value)
		{
			BaseAdd(name, value);
			DoChanged();
		}

		public object this[string name]
		{
			get { return BaseGet(name); }
			set
			{
				BaseSet(name, value);
				DoChanged();
			}
		}

		public string GetKey(int index)
		{
			return BaseGetKey(index);
		}

		private void DoChanged()
		{
			if (_listChanged != null)
				_listChanged(this, EventArgs.Empty);
		}
	}
}
