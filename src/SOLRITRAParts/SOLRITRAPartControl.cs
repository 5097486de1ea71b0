/*
 * A dashboard part frame: a title bar with action buttons above a content panel, placed inside a
 * SOLRITRALayoutLinPanel slot, with subclasses filling the content through DoInitialize, DoConfig
 * and DoClose. Minimize, restore, close, drag and bottom-edge resize each change the control,
 * record the result on PartRow (WINDOWSTATE, HEIGHT, or deletion) and then call Manager.Update. A
 * drag lifts the part out of its slot onto the slot's container. While it moves, Interact scores
 * the empty slots under the part and highlights the closest one; on release the move is passed to
 * Manager.MoveItem. Named settings such as the appearance are serialized to bytes in child
 * parameter rows of PartRow. Manager, PartRow and CurrentParent must be set before the user can
 * act on the part.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyroTro.SOLRITRAParts;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;

namespace CyroTro.WinForms.SOLRITRAParts
{
    /// <summary>
    /// Dashboard part frame hosted in an SOLRITRALayoutLinPanel slot. Its window state, height and named
    /// parameters are kept on PartRow, and every change is pushed to Manager.Update().
    /// </summary>
    public class SOLRITRAPartControl : UserControl, IRMSForm
    {

        /// <summary>
        /// Minimize and Restore switch between Restored and Minimized; Maximized is entered and
        /// left only through btnShowState, and while maximized the drag and resize handlers return
        /// at once.
        /// </summary>
        public enum State
        {
            Restored,
            Minimized,
            Maximized
        }

        /// <summary>
        /// Altura quando minimizado
        /// </summary>
        private const int _minimizedHeight = 28;
        private int lastX;
        private int lastY;
        /// <summary>
        /// Height saved by Minimize and put back by Restore, then reset to 0.
        /// </summary>
        private int _originalHeight = 0;
        private State _state = State.Restored;

        /// <summary>
        /// Saved when entering the maximized view; on leaving it, _state is restored from
        /// _oldState.
        /// </summary>
        private int _oldHeight;
        private int _oldWidth;
        private State _oldState;

        /// <summary>
        /// Read by titlePanel_Paint, so it has to be assigned before the title first paints; the
        /// Load handler does that.
        /// </summary>
        public RMPartAppearance _cfgAppear;

        public SOLRITRAPartControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Grab point inside the title bar, taken at mouse down; each MouseMove shifts the part by
        /// the pointer's offset from this point.
        /// </summary>
        private int currentX;

        private int currentY;

        /// <summary>
        /// Slot that held the part before a drag; MouseUp puts the part back under it, and Close
        /// removes the part from it.
        /// </summary>
        private SOLRITRALayoutLinPanel _currentParent;

        internal SOLRITRALayoutLinPanel CurrentParent
        {
            get { return _currentParent; }
            set { _currentParent = value; }
        }

        /// <summary>
        /// Receives every state, size and move change through Update, and also MoveItem, ShowState
        /// and UpdateInterface.
        /// </summary>
        private SOLRITRAPartsLayoutManager _manager;

        internal SOLRITRAPartsLayoutManager Manager
        {
            get { return _manager; }
            set { _manager = value; }
        }

        private bool isDragging = false;

        private SOLRITRAPartsDetail.GPartsUsrPartRow _partRow;

        public SOLRITRAPartsDetail.GPartsUsrPartRow PartRow
        {
            get { return _partRow; }
            set { _partRow = value; }
        }

        /// <summary>
        /// Runs the subclass load step and shows any exception in the error form instead of letting
        /// it propagate; the refresh button calls it again.
        /// </summary>
        public void Initialize()
        {
            try
            {
                DoInitialize();
            }
            catch (Exception ex)
            {
                SOLRITRAFormError.Show(ex);
            }
        }

        /// <summary>
        /// Only forces a repaint; the colours and fonts are applied inside titlePanel_Paint.
        /// </summary>
        private void ApplyAppearance()
        {
            this.Refresh();
        }

        /// <summary>
        /// Example: a 300-pixel part keeps 300 in _originalHeight and shrinks to the 28-pixel title
        /// height; the button then switches to restore.
        /// </summary>
        public void Minimize()
        {
            _originalHeight = this.Height;
            this.Height = _minimizedHeight;
            _state = State.Minimized;
            PartRow.WINDOWSTATE = 'M';
            toolTip.SetToolTip(this.btnMinimize, "Restaurar");
            this.btnMinimize.Image = CyroTro.WinForms.Properties.Resources.btnRestaurar;
            Manager.Update();
        }

        /// <summary>
        /// Depends on _originalHeight saved by Minimize; without a previous Minimize the height
        /// becomes 0.
        /// </summary>
        public void Restore()
        {
            this.Height = _originalHeight;
            _originalHeight = 0;
            _state = State.Restored;
            PartRow.WINDOWSTATE = 'R';
            toolTip.SetToolTip(this.btnMinimize, "Minimizar");
            this.btnMinimize.Image = CyroTro.WinForms.Properties.Resources.btnMininizar;
            Manager.Update();
        }

        /// <summary>
        /// The steps run in order: subclass cleanup, deletion of the row and its parameters,
        /// removal from the slot, disposal, and finally the manager rebuilds the interface and
        /// saves.
        /// </summary>
        public void Close()
        {
            DoClose();
            DeletePart(_partRow);
            _currentParent.Controls.Remove(this);
            this.Dispose();
            Manager.UpdateInterface();
            Manager.Update();
        }

        /// <summary>
        /// The part's parameter rows are marked deleted first, then the part row itself.
        /// </summary>
        private void DeletePart(SOLRITRAPartsDetail.GPartsUsrPartRow part)
        {
            foreach (SOLRITRAPartsDetail.GPartsUsrPartParamRow param in part.GetGPartsUsrPartParamRows())
                param.Delete();
            part.Delete();
        }

        /// <summary>
        /// Subclass hooks; DoConfig receives false when the config button calls it.
        /// </summary>
        protected virtual void DoInitialize() { }

        protected virtual void DoConfig(bool firstTime) { }

        public virtual void DoClose() { }

        public virtual Image GetImage() { return CyroTro.WinForms.Properties.Resources.novarmpart; }

        /// <summary>
        /// Each setter also shows or hides the matching title button; config starts visible,
        /// refresh and appearance start hidden.
        /// </summary>
        private bool _ShowConfig = true;

        protected bool ShowConfig
        {
            get { return _ShowConfig; }
            set
            {
                this.btnConfig.Visible = value;
                _ShowConfig = value;
            }
        }

        private bool _showRefresh = false;

        protected bool ShowRefresh
        {
            get { return _showRefresh; }
            set
            {
                this.btnRefresh.Visible = value;
                _showRefresh = value;
            }
        }

        private bool _showAppearance = false;

        protected bool ShowAppearance
        {
            get { return _showAppearance; }
            set
            {
                this.btnAppearance.Visible = value;
                _showAppearance = value;
            }
        }

        protected void SetCaption(string caption)
        {
            lbName.Text = caption;
        }

        /// <summary>
        /// Inserts or updates a parameter. An existing row whose PKEY matches exactly
        /// (case-sensitive) is reused, and if several match, the last one wins; otherwise a new row
        /// is created. The value is stored as bytes, and a new row is added to the table only while
        /// it is still Detached.
        /// </summary>
        protected void SetParam(string key, object value)
        {
            SOLRITRAPartsDetail ds = (SOLRITRAPartsDetail)PartRow.Table.DataSet;
            SOLRITRAPartsDetail.GPartsUsrPartParamRow[] rows = PartRow.GetGPartsUsrPartParamRows();
            SOLRITRAPartsDetail.GPartsUsrPartParamRow param = null;

            foreach (SOLRITRAPartsDetail.GPartsUsrPartParamRow row in rows)
                if (String.Compare(row.PKEY, key) == 0) param = row;
            if (param == null) param = ds.GPartsUsrPartParam.NewGPartsUsrPartParamRow();
            param.SetParentRow(PartRow);
            param.PKEY = key;
            param.PVALUE = SOLRITRAUtils.ObjectToBytes(value);
            if (param.RowState == DataRowState.Detached) ds.GPartsUsrPartParam.Rows.Add(param);
        }

        /// <summary>
        /// Keys match case-insensitively here, unlike in SetParam. Returns the first matching value
        /// after deserializing it, or defaultValue when PartRow is null or no key matches.
        /// </summary>
        protected object GetParam(string key, object defaultValue)
        {
            if (PartRow != null)
            {
                SOLRITRAPartsDetail.GPartsUsrPartParamRow[] rows = PartRow.GetGPartsUsrPartParamRows();
                foreach (SOLRITRAPartsDetail.GPartsUsrPartParamRow row in rows)
                {
                    if (String.Compare(row.PKEY, key, true) == 0) return SOLRITRAUtils.BytesToObject(row.PVALUE, row.PVALUE.GetType());
                }
            }
            return defaultValue;
        }

        internal void Config(bool firstTime)
        {
            DoConfig(firstTime);
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            Initialize();
        }

        private void btnConfig_Click(object sender, EventArgs e)
        {
            Config(false);
        }

        /// <summary>
        /// While the part is maximized neither branch runs, and the button is disabled anyway.
        /// </summary>
        private void btnMinimize_Click(object sender, EventArgs e)
        {
            if (_state == State.Restored) Minimize();
            else if (_state == State.Minimized) Restore();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            if (SOLRITRAMessage.ConfirmYES("Você deseja realmente fechar esta RMPart?\n\nAo fechar a RMPart será deletada toda referência e configurações da mesma."))
                Close();
        }

        private void titlePanel_DoubleClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Starts a drag with the left button. Width and height are read before undocking and
        /// assigned again afterwards, so the floating part keeps the size it had in the slot. The
        /// part is then moved to the slot's container at z-index 0, which puts it in front of the
        /// other slots while it is dragged.
        /// </summary>
        private void titlePanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (_state == State.Maximized) return;
            if (e.Button == MouseButtons.Left)
            {
                isDragging = true;
                currentX = e.X;
                currentY = e.Y;

                int width = this.Width;
                int height = this.Height;

                this.SuspendLayout();
                this.Parent.Parent.SuspendLayout();

                this._currentParent = this.Parent as SOLRITRALayoutLinPanel;
                this.Dock = DockStyle.None;
                this.Width = width;
                this.Height = height;
                this.Parent = this.Parent.Parent;
                this.Parent.Controls.SetChildIndex(this, 0);
                this.ResumeLayout();
                // The page stays suspended until MouseUp, so the slots keep the heights that the
                // layout sets by hand while the part is dragged.
            }
        }

        /// <summary>
        /// The mouse coordinates are relative to the title, which moves with the part, so each
        /// event adds only the pointer's movement since the last one. Example: grab at (10,5),
        /// event at (14,9) gives Top +4 and Left +4. Interact(false) only updates the highlight.
        /// </summary>
        private void titlePanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (_state == State.Maximized) return;
            if (isDragging)
            {
                this.Top += e.Y - currentY;
                this.Left += e.X - currentX;
                Interact(false);
            }
        }

        /// <summary>
        /// Runs Interact one last time to find the target slot, clears every highlight, and passes
        /// the move to the manager if an empty slot was hit. It then resumes the container's layout
        /// and docks the part back under _currentParent.
        /// </summary>
        private void titlePanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (_state == State.Maximized) return;
            SOLRITRALayoutLinPanel interact = Interact(true);
            isDragging = false;
            ClearInteract(this.Parent);
            if (interact != null)
            {
                Manager.MoveItem(this, interact);
            }
            // Matches the SuspendLayout on the grandparent in MouseDown.
            this.Parent.ResumeLayout(false);
            this.Parent = _currentParent;
            this.Dock = DockStyle.Top;
            // Mono does not lay the title and content out again when the docked part grows back.
            this.PerformLayout();
            Manager.Update();

        }

        /// <summary>
        /// Clears the highlight on every slot in the tree, depth-first, without descending into a
        /// slot's own children.
        /// </summary>
        private void ClearInteract(Control control)
        {
            if (control is SOLRITRALayoutLinPanel) (control as SOLRITRALayoutLinPanel).Interacting = false;
            else
            {
                foreach (Control child in control.Controls)
                    ClearInteract(child);
            }
        }

        /// <summary>
        /// The probe is the upper half of the part's screen rectangle. Overlapping empty slots are
        /// collected in a SortedList keyed by their score, so Values[0] is the closest one; it is
        /// highlighted and given the part's height as its preview height.
        /// </summary>
        private SOLRITRALayoutLinPanel Interact(bool change)
        {
            Rectangle thisRec = this.RectangleToScreen(this.ClientRectangle);
            thisRec.Height = thisRec.Height / 2;
            SortedList<int, SOLRITRALayoutLinPanel> list = new SortedList<int, SOLRITRALayoutLinPanel>();
            Interact(this.Parent, thisRec, change, list);

            if (list.Count > 0)
            {
                list.Values[0].Interacting = true;
                list.Values[0].InteractHeight = this.Height;
                Manager.Update();
                return list.Values[0];
            }
            else
            {
                Manager.Update();
                return null;
            }
        }

        /// <summary>
        /// Only empty slots (Control is null) can be targets: overlapping ones go into the list,
        /// and non-overlapping ones lose their highlight. Results come back only through list; the
        /// return value is null on every path here.
        /// </summary>
        private SOLRITRALayoutLinPanel Interact(Control control, Rectangle thisRec, bool change, SortedList<int, SOLRITRALayoutLinPanel> list)
        {
            if (control is SOLRITRALayoutLinPanel)
            {
                SOLRITRALayoutLinPanel itemInteract = control as SOLRITRALayoutLinPanel;
                if (itemInteract.Control == null)
                {
                    Rectangle rectangle = control.RectangleToScreen(control.ClientRectangle);

                    int intersects = IntersectsWith(rectangle, thisRec);
                    if (intersects > 0)
                    {
                        if (itemInteract.Control == null)
                        {
                            // When two slots have the same score, the one found first in tree
                            // order is kept.
                            if (!list.ContainsKey(intersects)) list.Add(intersects, itemInteract);
                        }
                    }
                    else
                    {
                        itemInteract.Interacting = false;
                    }

                }
            }
            else
            {
                SOLRITRALayoutLinPanel findInteract;
                foreach (Control child in control.Controls)
                {
                    findInteract = Interact(child, thisRec, change, list);
                    if (findInteract != null) return findInteract;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns 0 when the rectangles do not overlap. Otherwise it returns the absolute
        /// difference of the halved right edges plus that of the halved bottom edges. Example:
        /// rectangles (0,0,100,50) and (20,10,100,20) give right halves 50 and 60 and bottom halves
        /// 25 and 15, so the result is 10 + 10 = 20.
        /// </summary>
        private int IntersectsWith(Rectangle rec1, Rectangle rec2)
        {
            int controller = 0;
            if (rec1.X < rec2.X + rec2.Width && rec2.X < rec1.X + rec1.Width && rec1.Y < rec2.Y + rec2.Height && rec2.Y < rec1.Y + rec1.Height)
            {
                int posX = (rec1.X + rec1.Width) / 2 - (rec2.X + rec2.Width) / 2;
                int posY = (rec1.Y + rec1.Height) / 2 - (rec2.Y + rec2.Height) / 2;

                controller += posX > 0 ? posX : -1 * posX;
                controller += posY > 0 ? posY : -1 * posY;
            }
            return controller;
        }

        /// <summary>
        /// Resize state; _resPosY holds the mouse Y of the last resize step.
        /// </summary>
        bool _resizing = false;
        int _resPosX = 0;
        int _resPosY = 0;

        /// <summary>
        /// A press within 5 pixels of the bottom starts a resize; for a 300-pixel part that is e.Y
        /// from 295 up. The cursor hint in MouseMove uses a 3-pixel band instead.
        /// </summary>
        private void SOLRITRAPartControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (_state == State.Maximized) return;
            if (e.Y >= this.Height - 5)
            {
                _resizing = true;
                _resPosX = e.X;
                _resPosY = e.Y;
            }
        }

        /// <summary>
        /// Runs on every release over the frame, resizing or not, and writes the current height to
        /// the row.
        /// </summary>
        private void SOLRITRAPartControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (_state == State.Maximized) return;

            _resizing = false;
            PartRow.HEIGHT = this.Height;
            Manager.Update();
        }

        /// <summary>
        /// Example: _resPosY 298 and e.Y 310 grow the part by 12 pixels. The slot is set to the
        /// same height so the layout follows the part.
        /// </summary>
        private void SOLRITRAPartControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (_state == State.Maximized) return;

            if (e.Y >= this.Height - 3)
                this.Cursor = Cursors.SizeNS;
            else
                this.Cursor = Cursors.Default;

            if (_resizing)
            {
                this.Height += e.Y - _resPosY;
                this.Parent.Height = this.Height;
                _resPosY = e.Y;
            }
        }

        private void SOLRITRAPartControl_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Fills the title with a vertical gradient between the two title colours. The frame's
        /// BackColor, which shows through the 2-pixel padding as a border, takes the first title
        /// colour unless it is empty or white; in that case it is SteelBlue.
        /// </summary>
        private void titlePanel_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle r = new Rectangle(0, 0, titlePanel.Width, titlePanel.Height);
            LinearGradientBrush b = new LinearGradientBrush(r, _cfgAppear.ColorTitle1, _cfgAppear.ColorTitle2, LinearGradientMode.Vertical);
            g.FillRectangle(b, r);

            if (_cfgAppear.ColorTitle1 != Color.Empty && _cfgAppear.ColorTitle1 != Color.White)
                this.BackColor = _cfgAppear.ColorTitle1;
            else this.BackColor = Color.SteelBlue;

            lbName.Font = _cfgAppear.FontTitle;
            lbName.ForeColor = _cfgAppear.FontColor;
        }

        /// <summary>
        /// The dialog receives the part and may change _cfgAppear. OK saves it as a parameter;
        /// Cancel reloads the saved value, or keeps the current object when none was saved.
        /// </summary>
        private void btnAppearance_Click(object sender, EventArgs e)
        {
            SOLRITRAPartsFormAppearance formCfg = new SOLRITRAPartsFormAppearance(this);
            formCfg.Text = formCfg.Text + " - " + lbName.Text;
            DialogResult dr = formCfg.ShowDialog();

            if (dr == DialogResult.OK) SetParam("RMPartAppearance", _cfgAppear);
            else if (dr == DialogResult.Cancel) _cfgAppear = (RMPartAppearance)GetParam("RMPartAppearance", _cfgAppear);

            ApplyAppearance();
        }

        /// <summary>
        /// Loads the saved appearance, or a new default one, before the title is first painted.
        /// </summary>
        private void SOLRITRAPartControl_Load(object sender, EventArgs e)
        {
            _cfgAppear = (RMPartAppearance)this.GetParam("RMPartAppearance", new RMPartAppearance());
            ApplyAppearance();
        }

        /// <summary>
        /// Switches the maximized view through the manager. Entering saves the size and state;
        /// leaving restores the state and docks the part to the top again. Close and minimize stay
        /// disabled while the part is maximized.
        /// </summary>
        private void btnShowState_Click(object sender, EventArgs e)
        {
            if (_state == State.Maximized)
            {
                Manager.ShowState(this, false);
                this._state = _oldState;
                this.Dock = DockStyle.Top;
                lbName.Cursor = Cursors.Hand;
            }
            else
            {
                _oldWidth = this.Width;
                _oldHeight = this.Height;
                _oldState = _state;
                Manager.ShowState(this, true);
                this._state = State.Maximized;
                lbName.Cursor = Cursors.Default;
            }
            this.btnClose.Enabled = !(_state == State.Maximized);
            this.btnMinimize.Enabled = btnClose.Enabled;
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// lbName fills the title bar and shares the title's drag handlers, so a drag can start
        /// from the caption. The content panel is added before the title, so the top-docked title
        /// is laid out first and the content fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.titlePanel = new System.Windows.Forms.Panel();
            this.pnButoms = new System.Windows.Forms.Panel();
            this.btnShowState = new System.Windows.Forms.Button();
            this.btnAppearance = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnConfig = new System.Windows.Forms.Button();
            this.btnMinimize = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.lbName = new System.Windows.Forms.Label();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.titlePanel.SuspendLayout();
            this.pnButoms.SuspendLayout();
            this.SuspendLayout();
            // 
            // titlePanel
            // 
            this.titlePanel.BackColor = System.Drawing.Color.LightSteelBlue;
            this.titlePanel.Controls.Add(this.pnButoms);
            this.titlePanel.Controls.Add(this.lbName);
            this.titlePanel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.titlePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.titlePanel.Location = new System.Drawing.Point(2, 2);
            this.titlePanel.Name = "titlePanel";
            this.titlePanel.Size = new System.Drawing.Size(396, 22);
            this.titlePanel.TabIndex = 0;
            this.titlePanel.DoubleClick += new System.EventHandler(this.titlePanel_DoubleClick);
            this.titlePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.titlePanel_Paint);
            this.titlePanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.titlePanel_MouseMove);
            this.titlePanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.titlePanel_MouseDown);
            this.titlePanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.titlePanel_MouseUp);
            // 
            // pnButoms
            // 
            this.pnButoms.BackColor = System.Drawing.Color.Transparent;
            this.pnButoms.Controls.Add(this.btnShowState);
            this.pnButoms.Controls.Add(this.btnAppearance);
            this.pnButoms.Controls.Add(this.btnRefresh);
            this.pnButoms.Controls.Add(this.btnConfig);
            this.pnButoms.Controls.Add(this.btnMinimize);
            this.pnButoms.Controls.Add(this.btnClose);
            this.pnButoms.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnButoms.Location = new System.Drawing.Point(285, 0);
            this.pnButoms.Name = "pnButoms";
            this.pnButoms.Size = new System.Drawing.Size(111, 22);
            this.pnButoms.TabIndex = 1;
            // 
            // btnShowState
            // 
            this.btnShowState.FlatAppearance.BorderSize = 0;
            this.btnShowState.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnShowState.Image = global::CyroTro.WinForms.Properties.Resources.btnRMPartFocus;
            this.btnShowState.Location = new System.Drawing.Point(72, 3);
            this.btnShowState.Name = "btnShowState";
            this.btnShowState.Size = new System.Drawing.Size(16, 16);
            this.btnShowState.TabIndex = 4;
            this.toolTip.SetToolTip(this.btnShowState, "Alterar Visualização");
            this.btnShowState.UseVisualStyleBackColor = true;
            this.btnShowState.Click += new System.EventHandler(this.btnShowState_Click);
            // 
            // btnAppearance
            // 
            this.btnAppearance.FlatAppearance.BorderSize = 0;
            this.btnAppearance.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAppearance.Image = global::CyroTro.WinForms.Properties.Resources.btnAppearance;
            this.btnAppearance.Location = new System.Drawing.Point(19, 3);
            this.btnAppearance.Name = "btnAppearance";
            this.btnAppearance.Size = new System.Drawing.Size(16, 16);
            this.btnAppearance.TabIndex = 4;
            this.toolTip.SetToolTip(this.btnAppearance, "Aparência");
            this.btnAppearance.UseVisualStyleBackColor = true;
            this.btnAppearance.Click += new System.EventHandler(this.btnAppearance_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRefresh.Image = global::CyroTro.WinForms.Properties.Resources.BtnRefresh;
            this.btnRefresh.Location = new System.Drawing.Point(3, 3);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(16, 16);
            this.btnRefresh.TabIndex = 3;
            this.toolTip.SetToolTip(this.btnRefresh, "Atualizar");
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnConfig
            // 
            this.btnConfig.FlatAppearance.BorderSize = 0;
            this.btnConfig.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnConfig.Image = global::CyroTro.WinForms.Properties.Resources.btnConfig;
            this.btnConfig.Location = new System.Drawing.Point(37, 3);
            this.btnConfig.Name = "btnConfig";
            this.btnConfig.Size = new System.Drawing.Size(16, 16);
            this.btnConfig.TabIndex = 0;
            this.toolTip.SetToolTip(this.btnConfig, "Configurações");
            this.btnConfig.UseVisualStyleBackColor = true;
            this.btnConfig.Click += new System.EventHandler(this.btnConfig_Click);
            // 
            // btnMinimize
            // 
            this.btnMinimize.FlatAppearance.BorderSize = 0;
            this.btnMinimize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMinimize.Image = global::CyroTro.WinForms.Properties.Resources.btnMininizar;
            this.btnMinimize.Location = new System.Drawing.Point(55, 3);
            this.btnMinimize.Name = "btnMinimize";
            this.btnMinimize.Size = new System.Drawing.Size(16, 16);
            this.btnMinimize.TabIndex = 1;
            this.toolTip.SetToolTip(this.btnMinimize, "Minimizar");
            this.btnMinimize.UseVisualStyleBackColor = true;
            this.btnMinimize.Click += new System.EventHandler(this.btnMinimize_Click);
            // 
            // btnClose
            // 
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Image = global::CyroTro.WinForms.Properties.Resources.btnFechar;
            this.btnClose.Location = new System.Drawing.Point(90, 3);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(16, 16);
            this.btnClose.TabIndex = 2;
            this.toolTip.SetToolTip(this.btnClose, "Fechar");
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lbName
            // 
            this.lbName.BackColor = System.Drawing.Color.Transparent;
            this.lbName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbName.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lbName.Location = new System.Drawing.Point(0, 0);
            this.lbName.Name = "lbName";
            this.lbName.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.lbName.Size = new System.Drawing.Size(396, 22);
            this.lbName.TabIndex = 0;
            this.lbName.MouseMove += new System.Windows.Forms.MouseEventHandler(this.titlePanel_MouseMove);
            this.lbName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.titlePanel_MouseDown);
            this.lbName.MouseUp += new System.Windows.Forms.MouseEventHandler(this.titlePanel_MouseUp);
            // 
            // contentPanel
            // 
            this.contentPanel.BackColor = System.Drawing.Color.White;
            this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentPanel.Location = new System.Drawing.Point(2, 24);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(396, 274);
            this.contentPanel.TabIndex = 1;
            // 
            // SOLRITRAPartControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.SteelBlue;
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.titlePanel);
            this.DoubleBuffered = true;
            this.Name = "SOLRITRAPartControl";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.Size = new System.Drawing.Size(400, 300);
            this.Load += new System.EventHandler(this.SOLRITRAPartControl_Load);
            this.MouseLeave += new System.EventHandler(this.SOLRITRAPartControl_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SOLRITRAPartControl_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SOLRITRAPartControl_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.SOLRITRAPartControl_MouseUp);
            this.titlePanel.ResumeLayout(false);
            this.pnButoms.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Title, content and buttons are left accessible outside the class, so the manager and
        /// subclasses can reach the controls directly.
        /// </summary>
        internal Label lbName;
        private Panel titlePanel;
        public Panel contentPanel;
        public Button btnShowState;
        private Panel pnButoms;
        public Button btnClose;
        public Button btnConfig;
        public Button btnMinimize;
        public Button btnRefresh;
        public Button btnAppearance;
        private ToolTip toolTip;
        #endregion
    }
}
