// Stand-in for the DevExpress WinForms suite: only the members this project calls, built on standard Windows Forms.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraNavBar.ViewInfo;

namespace DevExpress.XtraNavBar
{
    /// <summary>
    /// Side bar of groups with links: each group is a header button that folds it, each link a
    /// clickable label that raises its item's LinkClicked.
    /// </summary>
    public class NavBarControl : Panel, ISupportInitialize
    {
        private readonly ToolStrip _strip = new ToolStrip();
        private readonly NavBarGroupCollection _groups;
        private readonly List<NavBarItem> _items = new List<NavBarItem>();
        private readonly NavBarOptionsNavPane _optionsNavPane = new NavBarOptionsNavPane();
        private bool _initializing;

        public NavBarControl()
        {
            _groups = new NavBarGroupCollection(this);
            _strip.Dock = DockStyle.Fill;
            _strip.GripStyle = ToolStripGripStyle.Hidden;
            _strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
            _strip.CanOverflow = true;
            _strip.RenderMode = ToolStripRenderMode.System;
            Controls.Add(_strip);
        }

        public NavBarGroupCollection Groups
        {
            get { return _groups; }
        }

        /// <summary>Every item of the bar, linked to a group or not.</summary>
        public List<NavBarItem> Items
        {
            get { return _items; }
        }

        /// <summary>The group of the last link clicked.</summary>
        public NavBarGroup ActiveGroup { get; set; }

        /// <summary>
        /// ContentButtonHint is only stored: nothing in this stub shows it. In DevExpress, it is
        /// the hint shown for the navigation pane's content button.
        /// </summary>
        public string ContentButtonHint { get; set; }

        /// <summary>
        /// The ExpandedWidth held here is never applied to the control's width. In DevExpress, it
        /// sets the width of the expanded navigation pane.
        /// </summary>
        public NavBarOptionsNavPane OptionsNavPane
        {
            get { return _optionsNavPane; }
        }

        /// <summary>Kept for the callers; the bar is drawn by the system's tool strip renderer.</summary>
        public StandardSkinExplorerBarViewInfoRegistrator View { get; set; }

        /// <summary>Rebuilds the strip from the groups and their links.</summary>
        internal void UpdateBar()
        {
            if (_initializing)
                return;
            _strip.SuspendLayout();
            try
            {
                _strip.Items.Clear();
                foreach (NavBarGroup group in _groups)
                {
                    NavBarGroup current = group;
                    ToolStripButton header = new ToolStripButton(group.Caption, group.SmallImage);
                    header.Font = new Font(_strip.Font, FontStyle.Bold);
                    header.ImageAlign = ContentAlignment.MiddleLeft;
                    header.TextAlign = ContentAlignment.MiddleLeft;
                    header.TextImageRelation = TextImageRelation.ImageBeforeText;
                    header.Click += delegate { current.Expanded = !current.Expanded; };
                    _strip.Items.Add(header);
                    if (!group.Expanded)
                        continue;
                    foreach (NavBarItemLink link in group.ItemLinks)
                    {
                        NavBarItemLink currentLink = link;
                        ToolStripLabel label = new ToolStripLabel(link.Item.Caption, link.Item.SmallImage);
                        label.IsLink = true;
                        label.Margin = new Padding(16, 1, 0, 2);
                        label.TextAlign = ContentAlignment.MiddleLeft;
                        label.TextImageRelation = TextImageRelation.ImageBeforeText;
                        label.Click += delegate
                        {
                            ActiveGroup = current;
                            currentLink.Item.RaiseLinkClicked(currentLink);
                        };
                        _strip.Items.Add(label);
                    }
                }
            }
            finally
            {
                _strip.ResumeLayout();
            }
        }

        public void BeginInit()
        {
            _initializing = true;
        }

        public void EndInit()
        {
            _initializing = false;
            UpdateBar();
        }
    }

    public class NavBarOptionsNavPane
    {
        public int ExpandedWidth { get; set; }
    }

    public class NavBarGroupCollection : Collection<NavBarGroup>
    {
        private readonly NavBarControl _navBar;

        internal NavBarGroupCollection(NavBarControl navBar)
        {
            _navBar = navBar;
        }

        /// <summary>The group named <paramref name="name"/>, or null.</summary>
        public NavBarGroup this[string name]
        {
            get
            {
                foreach (NavBarGroup group in this)
                    if (group.Name == name)
                        return group;
                return null;
            }
        }

        protected override void InsertItem(int index, NavBarGroup item)
        {
            base.InsertItem(index, item);
            item.NavBar = _navBar;
            _navBar.UpdateBar();
        }

        protected override void RemoveItem(int index)
        {
            this[index].NavBar = null;
            base.RemoveItem(index);
            _navBar.UpdateBar();
        }

        protected override void ClearItems()
        {
            foreach (NavBarGroup group in this)
                group.NavBar = null;
            base.ClearItems();
            _navBar.UpdateBar();
        }
    }

    public class NavBarGroup
    {
        private readonly NavBarItemLinkCollection _itemLinks;
        private bool _expanded;

        public NavBarGroup(string caption)
        {
            Caption = caption;
            _itemLinks = new NavBarItemLinkCollection(this);
        }

        internal NavBarControl NavBar { get; set; }

        /// <summary>
        /// Caption can be set only through the constructor here. DevExpress NavBarGroup.Caption is
        /// a public read-write property.
        /// </summary>
        internal string Caption { get; private set; }

        public string Name { get; set; }

        public Image SmallImage { get; set; }

        /// <summary>Whether the group's links are shown.</summary>
        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                _expanded = value;
                Changed();
            }
        }

        public NavBarItemLinkCollection ItemLinks
        {
            get { return _itemLinks; }
        }

        internal void Changed()
        {
            if (NavBar != null)
                NavBar.UpdateBar();
        }
    }

    public class NavBarItemLinkCollection : Collection<NavBarItemLink>
    {
        private readonly NavBarGroup _group;

        internal NavBarItemLinkCollection(NavBarGroup group)
        {
            _group = group;
        }

        public NavBarItemLink Add(NavBarItem item)
        {
            NavBarItemLink link = new NavBarItemLink(item);
            Add(link);
            return link;
        }

        protected override void InsertItem(int index, NavBarItemLink item)
        {
            base.InsertItem(index, item);
            _group.Changed();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _group.Changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _group.Changed();
        }
    }

    /// <summary>An item shown in a group.</summary>
    public class NavBarItemLink
    {
        internal NavBarItemLink(NavBarItem item)
        {
            Item = item;
        }

        public NavBarItem Item { get; private set; }

        public string ItemName
        {
            get { return Item.Name; }
        }
    }

    public class NavBarItem
    {
        public NavBarItem()
        {
        }

        public NavBarItem(string caption)
        {
            Caption = caption;
        }

        /// <summary>
        /// Changing Caption or SmallImage after the strip is built does not rebuild it. The label
        /// keeps its old text and image until a group or link collection changes or a group is
        /// expanded or folded. DevExpress redraws the link when these change.
        /// </summary>
        public string Caption { get; set; }

        public string Name { get; set; }

        public Image SmallImage { get; set; }

        public object Tag { get; set; }

        public event NavBarLinkEventHandler LinkClicked;

        internal void RaiseLinkClicked(NavBarItemLink link)
        {
            if (LinkClicked != null)
                LinkClicked(this, new NavBarLinkEventArgs(link));
        }
    }

    public class NavBarLinkEventArgs : EventArgs
    {
        public NavBarLinkEventArgs(NavBarItemLink link)
        {
            Link = link;
        }

        public NavBarItemLink Link { get; private set; }
    }

    public delegate void NavBarLinkEventHandler(object sender, NavBarLinkEventArgs e);
}

namespace DevExpress.XtraNavBar.ViewInfo
{
    /// <summary>Names the bar's paint style; kept for the callers.</summary>
    public class StandardSkinExplorerBarViewInfoRegistrator
    {
        public StandardSkinExplorerBarViewInfoRegistrator(string skinName)
        {
            SkinName = skinName;
        }

        internal string SkinName { get; private set; }
    }
}
