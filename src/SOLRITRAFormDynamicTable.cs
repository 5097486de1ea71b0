/*
 * Edits one user lookup table of code and description rows together with its header row in GDINAM,
 * both held in a single DataSet. LoadTable fills that DataSet for the key of company, application
 * and table name, then binds Tables[0] to a grid with two hand-built columns; TableNewRow stamps
 * key columns on each new row. An idle handler, attached on load and removed on close, keeps
 * enabling or locking controls from the header's FINALIDADE and the current row's PODEALTERAR. The
 * options menu starts a new table, copies the current rows into one, or deletes the header, and OK
 * saves through SaveTable.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;

using CyroTro;
using CyroTro.WinForms;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Editor for one user lookup table of code and description rows, plus its header row in the
	/// GDINAM table, read from and saved through the SOLRITRAUserFieldsConsistServer data client.
	/// </summary>
	public class SOLRITRAFormDynamicTable : Form
	{
		#region Form designer
        private SOLRITRATextBox textBoxTableName;
        private SOLRITRADataGridView gridTable;
        private Button buttonOK;
		private Button buttonCancel;
		private Button buttonDel;
		private ToolTip toolTip;
		private SOLRITRATextBox textBoxDescricao;
		private Button buttonOptions;
        private ContextMenuStrip contextMenu;
		private ToolStripMenuItem menuNewTable;
        private ToolStripMenuItem menuDelTable;
        private ToolStripMenuItem menuCopyTable;
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyroTro.WinForms.SOLRITRAFormDynamicTable));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.buttonDel = new System.Windows.Forms.Button();
            this.buttonOptions = new System.Windows.Forms.Button();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuNewTable = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDelTable = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCopyTable = new System.Windows.Forms.ToolStripMenuItem();
            this.textBoxDescricao = new SOLRITRATextBox();
            this.gridTable = new SOLRITRADataGridView();
            this.textBoxTableName = new SOLRITRATextBox();
            this.contextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridTable)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.toolTip.SetToolTip(this.buttonOK, resources.GetString("buttonOK.ToolTip"));
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.toolTip.SetToolTip(this.buttonCancel, resources.GetString("buttonCancel.ToolTip"));
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonDel
            // 
            resources.ApplyResources(this.buttonDel, "buttonDel");
            this.buttonDel.Name = "buttonDel";
            this.toolTip.SetToolTip(this.buttonDel, resources.GetString("buttonDel.ToolTip"));
            this.buttonDel.Click += new System.EventHandler(this.buttonDel_Click);
            // 
            // buttonOptions
            // 
            this.buttonOptions.ContextMenuStrip = this.contextMenu;
            resources.ApplyResources(this.buttonOptions, "buttonOptions");
            this.buttonOptions.Name = "buttonOptions";
            this.buttonOptions.Click += new System.EventHandler(this.buttonOptions_Click);
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNewTable,
            this.menuDelTable,
            this.menuCopyTable});
            this.contextMenu.Name = "contextMenu";
            resources.ApplyResources(this.contextMenu, "contextMenu");
            // 
            // menuNewTable
            // 
            this.menuNewTable.Name = "menuNewTable";
            resources.ApplyResources(this.menuNewTable, "menuNewTable");
            this.menuNewTable.Click += new System.EventHandler(this.menuNewTable_Click);
            // 
            // menuDelTable
            // 
            this.menuDelTable.Name = "menuDelTable";
            resources.ApplyResources(this.menuDelTable, "menuDelTable");
            this.menuDelTable.Click += new System.EventHandler(this.menuDelTable_Click);
            // 
            // menuCopyTable
            // 
            this.menuCopyTable.Name = "menuCopyTable";
            resources.ApplyResources(this.menuCopyTable, "menuCopyTable");
            this.menuCopyTable.Click += new System.EventHandler(this.mnuCopyTable_Click);
            // 
            // textBoxDescricao
            // 
            resources.ApplyResources(this.textBoxDescricao, "textBoxDescricao");
            this.textBoxDescricao.ForeColor = System.Drawing.SystemColors.ControlText;
            this.textBoxDescricao.Label.Align = CyroTro.WinForms.CaptionAlign.Right;
            this.textBoxDescricao.Label.Caption = resources.GetString("textBoxDescricao.Label.Caption");
            this.textBoxDescricao.Label.Width = 58;
            this.textBoxDescricao.Name = "textBoxDescricao";
            // 
            // gridTable
            // 
            resources.ApplyResources(this.gridTable, "gridTable");
            this.gridTable.Name = "gridTable";
            this.gridTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            // 
            // textBoxTableName
            // 
            resources.ApplyResources(this.textBoxTableName, "textBoxTableName");
            this.textBoxTableName.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textBoxTableName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.textBoxTableName.Label.Align = CyroTro.WinForms.CaptionAlign.Right;
            this.textBoxTableName.Label.Caption = resources.GetString("textBoxTableName.Label.Caption");
            this.textBoxTableName.Label.Width = 43;
            this.textBoxTableName.Name = "textBoxTableName";
            this.textBoxTableName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTableName_KeyPress);
            // 
            // SOLRITRAFormDynamicTable
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxDescricao);
            this.Controls.Add(this.buttonOptions);
            this.Controls.Add(this.buttonDel);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.gridTable);
            this.Controls.Add(this.textBoxTableName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SOLRITRAFormDynamicTable";
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SOLRITRAFormDynamicTable_FormClosed);
            this.Load += new System.EventHandler(this.SOLRITRAFormDynamicTable_Load);
            this.contextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridTable)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

		#region Privates
		private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Tables[0] is the lookup table shown in the grid and GDINAM holds its header row; both
        /// come from LoadTable and are saved together.
        /// </summary>
        private DataSet tableDataSet = new DataSet();
		#endregion

		#region Campos de suporte a propriedades
		/// <summary>
		/// Key of the table being edited; NewTable replaces company and application with the
		/// NewTable values and empties the name.
		/// </summary>
		private int         _coligada             = 0;
		private string      _baseTable            = "";
		private string      _aplicacao            = "";
		private string      _tableName            = "";
		/// <summary>
		/// Defaults for a new table; the constructor overwrites company and application with the
		/// ones passed in, so only the finalidade of 2 remains unless a caller sets it.
		/// </summary>
		private int         _newTableColigada     = 0;
		private string      _newTableAplicacao    = "G";
		private int         _newTableFinalidade   = 2;
		#endregion

		#region Construtores
		/// <summary>
		/// Only stores the key; nothing is read until the Load event calls LoadTable. An empty
		/// tableName opens a new, unnamed table.
		/// </summary>
		public SOLRITRAFormDynamicTable(string baseTable, int coligada, string aplicacao, string tableName)
		{
			InitializeComponent();

			_baseTable          = baseTable;
			_coligada           = coligada;
			_aplicacao          = aplicacao;
			_tableName          = tableName;
			NewTableAplicacao   = aplicacao;
            NewTableColigada    = coligada;
		}
		#endregion

		#region Funções
		/// <summary>
		/// True for a missing value and for a database null; both mean no FINALIDADE was stored.
		/// </summary>
		bool IsNullOrDbNull(Object value)
		{
			return (value == null) || (value == DBNull.Value);
		}
		#endregion

		#region Eventos
		/// <summary>
		/// Runs on every idle tick of both the application and SOLRITRAApplication, so it must stay
		/// cheap and must leave every control in a consistent state on each pass.
		/// </summary>
		private void ApplicationIdle(object sender, EventArgs e)
		{
			// With no header row or a null FINALIDADE, NewTableFinalidade decides, 2 by default,
			// which falls through to the normal editing rules.
			int finalidade = NewTableFinalidade;

			if ((tableDataSet.Tables["GDINAM"].Rows.Count > 0) && (!IsNullOrDbNull(tableDataSet.Tables["GDINAM"].Rows[0]["FINALIDADE"])))
				finalidade = Convert.ToInt32(tableDataSet.Tables["GDINAM"].Rows[0]["FINALIDADE"]);

			// Finalidade 3 locks the name, the description and the delete and copy menus but still
			// allows row edits; finalidade 0 also locks the grid, delete and OK, and returns
			// before anything below can re-enable them.
			if ((finalidade == 0) || (finalidade == 3))
			{
				menuDelTable.Enabled        = false;
				menuCopyTable.Enabled       = false;
                textBoxTableName.ReadOnly   = true;
                textBoxDescricao.ReadOnly   = true;
				
				if (finalidade == 0)
				{
					gridTable.ReadOnly          = true;
					buttonDel.Enabled           = false;
					buttonOK.Enabled            = false;
					return ;
				}
			}

			// Without a saved header there is nothing to delete or copy.
			if (tableDataSet.Tables["GDINAM"].Rows.Count == 0)
			{
				menuDelTable.Enabled        = false;
				menuCopyTable.Enabled       = false;
			}

			buttonOK.Enabled = true;
            // The currency manager for the grid's table gives the row under the cursor, including
            // a row still being added in the grid.
            CurrencyManager currencyManager = (CurrencyManager)BindingContext[tableDataSet, tableDataSet.Tables[0].TableName];
            bool editable   = false;
			bool deleteRow  = false;

			if (currencyManager.Count > 0)
			{
                if (tableDataSet.Tables[0].Columns.Contains("PODEALTERAR"))
				{
                    DataRowView dataRowView = (DataRowView)currencyManager.Current;
                    if (dataRowView.Row.RowState != DataRowState.Detached)
                    {
                        // A PODEALTERAR of "1" leaves the row editable and deletable; the grid's
                        // ReadOnly gets the inverse.
                        editable = Convert.ToString(dataRowView["PODEALTERAR"]) == "1";
                        deleteRow = editable;
                    }
                    else
                    {
                        // A detached current row is one still being added, so it can be typed into
                        // but has no stored record to delete.
                        editable = true;
                        deleteRow = false;
                    }
                }

                else
                {
                    // Tables without PODEALTERAR put no per-row limit on editing or deleting.
                    editable  = true;
                    deleteRow = true;
                }

                buttonDel.Enabled = deleteRow;
                gridTable.ReadOnly = !editable;
			}
			else
			{
				// An empty table keeps the grid writable so the first row can be entered.
				buttonDel.Enabled  = false;
				gridTable.ReadOnly  = false;
			}
		}


		void LoadTable()
		{
            // The key order is company, application, table name; ReadRecord fills tableDataSet for
            // that key using BaseTable.
            SOLRITRADataClient consistDataClient = new SOLRITRADataClient("SOLRITRAUserFieldsConsistServer");
            Object[] Key = new Object[] { Coligada, Aplicacao, TableName };

            consistDataClient.ReadRecord(tableDataSet, Key, BaseTable);

            // The options menu is offered only when the lookup table has a CODTABELA column, the
            // column that TableNewRow and SaveTable stamp with the table name.
            buttonOptions.Visible    = tableDataSet.Tables[0].Columns.Contains("CODTABELA");
            textBoxTableName.Text    = TableName;
            // An existing table's name cannot be changed; an empty name leaves the box open for a
            // new one.
            textBoxTableName.ReadOnly = (TableName != "");
            // Hooked here so that rows created by the grid or by CopyTable get their key columns
            // filled.
            tableDataSet.Tables[0].TableNewRow += new DataTableNewRowEventHandler(TableNewRow);
			
			if (tableDataSet.Tables["GDINAM"].Rows.Count > 0)
                textBoxDescricao.Text = Convert.ToString(tableDataSet.Tables["GDINAM"].Rows[0]["DESCRICAO"]);

			// With AutoGenerateColumns off, only the two columns added below appear, whatever else
			// the table holds.
			gridTable.AutoGenerateColumns              = false;
			gridTable.DataSource                       = tableDataSet;
			gridTable.DataMember                       = tableDataSet.Tables[0].TableName;
			gridTable.SelectionMode                    = DataGridViewSelectionMode.CellSelect;
			gridTable.AllowUserToAddRows               = true;
			gridTable.Columns.Clear();

			DataGridViewTextBoxColumn columnCODCLIENTE = new DataGridViewTextBoxColumn();
			columnCODCLIENTE.HeaderText                = "Código";
			columnCODCLIENTE.DataPropertyName          = "CODCLIENTE"; 
			columnCODCLIENTE.Resizable                 = DataGridViewTriState.False;
			columnCODCLIENTE.SortMode                  = DataGridViewColumnSortMode.Automatic;
			gridTable.Columns.Add(columnCODCLIENTE);

			DataGridViewTextBoxColumn columnDESCRICAO = new DataGridViewTextBoxColumn();
			columnDESCRICAO.HeaderText                = "Descrição";
			columnDESCRICAO.DataPropertyName          = "DESCRICAO";
			columnDESCRICAO.Resizable                 = DataGridViewTriState.False;
			columnDESCRICAO.SortMode                  = DataGridViewColumnSortMode.NotSortable;
			columnDESCRICAO.AutoSizeMode              = DataGridViewAutoSizeColumnMode.Fill;
			gridTable.Columns.Add(columnDESCRICAO);
		}

		/// <summary>
		/// DataTable raises TableNewRow from NewRow, before the row is added, so the caller can
		/// still overwrite these defaults; each key column is set only if the table has it.
		/// </summary>
		void TableNewRow(object Sender, DataTableNewRowEventArgs e)
		{
			if (tableDataSet.Tables[0].Columns.Contains("CODCOLIGADA"))
				e.Row["CODCOLIGADA"] = Coligada;

			if (tableDataSet.Tables[0].Columns.Contains("APLICACAO"))
				e.Row["APLICACAO"] = Aplicacao;

			if (tableDataSet.Tables[0].Columns.Contains("CODTABELA"))
                e.Row["CODTABELA"] = TableName;

			if (tableDataSet.Tables[0].Columns.Contains("PODEALTERAR"))
			{
				int finalidade = NewTableFinalidade;
				if ((tableDataSet.Tables["GDINAM"].Rows.Count > 0)  && (!IsNullOrDbNull(tableDataSet.Tables["GDINAM"].Rows[0]["FINALIDADE"])))
					finalidade = Convert.ToInt32(tableDataSet.Tables["GDINAM"].Rows[0]["FINALIDADE"]);

				// Rows of a finalidade 0 table get PODEALTERAR 0 and any other finalidade gives 1,
				// matching the "1" test in ApplicationIdle.
				e.Row["PODEALTERAR"] = ((finalidade == 0) ? 0 : 1);
			}
		}

		/// <summary>
		/// Switches to an unnamed table under the NewTable company and application and reloads;
		/// TableName becomes empty, so IsNewTable is true and the name box is writable.
		/// </summary>
		void NewTable()
		{
			_aplicacao    = _newTableAplicacao;
			_coligada     = _newTableColigada;
			_tableName    = "";
			LoadTable();
			textBoxDescricao.ReadOnly = false;
			textBoxDescricao.Clear();

            textBoxTableName.Focus();
        }

        void SaveTable()
        {
            // The name is required only while its box is editable; the exception leaves the data
            // unsaved.
            if (!textBoxTableName.ReadOnly && (textBoxTableName.Text.Trim() == ""))
                    throw new SOLRITRAApplicationException(CyroTro.WinForms.Properties.Resources.SLibValidFormDynamicTableNomeTabelaDeveSerInformado);
                
            // The first save of a table creates its GDINAM header from the current key, the typed
            // name as CODIGO and NewTableFinalidade; later saves only update the description.
            if (tableDataSet.Tables["GDINAM"].Rows.Count == 0)
            {
                DataRow newRow = tableDataSet.Tables["GDINAM"].NewRow();
				newRow["NOMETABELA"]  = BaseTable;
				newRow["CODCOLIGADA"] = Coligada;
				newRow["APLICACAO"]   = Aplicacao;
				newRow["CODIGO"]      = textBoxTableName.Text;
				newRow["DESCRICAO"]   = textBoxDescricao.Text;
				newRow["FINALIDADE"]  = NewTableFinalidade;
				tableDataSet.Tables["GDINAM"].Rows.Add(newRow);
			}
			else
			{
				tableDataSet.Tables["GDINAM"].Rows[0]["DESCRICAO"] = textBoxDescricao.Text;
			}

			foreach (DataRow rowTable in tableDataSet.Tables[0].Rows)
			{
				// Deleted rows are skipped because reading their current values throws; they stay
				// in the DataSet as deletions.
				if (rowTable.RowState != DataRowState.Deleted)
				{
					// CODINTERNO is kept equal to the visible CODCLIENTE, and CODTABELA to the
					// typed name, which also fills rows created while the name was still empty.
					if (Convert.ToString(rowTable["CODINTERNO"]) != Convert.ToString(rowTable["CODCLIENTE"]))
						rowTable["CODINTERNO"] = rowTable["CODCLIENTE"];

					if (tableDataSet.Tables[0].Columns.Contains("CODTABELA") && (Convert.ToString(rowTable["CODTABELA"]) != textBoxTableName.Text))
					{
						rowTable["CODTABELA"] = textBoxTableName.Text;

					}
				}
			}
			SOLRITRADataClient consistDataClient = new SOLRITRADataClient("SOLRITRAUserFieldsConsistServer");
			consistDataClient.SaveRecord(tableDataSet, BaseTable);
		}

		void DeleteTable()
		{
			// Only the header row is marked deleted; the lookup rows are left as they are before
			// the save.
			if (tableDataSet.Tables["GDINAM"].Rows.Count > 0)
				tableDataSet.Tables["GDINAM"].Rows[0].Delete();

			SOLRITRADataClient consistDataClient = new SOLRITRADataClient("SOLRITRAUserFieldsConsistServer");
			consistDataClient.SaveRecord(tableDataSet, BaseTable);
		}

		void CopyTable()
		{
			// The snapshot is taken before NewTable reloads tableDataSet, so the rows to copy
			// survive the switch to the new table.
			DataSet tableCopy = new DataSet();
			tableCopy.Merge(tableDataSet);
			NewTable();
            
			foreach (DataRow rowTable in tableCopy.Tables[0].Rows)
			{
				if (rowTable.RowState == DataRowState.Deleted)
					continue;
				// NewRow raises TableNewRow, giving the copy the new table's company, application
				// and an empty CODTABELA that SaveTable later sets to the typed name; only code
				// and description are copied.
				DataRow dataRow = tableDataSet.Tables[0].NewRow();
				dataRow["CODCLIENTE"] = rowTable["CODCLIENTE"];
				dataRow["DESCRICAO"]  = rowTable["DESCRICAO"];
				tableDataSet.Tables[0].Rows.Add(dataRow);
			}
		}
		#endregion

		#region Eventos
		private void buttonOK_Click(object sender, EventArgs e)
		{
			// If SaveTable throws, the dialog stays open and TableName keeps its old value.
			SaveTable();
			// Updated after the save so callers reading TableName get the name that was stored.
			_tableName = textBoxTableName.Text;
			DialogResult=DialogResult.OK;
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			DialogResult=DialogResult.Cancel;
		}

		private void textBoxTableName_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Only letters, digits and control keys such as Backspace reach the box; with the
			// upper-case setting this keeps names to capitals and digits.
			if (!(Char.IsLetterOrDigit(e.KeyChar) || Char.IsControl(e.KeyChar)))
                e.Handled = true;
        }

		private void SOLRITRAFormDynamicTable_Load(object sender, EventArgs e)
		{
			// The tables must be loaded before the idle handler is attached, because it reads
			// GDINAM and Tables[0] on every pass.
			LoadTable();

			if (!ControlUtils.DesignMode(this))
			{
				Application.Idle	+= new EventHandler(ApplicationIdle);
                SOLRITRAApplication.Idle += new EventHandler(ApplicationIdle);
            }
        }

		private void buttonDel_Click(object sender, EventArgs e)
		{
            CurrencyManager currencyManager = (CurrencyManager)BindingContext[tableDataSet, tableDataSet.Tables[0].TableName];

            // Deletion applies to the grid's current row after a Yes answer; Refresh makes the
            // bound grid drop it.
            if ((currencyManager.Count > 0) && (MessageBox.Show(CyroTro.WinForms.Properties.Resources.SLibCaptionFormDynamicTableConfirmaExcluirRegistro, CyroTro.WinForms.Properties.Resources.SLibCaptionFormDynamicTableExclusao, MessageBoxButtons.YesNo) == DialogResult.Yes))
            {
                ((DataRowView)currencyManager.Current).Delete();
                currencyManager.Refresh();
            }
		}

		private void buttonOptions_Click(object sender, EventArgs e)
		{
			// Opens the menu just below the button's left edge.
			contextMenu.Show(buttonOptions, new Point(0, buttonOptions.Height));
			
		}

		private void menuNewTable_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(CyroTro.WinForms.Properties.Resources.SLibCaptionFormDynamicTableConfirmaIncluirTabela, CyroTro.WinForms.Properties.Resources.SLibCaptionFormDynamicTableNovaTabela, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				NewTable();
			}
		}

		private void menuDelTable_Click(object sender, EventArgs e)
		{
            if (MessageBox.Show(CyroTro.WinForms.Properties.Resources.SLibCaptionFormDynamicTableConfirmaExcluirTabela, CyroTro.WinForms.Properties.Resources.SLibCaptionFormDynamicTableExcluirTabela, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				DeleteTable();
				// After a delete the dialog closes with OK, as after a save.
				DialogResult = DialogResult.OK;
			}
		}

		private void mnuCopyTable_Click(object sender, EventArgs e)
		{
			CopyTable();
		}

		#endregion

		private void SOLRITRAFormDynamicTable_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (!ControlUtils.DesignMode(this))
			{
                // Removing with a new delegate works because delegates for the same method and
                // instance compare equal; without this the static idle events would keep calling
                // into the closed form.
                Application.Idle -= new EventHandler(ApplicationIdle);
                SOLRITRAApplication.Idle -= new EventHandler(ApplicationIdle);
            }
        }


		#region Propriedades
		public int Coligada
		{
			get {return _coligada;}
		}
		
		public string BaseTable
		{
			get {return _baseTable;}
		}

		public string Aplicacao
		{
			get {return _aplicacao;}
		}

		public string TableName
		{
			get {return _tableName;}
		}

		/// <summary>
		/// True while no table name is known, that is before the first successful OK on a new
		/// table.
		/// </summary>
		public bool IsNewTable
		{
			get {return TableName == "";}
		}

		public int NewTableColigada
		{
			get {return _newTableColigada;}
			set {_newTableColigada = value;}
		}

		public string NewTableAplicacao
		{
			get {return _newTableAplicacao;}
			set {_newTableAplicacao = value;}
		}

		public int NewTableFinalidade
		{
			get {return _newTableFinalidade;}
			set {_newTableFinalidade = value;}
        }
		#endregion
    }
}
