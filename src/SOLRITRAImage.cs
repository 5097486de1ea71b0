/*
 * Wraps a picture box with clear, load and save toolbar buttons and a bindable Image property.
 * Setting Image refreshes the buttons, picks a size mode when auto-fit is on and raises
 * ImageChanged. ReadOnly and AllowSave feed the same button refresh. The IRMSControl members find
 * the bound column and binding source from the control's "Image" binding; GetDataColumn is shared
 * with SOLRITRAPictureBox.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Data;
using CyroTro.Localization;
using CyroTro.Designers;

namespace CyroTro.WinForms
{
  [Designer(typeof(SOLRITRAExtendedControlDesigner))]
  public class SOLRITRAImage : UserControl, ISupportToolTip, IRMSControl
  {
    private PropertyLabel _label = null;
    /// <summary>
    /// The linked label is tied to this control; Label exposes it through PropertyLabel for the
    /// designer.
    /// </summary>
    private SOLRITRALinkedLabel _linkedLabel;
    private bool _formatFromMetaData = true;
    private bool _autoFitImage = true;
    private bool _readOnly = false;
    private bool _allowSave = true;
    #region Campos do Designer
    private System.Windows.Forms.ToolStrip toolStrip;
    private System.Windows.Forms.ToolStripButton buttonClear;
    private System.Windows.Forms.ToolStripButton buttonLoad;
    private PictureBox pictureBox;
    private System.Windows.Forms.OpenFileDialog openDlg;
    private System.Windows.Forms.ToolStripButton buttonSave;
    private System.Windows.Forms.SaveFileDialog saveDlg;
    private System.ComponentModel.IContainer components = null;
    #endregion

    public SOLRITRAImage()
    {
      this._linkedLabel = new SOLRITRALinkedLabel(this);
      _label = new PropertyLabel(_linkedLabel);
      // The helper is built for its constructor's effect, with "Image" as the bound property; no
      // reference to it is kept.
      new SOLRITRAControlHelper(this, "Image", null, null);
      InitializeComponent();
    }

    /// <summary>
    /// Finds the DataColumn behind the control's "Image" binding. Returns null when there is no
    /// "Image" binding or its data source gives no table. SOLRITRAPictureBox uses this too.
    /// </summary>
    internal static DataColumn GetDataColumn(Control control)
    {
      Binding imageBinding = control.DataBindings["Image"];
      if (imageBinding != null)
      {
        DataTable dataTable = SOLRITRABindingUtils.GetDataTable(imageBinding.DataSource, "");
        if (dataTable != null)
          return dataTable.Columns[imageBinding.BindingMemberInfo.BindingField];
      }
      return null;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Category("GARMEREL Sistemas")]
    [Browsable(true)]
    public PropertyLabel Label
    {
      get { return _label; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DataColumn MainColumn
    {
      get { return GetDataColumn(this); }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public SOLRITRABindingSource MainBindingSource
    {
      get
      {
        // Only an SOLRITRABindingSource is returned; any other data source gives null.
        Binding imageBinding = this.DataBindings["Image"];
        if ((imageBinding != null) && (imageBinding.DataSource is SOLRITRABindingSource))
          return (SOLRITRABindingSource)imageBinding.DataSource;
        else
          return null;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public int DefaultWidth
    {
      get { return 222; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public int DefaultHeight
    {
      get { return 222; }
    }

    /// <summary>
    /// Does nothing, and FormatFromMetaData is only stored.
    /// </summary>
    public void UpdateFromMetaData()
    {
    }

    [Category("GARMEREL Sistemas")]
    [DefaultValue(true)]
    public bool FormatFromMetaData
    {
      get { return _formatFromMetaData; }
      set { _formatFromMetaData = value; }
    }

    [Category("GARMEREL Sistemas"), DefaultValue(PictureBoxSizeMode.Zoom)]
    public PictureBoxSizeMode SizeMode
    {
      get { return pictureBox.SizeMode; }
      set { pictureBox.SizeMode = value; }
    }

    /// <summary>
    /// Read only inside the Image setter, so a change affects the next assignment, not the current
    /// image.
    /// </summary>
    [Category("GARMEREL Sistemas"), DefaultValue(true), Description("Diminui o tamanho da imagem automaticamente se o tamanho do controle for menor.")]
    public bool AutoFitImage
    {
      get { return _autoFitImage; }
      set { _autoFitImage = value; }
    }

    [Category("GARMEREL Sistemas"), Description("Imagem do controle."), Bindable(true)]
    public Image Image
    {
      get { return pictureBox.Image; }
      set
      {
        // The image is stored before SetToolbarState so the save button reflects the new value.
        pictureBox.Image = value;
        SetToolbarState();
        if ((value != null) && (_autoFitImage))
        {
          // Example: an 800x600 image in a 200x150 box switches to Zoom; a 100x80 image switches
          // to CenterImage. This overrides any SizeMode set before.
          if ((value.Width > pictureBox.Width) ||
              (value.Height > pictureBox.Height))
            this.SizeMode = PictureBoxSizeMode.Zoom;
          else
            this.SizeMode = PictureBoxSizeMode.CenterImage;
        }
        if (ImageChanged != null)
          ImageChanged(this, EventArgs.Empty);
      }
    }

    public event EventHandler ImageChanged;

    [Category("GARMEREL Sistemas"), Description("Define se pode alterar a imagem."), DefaultValue(false)]
    public bool ReadOnly
    {
      get { return _readOnly; }
      set
      {
        // ReadOnly turns off only clear and load; save depends on AllowSave and an image being
        // present.
        _readOnly = value;
        SetToolbarState();
        if (ReadOnlyChanged != null)
          ReadOnlyChanged(this, EventArgs.Empty);
      }
    }

    public event EventHandler ReadOnlyChanged;

    [Category("GARMEREL Sistemas"), DefaultValue(true), Description("Pode salvar a imagem no disco?")]
    public bool AllowSave
    {
      get { return _allowSave; }
      set
      {
        _allowSave = value;
        SetToolbarState();
      }
    }

    public void LoadFromFile()
    {
      // Image.FromFile keeps the file open while the image lives and throws if the file is not a
      // valid image.
      if (openDlg.ShowDialog() == DialogResult.OK)
        this.Image = System.Drawing.Image.FromFile(this.openDlg.FileName);
    }

    public void SaveToFile()
    {
      if (saveDlg.ShowDialog() == DialogResult.OK)
      {
        // The button is enabled only when an image exists; a direct call needs Image to be set.
        this.Image.Save(saveDlg.FileName);
      }
    }

    public void Clear()
    {
      this.Image = null;
    }

    private void SetToolbarState()
    {
      buttonClear.Enabled = !_readOnly;
      buttonLoad.Enabled = !_readOnly;
      buttonSave.Enabled = (Image != null) && _allowSave;
    }

    private void buttonClear_Click(object sender, EventArgs e)
    {
      this.Clear();
    }

    private void buttonLoad_Click(object sender, EventArgs e)
    {
      LoadFromFile();
    }

    private void buttonSave_Click(object sender, EventArgs e)
    {
      SaveToFile();
    }

    #region ISupportToolTip Members

    /// <summary>
    /// The tooltip goes on the inner picture box, not the user control itself.
    /// </summary>
    public void SetToolTip(SOLRITRAToolTip toolTip, string toolTipText)
    {
      toolTip.SetToolTip(pictureBox, toolTipText);
    }

    #endregion

    #region Código do Designer

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLRITRAImage));
      this.toolStrip = new System.Windows.Forms.ToolStrip();
      this.buttonClear = new System.Windows.Forms.ToolStripButton();
      this.buttonLoad = new System.Windows.Forms.ToolStripButton();
      this.buttonSave = new System.Windows.Forms.ToolStripButton();
      this.pictureBox = new System.Windows.Forms.PictureBox();
      this.openDlg = new System.Windows.Forms.OpenFileDialog();
      this.saveDlg = new System.Windows.Forms.SaveFileDialog();
      this.toolStrip.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
      this.SuspendLayout();
      // 
      // toolStrip
      // 
      this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonClear,
            this.buttonLoad,
            this.buttonSave});
      resources.ApplyResources(this.toolStrip, "toolStrip");
      this.toolStrip.Name = "toolStrip";
      this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      // 
      // buttonClear
      // 
      this.buttonClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.buttonClear, "buttonClear");
      this.buttonClear.Name = "buttonClear";
      this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
      // 
      // buttonLoad
      // 
      this.buttonLoad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.buttonLoad, "buttonLoad");
      this.buttonLoad.Name = "buttonLoad";
      this.buttonLoad.Click += new System.EventHandler(this.buttonLoad_Click);
      // 
      // buttonSave
      // 
      this.buttonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.buttonSave, "buttonSave");
      this.buttonSave.Name = "buttonSave";
      this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
      // 
      // pictureBox
      // 
      resources.ApplyResources(this.pictureBox, "pictureBox");
      this.pictureBox.Name = "pictureBox";
      this.pictureBox.TabStop = false;
      // 
      // openDlg
      // 
      resources.ApplyResources(this.openDlg, "openDlg");
      // 
      // saveDlg
      // 
      this.saveDlg.DefaultExt = "JPG";
      resources.ApplyResources(this.saveDlg, "saveDlg");
      // 
      // SOLRITRAImage
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add(this.pictureBox);
      this.Controls.Add(this.toolStrip);
      this.Name = "SOLRITRAImage";
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
