/*
 * Loads, edits and saves the complementary-field definitions of one application table through the
 * SOLRITRAUserFieldsDefComplServer data server. SOLRITRAUserFields is a bindable list of
 * SOLRITRAUserField. LoadFields fills it from the definition rows of CodColigada (or coligada 0),
 * CodAplicacao and TableName. SaveFields reads those rows again and updates or adds one row per
 * field, matched by column name. Set CodAplicacao and TableName before loading, saving or listing
 * lookup tables, because every filter reads them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using CyroTro.Client;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Tipo de um campo complementar (coluna TIPO das definições: T, I, F, D, M, H).
	/// </summary>
	public enum SOLRITRAUserFieldType
	{
		/// <summary>
		/// The member order is the storage code: TypeOf and SaveFields index TypeCodes "TIFDMH" by
		/// the integer value, so String is T and DateTime is H. Reordering or inserting members
		/// changes what is read and written.
		/// </summary>
		String,
		Integer,
		Float,
		Date,
		Memo,
		DateTime
	}

	/// <summary>
	/// Um campo complementar definido para uma tabela.
	/// </summary>
	public class SOLRITRAUserField
	{
		private bool _active = true;
		private string _fieldName = "";
		private string _caption = "";
		private SOLRITRAUserFieldType _fieldType = SOLRITRAUserFieldType.String;
		private int _size;
		private object _defaultValue;
		private string _lookupTable = "";
		private int _lookupTableColigada;
		private string _lookupTableAplicacao = "";
		/// <summary>
		/// Starts true, so a field created in code counts as new; LoadFields clears it for every
		/// field it reads.
		/// </summary>
		private bool _isNew = true;

		public bool Active { get { return _active; } set { _active = value; } }
		/// <summary>
		/// Null becomes "", so the name comparison in SaveFields and the copies in Assign always
		/// see a string.
		/// </summary>
		public string FieldName { get { return _fieldName; } set { _fieldName = value ?? ""; } }
		public string Caption { get { return _caption; } set { _caption = value ?? ""; } }
		public SOLRITRAUserFieldType FieldType { get { return _fieldType; } set { _fieldType = value; } }
		public int Size { get { return _size; } set { _size = value; } }
		public object DefaultValue { get { return _defaultValue; } set { _defaultValue = value; } }
		public string LookupTable { get { return _lookupTable; } set { _lookupTable = value ?? ""; } }
		public int LookupTableColigada { get { return _lookupTableColigada; } set { _lookupTableColigada = value; } }
		public string LookupTableAplicacao { get { return _lookupTableAplicacao; } set { _lookupTableAplicacao = value ?? ""; } }

		/// <summary>
		/// Verdadeiro até o campo ser gravado nas definições.
		/// </summary>
		public bool IsNew { get { return _isNew; } set { _isNew = value; } }
	}

	/// <summary>
	/// Os campos complementares de uma tabela de uma aplicação, da coligada e os comuns (coligada
	/// 0), lidos das definições (servidor SOLRITRAUserFieldsDefComplServer).
	/// </summary>
	public class SOLRITRAUserFields : BindingList<SOLRITRAUserField>
	{
		private const string DataServerName = "SOLRITRAUserFieldsDefComplServer";
		/// <summary>
		/// The position of each letter equals the SOLRITRAUserFieldType value it stands for.
		/// </summary>
		private const string TypeCodes = "TIFDMH";
		private SOLRITRAContext _context;

		public string CodAplicacao = "";
		public int CodColigada;
		public string TableName = "";

		public SOLRITRAUserFields(SOLRITRAContext context)
		{
			_context = context;
			// Only the initial value comes from the context; Assign or a caller may change it
			// before loading or saving.
			CodColigada = context.CodColigada;
		}

		private object[] Filter()
		{
			// Coligada 0 is included, so the common definitions are read together with those of
			// the current coligada.
			return SOLRITRAFilter.CreateFilter(
				"(CODCOLIGADA = :CODCOLIGADA OR CODCOLIGADA = 0) AND APLICACAO = :APLICACAO AND TABDADOS = :TABDADOS",
				CodColigada, CodAplicacao, TableName);
		}

		public void LoadFields()
		{
			// Clearing first keeps repeated loads from duplicating fields.
			Clear();
			DataSet dataSet = new DataSet();
			new SOLRITRADataClient(DataServerName).ReadView(dataSet, Filter(), null);
			DataTable table = dataSet.Tables[0];
			foreach (DataRow row in table.Rows)
			{
				SOLRITRAUserField field = new SOLRITRAUserField();
				field.FieldName = Convert.ToString(row["NOMECOLUNA"]);
				field.Caption = Convert.ToString(row["DESCRICAO"]);
				field.FieldType = TypeOf(row["TIPO"]);
				field.Size = SOLRITRAConvert.ToInt32(row["TAMANHO"]);
				field.Active = SOLRITRAConvert.ToBoolean(row["ATIVO"], true);
				// The lookup-table columns and VALORPADRAO are optional in the view and are read
				// only when the server returns them.
				if (table.Columns.Contains("CODTABELA"))
				{
					field.LookupTable = Convert.ToString(row["CODTABELA"]);
					field.LookupTableColigada = SOLRITRAConvert.ToInt32(row["CODCOLTABELA"]);
					field.LookupTableAplicacao = Convert.ToString(row["APLICTABELA"]);
				}
				if (table.Columns.Contains("VALORPADRAO") && row["VALORPADRAO"] != DBNull.Value)
					field.DefaultValue = row["VALORPADRAO"];
				field.IsNew = false;
				Add(field);
			}
		}

		/// <summary>
		/// O tipo pela letra da coluna TIPO (ou pelo número, quando a coluna é numérica).
		/// </summary>
		private static SOLRITRAUserFieldType TypeOf(object tipo)
		{
			string text = SOLRITRAConvert.ToString(tipo);
			// A letter gives its position, for example "M" is 4, Memo; an unknown text is parsed
			// as a number, so "5" is DateTime and "X" falls back to 0, String.
			int index = TypeCodes.IndexOf(text);
			if (index < 0 && !int.TryParse(text, out index))
				index = 0;
			// Out-of-range numbers are clamped, so "9" becomes 5, DateTime, and "-2" becomes 0.
			return (SOLRITRAUserFieldType)Math.Max(0, Math.Min(index, TypeCodes.Length - 1));
		}

		/// <summary>
		/// Grava as definições da tabela na coligada: as novas são incluídas e as demais
		/// alteradas.
		/// </summary>
		public void SaveFields()
		{
			SOLRITRADataClient client = new SOLRITRADataClient(DataServerName);
			DataSet dataSet = new DataSet();
			client.ReadView(dataSet, Filter(), null);
			DataTable table = dataSet.Tables[0];
			foreach (SOLRITRAUserField field in this)
			{
				DataRow row = null;
				// The match ignores case and keeps the last matching row. Rows of coligada 0 are
				// in the view too, so a field named like a common definition updates that row
				// instead of adding one.
				foreach (DataRow existing in table.Rows)
					if (string.Compare(Convert.ToString(existing["NOMECOLUNA"]), field.FieldName, true) == 0)
						row = existing;
				bool added = row == null;
				if (added)
				{
					row = table.NewRow();
					row["CODCOLIGADA"] = CodColigada;
					row["APLICACAO"] = CodAplicacao;
					row["TABDADOS"] = TableName;
					row["NOMECOLUNA"] = field.FieldName;
				}
				row["DESCRICAO"] = field.Caption;
				// TIPO is written in the column's own form: the letter when it is a string column,
				// otherwise the enum number, the two forms TypeOf accepts.
				row["TIPO"] = table.Columns["TIPO"].DataType == typeof(string) ? (object)TypeCodes[(int)field.FieldType].ToString() : (int)field.FieldType;
				row["TAMANHO"] = field.Size;
				row["ATIVO"] = field.Active;
				if (table.Columns.Contains("CODTABELA"))
				{
					row["CODTABELA"] = field.LookupTable;
					row["CODCOLTABELA"] = field.LookupTableColigada;
					row["APLICTABELA"] = field.LookupTableAplicacao;
				}
				if (table.Columns.Contains("VALORPADRAO"))
					row["VALORPADRAO"] = field.DefaultValue == null || Convert.ToString(field.DefaultValue) == "" ? (object)DBNull.Value : Convert.ToString(field.DefaultValue);
				if (added)
					table.Rows.Add(row);
			}
			// IsNew is cleared only after SaveRecord returns, so the flags stay as they were when
			// the save throws.
			client.SaveRecord(dataSet, null);
			foreach (SOLRITRAUserField field in this)
				field.IsNew = false;
		}

		/// <summary>
		/// Copia a tabela, a aplicação, a coligada e os campos (cópias) de outra lista.
		/// </summary>
		public void Assign(SOLRITRAUserFields source)
		{
			CodAplicacao = source.CodAplicacao;
			CodColigada = source.CodColigada;
			TableName = source.TableName;
			Clear();
			foreach (SOLRITRAUserField field in source)
			{
				SOLRITRAUserField copy = new SOLRITRAUserField();
				copy.Active = field.Active;
				copy.FieldName = field.FieldName;
				copy.Caption = field.Caption;
				copy.FieldType = field.FieldType;
				copy.Size = field.Size;
				copy.DefaultValue = field.DefaultValue;
				copy.LookupTable = field.LookupTable;
				copy.LookupTableColigada = field.LookupTableColigada;
				copy.LookupTableAplicacao = field.LookupTableAplicacao;
				copy.IsNew = field.IsNew;
				Add(copy);
			}
		}

		/// <summary>
		/// Move o campo para a posição dada.
		/// </summary>
		public void Move(SOLRITRAUserField field, int index)
		{
			// An index outside 0..Count-1 or a field not in the list leaves the list unchanged.
			// Count is checked before the removal, so moving to Count-1 ends as the last item.
			if (index < 0 || index >= Count || !Contains(field))
				return;
			Remove(field);
			Insert(index, field);
		}

		/// <summary>
		/// As tabelas dinâmicas da coligada e as comuns, para a aplicação: CODIGO, APLICACAO,
		/// CODCOLIGADA (com uma linha vazia para nenhuma).
		/// </summary>
		public DataTable GetLookupTableList()
		{
			DataSet dataSet = new DataSet();
			new SOLRITRADataClient("SOLRITRAUserFieldsConsistServer").ReadView(dataSet, SOLRITRAFilter.CreateFilter(
				"(CODCOLIGADA = :CODCOLIGADA OR CODCOLIGADA = 0) AND APLICACAO = :APLICACAO", CodColigada, CodAplicacao), null);
			DataTable list = new DataTable("TABELAS");
			list.Columns.Add("CODIGO", typeof(string));
			list.Columns.Add("APLICACAO", typeof(string));
			list.Columns.Add("CODCOLIGADA", typeof(int));
			// The first row, with a null CODIGO and coligada 0, is the choice for no lookup table.
			list.Rows.Add(DBNull.Value, "", 0);
			foreach (DataRow row in dataSet.Tables[0].Rows)
				list.Rows.Add(row["CODIGO"], row["APLICACAO"], row["CODCOLIGADA"]);
			return list;
		}
	}
}
