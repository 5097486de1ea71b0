/*
 * Gives a plain picture box the IRMSControl members: a linked label, and the column and binding
 * source found from its "Image" binding. The hidden Image property raises ImageChanged on each
 * assignment.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using CyroTro.Localization;
using CyroTro.Designers;

namespace CyroTro.WinForms
{
  /// <summary>
  /// PictureBox subclass with the same IRMSControl contract as SOLRITRAImage, but it has no toolbar and
  /// no auto-fit.
  /// </summary>
  [Designer(typeof(SOLRITRAExtendedControlDesigner))]
  public class SOLRITRAPictureBox : PictureBox, IRMSControl
  {
    private PropertyLabel _label = null;
    /// <summary>
    /// The linked label is tied to this control; Label exposes it through PropertyLabel for the
    /// designer.
    /// </summary>
    private SOLRITRALinkedLabel _linkedLabel;
    private bool _formatFromMetaData = true;

    public SOLRITRAPictureBox() : base()
    {
      this._linkedLabel = new SOLRITRALinkedLabel(this);
      _label = new PropertyLabel(_linkedLabel);
      // The helper is built for its constructor's effect, with "Image" as the bound property; no
      // reference to it is kept.
      new SOLRITRAControlHelper(this, "Image", null, null);
    }

    #region IRMSControl Members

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
      // Resolves the column exactly as SOLRITRAImage does, from the "Image" binding.
      get { return SOLRITRAImage.GetDataColumn(this); }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public SOLRITRABindingSource MainBindingSource
    {
      get
      {
        // Only an SOLRITRABindingSource counts. Any other data source returns null.
        Binding radiosBinding = this.DataBindings["Image"];
        if ((radiosBinding != null) && (radiosBinding.DataSource is SOLRITRABindingSource))
          return (SOLRITRABindingSource)radiosBinding.DataSource;
        else
          return null;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int DefaultWidth
    {
      get { return 222; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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

    [Category("GARMEREL Sistemas"), DefaultValue(true)]
    public bool FormatFromMetaData
    {
      get { return _formatFromMetaData; }
      set { _formatFromMetaData = value; }
    }
    #endregion
    #region Propriedades extendidas
    [Bindable(true)]
    [Category("GARMEREL Sistemas")]
    public new System.Drawing.Image Image
    {
      get
      {
        return base.Image;
      }
      set
      {
        base.Image = value;
        // Raised on each assignment, including one that repeats the current image or sets null.
        if (ImageChanged != null)
          ImageChanged(this, EventArgs.Empty);
      }
    }
    public event EventHandler ImageChanged;
    #endregion
  }
}
