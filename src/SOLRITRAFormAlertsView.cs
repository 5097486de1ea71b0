/*
 * Form that lists the current user's fired alerts in an upper grid and, for the selected alert,
 * its data in a lower grid. On load it fetches a hashtable of alerts keyed by code, copies each
 * one into the TableAlerts table and binds it. Each change of position on the alert navigator
 * rebinds the detail grid to that alert's data. Double-clicking a detail row collects the values
 * of the alert's primary-key columns and runs the alert's action with them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Principal;

using CyroTro.Exceptions;

namespace CyroTro.WinForms
{
	public class SOLRITRAFormAlertsView : SOLRITRAForm, IRMSFormAlertsView
	{
		private SOLRITRADataGridView gridAlerts;
		private SOLRITRADataGridView gridDetails;
		private System.Windows.Forms.BindingNavigator bindingNavigatorAlerts;
		private System.Windows.Forms.ToolStripLabel bindingNavigatorCountItem;
		private System.Windows.Forms.ToolStripButton bindingNavigatorMoveFirstItem;
		private System.Windows.Forms.ToolStripButton bindingNavigatorMovePreviousItem;
		private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator;
		private System.Windows.Forms.ToolStripTextBox bindingNavigatorPositionItem;
		private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator1;
		private System.Windows.Forms.ToolStripButton bindingNavigatorMoveNextItem;
		private System.Windows.Forms.ToolStripButton bindingNavigatorMoveLastItem;
		private System.Windows.Forms.BindingSource bindingSourceAlerts;
		private System.Windows.Forms.BindingSource bindingSourceDetails;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.ComponentModel.IContainer components = null;
		private System.Data.DataSet dataSetAlerts;
		private System.Data.DataTable Alerts;
		private System.Data.DataColumn CodAlertaColumn;
		private System.Data.DataColumn DescricaoColumn;
		private System.Data.DataColumn ActionColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn codAlertaDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn descricaoDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn actionDataGridViewTextBoxColumn;

		/// <summary>
		/// Maps an int alert code to its AlertInfo. It stays null until Load and is kept so that
		/// later lookups by code can reach an alert's data and action.
		/// </summary>
		private Hashtable firedAlerts = null;
		/// <summary>
		/// Blocks ShowAlertData during Load, while the table is being filled and rebound, which can
		/// fire PositionChanged early. It becomes true only once binding is done.
		/// </summary>
		private bool showData = false;

		public SOLRITRAFormAlertsView()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormAlertsView));
			this.gridAlerts = new CyroTro.WinForms.SOLRITRADataGridView();
			this.codAlertaDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.descricaoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.actionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.bindingSourceAlerts = new System.Windows.Forms.BindingSource(this.components);
			this.dataSetAlerts = new System.Data.DataSet();
			this.Alerts = new System.Data.DataTable();
			this.CodAlertaColumn = new System.Data.DataColumn();
			this.DescricaoColumn = new System.Data.DataColumn();
			this.ActionColumn = new System.Data.DataColumn();
			this.gridDetails = new CyroTro.WinForms.SOLRITRADataGridView();
			this.bindingSourceDetails = new System.Windows.Forms.BindingSource(this.components);
			this.bindingNavigatorAlerts = new System.Windows.Forms.BindingNavigator(this.components);
			this.bindingNavigatorCountItem = new System.Windows.Forms.ToolStripLabel();
			this.bindingNavigatorMoveFirstItem = new System.Windows.Forms.ToolStripButton();
			this.bindingNavigatorMovePreviousItem = new System.Windows.Forms.ToolStripButton();
			this.bindingNavigatorSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.bindingNavigatorPositionItem = new System.Windows.Forms.ToolStripTextBox();
			this.bindingNavigatorSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.bindingNavigatorMoveNextItem = new System.Windows.Forms.ToolStripButton();
			this.bindingNavigatorMoveLastItem = new System.Windows.Forms.ToolStripButton();
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			((System.ComponentModel.ISupportInitialize)(this.gridAlerts)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bindingSourceAlerts)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSetAlerts)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Alerts)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bindingSourceDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bindingNavigatorAlerts)).BeginInit();
			this.bindingNavigatorAlerts.SuspendLayout();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// gridAlerts
			// 
			this.gridAlerts.AllowUserToAddRows = false;
			this.gridAlerts.AllowUserToDeleteRows = false;
			this.gridAlerts.AllowUserToOrderColumns = true;
			this.gridAlerts.AutoGenerateColumns = false;
			this.gridAlerts.Columns.Add(this.codAlertaDataGridViewTextBoxColumn);
			this.gridAlerts.Columns.Add(this.descricaoDataGridViewTextBoxColumn);
			this.gridAlerts.Columns.Add(this.actionDataGridViewTextBoxColumn);
			this.gridAlerts.DataSource = this.bindingSourceAlerts;
			resources.ApplyResources(this.gridAlerts, "gridAlerts");
			this.gridAlerts.Name = "gridAlerts";
			// 
			// codAlertaDataGridViewTextBoxColumn
			// 
			this.codAlertaDataGridViewTextBoxColumn.DataPropertyName = "CodAlerta";
			resources.ApplyResources(this.codAlertaDataGridViewTextBoxColumn, "codAlertaDataGridViewTextBoxColumn");
			this.codAlertaDataGridViewTextBoxColumn.Name = "CodAlerta";
			// 
			// descricaoDataGridViewTextBoxColumn
			// 
			this.descricaoDataGridViewTextBoxColumn.DataPropertyName = "Descricao";
			resources.ApplyResources(this.descricaoDataGridViewTextBoxColumn, "descricaoDataGridViewTextBoxColumn");
			this.descricaoDataGridViewTextBoxColumn.Name = "Descricao";
			// 
			// actionDataGridViewTextBoxColumn
			// 
			this.actionDataGridViewTextBoxColumn.DataPropertyName = "Action";
			resources.ApplyResources(this.actionDataGridViewTextBoxColumn, "actionDataGridViewTextBoxColumn");
			this.actionDataGridViewTextBoxColumn.Name = "Action";
			// 
			// bindingSourceAlerts
			// 
			this.bindingSourceAlerts.DataSource = this.dataSetAlerts;
			this.bindingSourceAlerts.DataMember = "TableAlerts";
			this.bindingSourceAlerts.PositionChanged += new System.EventHandler(this.bindingSourceAlerts_PositionChanged);
			// 
			// dataSetAlerts
			// 
			this.dataSetAlerts.DataSetName = "NewDataSet";
			this.dataSetAlerts.Tables.AddRange(new System.Data.DataTable[] {
            this.Alerts});
			// 
			// Alerts
			// 
			this.Alerts.Columns.AddRange(new System.Data.DataColumn[] {
            this.CodAlertaColumn,
            this.DescricaoColumn,
            this.ActionColumn});
			this.Alerts.TableName = "TableAlerts";
			// 
			// CodAlertaColumn
			// 
			this.CodAlertaColumn.Caption = "Alerta";
			this.CodAlertaColumn.ColumnName = "CodAlerta";
			// 
			// DescricaoColumn
			// 
			this.DescricaoColumn.Caption = "Descrição";
			this.DescricaoColumn.ColumnName = "Descricao";
			// 
			// ActionColumn
			// 
			this.ActionColumn.Caption = "Ação";
			this.ActionColumn.ColumnMapping = System.Data.MappingType.Hidden;
			this.ActionColumn.ColumnName = "Action";
			// 
			// gridDetails
			// 
			this.gridDetails.AllowUserToAddRows = false;
			this.gridDetails.AllowUserToDeleteRows = false;
			this.gridDetails.AllowUserToOrderColumns = true;
			this.gridDetails.AutoGenerateColumns = false;
			this.gridDetails.DataSource = this.bindingSourceDetails;
			resources.ApplyResources(this.gridDetails, "gridDetails");
			this.gridDetails.Name = "gridDetails";
			this.gridDetails.DoubleClick += new System.EventHandler(this.gridDetails_DoubleClick);
			// 
			// bindingNavigatorAlerts
			// 
			this.bindingNavigatorAlerts.AddNewItem = null;
			this.bindingNavigatorAlerts.BindingSource = this.bindingSourceAlerts;
			this.bindingNavigatorAlerts.CountItem = this.bindingNavigatorCountItem;
			this.bindingNavigatorAlerts.CountItemFormat = "of {0}";
			this.bindingNavigatorAlerts.DeleteItem = null;
			this.bindingNavigatorAlerts.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bindingNavigatorMoveFirstItem,
            this.bindingNavigatorMovePreviousItem,
            this.bindingNavigatorSeparator,
            this.bindingNavigatorPositionItem,
            this.bindingNavigatorCountItem,
            this.bindingNavigatorSeparator1,
            this.bindingNavigatorMoveNextItem,
            this.bindingNavigatorMoveLastItem});
			resources.ApplyResources(this.bindingNavigatorAlerts, "bindingNavigatorAlerts");
			this.bindingNavigatorAlerts.MoveFirstItem = this.bindingNavigatorMoveFirstItem;
			this.bindingNavigatorAlerts.MoveLastItem = this.bindingNavigatorMoveLastItem;
			this.bindingNavigatorAlerts.MoveNextItem = this.bindingNavigatorMoveNextItem;
			this.bindingNavigatorAlerts.MovePreviousItem = this.bindingNavigatorMovePreviousItem;
			this.bindingNavigatorAlerts.Name = "bindingNavigatorAlerts";
			this.bindingNavigatorAlerts.PositionItem = this.bindingNavigatorPositionItem;
			// 
			// bindingNavigatorCountItem
			// 
			this.bindingNavigatorCountItem.Name = "bindingNavigatorCountItem";
			resources.ApplyResources(this.bindingNavigatorCountItem, "bindingNavigatorCountItem");
			// 
			// bindingNavigatorMoveFirstItem
			// 
			this.bindingNavigatorMoveFirstItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.bindingNavigatorMoveFirstItem, "bindingNavigatorMoveFirstItem");
			this.bindingNavigatorMoveFirstItem.Name = "bindingNavigatorMoveFirstItem";
			// 
			// bindingNavigatorMovePreviousItem
			// 
			this.bindingNavigatorMovePreviousItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.bindingNavigatorMovePreviousItem, "bindingNavigatorMovePreviousItem");
			this.bindingNavigatorMovePreviousItem.Name = "bindingNavigatorMovePreviousItem";
			// 
			// bindingNavigatorSeparator
			// 
			this.bindingNavigatorSeparator.Name = "bindingNavigatorSeparator";
			// 
			// bindingNavigatorPositionItem
			// 
			this.bindingNavigatorPositionItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this.bindingNavigatorPositionItem.Name = "bindingNavigatorPositionItem";
			resources.ApplyResources(this.bindingNavigatorPositionItem, "bindingNavigatorPositionItem");
			// 
			// bindingNavigatorSeparator1
			// 
			this.bindingNavigatorSeparator1.Name = "bindingNavigatorSeparator1";
			// 
			// bindingNavigatorMoveNextItem
			// 
			this.bindingNavigatorMoveNextItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.bindingNavigatorMoveNextItem, "bindingNavigatorMoveNextItem");
			this.bindingNavigatorMoveNextItem.Name = "bindingNavigatorMoveNextItem";
			// 
			// bindingNavigatorMoveLastItem
			// 
			this.bindingNavigatorMoveLastItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.bindingNavigatorMoveLastItem, "bindingNavigatorMoveLastItem");
			this.bindingNavigatorMoveLastItem.Name = "bindingNavigatorMoveLastItem";
			// 
			// splitContainer
			// 
			resources.ApplyResources(this.splitContainer, "splitContainer");
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.gridAlerts);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.gridDetails);
			// 
			// SOLRITRAFormAlertsView
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.bindingNavigatorAlerts);
			this.Name = "SOLRITRAFormAlertsView";
			this.Load += new System.EventHandler(this.SOLRITRAFormAlertsView_Load);
			((System.ComponentModel.ISupportInitialize)(this.gridAlerts)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bindingSourceAlerts)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSetAlerts)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Alerts)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bindingSourceDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bindingNavigatorAlerts)).EndInit();
			this.bindingNavigatorAlerts.ResumeLayout(false);
			this.bindingNavigatorAlerts.PerformLayout();
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#region Eventos do Form
		private void SOLRITRAFormAlertsView_Load(object sender, EventArgs e)
		{
			// Returns before calling the alert service when the form is hosted in the designer.
			if (DesignMode) return;

			showData = false;
			
			// The context principal must be a GenericPrincipal, or this cast throws. Alerts are
			// fetched by the identity name.
			firedAlerts = SOLRITRAAlertClient.GetUserAlerts(((GenericPrincipal)SOLRITRAContextManager.Principal).Identity.Name);
			// With no alerts returned, both grids stay empty and showData remains false.
			if (firedAlerts != null)
			{
				// Clears rows left from a previous load before refilling.
				this.dataSetAlerts.Clear();
				System.Data.DataTable tbl = this.dataSetAlerts.Tables[0];

				int codAlerta;
				AlertInfo alert;
				DataRow row;
				foreach (DictionaryEntry item in firedAlerts)
				{
					codAlerta = (int)item.Key;

					alert = (AlertInfo)item.Value;

					row = tbl.NewRow();
					// The column values come from the AlertInfo, not from the hashtable key.
					row["CodAlerta"] = alert.CodAlerta;
					row["Action"] = alert.Action;
					row["Descricao"] = alert.Description;
					tbl.Rows.Add(row);
				}
				this.bindingSourceAlerts.DataSource = this.dataSetAlerts;
				this.bindingSourceAlerts.DataMember = tbl.TableName;

				this.gridAlerts.AutoGenerateColumns = true;
				this.gridAlerts.DataSource = this.bindingSourceAlerts;

				// showData is still false while the position is reset here, so ShowAlertData is
				// called explicitly afterwards to fill the detail grid for the first row.
				this.bindingSourceAlerts.Position = 0;

				showData = true;
				ShowAlertData();
			}
		}
		#endregion
		#region Métodos (privados)
		private void ShowAlertData()
		{
			if (! showData) return;

			if (this.bindingSourceAlerts.Count > 0)
			{
				// CodAlerta has no DataType set, so it holds text. An alert with code 12 is stored
				// as "12" and converted back to 12, so it matches the boxed int key in
				// firedAlerts.
				DataRowView drv = (DataRowView)this.bindingSourceAlerts[this.bindingSourceAlerts.Position];
				int codAlerta = Convert.ToInt32(drv["CodAlerta"]);

				if (firedAlerts.Contains(codAlerta))
				{
					AlertInfo alert = (AlertInfo)firedAlerts[codAlerta];

					// Binds to the first table of the alert's data, so that DataSet needs at least
					// one table.
					this.bindingSourceDetails.DataSource = alert.Data;
					this.bindingSourceDetails.DataMember = alert.Data.Tables[0].TableName;

					this.gridDetails.AutoGenerateColumns = true;
					this.gridDetails.DataSource = this.bindingSourceDetails;
				}
			}
		}
		#endregion
		#region Eventos dos controles
		private void bindingSourceAlerts_PositionChanged(object sender, EventArgs e)
		{
			ShowAlertData();
		}

		private void gridDetails_DoubleClick(object sender, EventArgs e)
		{
			if (this.bindingSourceAlerts.Count > 0)
			{
				DataRowView drv = (DataRowView)this.bindingSourceAlerts[this.bindingSourceAlerts.Position];
				int codAlerta = Convert.ToInt32(drv["CodAlerta"]);

				if (firedAlerts.Contains(codAlerta))
				{
					AlertInfo alert = (AlertInfo)firedAlerts[codAlerta];

					// An alert with an empty primary key offers no drill-down on double-click.
					if (alert.PrimaryKey != "")
					{
						string pk = alert.PrimaryKey;
						// With a primary key of "A;B", the current detail row gives two values,
						// its A and B column values, passed in that order.
						string[] aPK = pk.Split(';');

						object[] ids = new object[aPK.Length];

						if (this.bindingSourceDetails.Count > 0)
						{
							DataRowView item = (DataRowView)bindingSourceDetails[this.bindingSourceDetails.Position];

							int idx = 0;
							foreach (string column in aPK)
								ids[idx++] = item[column];

							// The created action must be a SOLRITRAActionGridView, or this cast
							// throws.
							SOLRITRAActionGridView navAction = (SOLRITRAActionGridView)SOLRITRABroker.CreateAction(alert.Action);
							navAction.Execute(ids);
						}
					}
				}
			}
		}
		#endregion
	}
}
