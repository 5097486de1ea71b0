using System;
using System.Data;
using System.Drawing;
using System.IO;

namespace CyroTro
{
	/// <summary>
	/// Catálogo de imagens guardado num DataSet: uma linha por imagem, com a imagem em IMAGE
	/// (byte[]), a posição em INDEX (int) e, quando houver, o grupo em GROUP e a chave em ID.
	/// </summary>
	public class DataImages
	{
		private DataTable _table;

		public DataImages(DataSet dataSet)
		{
			_table = dataSet != null && dataSet.Tables.Count > 0 ? dataSet.Tables[0] : new DataTable();
			if (_table.Columns.Contains("INDEX"))
			{
				DataView view = new DataView(_table, "", "INDEX", DataViewRowState.CurrentRows);
				_table = view.ToTable();
			}
		}

		public int Count
		{
			get { return _table.Rows.Count; }
		}

		/// <summary>
		/// Linhas em ordem de INDEX.
		/// </summary>
		public DataTable Table
		{
			get { return _table; }
		}

		protected Image ConvertToImage(byte[] data)
		{
			using (MemoryStream stream = new MemoryStream(data))
				return new Bitmap(Image.FromStream(stream));
		}

		/// <summary>
		/// Linha da imagem do grupo e da chave; null quando não há.
		/// </summary>
		public DataRow GetDataRow(string group, object id)
		{
			if (!_table.Columns.Contains("ID"))
				return null;
			bool hasGroup = _table.Columns.Contains("GROUP");
			foreach (DataRow row in _table.Rows)
				if ((!hasGroup || string.Compare(Convert.ToString(row["GROUP"]), group, true) == 0)
					&& string.Compare(Convert.ToString(row["ID"]), Convert.ToString(id), true) == 0)
					return row;
			return null;
		}
	}
}
