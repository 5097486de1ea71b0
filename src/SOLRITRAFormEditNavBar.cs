/*
 * Shows the edit form's groups and items in a side NavBarControl by overriding the group and item
 * hooks of the base form. Every item-adding overload goes through one private InsertItem, which
 * finds the group by name, creates the item, attaches the shared click handler and expands the
 * group. The click handler either activates a TabPage or runs a detail action inside a tab page
 * that it finds or creates by name. Items for detail actions can only be added once
 * DetailActionManager exists, since their caption comes from its detail list.
 */
namespace       CyroTro.WinForms
{
    using System;

    using System.Collections.Generic;


    using System.Windows.Forms;


    using System.ComponentModel;

    using CyroTro.WinForms.Properties;

    using DevExpress.Utils;

    using DevExpress.XtraEditors.Repository;

    using DevExpress.XtraNavBar;

    /// <summary>
    /// Side-navigation variant of SOLRITRAFormEditNav. Groups and items live in a NavBarControl, and
    /// each item's Tag decides what a click does: a TabPage is activated directly, and any other
    /// value is read as a detail action name.
    /// </summary>
    public class SOLRITRAFormEditNavBar : SOLRITRAFormEditNav
    {
        /// <summary>
        /// Docked to fill panelLeft; its groups are looked up by their Name in every insert and
        /// remove call.
        /// </summary>
        public DevExpress.XtraNavBar.NavBarControl NavBar;

        private DevExpress.XtraNavBar.NavBarItem navBarItem4;

        private DevExpress.XtraNavBar.NavBarItem navBarItem5;

        private DevExpress.XtraNavBar.NavBarItem navBarItem6;

        private DevExpress.XtraNavBar.NavBarItem navBarItem7;

        private DevExpress.XtraNavBar.NavBarItem navBarItem1;

        private DevExpress.XtraNavBar.NavBarItem navBarItem2;

        private DevExpress.XtraNavBar.NavBarItem navBarItem3;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public SOLRITRAFormEditNavBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The name given here is the key that the InsertItem, RemoveGroup and RemoveItem calls use
        /// later to find the group.
        /// </summary>
        protected override void InsertGroup(string name, string caption, System.Drawing.Image image)
        {
            DevExpress.XtraNavBar.NavBarGroup group = new DevExpress.XtraNavBar.NavBarGroup(caption);
            group.Name = name;
            group.SmallImage = image;
            NavBar.Groups.Add(group);
        }

        protected override void InsertItem(string groupName, string name, string caption, System.Drawing.Image image, System.Windows.Forms.TabPage tabPage)
        {
            DevExpress.XtraNavBar.NavBarItem item = InsertItem(groupName, name, caption, image);
            item.Tag = tabPage;
        }

        /// <summary>
        /// Returns without adding anything when the detail list is empty or lacks the name, but
        /// throws when the name maps to a null view; the action name serves as both the item Name
        /// and its Tag.
        /// </summary>
        protected void InsertItem(string groupName, System.Drawing.Image image, string detailActionName)
        {
            if (this.DetailActionManager == null)
                throw new SOLRITRAApplicationException("Este método deve ser chamado depois do OnShow do Form");

            if (this.DetailActionManager.DetailList.Count == 0)
                return;

            if (!this.DetailActionManager.DetailList.ContainsKey(detailActionName))
                return;

            SOLRITRAActionView view = this.DetailActionManager.DetailList[detailActionName];

            if (view == null)
                throw new SOLRITRAApplicationException(String.Format("Não foi localizado a action {0} como anexo do cadastro atual.", detailActionName));

            DevExpress.XtraNavBar.NavBarItem item = InsertItem(groupName, detailActionName, view.Caption, image);
            item.Tag = detailActionName;
        }

        /// <summary>
        /// Any Tag other than a TabPage is turned into a detail-list key with ToString when the
        /// item is clicked.
        /// </summary>
        protected void InsertItem(string groupName, string itemID, string caption, object itemCustomizado, System.Drawing.Image image)
        {
            DevExpress.XtraNavBar.NavBarItem item = InsertItem(groupName, itemID, caption, image);
            item.Tag = itemCustomizado;
        }

        /// <summary>
        /// A group name not found in NavBar raises an exception; the group is expanded so the new
        /// item is visible at once.
        /// </summary>
        private DevExpress.XtraNavBar.NavBarItem InsertItem(string groupName, string name, string caption, System.Drawing.Image image)
        {
            DevExpress.XtraNavBar.NavBarGroup group = NavBar.Groups[groupName];
            if (group == null)
                throw new SOLRITRAApplicationException(Resources.SLibONomeDoGrupoInformadoNaoEValido);

            DevExpress.XtraNavBar.NavBarItem item = new DevExpress.XtraNavBar.NavBarItem(caption);
            item.Name = name;
            item.SmallImage = image;
            item.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(NavBar_LinkClicked);

            group.ItemLinks.Add(item);
            group.Expanded = true;

            return item;
        }

        /// <summary>
        /// Virtual, so a subclass can change how a click is routed.
        /// </summary>
        protected virtual void NavBar_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
        {
            if (e.Link.Item.Tag is TabPage)
            {
                TabPage page = e.Link.Item.Tag as TabPage;
                this.ActivePage = page;
            }
            else
            {
                string key = e.Link.Item.Tag.ToString();

                SOLRITRAActionView view = this.DetailActionManager.DetailList[key];
                if (view != null)
                {
                    TabPage page = null;
                    // A page named after the action key is reused, so repeated clicks on the same
                    // action run it in one tab instead of adding new ones.
                    if (this.tabControl.TabPages[key] != null)
                        page = this.tabControl.TabPages[key];
                    else
                    {
                        page = new TabPage(view.Caption);
                        page.Name = key;
                        page.BackColor = System.Drawing.Color.Transparent;
                        page.UseVisualStyleBackColor = true;
                        this.tabControl.TabPages.Add(page);
                    }

                    this.DetailActionManager.ExecuteDetailAction(view, page, true);
                }
            }
        }

        /// <summary>
        /// An unknown group name is ignored.
        /// </summary>
        protected override void RemoveGroup(string name)
        {
            DevExpress.XtraNavBar.NavBarGroup group = this.NavBar.Groups[name];
            if (group != null)
                this.NavBar.Groups.Remove(group);
        }

        /// <summary>
        /// Only the first link whose ItemName equals the name, with a case-sensitive comparison, is
        /// removed; an unknown group is ignored.
        /// </summary>
        protected override void RemoveItem(string groupName, string name)
        {
            DevExpress.XtraNavBar.NavBarGroup group = this.NavBar.Groups[groupName];
            if (group != null)
            {
                DevExpress.XtraNavBar.NavBarItemLink itemLink = null;
                foreach (DevExpress.XtraNavBar.NavBarItemLink itemlnk in group.ItemLinks)
                    if (String.Compare(itemlnk.ItemName, name) == 0)
                    {
                        itemLink = itemlnk;
                        break;
                    }
                if (itemLink != null)
                    group.ItemLinks.Remove(itemLink);
            }
        }

        protected override void ClearItems()
        {
            // Clearing the groups also drops every item link they hold.
            this.NavBar.Groups.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.NavBar = new DevExpress.XtraNavBar.NavBarControl();
            this.navBarItem1 = new DevExpress.XtraNavBar.NavBarItem();
            this.navBarItem2 = new DevExpress.XtraNavBar.NavBarItem();
            this.navBarItem3 = new DevExpress.XtraNavBar.NavBarItem();
            this.navBarItem4 = new DevExpress.XtraNavBar.NavBarItem();
            this.navBarItem5 = new DevExpress.XtraNavBar.NavBarItem();
            this.navBarItem6 = new DevExpress.XtraNavBar.NavBarItem();
            this.navBarItem7 = new DevExpress.XtraNavBar.NavBarItem();
            this.panelLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.tabControl.SuspendLayout();
            this.panelClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NavBar)).BeginInit();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.NavBar);
            // 
            // toolBar.CustomToolBar
            // 
            this.toolBar.CustomToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar.CustomToolBar.DropDownArrows = true;
            this.toolBar.CustomToolBar.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.toolBar.CustomToolBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.toolBar.CustomToolBar.Location = new System.Drawing.Point(0, 28);
            this.toolBar.CustomToolBar.Name = "customToolBar";
            this.toolBar.CustomToolBar.ShowToolTips = true;
            this.toolBar.CustomToolBar.Size = new System.Drawing.Size(742, 28);
            this.toolBar.CustomToolBar.TabIndex = 1;
            this.toolBar.CustomToolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
            this.toolBar.CustomToolBar.Visible = false;
            this.toolBar.CustomToolBar.Wrappable = false;
            // 
            // NavBar
            // 
            this.NavBar.ActiveGroup = null;
            this.NavBar.ContentButtonHint = null;
            this.NavBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NavBar.Items.AddRange(new DevExpress.XtraNavBar.NavBarItem[] {
            this.navBarItem1,
            this.navBarItem2,
            this.navBarItem3,
            this.navBarItem4,
            this.navBarItem5,
            this.navBarItem6,
            this.navBarItem7});
            this.NavBar.Location = new System.Drawing.Point(0, 0);
            this.NavBar.Name = "NavBar";
            this.NavBar.OptionsNavPane.ExpandedWidth = 200;
            this.NavBar.Size = new System.Drawing.Size(200, 307);
            this.NavBar.TabIndex = 1;
            this.NavBar.View = new DevExpress.XtraNavBar.ViewInfo.StandardSkinExplorerBarViewInfoRegistrator("Black");
            // 
            // navBarItem1
            // 
            this.navBarItem1.Caption = "navBarItem1";
            this.navBarItem1.Name = "navBarItem1";
            // 
            // navBarItem2
            // 
            this.navBarItem2.Caption = "navBarItem2";
            this.navBarItem2.Name = "navBarItem2";
            // 
            // navBarItem3
            // 
            this.navBarItem3.Caption = "navBarItem3";
            this.navBarItem3.Name = "navBarItem3";
            // 
            // navBarItem4
            // 
            this.navBarItem4.Caption = "navBarItem4";
            this.navBarItem4.Name = "navBarItem4";
            // 
            // navBarItem5
            // 
            this.navBarItem5.Caption = "navBarItem5";
            this.navBarItem5.Name = "navBarItem5";
            // 
            // navBarItem6
            // 
            this.navBarItem6.Caption = "navBarItem6";
            this.navBarItem6.Name = "navBarItem6";
            // 
            // navBarItem7
            // 
            this.navBarItem7.Caption = "navBarItem7";
            this.navBarItem7.Name = "navBarItem7";
            // 
            // SOLRITRAFormEditNavBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(651, 377);
            this.Name = "SOLRITRAFormEditNavBar";
            this.panelLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.panelClient.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NavBar)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
