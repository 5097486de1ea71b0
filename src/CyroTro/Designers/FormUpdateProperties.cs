/*
 * Lets a designer user pick, from the IRMSControl controls of a form being edited, which ones get
 * a chosen set of default properties applied. UpdateProperties walks the form's control tree to
 * collect those controls, lists them with the primary selection pre-checked, and shows the dialog
 * modally. On OK, the checkboxes below the list are combined into a DefaultProps mask, which is
 * passed with each checked control to SOLRITRAControlProps.SetDefaultProps; the designer selection
 * is cleared before the update and set again after it. The context menu checks or unchecks every
 * row at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;


using CyroTro;
using CyroTro.WinForms;

namespace CyroTro.Designers
{
	public class FormUpdateProperties : Form		
	{
		#region Windows Form Designer generated code
		private Button btnCancel;
		private MenuItem menuItemCheckAll;
		private MenuItem menuItemUnchekAll;
		private ContextMenu contextMenuControls;
		private Button btnOK;
		private System.Windows.Forms.Label label1;
		private ListView listView;
		private ColumnHeader Controle;
		private ColumnHeader Caption;
		private CheckBox cCaption;
		private CheckBox cRequired;
		private CheckBox cWidth;
		private CheckBox cName;
		private CheckBox cMaxLength;
		private CheckBox cHeight;
		private CheckBox cOutros;
		private System.ComponentModel.Container components = null;

		public FormUpdateProperties()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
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

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyroTro.Designers.FormUpdateProperties));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.contextMenuControls = new System.Windows.Forms.ContextMenu();
            this.menuItemCheckAll = new System.Windows.Forms.MenuItem();
            this.menuItemUnchekAll = new System.Windows.Forms.MenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.listView = new System.Windows.Forms.ListView();
            this.Controle = new System.Windows.Forms.ColumnHeader();
            this.Caption = new System.Windows.Forms.ColumnHeader();
            this.cCaption = new System.Windows.Forms.CheckBox();
            this.cRequired = new System.Windows.Forms.CheckBox();
            this.cWidth = new System.Windows.Forms.CheckBox();
            this.cName = new System.Windows.Forms.CheckBox();
            this.cMaxLength = new System.Windows.Forms.CheckBox();
            this.cHeight = new System.Windows.Forms.CheckBox();
            this.cOutros = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // contextMenuControls
            // 
            this.contextMenuControls.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCheckAll,
            this.menuItemUnchekAll});
            // 
            // menuItemCheckAll
            // 
            this.menuItemCheckAll.Index = 0;
            resources.ApplyResources(this.menuItemCheckAll, "menuItemCheckAll");
            this.menuItemCheckAll.Click += new System.EventHandler(this.menuItemCheckAll_Click);
            // 
            // menuItemUnchekAll
            // 
            this.menuItemUnchekAll.Index = 1;
            resources.ApplyResources(this.menuItemUnchekAll, "menuItemUnchekAll");
            this.menuItemUnchekAll.Click += new System.EventHandler(this.menuItemUnchekAll_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // listView
            // 
            this.listView.CheckBoxes = true;
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Controle,
            this.Caption});
            this.listView.FullRowSelect = true;
            resources.ApplyResources(this.listView, "listView");
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.ShowGroups = false;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.ContextMenu = this.contextMenuControls;
            // 
            // Controle
            // 
            resources.ApplyResources(this.Controle, "Controle");
            // 
            // Caption
            // 
            resources.ApplyResources(this.Caption, "Caption");
            // 
            // cCaption
            // 
            resources.ApplyResources(this.cCaption, "cCaption");
            this.cCaption.Checked = true;
            this.cCaption.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cCaption.Name = "cCaption";
            this.cCaption.UseVisualStyleBackColor = true;
            // 
            // cRequired
            // 
            resources.ApplyResources(this.cRequired, "cRequired");
            this.cRequired.Checked = true;
            this.cRequired.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cRequired.Name = "cRequired";
            this.cRequired.UseVisualStyleBackColor = true;
            // 
            // cWidth
            // 
            resources.ApplyResources(this.cWidth, "cWidth");
            this.cWidth.Checked = true;
            this.cWidth.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cWidth.Name = "cWidth";
            this.cWidth.UseVisualStyleBackColor = true;
            // 
            // cName
            // 
            resources.ApplyResources(this.cName, "cName");
            this.cName.Checked = true;
            this.cName.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cName.Name = "cName";
            this.cName.UseVisualStyleBackColor = true;
            // 
            // cMaxLength
            // 
            resources.ApplyResources(this.cMaxLength, "cMaxLength");
            this.cMaxLength.Checked = true;
            this.cMaxLength.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cMaxLength.Name = "cMaxLength";
            this.cMaxLength.UseVisualStyleBackColor = true;
            // 
            // cHeight
            // 
            resources.ApplyResources(this.cHeight, "cHeight");
            this.cHeight.Checked = true;
            this.cHeight.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cHeight.Name = "cHeight";
            this.cHeight.UseVisualStyleBackColor = true;
            // 
            // cOutros
            // 
            resources.ApplyResources(this.cOutros, "cOutros");
            this.cOutros.Checked = true;
            this.cOutros.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cOutros.Name = "cOutros";
            this.cOutros.UseVisualStyleBackColor = true;
            // 
            // FormUpdateProperties
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.cOutros);
            this.Controls.Add(this.cHeight);
            this.Controls.Add(this.cMaxLength);
            this.Controls.Add(this.cName);
            this.Controls.Add(this.cWidth);
            this.Controls.Add(this.cRequired);
            this.Controls.Add(this.cCaption);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FormUpdateProperties";
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		#region variável privado
		private Form _formEdit;
		private ISelectionService _selectionService;
		/// <summary>
		/// Holds only the primary selection taken when UpdateProperties ran; it decides which row
		/// starts checked and is what the designer selection is set back to after OK.
		/// </summary>
		private ArrayList selectedControls = new ArrayList();
		/// <summary>
		/// Filled by GetControls with the edited form's IRMSControl instances in control-tree
		/// order; each becomes one list row.
		/// </summary>
		private ArrayList formControls = new ArrayList();
		#endregion
		#region Métodos visíveis publicamente
		/// <summary>
		/// Blocks in ShowDialog until the dialog closes, and the OK handler relies on the form and
		/// selection service stored here, so this is the entry point for each use of the dialog.
		/// </summary>
		public void UpdateProperties(Form formEdit,
			ISelectionService selectionService)
		{
			_formEdit  = formEdit;
			_selectionService = selectionService;

			selectedControls.Add(_selectionService.PrimarySelection);
			GetControls(ref formControls, _formEdit.Controls);


            bool controleSelecionado;
            string controleCaption;
            string controleName;
            ListViewItem listViewItem;
                        
            foreach (Control control in formControls)
			{
                controleSelecionado = selectedControls.Contains(control);
                controleCaption = control.Text;
                // The caption falls back to the control's Text, but the Label caption is used for
                // IRMSControl instances, which every collected control is.
                if (control is IRMSControl)
                    controleCaption = ((IRMSControl)control).Label.Caption;
                controleName = control.Name;
                // The designer site name is preferred over Name when the control is sited and the
                // site name is not empty.
                if (control.Site != null && !String.IsNullOrEmpty(control.Site.Name))
                    controleName = control.Site.Name;
                         
                // Adiciona os componentes, aos Items do ListView na caixa de dialogo
                // Para aparecer, os checked
                listViewItem = new ListViewItem();
                listViewItem.Text = controleName;
                listViewItem.SubItems.Add(controleCaption);
                // Tag keeps the control itself so the OK handler can act on it without looking it
                // up again.
                listViewItem.Tag = control;
                listViewItem.Checked = controleSelecionado;
                listView.Items.Add(listViewItem);                
            }
            
            ShowDialog();
            
		}
		#endregion

		#region Métodos internos
		private void InternalUpdateProperties(ArrayList selectedControls)
		{

			DefaultProps defaultProps;
			Control control;

			try
			{
				foreach (ListViewItem item in listView.CheckedItems)
				{
					control = (Control)item.Tag;

					// The mask is rebuilt from the same checkboxes for every row, so every checked
					// control gets the same flags; with all boxes unchecked it stays
					// DefaultProps.None.
					defaultProps = DefaultProps.None;
					if (cName.Checked) defaultProps |= DefaultProps.Name;
					if (cCaption.Checked) defaultProps |= DefaultProps.Caption;
					if (cRequired.Checked) defaultProps |= DefaultProps.Required;
					if (cWidth.Checked) defaultProps |= DefaultProps.Width;
					if (cHeight.Checked) defaultProps |= DefaultProps.Height;
					if (cMaxLength.Checked) defaultProps |= DefaultProps.MaxLength;
					if (cOutros.Checked) defaultProps |= DefaultProps.Specific;

					SOLRITRAControlProps.SetDefaultProps(control, defaultProps);
				}
			}
			catch (Exception exception)
			{
				// Failures go to the SOLRITRAException.Show handler when one is assigned,
				// otherwise the exception is rethrown with its stack trace; either way the loop
				// stops at the failing control.
				if (SOLRITRAException.Show != null)
					SOLRITRAException.Show(exception);

				else

					throw;
			}
		}
		#endregion

		#region Eventos

		private void btnOK_Click(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			try
			{
				// The finally only restores the cursor, so a rethrown exception skips both the
				// selection restore and Close.
				_selectionService.SetSelectedComponents(null);
				// atualiza as propriedades dos controles marcados contidos no form
				InternalUpdateProperties(selectedControls);
				_selectionService.SetSelectedComponents(selectedControls);
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}

			Close();
		}
		#endregion

		/// <summary>
		/// Recursion stops at an IRMSControl: such a control is added but its children are not
		/// searched, while any other control is only descended into, never added.
		/// </summary>
		private void GetControls(ref ArrayList controlArray, Control.ControlCollection controls)
		{
			foreach (Control control in controls)
			{
				if (control is IRMSControl)
					controlArray.Add(control);

				else
					GetControls(ref controlArray, control.Controls);
			}
		}

		/// <summary>
		/// Sets the check state of every row; used by both context-menu items.
		/// </summary>
		private void SetCheckItemsState(Boolean value)
		{
			foreach (ListViewItem item in listView.Items)
				item.Checked = value;
		}

		private void menuItemCheckAll_Click(object sender, EventArgs e)
		{
			SetCheckItemsState(true);
		}

		private void menuItemUnchekAll_Click(object sender, EventArgs e)
		{
			SetCheckItemsState(false);
		}
	}
}
