/*
 * Hosts a SOLRITRAMaskedTextBox as a DataGridView cell editor by implementing
 * IDataGridViewEditingControl. The grid assigns the editing grid and row index, applies the cell
 * style, and asks which keys the control keeps. Every text change sets valueChanged and marks the
 * grid's current cell dirty. That flag is also exposed through EditingControlValueChanged and
 * decides whether PageUp and PageDown stay in the control.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Drawing;
using CyroTro.WinForms.Properties;


/// <summary>
/// Places a masked textbox inside the grid's editing control.
/// Please refer to the MSDN article, "How to: Host 
/// Controls in Windows Forms DataGridView Cells" for 
/// information on how to use a custom editing control.
/// </summary>
namespace CyroTro.WinForms
{
  public class SOLRITRADataGridViewMaskedTextBoxEditingControl : SOLRITRAMaskedTextBox, IDataGridViewEditingControl
  {
    protected int rowIndex;
    protected DataGridView dataGridView;
    protected bool valueChanged = false;

    #region Overrides
    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
      NotifyDataGridViewOfValueChange();
    }

    /// <summary>
    /// The flag is set even before a grid is attached, so early changes still count.
    /// </summary>
    protected virtual void NotifyDataGridViewOfValueChange()
    {
      valueChanged = true;
      if (dataGridView != null)
      {
        dataGridView.NotifyCurrentCellDirty(true);
      }
    }
    #endregion

    #region Static
    /// <summary>
    /// Maps the nine content alignments to three horizontal ones by column, dropping the vertical
    /// part. Any other value, such as NotSet, throws ArgumentException with a localized message.
    /// </summary>
    private static HorizontalAlignment translateAlignment(DataGridViewContentAlignment align)
    {
      switch (align)
      {
        case DataGridViewContentAlignment.TopLeft:
        case DataGridViewContentAlignment.MiddleLeft:
        case DataGridViewContentAlignment.BottomLeft:
          return HorizontalAlignment.Left;
        case DataGridViewContentAlignment.TopCenter:
        case DataGridViewContentAlignment.MiddleCenter:
        case DataGridViewContentAlignment.BottomCenter:
          return HorizontalAlignment.Center;
        case DataGridViewContentAlignment.TopRight:
        case DataGridViewContentAlignment.MiddleRight:
        case DataGridViewContentAlignment.BottomRight:
          return HorizontalAlignment.Right;
        default:
          throw new ArgumentException(Resources.SLibErrorAlinhamentoInválido);
      }
    }
    #endregion

    #region IDataGridViewEditingControl Members

    public Cursor EditingPanelCursor
    {
      get { return Cursors.IBeam; }
    }

    public DataGridView EditingControlDataGridView
    {
      get { return dataGridView; }
      set { dataGridView = value;}
    }
    public object EditingControlFormattedValue
    {
      get{return Text;}
      set
      {
        // After setting the text, the cell is explicitly marked dirty as well.
        Text = value.ToString();
        NotifyDataGridViewOfValueChange();
      }
    }

    public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
    {
      return Text;
    }

    /// <summary>
    /// Returning true keeps the key in the control. Arrows stay only while the caret can still move
    /// that way, Home and End unless the whole text is selected, PageUp and PageDown only after an
    /// edit, and Delete while there is something to delete. For example, with the caret after "123"
    /// and no selection, Right goes to the grid. Any other key stays unless the grid wants it.
    /// </summary>
    public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
    {
      switch (keyData & Keys.KeyCode)
      { 
        case Keys.Right:
          if (SelectionLength != 0 || SelectionStart != Text.Length)
          {
            return true;
          }
          break;
        case Keys.Left:
          if (SelectionLength != 0 || SelectionStart != 0)
          {
            return true;
          }
          break;
        case Keys.Home:
        case Keys.End:
          if (SelectionLength != Text.Length)
          {
            return true;
          }
          break;
        case Keys.PageDown:
        case Keys.PageUp:
          if (valueChanged) //If the value of the editing control has changed then the value of the cell needs to be updated as well
          {
            return true;
          }
          break;
        case Keys.Delete:
          if (SelectionLength > 0 || SelectionStart < Text.Length)
          {
            return true;
          }
          break;
        default:
          break;
      }

      return !dataGridViewWantsInputKey;
    }

    public void PrepareEditingControlForEdit(bool selectAll)
    {
      if (selectAll)
      {
        SelectAll();
      }
      else
      {
        // Without selectAll the caret is placed after the last character.
        SelectionStart = Text.Length;
      }
    }

    public bool RepositionEditingControlOnValueChange
    {
      get{ return false; }
    }



    public int EditingControlRowIndex
    {
      get{ return rowIndex; }
      set { rowIndex = value; }
    }

    public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
    {
      this.Font = dataGridViewCellStyle.Font;
      this.ForeColor = dataGridViewCellStyle.ForeColor;
      this.BackColor = dataGridViewCellStyle.BackColor;
      this.TextAlign = translateAlignment(dataGridViewCellStyle.Alignment);
      // The border is removed and AutoSize turned off so OnSizeChanged can fit the control inside
      // the cell.
      this.BorderStyle = BorderStyle.None;
      this.AutoSize = false;
    }

    protected override void OnSizeChanged(EventArgs e)
    {
      // When the grid sizes the control to the cell, it is cut to PreferredHeight, centred
      // vertically and inset 2 px on each side. For a height of 30 and PreferredHeight 20, y = 15
      // - 10 = 5 and the width drops by 4. Setting Size re-enters here, but the heights then match
      // and the branch is skipped.
      if(PreferredHeight != Size.Height)
      {
        int y = (Size.Height / 2) - (PreferredHeight / 2);
        Location = new Point(Location.X + 2, y);
        Size = new Size(Width - 4, PreferredHeight);
      }
      base.OnSizeChanged(e);
    }

    public bool EditingControlValueChanged
    {
      get { return valueChanged; }
      set{ valueChanged = value; }
    }


    #endregion
  }
}
