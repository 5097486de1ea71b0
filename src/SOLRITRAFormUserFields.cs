/*
 * Modal editor for the user-defined fields of one table. The constructor edits a copy: it assigns
 * the caller's SOLRITRAUserFields to internalFields, binds the grid and the detail controls to
 * that copy through one BindingSource, and shows itself; only on OK is the copy assigned back and
 * saved, so Cancel drops every edit. Position and item changes on the BindingSource call
 * UpdateControls, which decides what can be edited for the current field, and item changes also
 * clear values the chosen type does not allow.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CyroTro.Client;

namespace CyroTro.WinForms
{
	public class SOLRITRAFormUserFields : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Working copy that every binding and button handler edits; the caller's object is touched
		/// only after OK.
		/// </summary>
		private CyroTro.WinForms.SOLRITRAUserFields internalFields = null;
		private System.Data.DataTable tableList = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private CyroTro.WinForms.SOLRITRATextBox textBoxNome;
		private CyroTro.WinForms.SOLRITRATextBox textBoxDescricao;
		private CyroTro.WinForms.SOLRITRATextBox textBoxTamanho;
		private CyroTro.WinForms.SOLRITRARadioGroup radioTipo;
		private CyroTro.WinForms.SOLRITRATextBox textBoxDefault;
		private System.Windows.Forms.Button buttonNovo;
		private System.Windows.Forms.DataGridView dataGridView;
		private System.Windows.Forms.BindingSource bindingSource;
		private CyroTro.WinForms.SOLRITRAComboBox comboTabela;
		private System.Windows.Forms.Button buttonDown;
		private System.Windows.Forms.Button buttonUp;
		private System.Windows.Forms.Button buttonEditTable;
		
		/// <summary>
		/// The dialog is shown from inside the constructor, so the call returns only after the user
		/// closes it and the result has been saved or dropped.
		/// </summary>
		public SOLRITRAFormUserFields(SOLRITRAUserFields UserFields)
		{
			InitializeComponent();
			
			internalFields = new SOLRITRAUserFields(SOLRITRASession.Context);
			internalFields.Assign(UserFields);

			tableList = internalFields.GetLookupTableList();
			
			InitBindings();
			
			if (ShowDialog() == DialogResult.OK)
			{
				UserFields.Assign(internalFields);
				UserFields.SaveFields();
			}
		}
		
		/// <summary>
		/// Loads the fields for the given company, application and table, then opens the editor;
		/// creating the form is enough, since its constructor shows it.
		/// </summary>
		public static void EditUserFields(int codColigada, string codAplicacao, string tableName)
		{
			SOLRITRAUserFields userFields = new SOLRITRAUserFields(SOLRITRASession.Context);
			
			userFields.CodColigada = codColigada;
			userFields.CodAplicacao = codAplicacao;
			userFields.TableName = tableName;
			
			userFields.LoadFields();
			
			new SOLRITRAFormUserFields(userFields);
		}

        protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Visual Designer
		[System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormUserFields));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.dataGridView = new System.Windows.Forms.DataGridView();
			this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.buttonNovo = new System.Windows.Forms.Button();
			this.buttonDown = new System.Windows.Forms.Button();
			this.buttonUp = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.buttonEditTable = new System.Windows.Forms.Button();
			this.comboTabela = new CyroTro.WinForms.SOLRITRAComboBox();
			this.textBoxDefault = new CyroTro.WinForms.SOLRITRATextBox();
			this.textBoxTamanho = new CyroTro.WinForms.SOLRITRATextBox();
			this.radioTipo = new CyroTro.WinForms.SOLRITRARadioGroup();
			this.textBoxDescricao = new CyroTro.WinForms.SOLRITRATextBox();
			this.textBoxNome = new CyroTro.WinForms.SOLRITRATextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.dataGridView);
			this.groupBox1.Controls.Add(this.buttonNovo);
			this.groupBox1.Controls.Add(this.buttonDown);
			this.groupBox1.Controls.Add(this.buttonUp);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// dataGridView
			// 
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToDeleteRows = false;
			this.dataGridView.AllowUserToResizeColumns = false;
			this.dataGridView.AllowUserToResizeRows = false;
			this.dataGridView.AutoGenerateColumns = false;
			this.dataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			resources.ApplyResources(this.dataGridView, "dataGridView");
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dataGridView.DataSource = this.bindingSource;
			this.dataGridView.MultiSelect = false;
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.ReadOnly = true;
			this.dataGridView.RowHeadersVisible = false;
			this.dataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView.ShowEditingIcon = false;

			this.bindingSource.PositionChanged += new System.EventHandler(this.bindingSource_PositionChanged);
			this.bindingSource.CurrentItemChanged += new System.EventHandler(this.bindingSource_CurrentItemChanged);
			// 
			// buttonNovo
			// 
			resources.ApplyResources(this.buttonNovo, "buttonNovo");
			this.buttonNovo.Name = "buttonNovo";
			this.buttonNovo.Click += new System.EventHandler(this.buttonNovo_Click);
			// 
			// buttonDown
			// 
			resources.ApplyResources(this.buttonDown, "buttonDown");
			this.buttonDown.Name = "buttonDown";
			this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
			// 
			// buttonUp
			// 
			resources.ApplyResources(this.buttonUp, "buttonUp");
			this.buttonUp.Name = "buttonUp";
			this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.buttonEditTable);
			this.groupBox2.Controls.Add(this.comboTabela);
			this.groupBox2.Controls.Add(this.textBoxDefault);
			this.groupBox2.Controls.Add(this.textBoxTamanho);
			this.groupBox2.Controls.Add(this.radioTipo);
			this.groupBox2.Controls.Add(this.textBoxDescricao);
			this.groupBox2.Controls.Add(this.textBoxNome);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// buttonEditTable
            // 
            resources.ApplyResources(this.buttonEditTable, "buttonEditTable");
			this.buttonEditTable.Name = "buttonEditTable";
			this.buttonEditTable.Click += new System.EventHandler(this.buttonEditTable_Click);
			// 
			// comboTabela
			// 
			this.comboTabela.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboTabela.IncludeDbNull = true;
			this.comboTabela.Label.Caption = "Tabela dinâmica";
			this.comboTabela.Label.Width = 84;
			resources.ApplyResources(this.comboTabela, "comboTabela");
			this.comboTabela.Name = "comboTabela";
			this.comboTabela.SelectedValueChanged += new System.EventHandler(this.comboTabela_SelectedValueChanged);
			// 
			// textBoxDefault
			// 
			resources.ApplyResources(this.textBoxDefault, "textBoxDefault");
			this.textBoxDefault.ForeColor = System.Drawing.SystemColors.ControlText;
			this.textBoxDefault.Label.Caption = "Valor Default";
			this.textBoxDefault.Label.Width = 67;
			this.textBoxDefault.Name = "textBoxDefault";
			// 
			// textBoxTamanho
			// 
			resources.ApplyResources(this.textBoxTamanho, "textBoxTamanho");
			this.textBoxTamanho.ForeColor = System.Drawing.SystemColors.ControlText;
			this.textBoxTamanho.Label.Caption = "Tamanho";
			this.textBoxTamanho.Label.Width = 51;
			this.textBoxTamanho.Name = "textBoxTamanho";
			// 
			// radioTipo
			// 
			this.radioTipo.Columns = 3;
			this.radioTipo.Items.AddRange(new object[] {
            resources.GetString("radioTipo.Items"),
            resources.GetString("radioTipo.Items1"),
            resources.GetString("radioTipo.Items2"),
            resources.GetString("radioTipo.Items3"),
            resources.GetString("radioTipo.Items4")});
			resources.ApplyResources(this.radioTipo, "radioTipo");
			this.radioTipo.Name = "radioTipo";
			this.radioTipo.TabStop = false;
			// 
			// textBoxDescricao
			// 
			resources.ApplyResources(this.textBoxDescricao, "textBoxDescricao");
			this.textBoxDescricao.ForeColor = System.Drawing.SystemColors.ControlText;
			this.textBoxDescricao.Label.Caption = "Descrição";
			this.textBoxDescricao.Label.Width = 54;
			this.textBoxDescricao.Name = "textBoxDescricao";
			// 
			// textBoxNome
			// 
			this.textBoxNome.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.textBoxNome, "textBoxNome");
			this.textBoxNome.ForeColor = System.Drawing.SystemColors.ControlText;
			this.textBoxNome.Label.Caption = "Nome";
			this.textBoxNome.Label.Width = 34;
			this.textBoxNome.Name = "textBoxNome";
			this.textBoxNome.ReadOnly = true;
			this.textBoxNome.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxNome_KeyPress);
			// 
			// buttonOK
			// 
            resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// SOLRITRAFormUserFields
			// 
            resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SOLRITRAFormUserFields";
			this.ShowInTaskbar = false;
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		
		private void InitBindings()
		{
			this.dataGridView.AutoGenerateColumns = false;
			System.Windows.Forms.DataGridViewTextBoxColumn column = new System.Windows.Forms.DataGridViewTextBoxColumn();
			
			column.HeaderText = "Nome";
			column.DataPropertyName = "Caption";
			
			column.Resizable = DataGridViewTriState.False;
			column.SortMode = DataGridViewColumnSortMode.NotSortable;
			column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			
			this.dataGridView.Columns.Add(column);
			
			// The binding source lists the items of internalFields; the handlers below cast
			// Current to SOLRITRAUserField.
			this.bindingSource.DataSource = internalFields;
			this.textBoxNome.DataBindings.Add("Text", this.bindingSource, "FieldName");
			this.textBoxDescricao.DataBindings.Add("Text", this.bindingSource, "Caption");
			this.radioTipo.Values.BeginUpdate();
			try
			{
				// Five values are added, as many as the captions placed in radioTipo.Items by
				// InitializeComponent.
				this.radioTipo.Values.Clear();
				this.radioTipo.Values.Add(SOLRITRAUserFieldType.Date);
				this.radioTipo.Values.Add(SOLRITRAUserFieldType.DateTime);
				this.radioTipo.Values.Add(SOLRITRAUserFieldType.Float);
				this.radioTipo.Values.Add(SOLRITRAUserFieldType.Memo);
				this.radioTipo.Values.Add(SOLRITRAUserFieldType.Integer);
			}
			finally
			{
				this.radioTipo.Values.EndUpdate();
			}
			this.radioTipo.DataBindings.Add("Value", this.bindingSource, "FieldType");
			this.textBoxTamanho.DataBindings.Add("Text", this.bindingSource, "Size");
			this.textBoxDefault.DataBindings.Add("Text", this.bindingSource, "DefaultValue");
			this.comboTabela.DataSource = this.tableList;
			// The table code is both shown and stored, and SelectedValue is bound to the field's
			// LookupTable.
			this.comboTabela.DisplayMember = "CODIGO";
			this.comboTabela.ValueMember = "CODIGO";
			this.comboTabela.DataBindings.Add("SelectedValue", this.bindingSource, "LookupTable");
		}
		
		private void UpdateControls()
		{
			// Under Mono PositionChanged also comes while the list is being bound and no row is
			// current yet.
			if (this.bindingSource.Position >= 0)
			{
				SOLRITRAUserField field = (SOLRITRAUserField)this.bindingSource.Current;
				// Name and type can be set only on a new field, size only on a new Memo field, and
				// the table combo only on a Memo of size 10.
				this.textBoxNome.ReadOnly = !field.IsNew;
				this.textBoxDescricao.ReadOnly = false;
				this.textBoxDefault.ReadOnly = false;
				this.radioTipo.Enabled = field.IsNew;
				// Up is off on the first row and Down on the last: with 3 fields and Position 2,
				// Up is on and Down is off.
				this.buttonUp.Enabled = this.bindingSource.Position > 0;
				this.buttonDown.Enabled = this.bindingSource.Position < (this.bindingSource.Count - 1);
				this.textBoxTamanho.ReadOnly = !field.IsNew || field.FieldType != SOLRITRAUserFieldType.Memo;
				this.comboTabela.Enabled = (field.FieldType == SOLRITRAUserFieldType.Memo) && (field.Size == 10);
            }
            else
            {
                this.textBoxNome.ReadOnly = true;
                this.textBoxTamanho.ReadOnly = true;
                this.textBoxDescricao.ReadOnly = true;
                this.textBoxDefault.ReadOnly = true;
                this.radioTipo.Enabled = false;
                this.comboTabela.Enabled = false;
                this.buttonUp.Enabled = false;
                this.buttonDown.Enabled = false;
            }
		}
		
		private void buttonUp_Click(object sender, System.EventArgs e)
		{
			// Current must be read before Position changes; Move puts the field one slot higher,
			// the position follows it, and ResetBindings redraws the list. Up is enabled only when
			// Position > 0, so the target is never negative.
			internalFields.Move((SOLRITRAUserField)this.bindingSource.Current, this.bindingSource.Position - 1);
			this.bindingSource.Position--;
			this.bindingSource.ResetBindings(false);
		}
		
		private void buttonDown_Click(object sender, System.EventArgs e)
		{
			// Same steps as buttonUp_Click one slot lower; Down is enabled only when a row
			// follows.
			internalFields.Move((SOLRITRAUserField)this.bindingSource.Current, this.bindingSource.Position + 1);
			this.bindingSource.Position++;
			this.bindingSource.ResetBindings(false);
		}
		
		private void buttonNovo_Click(object sender, System.EventArgs e)
		{
			// AddNew asks the bound list for a new field and makes it current.
			this.bindingSource.AddNew();
		}
		
		private void bindingSource_PositionChanged(object sender, System.EventArgs e)
		{
			UpdateControls();
		}
		
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes the modal dialog and hands control back to the
			// constructor.
			this.DialogResult = DialogResult.OK;
		}
		
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
		
		private void comboTabela_SelectedValueChanged(object sender, System.EventArgs e)
		{
			// With a table picked, its APLICACAO and CODCOLIGADA are copied onto the current
			// field, a null company becoming 0; with the empty entry both are cleared. Nothing is
			// written on an empty list.
			if (this.bindingSource.Count > 0)
			{
				if ((this.comboTabela.SelectedValue != null) && (this.comboTabela.SelectedValue != DBNull.Value))
				{
					DataRow dataRow = tableList.Rows[this.comboTabela.SelectedIndex];
					if (dataRow != null)
					{
						SOLRITRAUserField field = (SOLRITRAUserField) this.bindingSource.Current;						
						field.LookupTableAplicacao = Convert.ToString(dataRow["APLICACAO"]);
						field.LookupTableColigada = dataRow["CODCOLIGADA"] != DBNull.Value ? Convert.ToInt32(dataRow["CODCOLIGADA"]) : 0;
                    }
                }
                else
                {
                    SOLRITRAUserField field = (SOLRITRAUserField) this.bindingSource.Current;						
                    field.LookupTableAplicacao = "";
                    field.LookupTableColigada = 0;
                }
            }
        }

        private void bindingSource_CurrentItemChanged(object sender, System.EventArgs e)
        {
            UpdateControls();
            
            if (this.bindingSource.Count > 0)
            {
                SOLRITRAUserField field = (SOLRITRAUserField)this.bindingSource.Current;
		
                // Campos do tipo diferente de Texto não permitem estes campos
                bool changed = false;             
                // For a new field, a type other than Memo forces Size to 0, e.g. switching a Memo
                // of size 50 to Integer; a lookup table survives only on a Memo of size 10, so
                // changing that size to 20 clears the table with its company and application.
                if (field.IsNew && (field.FieldType != SOLRITRAUserFieldType.Memo) && (field.Size != 0))
                {
                    field.Size = 0;
                    changed = true;
                }
                if (field.IsNew && (field.LookupTable != "") && 
                    ((field.FieldType != SOLRITRAUserFieldType.Memo) ||
                     (field.Size != 10)))
                {
                    field.LookupTable = "";
                    field.LookupTableAplicacao = "";
                    field.LookupTableColigada = 0;
                    changed = true;
                }
                // Bindings are refreshed only when a value was reset, so the controls show the
                // cleared values.
                if (changed)
                    bindingSource.ResetBindings(false);
            }
        }

        private void textBoxNome_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Only letters, digits and control keys such as Backspace reach the box, which
            // upper-cases what gets through.
            if (!Char.IsLetterOrDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
                e.Handled = true;
        }

        private void buttonEditTable_Click(object sender, System.EventArgs e)
        {
            if (this.bindingSource.Count > 0)
            {
                SOLRITRAUserField field = (SOLRITRAUserField) this.bindingSource.Current;
                SOLRITRAFormDynamicTable form = null;
                
                // An existing table opens with its own company and application, and the new-table
                // company and application are set to this editor's; without one, an empty name
                // opens the form with this editor's company and application.
                if (field.LookupTable != "")
                {
                    form = new SOLRITRAFormDynamicTable("GCONSIST", field.LookupTableColigada, field.LookupTableAplicacao, field.LookupTable);
                    form.NewTableColigada = internalFields.CodColigada;
                    form.NewTableAplicacao = internalFields.CodAplicacao;
                }
                else
                    form = new SOLRITRAFormDynamicTable("GCONSIST", internalFields.CodColigada, internalFields.CodAplicacao, "");
                
                using (form)
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        // The list is reloaded only after a new table was created, so the new table
                        // can be picked. OK stores the new name, so IsNewTable is false by then.
                        if (form.TableName != field.LookupTable)
                            this.comboTabela.DataSource = this.tableList = internalFields.GetLookupTableList();
                    }
                }
            }
        }
	}
}
