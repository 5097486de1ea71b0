/*
 * Lookup dialog that queries an IRMSCEPServer, either by a CEP passed to Execute or by five filter
 * text boxes, and lists the matches in a read-only grid. Both searches build a CEPInfoRequest, put
 * the returned table in a new DataSet and rebind the grid through UpdateDataGrid. The OK button, a
 * grid double-click and the binding source's CustomEdit all go through DoSelect, which closes with
 * OK only when a row is current. Execute then converts that row through the server and writes its
 * CEP back into the caller's argument.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Runtime.Remoting.Messaging;
using System.Text;
using System.Windows.Forms;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
  public class SOLRITRAFormCEP : SOLRITRAFormData
  {
    public SOLRITRADataGridView dataGrid;
    private Panel panelButtons;
    private Button buttonOk;
    private Button buttonCancel;
    private IContainer components = null;
    private Panel panel1;
    private SOLRITRATextBox textBoxUF;
    private SOLRITRATextBox textBoxLocalidade;
    private SOLRITRATextBox textBoxBairro;
    private SOLRITRATextBox textBoxTipoLogradouro;
    private SOLRITRATextBox textBoxLogradouro;
    private Button buttonPesq;
    /// <summary>
    /// Created on first use by Srv and then kept for the form's lifetime.
    /// </summary>
    private IRMSCEPServer _srv = null;

    public SOLRITRAFormCEP()
      : base()
    {
      InitializeComponent();
      dataGrid.ReadOnly = true;
    }

    #region Overrides
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
    #endregion

    #region Component Designer generated code
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormCEP));
      this.panelButtons = new System.Windows.Forms.Panel();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOk = new System.Windows.Forms.Button();
      this.dataGrid = new CyroTro.WinForms.SOLRITRADataGridView();
      this.panel1 = new System.Windows.Forms.Panel();
      this.buttonPesq = new System.Windows.Forms.Button();
      this.textBoxLogradouro = new SOLRITRATextBox();
      this.textBoxTipoLogradouro = new SOLRITRATextBox();
      this.textBoxBairro = new SOLRITRATextBox();
      this.textBoxLocalidade = new SOLRITRATextBox();
      this.textBoxUF = new SOLRITRATextBox();
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
      this.panelButtons.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolBar
      // 
      this.toolBar.AllowDelete = false;
      this.toolBar.AllowEdit = false;
      this.toolBar.AllowInsert = false;
      this.toolBar.AllowRefresh = false;
      this.toolBar.AutoEdit = false;
      this.toolBar.SearchBarVisible = true;
      this.toolBar.SearchMode = CyroTro.WinForms.SOLRITRAToolBar.SearchModeType.Server;
      resources.ApplyResources(this.toolBar, "toolBar");
      // 
      // panelButtons
      // 
      this.panelButtons.Controls.Add(this.buttonCancel);
      this.panelButtons.Controls.Add(this.buttonOk);
      resources.ApplyResources(this.panelButtons, "panelButtons");
      this.panelButtons.Name = "panelButtons";
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // buttonOk
      // 
      resources.ApplyResources(this.buttonOk, "buttonOk");
      this.buttonOk.Name = "buttonOk";
      this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
      // 
      // dataGrid
      // 
      resources.ApplyResources(this.dataGrid, "dataGrid");
      this.dataGrid.MultiSelect = false;
      this.dataGrid.Name = "dataGrid";
      this.dataGrid.ReadOnly = true;
      this.dataGrid.DoubleClick += new System.EventHandler(this.dataGrid_DoubleClick);
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.buttonPesq);
      this.panel1.Controls.Add(this.textBoxLogradouro);
      this.panel1.Controls.Add(this.textBoxTipoLogradouro);
      this.panel1.Controls.Add(this.textBoxBairro);
      this.panel1.Controls.Add(this.textBoxLocalidade);
      this.panel1.Controls.Add(this.textBoxUF);
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Name = "panel1";
      // 
      // buttonPesq
      // 
      resources.ApplyResources(this.buttonPesq, "buttonPesq");
      this.buttonPesq.Name = "buttonPesq";
      this.buttonPesq.UseVisualStyleBackColor = true;
      this.buttonPesq.Click += new System.EventHandler(this.buttonPesq_Click);
      // 
      // textBoxLogradouro
      // 
      resources.ApplyResources(this.textBoxLogradouro, "textBoxLogradouro");
      this.textBoxLogradouro.ForeColor = System.Drawing.SystemColors.ControlText;
      this.textBoxLogradouro.Label.Caption = resources.GetString("textBoxLogradouro.Label.Caption");
      this.textBoxLogradouro.Label.Width = 66;
      this.textBoxLogradouro.Name = "textBoxLogradouro";
      // 
      // textBoxTipoLogradouro
      // 
      resources.ApplyResources(this.textBoxTipoLogradouro, "textBoxTipoLogradouro");
      this.textBoxTipoLogradouro.ForeColor = System.Drawing.SystemColors.ControlText;
      this.textBoxTipoLogradouro.Label.Caption = resources.GetString("textBoxTipoLogradouro.Label.Caption");
      this.textBoxTipoLogradouro.Label.Width = 104;
      this.textBoxTipoLogradouro.Name = "textBoxTipoLogradouro";
      // 
      // textBoxBairro
      // 
      resources.ApplyResources(this.textBoxBairro, "textBoxBairro");
      this.textBoxBairro.ForeColor = System.Drawing.SystemColors.ControlText;
      this.textBoxBairro.Label.Caption = resources.GetString("textBoxBairro.Label.Caption");
      this.textBoxBairro.Label.Width = 39;
      this.textBoxBairro.Name = "textBoxBairro";
      // 
      // textBoxLocalidade
      // 
      resources.ApplyResources(this.textBoxLocalidade, "textBoxLocalidade");
      this.textBoxLocalidade.ForeColor = System.Drawing.SystemColors.ControlText;
      this.textBoxLocalidade.Label.Caption = resources.GetString("textBoxLocalidade.Label.Caption");
      this.textBoxLocalidade.Label.Width = 61;
      this.textBoxLocalidade.Name = "textBoxLocalidade";
      // 
      // textBoxUF
      // 
      resources.ApplyResources(this.textBoxUF, "textBoxUF");
      this.textBoxUF.ForeColor = System.Drawing.SystemColors.ControlText;
      this.textBoxUF.Label.Caption = resources.GetString("textBoxUF.Label.Caption");
      this.textBoxUF.Label.Width = 24;
      this.textBoxUF.Name = "textBoxUF";
      // 
      // $this
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.dataGrid);
      this.Controls.Add(this.panelButtons);
      this.Controls.Add(this.panel1);
      this.KeyPreview = true;
      this.MinimizeBox = false;
      this.Name = "SOLRITRAFormCEP";
      this.ShowToolBar = false;
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SOLRITRAFormLookup_KeyDown);
      this.Controls.SetChildIndex(this.toolBar, 0);
      this.Controls.SetChildIndex(this.panel1, 0);
      this.Controls.SetChildIndex(this.panelButtons, 0);
      this.Controls.SetChildIndex(this.dataGrid, 0);
      ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
      this.panelButtons.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion

    #region Private
    private IRMSCEPServer Srv
    {
      get { 
        if (_srv==null) _srv = SOLRITRABroker.CreateServer<IRMSCEPServer>("RMSCEPServer");
        return _srv; 
      }
    }

    #endregion

    #region Public
    /// <summary>
    /// Configures the grid, hooks CustomEdit, runs the initial search and shows the form modally.
    /// On OK, result comes from the server and cep becomes the row's CEP column. On cancel, result
    /// is a new response with AchouRegistro false and cep is left unchanged.
    /// </summary>
    public bool Execute(ref string cep, out CEPInfoResponse result)
    {
      toolBar.Visible = false;
      dataGrid.ReadOnly = true;
      dataGrid.FormatFromMetaData = true;
      dataGrid.AllowUserToAddRows = false;
      dataGrid.AllowUserToDeleteRows = false;
      dataGrid.MultiSelect = false;
      // Anything the binding source raises through CustomEdit selects the current row instead of
      // editing it.
      bindingSource.CustomEdit = EditFromCEPView;
      if (!string.IsNullOrEmpty(cep))
        FindCEP(cep);
      if (this.ShowDialog() == DialogResult.OK) 
      {
        DataRowView row = (DataRowView)dataGrid.CurrentRow.DataBoundItem;
        // The server receives the row's table and the row's index in that table.
        result = Srv.GetCEPFromRow(row.Row.Table, row.Row.Table.Rows.IndexOf(row.Row));
        cep = Convert.ToString(row["CEP"]);
        return true;
      }
      else
      {
        result = new CEPInfoResponse(); 
        result.AchouRegistro = false;
        return false;
      }
    }
    #endregion

    #region Eventos
    private void EditFromCEPView(object sender, EventArgs e)
    {
      DoSelect();
    }
    /// <summary>
    /// With no current row the dialog stays open.
    /// </summary>
    private void DoSelect()
    {
      if (dataGrid.CurrentRow != null)
        DialogResult = DialogResult.OK;
    }

    private void buttonOk_Click(object sender, EventArgs e)
    {
      DoSelect();
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
    }

    private void dataGrid_DoubleClick(object sender, EventArgs e)
    {
      DoSelect();
    }

    /// <summary>
    /// Because KeyPreview is on, Up and Down move the binding source from anywhere on the form,
    /// including the filter boxes, and the keys are marked handled.
    /// </summary>
    private void SOLRITRAFormLookup_KeyDown(object sender, KeyEventArgs e)
    {
      if (bindingSource.Count > 0)
      {
        if (e.KeyCode == Keys.Up)
        {
          bindingSource.Prior();
          e.Handled = true;
        }
        else if (e.KeyCode == Keys.Down)
        {
          bindingSource.Next();
          e.Handled = true;
        }
      }
    }

    private void buttonPesq_Click(object sender, EventArgs e)
    {
      // All five filters empty: a warning is shown and the server is not called.
      if (string.IsNullOrEmpty(textBoxUF.Text) && string.IsNullOrEmpty(textBoxLocalidade.Text)
        && string.IsNullOrEmpty(textBoxBairro.Text) && string.IsNullOrEmpty(textBoxTipoLogradouro.Text)
        && string.IsNullOrEmpty(textBoxLogradouro.Text))
      {
        SOLRITRAMessage.ShowWarning(Resources.SLibValidCepFiltroNaoVazio);
      }
      else
      {
        DataSet dataSet = new DataSet();
        CEPInfoRequest request = new CEPInfoRequest();
        request.UF = textBoxUF.Text;
        request.Localidade = textBoxLocalidade.Text;
        request.Bairro = textBoxBairro.Text;
        request.TipoLogradouro = textBoxTipoLogradouro.Text;
        request.Logradouro = textBoxLogradouro.Text;
        dataSet.Tables.Add(Srv.CEPSearch(request));
        UpdateDataGrid(dataSet);
      }
    }
    private void FindCEP(string cepText)
    {
      string text = "";
      char c;
      CEPInfoRequest request;
      DataSet dataSet;

      // Only digits are counted; for example, "12345-678" gives "12345678", eight digits, so the
      // search runs. The request still receives cepText as passed, separators included.
      for (int i = 0; i < cepText.Length; i++)
      {
        c = cepText[i];
        if (Char.IsDigit(c))
          text += c;
      }
      if (text.Length == 8)
      {
        request = new CEPInfoRequest();
        request.CEP = cepText;
        dataSet = new DataSet();
        dataSet.Tables.Add(Srv.CEPSearch(request));
        UpdateDataGrid(dataSet);
      }      
    }
    private void UpdateDataGrid(DataSet dataSet)
    {
      // Binds to the first table and rebuilds the grid's columns for it.
      if (dataSet.Tables.Count > 0)
      {
        bindingSource.DataSource = dataSet;
        bindingSource.DataMember = dataSet.Tables[0].TableName;
        dataGrid.DataSource = bindingSource;
        dataGrid.CreateColumns();
      }
    }
    #endregion

  }
}
