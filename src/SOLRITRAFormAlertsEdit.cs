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
		private DataSet dataAlerts;
		private BindingSource bindingSourceAlerts = new BindingSource();
		private BindingSource bindingSourceUsers = new BindingSource();
		private SOLRITRADataGridView gridAlerts = new SOLRITRADataGridView();
		private SOLRITRADataGridView gridUsers = new SOLRITRADataGridView();
		private TextBox txtSQL = new TextBox();
		private Button btnSave = new Button();
		private Button btnClose = new Button();

		public SOLRITRAFormAlertsEdit()
		{
			Text = "Editar alertas";
			ClientSize = new Size(640, 480);
			StartPosition = FormStartPosition.CenterScreen;

			gridAlerts.Dock = DockStyle.Fill;
			gridAlerts.AutoGenerateColumns = false;
			AddColumn(gridAlerts, "CODALERTA", "Alerta", 50);
			AddColumn(gridAlerts, "DESCRICAO", "Descrição", 220);
			AddColumn(gridAlerts, "ACAO", "Ação", 180);
			AddColumn(gridAlerts, "CHAVEPRIMARIA", "Chave primária", 120);
			gridAlerts.AllowUserToAddRows = true;
			gridAlerts.DefaultValuesNeeded += new DataGridViewRowEventHandler(gridAlerts_DefaultValuesNeeded);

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
			gridUsers.AllowUserToAddRows = true;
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
			buttons.Controls.Add(btnClose);
			buttons.Controls.Add(btnSave);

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
			if (DesignMode) return;
			dataAlerts = SOLRITRAAlertClient.ReadAlerts();
			bindingSourceAlerts.DataSource = dataAlerts;
			bindingSourceAlerts.DataMember = "GALERTA";
			bindingSourceUsers.DataSource = bindingSourceAlerts;
			bindingSourceUsers.DataMember = "GALERTA_GALERTAUSUARIO";
			gridAlerts.DataSource = bindingSourceAlerts;
			gridUsers.DataSource = bindingSourceUsers;
			txtSQL.DataBindings.Add("Text", bindingSourceAlerts, "SENTENCASQL", false, DataSourceUpdateMode.OnValidation, "");
		}

		/// <summary>
		/// Um alerta novo recebe o código seguinte ao maior da lista.
		/// </summary>
		private void gridAlerts_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
		{
			object max = dataAlerts.Tables["GALERTA"].Compute("MAX(CODALERTA)", "");
			e.Row.Cells["CODALERTA"].Value = max == DBNull.Value ? 1 : Convert.ToInt32(max) + 1;
		}

		/// <summary>
		/// A linha nova da grade que ainda não foi preenchida é descartada.
		/// </summary>
		private static void EndEdit(DataGridView grid, BindingSource bindingSource)
		{
			DataRowView current = bindingSource.Current as DataRowView;
			if (current != null && current.IsNew && !grid.IsCurrentRowDirty)
				bindingSource.CancelEdit();
			else
				bindingSource.EndEdit();
		}

		/// <summary>
		/// Grava os alertas como estão na tela.
		/// </summary>
		public void Save()
		{
			Validate();
			EndEdit(gridUsers, bindingSourceUsers);
			EndEdit(gridAlerts, bindingSourceAlerts);
			SOLRITRAAlertClient.SaveAlerts(dataAlerts);
			dataAlerts.AcceptChanges();
		}
	}
}
