/*
 * Shows the base form's navigation as a group panel: each group is a tab page of groupPanel, and
 * each item is a LinkLabel inside it. Clicking an item sets ActivePage to the TabPage kept in its
 * Tag. Group icons live in imageList under the group's name, so inserting, removing and clearing
 * groups also keep imageList in step.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CyroTro.WinForms.Properties;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Summary description for SOLRITRAFormEditNavPanel.
	/// </summary>
	public class SOLRITRAFormEditNavPanel : SOLRITRAFormEditNav
	{
		private System.ComponentModel.IContainer components = null;
		public SOLRITRAGroupPanel groupPanel;
		/// <summary>
		/// Holds group icons keyed by group name.
		/// </summary>
		private System.Windows.Forms.ImageList imageList;
	
		public SOLRITRAFormEditNavPanel()
		{
			// Required designer support
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAFormEditNavPanel));
			this.groupPanel = new SOLRITRAGroupPanel();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.panelLeft.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
			this.tabControl.SuspendLayout();
			this.panelClient.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.groupPanel);
			this.panelLeft.Padding = new System.Windows.Forms.Padding(3);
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
			// groupPanel
			// 
			this.groupPanel.BackColor = System.Drawing.SystemColors.Control;
			this.groupPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupPanel.DownImage = ((System.Drawing.Image)(resources.GetObject("groupPanel.DownImage")));
			this.groupPanel.HotTrackColor = System.Drawing.SystemColors.HotTrack;
			this.groupPanel.ImageList = this.imageList;
			this.groupPanel.LabelColor = System.Drawing.Color.LightGray;
			this.groupPanel.Location = new System.Drawing.Point(3, 3);
			this.groupPanel.Name = "groupPanel";
			this.groupPanel.Size = new System.Drawing.Size(194, 301);
			this.groupPanel.TabIndex = 1;
			this.groupPanel.TransparentColor = System.Drawing.Color.Fuchsia;
			this.groupPanel.UpImage = ((System.Drawing.Image)(resources.GetObject("groupPanel.UpImage")));
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// SOLRITRAFormEditNavPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(651, 377);
			this.Name = "SOLRITRAFormEditNavPanel";
			this.Text = "SOLRITRAFormEditNavPanel";
			this.panelLeft.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
			this.tabControl.ResumeLayout(false);
			this.panelClient.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	
		#region Métodos de SOLRITRAEditNavPanelForm

		protected override void InsertGroup(string name, string caption, Image image)
		{
			SOLRITRAGroupPanelTabPage page = new SOLRITRAGroupPanelTabPage(caption);
			page.Name = name;
			if (image != null)
			{
				// The icon is stored under the group's name so that RemoveGroup can find it by the
				// same key.
				imageList.Images.Add(name, image);
				page.ImageKey = name;
			}
			groupPanel.TabPages.Add(page);
		}

		protected override void InsertItem(string groupName, string name, string caption, Image image, TabPage tabPage)
		{
			// The group must already exist. An unknown name raises an application exception
			// instead of creating the group.
			SOLRITRAGroupPanelTabPage groupTabPage = groupPanel.TabPages[groupName];
			if (groupTabPage == null)
				throw(new SOLRITRAApplicationException(Properties.Resources.SLibONomeDoGrupoInformadoNaoEValido));
			LinkLabel link = new LinkLabel();
			link.Name = name;
			link.Text = caption;
			link.Click += new System.EventHandler(this.LinkLabel_LinkClicked);
			// The Tag carries the target page, which the click handler reads back.
			link.Tag = tabPage;
			groupTabPage.AddControl(link);
		}

		private void LinkLabel_LinkClicked(object sender, System.EventArgs e)
		{
			TabPage tabPage = ((sender as LinkLabel).Tag as TabPage);
			this.ActivePage = tabPage;
		}

		protected override void RemoveGroup(string name)
		{
			// An unknown group name is ignored, and its icon is removed only if one was stored.
			SOLRITRAGroupPanelTabPage groupTabPage = groupPanel.TabPages[name];
			if (groupTabPage != null)
			{
				groupPanel.TabPages.Remove(groupTabPage);
				if (imageList.Images.ContainsKey(name))
					imageList.Images.RemoveByKey(name);
			}
		}

		protected override void RemoveItem(string groupName, string name)
		{
			SOLRITRAGroupPanelTabPage groupTabPage = groupPanel.TabPages[groupName];
			if (groupTabPage != null)
			{
				LinkLabel linkToRemove = null;
				// Items are found by Name with a case-sensitive comparison. Only the first match
				// is removed, and a missing name changes nothing.
				for (int i = 0; i < groupTabPage.Controls.Count; i++)
					if (String.Compare((groupTabPage.Controls[i] as LinkLabel).Name, name) == 0)
					{
						linkToRemove = (LinkLabel)groupTabPage.Controls[i];
						break;
					}
				if (linkToRemove != null)
					groupTabPage.Controls.Remove(linkToRemove);
			}
		}

		protected override void ClearItems()
		{
			// Clears both collections, since the icon keys belong to the groups.
			groupPanel.TabPages.Clear();
			imageList.Images.Clear();
		}

		#endregion Métodos de SOLRITRAEditNavPanelForm
	}
}
