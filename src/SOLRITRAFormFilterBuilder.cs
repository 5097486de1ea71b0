/*
 * A modal dialog that edits a filter item's condition as a tree of conditions and parenthesized
 * groups. The constructor copies the item's expression into the working List. The Load handler
 * fills the column list from the filter's DataTable and draws the tree. The add, change, group,
 * delete and move actions edit List and then rebuild the whole tree from it. Choosing a column or
 * operator recreates the value editors, and selecting a tree node loads that expression back into
 * them. BuildFilter is the static entry point: OK saves the item, Exec only copies the expression
 * into it, and either one makes it return true.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
	public class SOLRITRAFormFilterBuilder : SOLRITRAForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rbOU;
		private System.Windows.Forms.RadioButton rbE;
		private System.Windows.Forms.ComboBox cbOper;
		private System.Windows.Forms.Label labelOp;
		private System.Windows.Forms.Panel panelValor;
		private System.Windows.Forms.Button btnGrp;
		private System.Windows.Forms.Button btnAlt;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.ListView lvCampos;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TreeView tvExp;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Button buttonExec;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton stripBtnClear;
		private System.Windows.Forms.ToolStripButton stripBtnClearAll;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton stripBtnUp;
		private System.Windows.Forms.ToolStripButton stripBtnDown;
		/// <summary>
		/// Hidden placeholders: their Parent and Bounds position the real value editors that
		/// ConfigureInputMode creates.
		/// </summary>
		private TextBox edtVal2;
		private TextBox edtVal1;
		private SOLRITRAFilter _filter = null;
		private SOLRITRAFilterItem _item = null;
		/// <summary>
		/// Value editors for the first and second value. They are replaced each time the column or
		/// operator changes.
		/// </summary>
		private SOLRITRAFilterControl	_control1 = null;
		private SOLRITRAFilterControl	_control2 = null;
		/// <summary>
		/// Working copy of the expression. Edits go here and reach the item only through the OK or
		/// Exec buttons.
		/// </summary>
		public SOLRITRAExpressionList List = null;

		public SOLRITRAFormFilterBuilder(SOLRITRAFilterItem Item, SOLRITRAFilter Filter)
		{
			InitializeComponent();

			this.edtVal1.Visible = false;
			this.edtVal2.Visible = false;

			this._item = Item;
			this._filter = Filter;
			// List is bound to Filter, and the item's current expression is copied into it when an
			// item is given, so a cancelled dialog leaves the item untouched.
			List = new SOLRITRAExpressionList(Filter);

			if (Item != null)
				List.Assign(Item.Expression);
		}

		public static bool BuildFilter(SOLRITRAFilterItem Item, SOLRITRAFilter Filter)
		{
			return BuildFilter(Item, Filter, true);
		}

		public static bool BuildFilter(SOLRITRAFilterItem Item, SOLRITRAFilter Filter, bool AllowTemp)
		{
			SOLRITRAFormFilterBuilder dialog = new SOLRITRAFormFilterBuilder(Item, Filter);
			dialog.Text = string.Format(Resources.SLibCaptionFilter + " [{0}]", Item.Name);

			string title;
			if (Filter is GarroBexFilter)
			{
				title = ((GarroBexFilter)Filter).FilterTitle;
				if (!String.IsNullOrEmpty(title))
					dialog.Text = string.Format("{0} - {1}", dialog.Text, title);
			}

			// The Exec button is offered only for an item with ID 0, and only when AllowTemp is
			// set.
			dialog.buttonExec.Visible = (Item.ID == 0) ? AllowTemp : false;
			DialogResult result = dialog.ShowDialog();
			// Ignore comes from the Exec button. It counts as success so the caller applies the
			// temporary expression.
			if (result == DialogResult.OK || result == DialogResult.Ignore) 
				return true;
			return false;
		}

		/// <summary>
		/// Columns offered for filtering come from here. It is null when no filter was given.
		/// </summary>
		DataTable DataTable
		{
			get 
			{
				if (_filter != null)
					return _filter.DataTable;
				return null;
			}
		}

		/// <summary> 
		/// Limpar os recursos que estão sendo usados.
		/// </summary>
		/// <param name="disposing">true caso os recursos gerenciados devam ser descartados; caso contrário, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Besides layout, this wires both the operator combo and the column list to
		/// ConfigureInputMode. The order of cbOper items must match the index mapping in
		/// GetSelectedOperator and LoadExpression.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormFilterBuilder));
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.rbOU = new System.Windows.Forms.RadioButton();
			this.rbE = new System.Windows.Forms.RadioButton();
			this.cbOper = new System.Windows.Forms.ComboBox();
			this.labelOp = new System.Windows.Forms.Label();
			this.panelValor = new System.Windows.Forms.Panel();
			this.edtVal2 = new System.Windows.Forms.TextBox();
			this.edtVal1 = new System.Windows.Forms.TextBox();
			this.btnGrp = new System.Windows.Forms.Button();
			this.btnAlt = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.lvCampos = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.tvExp = new System.Windows.Forms.TreeView();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.stripBtnClear = new System.Windows.Forms.ToolStripButton();
			this.stripBtnClearAll = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.stripBtnUp = new System.Windows.Forms.ToolStripButton();
			this.stripBtnDown = new System.Windows.Forms.ToolStripButton();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.buttonExec = new System.Windows.Forms.Button();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.panelValor.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "");
			this.imageList.Images.SetKeyName(1, "");
			this.imageList.Images.SetKeyName(2, "remove.bmp");
			this.imageList.Images.SetKeyName(3, "");
			this.imageList.Images.SetKeyName(4, "Seta_Direita.bmp");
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
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.groupBox1);
			this.groupBox2.Controls.Add(this.cbOper);
			this.groupBox2.Controls.Add(this.labelOp);
			this.groupBox2.Controls.Add(this.panelValor);
			this.groupBox2.Controls.Add(this.btnGrp);
			this.groupBox2.Controls.Add(this.btnAlt);
			this.groupBox2.Controls.Add(this.btnAdd);
			this.groupBox2.Controls.Add(this.lvCampos);
			this.groupBox2.BackColor = System.Drawing.SystemColors.Control;
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.rbOU);
			this.groupBox1.Controls.Add(this.rbE);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			this.toolTip.SetToolTip(this.groupBox1, resources.GetString("groupBox1.ToolTip"));
			// 
			// rbOU
			// 
			resources.ApplyResources(this.rbOU, "rbOU");
			this.rbOU.Name = "rbOU";
			// 
			// rbE
			// 
			resources.ApplyResources(this.rbE, "rbE");
			this.rbE.Checked = true;
			this.rbE.Name = "rbE";
			this.rbE.TabStop = true;
			// 
			// cbOper
			// 
			this.cbOper.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbOper.FormattingEnabled = true;
			this.cbOper.Items.AddRange(new object[] {
            resources.GetString("cbOper.Items"),
            resources.GetString("cbOper.Items1"),
            resources.GetString("cbOper.Items2"),
            resources.GetString("cbOper.Items3"),
            resources.GetString("cbOper.Items4"),
            resources.GetString("cbOper.Items5"),
            resources.GetString("cbOper.Items6"),
            resources.GetString("cbOper.Items7"),
            resources.GetString("cbOper.Items8"),
            resources.GetString("cbOper.Items9"),
            resources.GetString("cbOper.Items10"),
            resources.GetString("cbOper.Items11"),
            resources.GetString("cbOper.Items12"),
            resources.GetString("cbOper.Items13"),
            resources.GetString("cbOper.Items14")});
			resources.ApplyResources(this.cbOper, "cbOper");
			this.cbOper.Name = "cbOper";
			this.cbOper.SelectedIndexChanged += new System.EventHandler(this.cbOper_SelectedIndexChanged);
			// 
			// labelOp
			// 
			resources.ApplyResources(this.labelOp, "labelOp");
			this.labelOp.Name = "labelOp";
			// 
			// panelValor
			// 
			this.panelValor.Controls.Add(this.edtVal2);
			this.panelValor.Controls.Add(this.edtVal1);
			resources.ApplyResources(this.panelValor, "panelValor");
			this.panelValor.Name = "panelValor";
			// 
			// edtVal2
			// 
			resources.ApplyResources(this.edtVal2, "edtVal2");
			this.edtVal2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.edtVal2.Name = "edtVal2";
			// 
			// edtVal1
			// 
			resources.ApplyResources(this.edtVal1, "edtVal1");
			this.edtVal1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.edtVal1.Name = "edtVal1";
			// 
			// btnGrp
			// 
			resources.ApplyResources(this.btnGrp, "btnGrp");
			this.btnGrp.Name = "btnGrp";
			this.toolTip.SetToolTip(this.btnGrp, resources.GetString("btnGrp.ToolTip"));
			this.btnGrp.Click += new System.EventHandler(this.btnGrp_Click);
			// 
			// btnAlt
			// 
			resources.ApplyResources(this.btnAlt, "btnAlt");
			this.btnAlt.Name = "btnAlt";
			this.toolTip.SetToolTip(this.btnAlt, resources.GetString("btnAlt.ToolTip"));
			this.btnAlt.Click += new System.EventHandler(this.btnAlt_Click);
			// 
			// btnAdd
			// 
			resources.ApplyResources(this.btnAdd, "btnAdd");
			this.btnAdd.Name = "btnAdd";
			this.toolTip.SetToolTip(this.btnAdd, resources.GetString("btnAdd.ToolTip"));
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// lvCampos
			// 
			this.lvCampos.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
			this.lvCampos.FullRowSelect = true;
			this.lvCampos.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvCampos.HideSelection = false;
			resources.ApplyResources(this.lvCampos, "lvCampos");
			this.lvCampos.MultiSelect = false;
			this.lvCampos.Name = "lvCampos";
			this.lvCampos.ShowItemToolTips = true;
			this.lvCampos.UseCompatibleStateImageBehavior = false;
			this.lvCampos.View = System.Windows.Forms.View.Details;
			this.lvCampos.SelectedIndexChanged += new System.EventHandler(this.lvCampos_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// groupBox3
			// 
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.tvExp);
			this.groupBox3.Controls.Add(this.toolStrip1);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// tvExp
			// 
			this.tvExp.AllowDrop = true;
			resources.ApplyResources(this.tvExp, "tvExp");
			this.tvExp.HideSelection = false;
			this.tvExp.ImageList = this.imageList;
			this.tvExp.Name = "tvExp";
			this.tvExp.ShowLines = false;
			this.tvExp.ShowNodeToolTips = true;
			this.tvExp.ShowPlusMinus = false;
			this.tvExp.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvExp_DragDrop);
			this.tvExp.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvExp_BeforeCollapse);
			this.tvExp.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvExp_AfterSelect);
			this.tvExp.DragEnter += new System.Windows.Forms.DragEventHandler(this.tvExp_DragEnter);
			this.tvExp.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvExp_ItemDrag);
			// 
			// toolStrip1
			// 
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stripBtnClear,
            this.stripBtnClearAll,
            this.toolStripSeparator1,
            this.stripBtnUp,
            this.stripBtnDown});
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip1_ItemClicked);
			// 
			// stripBtnClear
			// 
            this.stripBtnClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.stripBtnClear, "stripBtnClear");
			this.stripBtnClear.Name = "stripBtnClear";
			// 
			// stripBtnClearAll
			// 
			this.stripBtnClearAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.stripBtnClearAll, "stripBtnClearAll");
			this.stripBtnClearAll.Name = "stripBtnClearAll";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// stripBtnUp
			// 
			this.stripBtnUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.stripBtnUp, "stripBtnUp");
			this.stripBtnUp.Name = "stripBtnUp";
			// 
			// stripBtnDown
			// 
			this.stripBtnDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.stripBtnDown, "stripBtnDown");
			this.stripBtnDown.Name = "stripBtnDown";
			// 
			// buttonExec
			// 
			resources.ApplyResources(this.buttonExec, "buttonExec");
			this.buttonExec.Name = "buttonExec";
			this.buttonExec.Click += new System.EventHandler(this.buttonExec_Click);
			// 
			// SOLRITRAFormFilterBuilder
			// 
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonExec);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBox3);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.helpProvider.SetHelpKeyword(this, "800000001");
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SOLRITRAFormFilterBuilder";
			this.Load += new System.EventHandler(this.FilterBuilder_Load);
			this.groupBox2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.panelValor.ResumeLayout(false);
			this.panelValor.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Finds the group under which a new entry goes. If the selection is a plain expression,
		/// its parent node is used. If it is a group's blank closing node (Tag null), the group
		/// enclosing that group is used. A null result means the top level.
		/// </summary>
		private TreeNode GetSelectedGroupNode()
		{
			TreeNode n = null;
			if (tvExp.SelectedNode != null)
				n = tvExp.SelectedNode;
			if (n != null && n.Tag != null && ((SOLRITRAFilterExpression)n.Tag).Type != SOLRITRAExpressionType.Group)
				n = n.Parent;
			if (n != null && n.Tag == null && n.Parent != null)
				n = n.Parent.Parent;

			return n;
		}
		/// <summary>
		/// Depth-first, pre-order search that matches by reference on Tag. It returns null when the
		/// expression has no node.
		/// </summary>
		private TreeNode FindExpressionNode(SOLRITRAFilterExpression Exp, TreeNodeCollection Nodes)
		{
			TreeNode n;
			foreach (TreeNode n1 in Nodes)
			{
				if (n1.Tag != null && n1.Tag == Exp)
					return n1;
				n = FindExpressionNode(Exp, n1.Nodes);
				if (n != null)
					return n;
			}
			return null;
		}

		/// <summary>
		/// Builds the nodes for the children of Group by scanning the whole List, so sibling order
		/// follows List order. Each group node gets its children first and then a blank closing
		/// node, so that closing node is always the last child. SetActiveNode and the move-down
		/// logic rely on this.
		/// </summary>
		private void LoadExpressionGroup(SOLRITRAFilterExpression Group)
		{
			TreeNode parentNode;
			TreeNode node;
			TreeNode endNode;
			foreach (SOLRITRAFilterExpression e in List)
			{
				if (e.Parent == Group)
				{
					// The parent's node already exists, because the group's own node is added
					// before it recurses.
					parentNode = FindExpressionNode(e.Parent, tvExp.Nodes);
					node = null;
					if (e.Type == SOLRITRAExpressionType.Expression)
					{
						if (parentNode != null)
							node = parentNode.Nodes.Add(e.GetDisplayExpression());
						else
							node = tvExp.Nodes.Add(e.GetDisplayExpression());
						node.ToolTipText = e.GetDisplayHintExpression();
					}
					else
					{
						if (parentNode != null)
							node = parentNode.Nodes.Add("(");
						else
							node = tvExp.Nodes.Add("(");
					}
					// The count is taken after the add, so the first node at its level gets image
					// 3. Later siblings show their link to the previous sibling: image 0 for And,
					// image 1 for Or.
					if (((node.Parent != null) && (node.Parent.Nodes.Count > 1)) || ((node.Parent == null) && (tvExp.Nodes.Count > 1)))
					{
						if (e.LogicOperator == SOLRITRALogicOperator.And)
						{
							node.ImageIndex = 0;
							node.SelectedImageIndex = 0;
						}
						else
						{
							node.ImageIndex = 1;
							node.SelectedImageIndex = 1;
						}
					}
					else
					{
						node.ImageIndex = 3;
						node.SelectedImageIndex = 3;
					}
					node.Tag = e;
					if (e.Type == SOLRITRAExpressionType.Group)
					{
						LoadExpressionGroup(e);
						endNode = node.Nodes.Add("");
						endNode.ImageIndex = 2;
						endNode.SelectedImageIndex = 2;
					}
				}
			}
		}

		/// <summary>
		/// Kept as a single entry point for redrawing. It currently only rebuilds the tree.
		/// </summary>
		private void RefreshScreen(SOLRITRAFilterExpression selectedExpression)
		{
			RefreshTree(selectedExpression);
		}

		/// <summary>
		/// The nodes are recreated, so the selection is remembered by expression reference and
		/// looked up again afterwards. With nothing selected, the last expression in List is
		/// chosen. Setting SelectedNode raises AfterSelect, which reloads the editors and the
		/// buttons.
		/// </summary>
		private void RefreshTree(SOLRITRAFilterExpression selectedExpression)
		{
			SOLRITRAFilterExpression exp = null;
			if (selectedExpression != null)
				exp = selectedExpression;
			else if (tvExp.SelectedNode != null && tvExp.SelectedNode.Tag != null)
				exp = (SOLRITRAFilterExpression)tvExp.SelectedNode.Tag;
			tvExp.Nodes.Clear();
			LoadExpressionGroup(null);
			tvExp.ExpandAll();
			if ((exp == null) && (List.Count > 0))
				exp = List[List.Count - 1];
			if (exp != null)
			{
				TreeNode node = FindExpressionNode(exp, tvExp.Nodes);
				if (node != null)
				{
					tvExp.SelectedNode = node;
				}
			}
		}

		/// <summary>
		/// Checks run in order and stop at the first failure, each showing its message: operator
		/// chosen, column chosen, values present (except for Null and NotNull), length of each
		/// visible value at most 60, then per-operator content checks.
		/// </summary>
		private bool ValidateInput()
		{
			if (cbOper.SelectedIndex == -1)
			{
				MessageBox.Show(Resources.SLibCaptionFilterEscolhaOperador);
				return false;
			}
			if (lvCampos.SelectedItems.Count == 0)
			{
				MessageBox.Show(Resources.SLibCaptionFilterEscolhaCampo);
				return false;
			}
			SOLRITRAExpressionOperator opr = GetSelectedOperator();
			if ((opr != SOLRITRAExpressionOperator.IS_Null) && (opr != SOLRITRAExpressionOperator.IS_NotNull))
			{
				// The second value is required only for Between and NotBetween, where its editor
				// is visible.
				if (String.IsNullOrEmpty(Convert.ToString(_control1.Value)))
				{
					MessageBox.Show(Resources.SLibCaptionFilterPreenchaValor);
					return false;
				}
				if ((opr == SOLRITRAExpressionOperator.IS_Between || opr == SOLRITRAExpressionOperator.IS_NotBetween) && (String.IsNullOrEmpty(Convert.ToString(_control2.Value))))
				{
					MessageBox.Show(Resources.SLibCaptionFilterPreenchaValorFinal);
					return false;
				}
			}

			if (_control1.Visible && Convert.ToString(_control1.Value).Length > 60)
			{
				MessageBox.Show(Resources.SLibCaptionFilterMaxLength);
				return false;
			}

			if (_control2.Visible && Convert.ToString(_control2.Value).Length > 60)
			{
				MessageBox.Show(Resources.SLibCaptionFilterMaxLength);
				return false;
			}

			// Indexes 0 to 10 check both values against the column's data type, unless the value
			// control is a lookup. Indexes 11 and 12 (In, NotIn) only require the first value to be
			// non-empty; Null and NotNull take no value.
			if (cbOper.SelectedIndex < 11)
			{
				if (!(this._control1 is SOLRITRAFilterLookupControl))
				{
					if (!ValidateValue(Convert.ToString(_control1.Value)))
					{
						MessageBox.Show(String.Format(Properties.Resources.SLibValidValorInvalidoParaCampo, lvCampos.SelectedItems[0].Text));
						return false;
					}
					if (!ValidateValue(Convert.ToString(_control2.Value)))
					{
						MessageBox.Show(String.Format(Properties.Resources.SLibValidValorInvalidoParaCampo, lvCampos.SelectedItems[0].Text));
						return false;
					}
				}
			}
			else if (cbOper.SelectedIndex < 13)
			{
				// For In and NotIn, a value still equal to the resource placeholder text is
				// rejected like an empty one.
				if (String.IsNullOrEmpty(Convert.ToString(_control1.Value)) || Convert.ToString(_control1.Value) == Resources.SLibFilterInValuesTextParams)
				{
					MessageBox.Show(String.Format(Properties.Resources.SLibValidValorInvalidoParaCampo, lvCampos.SelectedItems[0].Text));
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Checks the text against the DataType of the selected column.
		/// </summary>
		private bool ValidateValue(string value)
		{
			if (_control1 != null)
				return SOLRITRAFilterExpression.ValidateValueForDataType(value, GetSelectedColumn().DataType, true);
			return true;
		}

		/// <summary>
		/// The index order here must match the cbOper items and the switch in LoadExpression. An
		/// index of -1 or any unknown index falls back to IS_Equal.
		/// </summary>
		private SOLRITRAExpressionOperator GetSelectedOperator()
		{
			switch (cbOper.SelectedIndex)
			{
				case 0:
					return SOLRITRAExpressionOperator.IS_Equal;
				case 1:
					return SOLRITRAExpressionOperator.IS_NotEqual;
				case 2:
					return SOLRITRAExpressionOperator.IS_Less;
				case 3:
					return SOLRITRAExpressionOperator.IS_LessEqual;
				case 4:
					return SOLRITRAExpressionOperator.IS_More;
				case 5:
					return SOLRITRAExpressionOperator.IS_MoreEqual;
				case 6:
					return SOLRITRAExpressionOperator.IS_Between;
				case 7:
					return SOLRITRAExpressionOperator.IS_NotBetween;
				case 8:
					return SOLRITRAExpressionOperator.IS_Like;
				case 9:
					return SOLRITRAExpressionOperator.IS_NotLike;
				case 10:
					return SOLRITRAExpressionOperator.IS_Begin;
				case 11:
					return SOLRITRAExpressionOperator.IS_In;
				case 12:
					return SOLRITRAExpressionOperator.IS_NotIn;
				case 13:
					return SOLRITRAExpressionOperator.IS_Null;
				case 14:
					return SOLRITRAExpressionOperator.IS_NotNull;

			}
			return SOLRITRAExpressionOperator.IS_Equal;
		}

		private DataColumn GetSelectedColumn()
		{
			if (lvCampos.SelectedItems.Count > 0)
				return (DataColumn)lvCampos.SelectedItems[0].Tag;
			return null;
		}

		/// <summary>
		/// The logic operator comes from the And/Or radio buttons. A group keeps only that. A plain
		/// expression also takes the operator, the column name and both editor values, including
		/// Value2 when its editor is hidden.
		/// </summary>
		private void UpdateExpression(SOLRITRAFilterExpression Exp)
		{
			if (rbE.Checked)
				Exp.LogicOperator = SOLRITRALogicOperator.And;
			else
				Exp.LogicOperator = SOLRITRALogicOperator.Or;

			if (Exp.Type == SOLRITRAExpressionType.Expression)
			{
				Exp.Operator = GetSelectedOperator();
				Exp.FieldName = GetSelectedColumn().ColumnName;
				Exp.Type = SOLRITRAExpressionType.Expression;
				Exp.Value1 = _control1.Value;
				Exp.Value2 = _control2.Value;
			}
		}

		/// <summary>
		/// Selecting the column item and setting cbOper.SelectedIndex each raise events that run
		/// ConfigureInputMode, which rebuilds the editors with null values. The stored values are
		/// therefore assigned only at the end. Assigning them earlier would let the rebuild clear
		/// them.
		/// </summary>
		private void LoadExpression(SOLRITRAFilterExpression Exp)
		{
			foreach (ListViewItem item in lvCampos.Items)
			{
				if (((DataColumn)item.Tag).ColumnName == Exp.FieldName)
				{
					item.Selected = true;
					item.Focused = true;
					item.EnsureVisible();
					break;
				}
			}

			if (Exp.LogicOperator == SOLRITRALogicOperator.And)
				rbE.Checked = true;
			else
				rbOU.Checked = true;
			switch (Exp.Operator)
			{
				case SOLRITRAExpressionOperator.IS_Equal:
					cbOper.SelectedIndex = 0;
					break;
				case SOLRITRAExpressionOperator.IS_NotEqual:
					cbOper.SelectedIndex = 1;
					break;
				case SOLRITRAExpressionOperator.IS_Less:
					cbOper.SelectedIndex = 2;
					break;
				case SOLRITRAExpressionOperator.IS_LessEqual:
					cbOper.SelectedIndex = 3;
					break;
				case SOLRITRAExpressionOperator.IS_More:
					cbOper.SelectedIndex = 4;
					break;
				case SOLRITRAExpressionOperator.IS_MoreEqual:
					cbOper.SelectedIndex = 5;
					break;
				case SOLRITRAExpressionOperator.IS_Between:
					cbOper.SelectedIndex = 6;
					break;
				case SOLRITRAExpressionOperator.IS_NotBetween:
					cbOper.SelectedIndex = 7;
					break;
				case SOLRITRAExpressionOperator.IS_Like:
					cbOper.SelectedIndex = 8;
					break;
				case SOLRITRAExpressionOperator.IS_NotLike:
					cbOper.SelectedIndex = 9;
					break;
				case SOLRITRAExpressionOperator.IS_Begin:
					cbOper.SelectedIndex = 10;
					break;
				case SOLRITRAExpressionOperator.IS_In:
					cbOper.SelectedIndex = 11;
					break;
				case SOLRITRAExpressionOperator.IS_NotIn:
					cbOper.SelectedIndex = 12;
					break;
				case SOLRITRAExpressionOperator.IS_Null:
					cbOper.SelectedIndex = 13;
					break;
				case SOLRITRAExpressionOperator.IS_NotNull:
					cbOper.SelectedIndex = 14;
					break;
			}
			_control1.Value = Exp.Value1;
			_control2.Value = Exp.Value2;
		}

		/// <summary>
		/// The old editors are hidden before the new ones are requested. The factory receives the
		/// column and the operator, so the kind of editor can change with either. Each new editor
		/// is placed in the panel at its placeholder's bounds and starts empty.
		/// </summary>
		private void ConfigureInputMode()
		{
			if (_control1 != null)
				_control1.Visible = false;
			if (_control2 != null)
				_control2.Visible = false;

			DataColumn col = GetSelectedColumn();

			_control1 = SOLRITRAFilterControl.GetFilterControl(_filter, col, GetSelectedOperator(), true);
			_control1.Caption = Resources.SLibCaptionValor;
			// Index 13 or 14 (Null / NotNull) hides the first value. The second value is shown
			// only for index 6 and 7 (Between / NotBetween).
			_control1.Visible = (cbOper.SelectedIndex != 13) && (cbOper.SelectedIndex != 14);
			_control1.Control.Parent = edtVal1.Parent;
			_control1.Control.Bounds = edtVal1.Bounds;
			_control1.Value = null;

			_control2 = SOLRITRAFilterControl.GetFilterControl(_filter, col, GetSelectedOperator(), true);
			_control2.Caption = Resources.SLibCaptionValorFinal;
			// Example: index 6 (Between) shows both editors, index 13 (Null) shows neither, and
			// index 0 shows only the first.
			_control2.Visible = (cbOper.SelectedIndex == 6) || (cbOper.SelectedIndex == 7);
			_control2.Control.Parent = edtVal2.Parent;
			_control2.Control.Bounds = edtVal2.Bounds;
			_control2.Value = null;

		}

		/// <summary>
		/// Offers a column only if its mapping is not Hidden, its Visible and View properties are
		/// both true, and it does not hold byte arrays.
		/// </summary>
		private bool IsColumnVisible(DataColumn col)
		{
			return col.ColumnMapping != MappingType.Hidden &&
			(bool)DataProps.GetProps(col, ColProps.Visible) &&
			(bool)DataProps.GetProps(col, ColProps.View) &&
			col.DataType != typeof(byte[]);
		}

		/// <summary>
		/// Checks the whole expression list rather than the current editor input.
		/// </summary>
		private bool ValidateFilter()
		{
			if (!List.IsFilterValid())
			{
				MessageBox.Show(Properties.Resources.SLibCaptionFilterInvalid);
				return false;
			}
			return true;
		}

		#region Eventos
		private void FilterBuilder_Load(object sender, EventArgs e)
		{
			String s;
			ListViewItem item;
			// Uses the caption when it is set and the column name otherwise, and makes primary-key
			// columns bold.
			foreach (DataColumn col in DataTable.Columns)
				if (IsColumnVisible(col))
				{
					s = String.IsNullOrEmpty(col.Caption) ? col.ColumnName : col.Caption;
					item = lvCampos.Items.Add(s, -1);
					item.Tag = col;
					item.ToolTipText = DataProps.GetProps(col, ColProps.Description).ToString();
					if (IsKeyColumn(col))
						item.Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
				}
			// Sorting happens after filling, so item 0 is the first caption alphabetically.
			lvCampos.Sorting = SortOrder.Ascending;
			lvCampos.Sort();
			if (lvCampos.Items.Count > 0)
			{
				lvCampos.Items[0].Selected = true;
				lvCampos.Items[0].Focused = true;
				lvCampos.Items[0].EnsureVisible();
			}
			// Setting the operator (and selecting the first column above) triggers
			// ConfigureInputMode, so the editors exist before the tree is loaded.
			cbOper.SelectedIndex = 0;

			RefreshScreen(null);
			// RefreshScreen selects the last expression, and this then moves the selection to the
			// first top-level node.
			if (tvExp.Nodes.Count > 0)
				tvExp.SelectedNode = tvExp.Nodes[0];

			EnableButtons();
		}

		/// <summary>
		/// A column is a key column when it is one of its table's PrimaryKey columns.
		/// </summary>
		private bool IsKeyColumn(DataColumn col)
		{
			DataColumn aux;
			DataColumn[] cols = col.Table.PrimaryKey;
			for (int i = 0; i < cols.Length; i++)
			{
				aux = cols[i];
				if (aux.Equals(col))
					return true;
			}
			return false;
		}

		private void cbOper_SelectedIndexChanged(object sender, EventArgs e)
		{
			ConfigureInputMode();
		}

		/// <summary>
		/// A new expression goes under the group chosen by GetSelectedGroupNode. After it is filled
		/// from the editors, it becomes the selected node.
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e)
		{
			if (ValidateInput())
			{
				SOLRITRAFilterExpression parentExp = null;
				TreeNode n = GetSelectedGroupNode();
				if (n != null)
					parentExp = (SOLRITRAFilterExpression)n.Tag;
				SOLRITRAFilterExpression exp = List.Add(parentExp);
				UpdateExpression(exp);
				RefreshScreen(exp);
			}
		}

		private void btnAlt_Click(object sender, EventArgs e)
		{
			SOLRITRAFilterExpression exp = null;
			if ((tvExp.SelectedNode != null) && (tvExp.SelectedNode.Tag != null))
				exp = (SOLRITRAFilterExpression)tvExp.SelectedNode.Tag;
			if (exp != null)
			{
				// A group only takes the And/Or choice, so it skips the input checks.
				if (exp.Type == SOLRITRAExpressionType.Group || ValidateInput())
				{
					UpdateExpression(exp);
					RefreshScreen(exp);
				}
			}
		}

		/// <summary>
		/// Needs no validation. The new empty group takes only the current And/Or choice.
		/// </summary>
		private void btnGrp_Click(object sender, EventArgs e)
		{
			SOLRITRAFilterExpression parentExp = null;
			TreeNode n = GetSelectedGroupNode();
			if (n != null)
				parentExp = (SOLRITRAFilterExpression)n.Tag;
			SOLRITRAFilterExpression exp = List.AddGroup(parentExp);
			UpdateExpression(exp);
			RefreshScreen(exp);
		}

		private void btnClear_Click(object sender, EventArgs e)
		{
			// A group's closing node has no Tag, so selecting it removes nothing.
			if (tvExp.SelectedNode != null && tvExp.SelectedNode.Tag != null)
			{
				List.Remove((SOLRITRAFilterExpression)tvExp.SelectedNode.Tag);
				RefreshScreen(null);
				EnableButtons();
			}
		}

		private void tvExp_ItemDrag(object sender, ItemDragEventArgs e)
		{
			// Closing nodes cannot be dragged. The dragged node is selected first.
			if (((TreeNode)e.Item).Tag != null)
			{
				tvExp.SelectedNode = ((TreeNode)e.Item);
				this.DoDragDrop(e.Item, DragDropEffects.Move);
			}
		}

		private void tvExp_DragEnter(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.Move;
		}

		/// <summary>
		/// The drop target picks the new parent. A plain expression means its group, a group means
		/// that group, and empty space means the top level. A closing node cancels the drop.
		/// </summary>
		private void tvExp_DragDrop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(TreeNode)))
			{
				TreeNode draggedNode;
				Point pt = ((TreeView)sender).PointToClient(new Point(e.X, e.Y));
				TreeNode n = ((TreeView)sender).GetNodeAt(pt);
				draggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
				if (n != null && n.Tag != null && ((SOLRITRAFilterExpression)n.Tag).Type != SOLRITRAExpressionType.Group)
					n = n.Parent;
				if (n != null && n.Tag == null)
					return;
				SOLRITRAFilterExpression exp = null;
				if (n != null)
					exp = (SOLRITRAFilterExpression)n.Tag;
				if (((SOLRITRAFilterExpression)draggedNode.Tag).Parent != exp)
				{
					((SOLRITRAFilterExpression)draggedNode.Tag).Parent = exp;
					// The tree is redrawn only when the new Parent actually took effect, so a move
					// the Parent setter does not accept leaves the view unchanged.
					if (((SOLRITRAFilterExpression)draggedNode.Tag).Parent == exp)
						RefreshScreen(null);
				}
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			if (ValidateFilter())
			{
				// An unsaved item (ID 0) must be named first. Cancelling the name prompt keeps
				// this dialog open and saves nothing.
				if (_item != null && _item.ID == 0)
				{
					SOLRITRAFormFilterRename dialogo = new SOLRITRAFormFilterRename(_item.Name);
					if (dialogo.ShowDialog() == DialogResult.OK)
						_item.Name = dialogo.Value;
					else
						return;
				}
				_item.Expression.Assign(List);
				_item.Save();
				DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// Gives the item the temporary caption and copies the expression without saving it. The
		/// Ignore result tells BuildFilter it was applied.
		/// </summary>
		private void buttonExec_Click(object sender, EventArgs e)
		{
			if (ValidateFilter())
			{
				_item.Name = Resources.SLibCaptionTemporario;
				_item.Expression.Assign(List);
				DialogResult = DialogResult.Ignore;
			}
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void lvCampos_SelectedIndexChanged(object sender, EventArgs e)
		{
			ConfigureInputMode();
		}

		/// <summary>
		/// Moves the selected expression up by giving it the Index of the sibling above, then
		/// redraws from List. The first node has no sibling above.
		/// </summary>
		private void btnUp_Click(object sender, EventArgs e)
		{
			if (tvExp.SelectedNode != null && tvExp.SelectedNode.Tag != null)
			{
				if (tvExp.SelectedNode.Index != 0)
				{
					TreeNodeCollection treeCollection = null;
					if (tvExp.SelectedNode.Parent == null)
						treeCollection = tvExp.Nodes;
					else
						treeCollection = tvExp.SelectedNode.Parent.Nodes;
					((SOLRITRAFilterExpression)tvExp.SelectedNode.Tag).Index = ((SOLRITRAFilterExpression)treeCollection[tvExp.SelectedNode.Index - 1].Tag).Index;
					RefreshScreen(null);
				}
			}
		}

		/// <summary>
		/// A group's last child is its closing node, so inside a group the last movable position is
		/// Count - 2, and at the top level it is Count - 1. Example: a group with three expressions
		/// has four children, so index 2 cannot move down.
		/// </summary>
		private void btnDown_Click(object sender, EventArgs e)
		{
			if (tvExp.SelectedNode != null && tvExp.SelectedNode.Tag != null)
			{
				TreeNodeCollection treeCollection = null;
				int i;
				if (tvExp.SelectedNode.Parent == null)
				{
					treeCollection = tvExp.Nodes;
					i = 1;
				}
				else
				{
					treeCollection = tvExp.SelectedNode.Parent.Nodes;
					i = 2;
				}
				if (tvExp.SelectedNode.Index != treeCollection.Count - i)
				{
					((SOLRITRAFilterExpression)tvExp.SelectedNode.Tag).Index = ((SOLRITRAFilterExpression)treeCollection[tvExp.SelectedNode.Index + 1].Tag).Index;
					RefreshScreen(null);
				}
			}
		}

		/// <summary>
		/// Collapsing is blocked so group contents and closing nodes stay visible.
		/// </summary>
		private void tvExp_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
		{
			e.Cancel = true;
		}

		/// <summary>
		/// Walks the whole tree. Nodes in SelectedNode (the active level) are bold and all others
		/// regular. The closing node of each group found directly in the active level gets image 4,
		/// and every other closing node gets image 2. Each closing node is set by the call for its
		/// group's own level, after recursion.
		/// </summary>
		private void SetActiveNode(TreeNodeCollection RootNode, TreeNodeCollection SelectedNode)
		{
			foreach (TreeNode tn in RootNode)
			{
				if (tn.Nodes.Count > 0)
				{
					SetActiveNode(tn.Nodes, SelectedNode);
					if (RootNode == SelectedNode)
					{
						tn.Nodes[tn.Nodes.Count - 1].ImageIndex = 4;
						tn.Nodes[tn.Nodes.Count - 1].SelectedImageIndex = 4;
					}
					else
					{
						tn.Nodes[tn.Nodes.Count - 1].ImageIndex = 2;
						tn.Nodes[tn.Nodes.Count - 1].SelectedImageIndex = 2;
					}
				}
				if (RootNode == SelectedNode)
				{
					tn.NodeFont = new Font(tvExp.Font.Name, tvExp.Font.Size, System.Drawing.FontStyle.Bold);
				}
				else
				{
					tn.NodeFont = new Font(tvExp.Font.Name, tvExp.Font.Size, System.Drawing.FontStyle.Regular);
				}
			}
		}

		/// <summary>
		/// Change and Remove need a node holding an expression. Up and Down follow the same limits
		/// as their handlers. OK and Exec need at least one expression in List.
		/// </summary>
		private void EnableButtons()
		{
			btnAlt.Enabled = (tvExp.SelectedNode != null && tvExp.SelectedNode.Tag != null);
			this.stripBtnClear.Enabled = btnAlt.Enabled;
			this.stripBtnClearAll.Enabled = tvExp.Nodes.Count>0;
			this.stripBtnUp.Enabled = (btnAlt.Enabled && tvExp.SelectedNode.Index > 0);
			if (btnAlt.Enabled)
			{
				if (tvExp.SelectedNode.Parent != null)
					this.stripBtnDown.Enabled = !(tvExp.SelectedNode.Parent.Nodes.Count <= tvExp.SelectedNode.Index + 2);
				else
					this.stripBtnDown.Enabled = !(tvExp.Nodes.Count <= tvExp.SelectedNode.Index + 1);
			}
			else
			{
				this.stripBtnDown.Enabled = false;
			}
			buttonOK.Enabled = List.Count > 0;
			buttonExec.Enabled = buttonOK.Enabled;
		}

		/// <summary>
		/// Finds the active group the same way GetSelectedGroupNode does, but for the newly
		/// selected node. Null means the top level. It then marks that level and loads the node's
		/// expression into the editors.
		/// </summary>
		private void tvExp_AfterSelect(object sender, TreeViewEventArgs e)
		{
			TreeNode n = null;
			if (e.Node != null && e.Node.Tag != null && ((SOLRITRAFilterExpression)e.Node.Tag).Type != SOLRITRAExpressionType.Group)
				n = e.Node.Parent;
			else
				n = e.Node;
			if (n != null && n.Tag == null && n.Parent != null)
				n = n.Parent.Parent;
			if (n != null)
				SetActiveNode(tvExp.Nodes, n.Nodes);
			else
				SetActiveNode(tvExp.Nodes, tvExp.Nodes);

			EnableButtons();

			if (e.Node.Tag != null)
				LoadExpression((SOLRITRAFilterExpression)e.Node.Tag);
		}


		/// <summary>
		/// Empties the working list. The item is not changed unless OK or Exec is used afterwards.
		/// </summary>
		private void btnClearAll_Click(object sender, EventArgs e)
		{
			List.Clear();
			RefreshScreen(null);
			EnableButtons();
		}

		/// <summary>
		/// Strip buttons are told apart by reference and routed to the matching handlers.
		/// </summary>
		private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem == stripBtnClear)
				btnClear_Click(null, EventArgs.Empty);
			else if (e.ClickedItem == stripBtnClearAll)
				btnClearAll_Click(null, EventArgs.Empty);
			else if (e.ClickedItem == stripBtnUp)
				btnUp_Click(null, EventArgs.Empty);
			else if (e.ClickedItem == stripBtnDown)
				btnDown_Click(null, EventArgs.Empty);
		}

		#endregion
	}
}
