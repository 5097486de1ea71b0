/*
 * Stacks collapsible groups. Adding a page to TabPages raises the collection's Inserted event, and
 * the panel then adds the page and its header label as child controls and subscribes to their
 * changes. Removed undoes this, and Cleared drops every child control. Clicking a header toggles
 * its page's Visible, and VisibleChanged makes RefreshHeader swap the up/down image. The
 * ImageList, image and label-color setters redraw every header.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
	/// <summary>
	/// Painel de grupos empilhados: cada página tem um cabeçalho (texto e imagem) que recolhe ou
	/// expande os controles dela.
	/// </summary>
	public class SOLRITRAGroupPanel : Panel
	{
		/// <summary>
		/// Created once in the constructor and never replaced, so the three subscriptions made
		/// there last for the panel's lifetime.
		/// </summary>
		private SOLRITRAGroupPanelTabPageCollection _tabPages;
		private ImageList _imageList;
		private Image _upImage;
		private Image _downImage;
		private Color _hotTrackColor = SystemColors.HotTrack;
		private Color _labelColor = Color.LightGray;
		private Color _transparentColor = Color.Fuchsia;

		public SOLRITRAGroupPanel()
		{
			// A stack taller than the panel scrolls instead of being cut off.
			AutoScroll = true;
			_tabPages = new SOLRITRAGroupPanelTabPageCollection();
			_tabPages.Inserted += new CollectionChange(PageInserted);
			_tabPages.Removed += new CollectionChange(PageRemoved);
			_tabPages.Cleared += new CollectionClear(PagesCleared);
		}

		/// <summary>
		/// The designer does not write the pages into generated code.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SOLRITRAGroupPanelTabPageCollection TabPages
		{
			get { return _tabPages; }
		}

		public ImageList ImageList
		{
			get { return _imageList; }
			set { _imageList = value; RefreshHeaders(); }
		}

		/// <summary>
		/// Imagem do cabeçalho de um grupo expandido (clicar recolhe).
		/// </summary>
		public Image UpImage
		{
			get { return _upImage; }
			set { _upImage = value; RefreshHeaders(); }
		}

		/// <summary>
		/// Imagem do cabeçalho de um grupo recolhido (clicar expande).
		/// </summary>
		public Image DownImage
		{
			get { return _downImage; }
			set { _downImage = value; RefreshHeaders(); }
		}

		public Color HotTrackColor
		{
			get { return _hotTrackColor; }
			set { _hotTrackColor = value; }
		}

		public Color LabelColor
		{
			get { return _labelColor; }
			set { _labelColor = value; RefreshHeaders(); }
		}

		/// <summary>
		/// Cor tornada transparente nas imagens de cabeçalho.
		/// </summary>
		public Color TransparentColor
		{
			get { return _transparentColor; }
			set { _transparentColor = value; }
		}

		private void PageInserted(int index, SOLRITRAGroupPanelTabPage page)
		{
			// Only new pages take the color here; later LabelColor changes reach existing headers
			// through RefreshHeaders.
			page.Header.BackColor = _labelColor;
			page.Header.MouseEnter += new EventHandler(HeaderMouseEnter);
			page.Header.MouseLeave += new EventHandler(HeaderMouseLeave);
			page.PropChanged += new PropChangeHandler(PagePropChanged);
			page.VisibleChanged += new EventHandler(PageVisibleChanged);
			// Dock Top empilha na ordem inversa da inclusão: o primeiro grupo fica por último
			// na coleção de controles.
			Controls.Add(page);
			Controls.Add(page.Header);
			page.SendToBack();
			// The header is sent back after its page, so it is docked ahead of the page and sits
			// directly above it.
			page.Header.SendToBack();
			RefreshHeader(page);
		}

		private void PageRemoved(int index, SOLRITRAGroupPanelTabPage page)
		{
			// Removal works with new delegate instances because delegates compare equal by target
			// and method.
			page.PropChanged -= new PropChangeHandler(PagePropChanged);
			page.VisibleChanged -= new EventHandler(PageVisibleChanged);
			Controls.Remove(page.Header);
			Controls.Remove(page);
		}

		private void PagesCleared()
		{
			// Removes every child control, not only the pages and headers.
			Controls.Clear();
		}

		private void PagePropChanged(SOLRITRAGroupPanelTabPage tabPage, Property prop, object oldValue)
		{
			RefreshHeader(tabPage);
		}

		private void PageVisibleChanged(object sender, EventArgs e)
		{
			// Only pages subscribe to this handler (in PageInserted), so the cast holds.
			RefreshHeader((SOLRITRAGroupPanelTabPage)sender);
		}

		private void HeaderMouseEnter(object sender, EventArgs e)
		{
			((Control)sender).ForeColor = _hotTrackColor;
		}

		private void HeaderMouseLeave(object sender, EventArgs e)
		{
			((Control)sender).ForeColor = SystemColors.ControlText;
		}

		private void RefreshHeaders()
		{
			foreach (SOLRITRAGroupPanelTabPage page in _tabPages)
			{
				page.Header.BackColor = _labelColor;
				RefreshHeader(page);
			}
		}

		private void RefreshHeader(SOLRITRAGroupPanelTabPage page)
		{
			Label header = page.Header;
			header.Text = page.Text;
			// An expanded page shows UpImage and a collapsed one DownImage. An ImageList image,
			// found first by key and otherwise by an in-range index, replaces either. Example: key
			// "" and index -1 leave the up/down image.
			header.Image = page.Visible ? _upImage : _downImage;
			if (_imageList != null && !string.IsNullOrEmpty(page.ImageKey) && _imageList.Images.ContainsKey(page.ImageKey))
				header.Image = _imageList.Images[page.ImageKey];
			else if (_imageList != null && page.ImageIndex >= 0 && page.ImageIndex < _imageList.Images.Count)
				header.Image = _imageList.Images[page.ImageIndex];
		}
	}

	/// <summary>
	/// Página (grupo) do SOLRITRAGroupPanel; seus controles ficam empilhados abaixo do cabeçalho.
	/// </summary>
	public class SOLRITRAGroupPanelTabPage : Panel
	{
		private Label _header;
		private string _text;
		private int _imageIndex = -1;
		private string _imageKey = "";

		/// <summary>
		/// Avisa a mudança de Text, ImageIndex ou ImageKey, com o valor anterior.
		/// </summary>
		public event PropChangeHandler PropChanged;

		public SOLRITRAGroupPanelTabPage(string text)
		{
			_text = text;
			// Growing and shrinking with its content, a page hidden by its header frees its space
			// in the stack.
			Dock = DockStyle.Top;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			Padding = new Padding(8, 2, 2, 4);
			_header = new Label();
			_header.Dock = DockStyle.Top;
			_header.Height = 22;
			_header.TextAlign = ContentAlignment.MiddleLeft;
			_header.ImageAlign = ContentAlignment.MiddleRight;
			_header.Font = new Font(_header.Font, FontStyle.Bold);
			_header.Cursor = Cursors.Hand;
			_header.Text = text;
			_header.Click += new EventHandler(HeaderClick);
		}

		internal Label Header
		{
			get { return _header; }
		}

		/// <summary>
		/// Hides Control.Text; the header shows this value only through PropChanged, which fires on
		/// every set, even when the value is unchanged.
		/// </summary>
		public new string Text
		{
			get { return _text; }
			set
			{
				string old = _text;
				_text = value;
				DoPropChanged(Property.Text, old);
			}
		}

		public int ImageIndex
		{
			get { return _imageIndex; }
			set
			{
				int old = _imageIndex;
				_imageIndex = value;
				DoPropChanged(Property.ImageIndex, old);
			}
		}

		public string ImageKey
		{
			get { return _imageKey; }
			set
			{
				string old = _imageKey;
				_imageKey = value;
				DoPropChanged(Property.ImageKey, old);
			}
		}

		/// <summary>
		/// Acrescenta o controle abaixo dos já incluídos no grupo.
		/// </summary>
		public void AddControl(Control control)
		{
			control.Dock = DockStyle.Top;
			Controls.Add(control);
			control.BringToFront();
		}

		private void HeaderClick(object sender, EventArgs e)
		{
			// Only the page is hidden; its header is a separate child of the panel and stays
			// clickable.
			Visible = !Visible;
		}

		private void DoPropChanged(Property prop, object oldValue)
		{
			if (PropChanged != null)
				PropChanged(this, prop, oldValue);
		}
	}

	/// <summary>
	/// Páginas do SOLRITRAGroupPanel, acessíveis também pelo nome (null quando não há).
	/// </summary>
	public class SOLRITRAGroupPanelTabPageCollection : CollectionBase
	{
		public event CollectionChange Inserted;
		public event CollectionChange Removed;
		public event CollectionClear Cleared;

		public SOLRITRAGroupPanelTabPage this[int index]
		{
			get { return (SOLRITRAGroupPanelTabPage)List[index]; }
		}

		public SOLRITRAGroupPanelTabPage this[string name]
		{
			get
			{
				// Case-sensitive, culture-aware comparison; with duplicate names, the first page
				// in the list wins.
				foreach (SOLRITRAGroupPanelTabPage page in List)
					if (string.Compare(page.Name, name) == 0)
						return page;
				return null;
			}
		}

		public int Add(SOLRITRAGroupPanelTabPage page)
		{
			// CollectionBase calls OnInsertComplete after adding, which raises Inserted and makes
			// the panel host the page.
			return List.Add(page);
		}

		public void Remove(SOLRITRAGroupPanelTabPage page)
		{
			List.Remove(page);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			// Raised after the list has changed, so handlers already see the new contents.
			if (Inserted != null)
				Inserted(index, (SOLRITRAGroupPanelTabPage)value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			if (Removed != null)
				Removed(index, (SOLRITRAGroupPanelTabPage)value);
		}

		protected override void OnClearComplete()
		{
			// No pages are passed, so a handler cannot unsubscribe from each removed page.
			if (Cleared != null)
				Cleared();
		}
	}
}
