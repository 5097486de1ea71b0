/*
 * Holds a lookup request as read-only data: the context, the wanted result columns, the filter
 * values, the owner data and whether the call is validating. The constructor sets everything once
 * and stores the arrays by reference, so a caller's later changes to them show through.
 */
using System;
using CyroTro.Client;

namespace CyroTro
{
	/// <summary>
	/// Pedido de valores de lookup: as colunas de resultado para o filtro dado.
	/// </summary>
	[Serializable]
	public class ReadLookupValuesEventArgs : EventArgs
	{
		private SOLRITRAContext _context;
		private string[] _resultFields;
		private object[] _filter;
		private object _ownerData;
		private bool _isValidating;

		public ReadLookupValuesEventArgs(SOLRITRAContext context, string[] resultFields, object[] filter, object ownerData, bool isValidating)
		{
			_context = context;
			_resultFields = resultFields;
			_filter = filter;
			_ownerData = ownerData;
			_isValidating = isValidating;
		}

		public SOLRITRAContext Context
		{
			get { return _context; }
		}

		public string[] ResultFields
		{
			get { return _resultFields; }
		}

		public object[] Filter
		{
			get { return _filter; }
		}

		public object OwnerData
		{
			get { return _ownerData; }
		}

		public bool IsValidating
		{
			get { return _isValidating; }
		}
	}
}
