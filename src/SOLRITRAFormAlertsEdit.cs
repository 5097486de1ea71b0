/*
 * Edits alert definitions kept in one DataSet read through SOLRITRAAlertClient. The upper grid
 * binds to the GALERTA table, the SQL box follows the current alert row, and the users grid shows
 * that row's children through the GALERTA_GALERTAUSUARIO relation. All binding is wired in the
 * Load handler, and new alert rows get their code from the TableNewRow handler. Save commits
 * pending edits in both binding sources, sends the whole DataSet, and then marks every row
 * unchanged.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Edição dos alertas: descrição, action que abre os registros, colunas da chave, a sentença
	/// SQL cujas linhas disparam o alerta e os usuários que o recebem.
	/// </summary>
	public class SOLRITRAFormAlertsEdit : SOLRITRAForm, IRMSFormAlertsEdit
	{
		/// <summary>
		/// Filled only in the Load handler; it holds both tables and the relation that the users
		/// grid binds through.
		/// </summary>
		private DataSet dataAlerts;
		private SOLRITRABindingSource bindingSourceAlerts = new SOLRITRABindingSource();
		/// <summary>
		/// Its data source is bindingSourceAlerts, so its rows follow whichever alert is current.
		/// </summary>
		private SOLRITRABindingSource bindingSourceUsers = new SOLRITRABindingSource();
		private SOLRITRADataGridView gridAlerts = new SOLRITRADataGridView();
		private SOLRITRADataGridView gridUsers = new SOLRITRADataGridView();
		private TextBox txtSQL = new TextBox();
		private Button btnSave = new Button();
		private Button btnClose = new Button();
		private Button btnNewAlert = new Button();
		private Button btnNewUser = new Button();

		public SOLRITRAFormAlertsEdit()
		{
			Text = "Editar alertas";
			ClientSize = new Size(640, 480);
			StartPosition = FormStartPosition.CenterScreen;

			gridAlerts.Dock = DockStyle.Fill;
			// With automatic columns off, only the columns added by AddColumn appear; their names
			// double as the cell keys, such as "DESCRICAO", used by the add-alert button.
			gridAlerts.AutoGenerateColumns = false;
			AddColumn(gridAlerts, "CODALERTA", "Alerta", 50);
			AddColumn(gridAlerts, "DESCRICAO", "Descrição", 220);
			AddColumn(gridAlerts, "ACAO", "Ação", 180);
			AddColumn(gridAlerts, "CHAVEPRIMARIA", "Chave primária", 120);
			// A linha nova de um grid ligado não inclui no Mono (confirma a linha e inclui outra):
			// os botões incluem.
			gridAlerts.AllowUserToAddRows = false;

			Label lblSQL = new Label();
			lblSQL.Text = "Sentença SQL:";
			lblSQL.Dock = DockStyle.Top;
			lblSQL.Height = 18;
			txtSQL.Multiline = true;
			txtSQL.ScrollBars = ScrollBars.Vertical;
			txtSQL.Dock = DockStyle.Fill;
			txtSQL.Name = "txtSQL";

			Label lblUsers = new Label();
			lblUsers.Text = "Usuários:";
			lblUsers.Dock = DockStyle.Top;
			lblUsers.Height = 18;
			gridUsers.Dock = DockStyle.Fill;
			gridUsers.AutoGenerateColumns = false;
			AddColumn(gridUsers, "CODUSUARIO", "Usuário", 150);
			gridUsers.AllowUserToAddRows = false;
			gridUsers.AllowUserToDeleteRows = true;

			SplitContainer bottom = new SplitContainer();
			bottom.Dock = DockStyle.Fill;
			bottom.Panel1.Controls.Add(txtSQL);
			bottom.Panel1.Controls.Add(lblSQL);
			bottom.Panel2.Controls.Add(gridUsers);
			bottom.Panel2.Controls.Add(lblUsers);

			SplitContainer split = new SplitContainer();
			split.Dock = DockStyle.Fill;
			split.Orientation = Orientation.Horizontal;
			split.Panel1.Controls.Add(gridAlerts);
			split.Panel2.Controls.Add(bottom);

			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 34;
			btnClose.Text = "Fechar";
			btnClose.Click += delegate { Close(); };
			btnSave.Text = "Salvar";
			btnSave.Click += delegate { Save(); };
			btnNewAlert.Text = "Incluir alerta";
			btnNewAlert.AutoSize = true;
			// AddNew ends in DataTable.NewRow, which raises TableNewRow, so the row already has
			// its CODALERTA. The cursor is therefore moved to the description column.
			btnNewAlert.Click += delegate { bindingSourceAlerts.AddNew(); gridAlerts.Focus(); gridAlerts.CurrentCell = gridAlerts.CurrentRow.Cells["DESCRICAO"]; };
			// Os usuários pertencem a um alerta já confirmado.
			btnNewUser.Text = "Incluir usuário";
			btnNewUser.AutoSize = true;
			btnNewUser.Click += delegate { bindingSourceAlerts.EndEdit(); bindingSourceUsers.AddNew(); gridUsers.Focus(); };
			buttons.Controls.Add(btnClose);
			buttons.Controls.Add(btnSave);
			buttons.Controls.Add(btnNewUser);
			buttons.Controls.Add(btnNewAlert);

			Controls.Add(split);
			Controls.Add(buttons);
			Load += new EventHandler(SOLRITRAFormAlertsEdit_Load);
		}

		private static void AddColumn(DataGridView grid, string name, string header, int width)
		{
			DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
			column.DataPropertyName = name;
			column.Name = name;
			column.HeaderText = header;
			column.Width = width;
			grid.Columns.Add(column);
		}

		private void SOLRITRAFormAlertsEdit_Load(object sender, EventArgs e)
		{
			// In the designer there is no server to read from, so nothing is bound.
			if (DesignMode) return;
			dataAlerts = SOLRITRAAlertClient.ReadAlerts();
			// Hooked before binding, so every row created through the grid or AddNew gets a code.
			dataAlerts.Tables["GALERTA"].TableNewRow += new DataTableNewRowEventHandler(GALERTA_TableNewRow);
			bindingSourceAlerts.DataSource = dataAlerts;
			bindingSourceAlerts.DataMember = "GALERTA";
			bindingSourceUsers.DataSource = bindingSourceAlerts;
			// The DataMember is the relation name, so only child rows of the current alert are
			// listed and rows added here belong to it.
			bindingSourceUsers.DataMember = "GALERTA_GALERTAUSUARIO";
			// O usuário incluído fica no alerta que se deixa.
			bindingSourceAlerts.CurrentChanged += delegate { bindingSourceUsers.EndEdit(); };
			gridAlerts.DataSource = bindingSourceAlerts;
			gridUsers.DataSource = bindingSourceUsers;
			// With OnValidation, the text reaches SENTENCASQL only when the box validates; this is
			// why Save calls Validate first. A DBNull value is shown as "".
			txtSQL.DataBindings.Add("Text", bindingSourceAlerts, "SENTENCASQL", false, DataSourceUpdateMode.OnValidation, "");
		}

		/// <summary>
		/// Um alerta novo recebe o código seguinte ao maior da lista.
		/// </summary>
		private void GALERTA_TableNewRow(object sender, DataTableNewRowEventArgs e)
		{
			// Compute returns DBNull when the table has no rows. Example: codes 3 and 7 give 8 for
			// the new row, and an empty table gives 1.
			object max = dataAlerts.Tables["GALERTA"].Compute("MAX(CODALERTA)", "");
			e.Row["CODALERTA"] = max == DBNull.Value ? 1 : Convert.ToInt32(max) + 1;
		}

		/// <summary>
		/// Grava os alertas como estão na tela.
		/// </summary>
		public void Save()
		{
			// Validation of the focused control flushes the OnValidation binding of the SQL box
			// into the current row.
			Validate();
			// Pending user and alert edits are committed into the tables so that they are part of
			// the DataSet being sent.
			bindingSourceUsers.EndEdit();
			bindingSourceAlerts.EndEdit();
			SOLRITRAAlertClient.SaveAlerts(dataAlerts);
			// Reached only if SaveAlerts returns; if it throws, the changes stay pending in the
			// DataSet.
			dataAlerts.AcceptChanges();
		}
	}
}
