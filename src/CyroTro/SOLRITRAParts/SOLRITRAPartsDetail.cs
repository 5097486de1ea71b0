/*
 * Builds an in-memory, strongly typed DataSet of three tables: tabs, the parts on each tab, and
 * the parameters of each part, linked parent to child by two named relations. The constructor
 * creates the tables, whose own constructors define the columns and primary keys, and only then
 * adds the relations, since these need the columns to exist. Each table overrides the DataTable
 * row factory so that its rows come back as the nested typed row classes. The typed rows reach
 * their children through the relations by the constant names.
 */
using System;
using System.Data;

namespace CyroTro.SOLRITRAParts
{
	/// <summary>
	/// O painel de indicadores de um usuário: as guias (GPartsUsr), as partes de cada guia
	/// (GPartsUsrPart) e os parâmetros de cada parte (GPartsUsrPartParam).
	/// </summary>
	public class SOLRITRAPartsDetail : DataSet
	{
		/// <summary>
		/// The row classes find their children through Table.DataSet.Relations by these same
		/// constants, so the names given to Relations.Add must stay equal to them.
		/// </summary>
		public const string RelGuiaPart = "GPartsUsr_GPartsUsrPart";
		public const string RelPartParam = "GPartsUsrPart_GPartsUsrPartParam";

		public SOLRITRAPartsDetail()
		{
			DataSetName = "SOLRITRAPartsDetail";
			GPartsUsrDataTable guias = new GPartsUsrDataTable();
			GPartsUsrPartDataTable parts = new GPartsUsrPartDataTable();
			GPartsUsrPartParamDataTable parametros = new GPartsUsrPartParamDataTable();
			Tables.Add(guias);
			Tables.Add(parts);
			Tables.Add(parametros);
			// Tab to part relation on the three-column key (coligada, user, tab); with the default
			// createConstraints, Relations.Add also adds a foreign key on the part columns, so a
			// part whose key matches no tab row is refused while constraints are enforced.
			Relations.Add(RelGuiaPart,
				new DataColumn[] { guias.Columns["CODCOLIGADA"], guias.Columns["CODUSUARIO"], guias.Columns["CODGUIA"] },
				new DataColumn[] { parts.Columns["CODCOLIGADA"], parts.Columns["CODUSUARIO"], parts.Columns["CODGUIA"] });
			// Part to parameter relation joins on the part's primary key, without CODGUIA, so a
			// parameter belongs to a part whichever tab holds it.
			Relations.Add(RelPartParam,
				new DataColumn[] { parts.Columns["CODCOLIGADA"], parts.Columns["CODUSUARIO"], parts.Columns["CODPART"] },
				new DataColumn[] { parametros.Columns["CODCOLIGADA"], parametros.Columns["CODUSUARIO"], parametros.Columns["CODPART"] });
		}

		public GPartsUsrDataTable GPartsUsr
		{
			get { return (GPartsUsrDataTable)Tables["GPartsUsr"]; }
		}

		public GPartsUsrPartDataTable GPartsUsrPart
		{
			get { return (GPartsUsrPartDataTable)Tables["GPartsUsrPart"]; }
		}

		public GPartsUsrPartParamDataTable GPartsUsrPartParam
		{
			get { return (GPartsUsrPartParamDataTable)Tables["GPartsUsrPartParam"]; }
		}

		/// <summary>
		/// Builds the key in the order of the names given; every name must already be a column, so
		/// it is called after the Columns.Add calls.
		/// </summary>
		private static void AddKey(DataTable table, params string[] names)
		{
			DataColumn[] key = new DataColumn[names.Length];
			for (int i = 0; i < names.Length; i++)
				key[i] = table.Columns[names[i]];
			table.PrimaryKey = key;
		}

		#region Guias

		public class GPartsUsrDataTable : DataTable
		{
			public GPartsUsrDataTable()
				: base("GPartsUsr")
			{
				Columns.Add("CODCOLIGADA", typeof(int));
				Columns.Add("CODUSUARIO", typeof(string));
				Columns.Add("CODGUIA", typeof(int));
				Columns.Add("NOME", typeof(string));
				// PINDEX defaults to 0 because its typed getter casts the cell straight to int,
				// and the default keeps new rows readable through it.
				Columns.Add("PINDEX", typeof(int)).DefaultValue = 0;
				AddKey(this, "CODCOLIGADA", "CODUSUARIO", "CODGUIA");
			}

			public int Count
			{
				get { return Rows.Count; }
			}

			public GPartsUsrRow this[int index]
			{
				get { return (GPartsUsrRow)Rows[index]; }
			}

			public GPartsUsrRow NewGPartsUsrRow()
			{
				return (GPartsUsrRow)NewRow();
			}

			/// <summary>
			/// GetRowType and NewRowFromBuilder together make NewRow and loaded rows GPartsUsrRow
			/// instances, which the casts in NewGPartsUsrRow and the indexer rely on.
			/// </summary>
			protected override Type GetRowType()
			{
				return typeof(GPartsUsrRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new GPartsUsrRow(builder);
			}

			/// <summary>
			/// Lets Clone and Copy produce this typed table instead of a plain DataTable.
			/// </summary>
			protected override DataTable CreateInstance()
			{
				return new GPartsUsrDataTable();
			}
		}

		public class GPartsUsrRow : DataRow
		{
			internal GPartsUsrRow(DataRowBuilder builder)
				: base(builder)
			{
			}

			public int CODCOLIGADA
			{
				// The key getters cast the cell directly, so they hold only once the key columns
				// are set; NOME, by contrast, reads DBNull as an empty string.
				get { return (int)this["CODCOLIGADA"]; }
				set { this["CODCOLIGADA"] = value; }
			}

			public string CODUSUARIO
			{
				get { return (string)this["CODUSUARIO"]; }
				set { this["CODUSUARIO"] = value; }
			}

			public int CODGUIA
			{
				get { return (int)this["CODGUIA"]; }
				set { this["CODGUIA"] = value; }
			}

			public string NOME
			{
				get { return this["NOME"] as string ?? ""; }
				set { this["NOME"] = value; }
			}

			public int PINDEX
			{
				get { return (int)this["PINDEX"]; }
				set { this["PINDEX"] = value; }
			}

			public GPartsUsrPartRow[] GetGPartsUsrPartRows()
			{
				// The row must sit in a table inside a SOLRITRAPartsDetail for the relation
				// lookup; the cast works because GetChildRows builds its array with the child
				// table's row type.
				return (GPartsUsrPartRow[])GetChildRows(Table.DataSet.Relations[RelGuiaPart]);
			}
		}

		#endregion

		#region Partes

		public class GPartsUsrPartDataTable : DataTable
		{
			public GPartsUsrPartDataTable()
				: base("GPartsUsrPart")
			{
				Columns.Add("CODCOLIGADA", typeof(int));
				Columns.Add("CODUSUARIO", typeof(string));
				Columns.Add("CODGUIA", typeof(int));
				Columns.Add("CODPART", typeof(int));
				Columns.Add("TIPOPART", typeof(string));
				Columns.Add("X", typeof(int)).DefaultValue = 0;
				Columns.Add("Y", typeof(int)).DefaultValue = 0;
				Columns.Add("HEIGHT", typeof(int)).DefaultValue = 0;
				// WINDOWSTATE defaults to 'R', so new parts start restored.
				Columns.Add("WINDOWSTATE", typeof(char)).DefaultValue = 'R';
				// The part key leaves out CODGUIA, so a part number is unique per coligada and
				// user across all tabs.
				AddKey(this, "CODCOLIGADA", "CODUSUARIO", "CODPART");
			}

			public GPartsUsrPartRow NewGPartsUsrPartRow()
			{
				return (GPartsUsrPartRow)NewRow();
			}

			protected override Type GetRowType()
			{
				return typeof(GPartsUsrPartRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new GPartsUsrPartRow(builder);
			}

			protected override DataTable CreateInstance()
			{
				return new GPartsUsrPartDataTable();
			}
		}

		public class GPartsUsrPartRow : DataRow
		{
			internal GPartsUsrPartRow(DataRowBuilder builder)
				: base(builder)
			{
			}

			public int CODPART
			{
				get { return (int)this["CODPART"]; }
				set { this["CODPART"] = value; }
			}

			public string TIPOPART
			{
				get { return this["TIPOPART"] as string ?? ""; }
				set { this["TIPOPART"] = value; }
			}

			/// <summary>
			/// A linha da parte na sua coluna.
			/// </summary>
			public int X
			{
				get { return (int)this["X"]; }
				set { this["X"] = value; }
			}

			/// <summary>
			/// A coluna da parte.
			/// </summary>
			public int Y
			{
				get { return (int)this["Y"]; }
				set { this["Y"] = value; }
			}

			public int HEIGHT
			{
				get { return (int)this["HEIGHT"]; }
				set { this["HEIGHT"] = value; }
			}

			/// <summary>
			/// 'R' restaurada, 'M' minimizada.
			/// </summary>
			public char WINDOWSTATE
			{
				get { return (char)this["WINDOWSTATE"]; }
				set { this["WINDOWSTATE"] = value; }
			}

			public GPartsUsrPartParamRow[] GetGPartsUsrPartParamRows()
			{
				return (GPartsUsrPartParamRow[])GetChildRows(Table.DataSet.Relations[RelPartParam]);
			}
		}

		#endregion

		#region Parâmetros

		public class GPartsUsrPartParamDataTable : DataTable
		{
			public GPartsUsrPartParamDataTable()
				: base("GPartsUsrPartParam")
			{
				Columns.Add("CODCOLIGADA", typeof(int));
				Columns.Add("CODUSUARIO", typeof(string));
				Columns.Add("CODPART", typeof(int));
				Columns.Add("PKEY", typeof(string));
				// This table gets no primary key, so several rows may share the same part and
				// PKEY.
				Columns.Add("PVALUE", typeof(byte[]));
			}

			public GPartsUsrPartParamRow NewGPartsUsrPartParamRow()
			{
				return (GPartsUsrPartParamRow)NewRow();
			}

			protected override Type GetRowType()
			{
				return typeof(GPartsUsrPartParamRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new GPartsUsrPartParamRow(builder);
			}

			protected override DataTable CreateInstance()
			{
				return new GPartsUsrPartParamDataTable();
			}
		}

		public class GPartsUsrPartParamRow : DataRow
		{
			internal GPartsUsrPartParamRow(DataRowBuilder builder)
				: base(builder)
			{
			}

			public string PKEY
			{
				get { return this["PKEY"] as string ?? ""; }
				set { this["PKEY"] = value; }
			}

			public byte[] PVALUE
			{
				// The as cast gives null for DBNull, unlike the int getters.
				get { return this["PVALUE"] as byte[]; }
				set { this["PVALUE"] = value; }
			}
		}

		#endregion
	}
}
