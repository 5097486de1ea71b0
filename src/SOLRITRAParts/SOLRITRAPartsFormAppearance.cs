/*
 * A dialog for editing a part control's title appearance. It loads the control's _cfgAppear into
 * three color swatch panels and a sample label. Each accepted color or font choice is written
 * straight to _cfgAppear and followed by _partCtrl.Refresh(), so changes apply live rather than on
 * OK. Checking the default-appearance box resets everything to fixed values, and unchecking it
 * copies what the form shows back into the config. Any manual pick unchecks the box.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CyroTro.WinForms.SOLRITRAParts
{
    /// <summary>
    /// Classe que representa o form de edição dos layouts
    /// </summary>
    public partial class SOLRITRAPartsFormAppearance : Form
    {
        #region Constructors
        /// <summary>
        /// Construtor Default
        /// </summary>
        public SOLRITRAPartsFormAppearance()
        {
            Initialize();
        }

        /// <summary>
        /// Construtor com parametro da parte de layout
        /// </summary>
        /// <param name="partControl"></param>
        public SOLRITRAPartsFormAppearance(SOLRITRAPartControl partControl)
        {
            // _partCtrl must be assigned before Initialize, because Initialize reads its
            // _cfgAppear and lbName.
            _partCtrl = partControl;
            Initialize();
        }
        #endregion

        #region Private Members
        //Private members
        SOLRITRAPartControl _partCtrl;
        #endregion

        #region Private Methods

        private void Initialize()
        {
            // This must run first, because the panels and the label are created in
            // InitializeComponent.
            InitializeComponent();

            pnlPrincipal.BackColor = _partCtrl._cfgAppear.ColorTitle1;
            pnlDegrade.BackColor = _partCtrl._cfgAppear.ColorTitle2;
            pnlFontColor.BackColor = _partCtrl._cfgAppear.FontColor;

            // The sample label copies the part's title text and font, so the font dialog opens on
            // the font currently in use.
            lbTitleFont.Text = _partCtrl.lbName.Text;
            lbTitleFont.Font = _partCtrl.lbName.Font;
            lbTitleFont.ForeColor = _partCtrl._cfgAppear.FontColor;
        }

        private void ChangeColorPrincipal()
        {
            // GetColor returns Color.Empty on cancel. A color picked in the dialog is built from
            // ARGB and never equals Color.Empty, so Empty means no choice was made.
            Color color = GetColor(pnlPrincipal.BackColor);

            if (color != Color.Empty)
            {
                pnlPrincipal.BackColor = color;
                // The choice goes into the live config, and Refresh makes the part repaint at
                // once.
                _partCtrl._cfgAppear.ColorTitle1 = color;
                _partCtrl.Refresh();
            }
        }

        private Color GetColor(Color defaultColor)
        {
            colorDlg.Color = defaultColor;

            if (colorDlg.ShowDialog() == DialogResult.OK)
            {
                // If the box was checked, unchecking it fires CheckedChanged, which runs
                // GetDefaultAppear and writes the swatches' old colors into _cfgAppear. The caller
                // then stores the new color over its own entry.
                chkDefaultAppear.Checked = false;
                return colorDlg.Color;
            }
            else
                return Color.Empty;
        }

        private void ChangeColorDegrade()
        {
            Color color = GetColor(pnlDegrade.BackColor);

            if (color != Color.Empty)
            {
                pnlDegrade.BackColor = color;
                _partCtrl._cfgAppear.ColorTitle2 = color;
                _partCtrl.Refresh();
            }
        }

        private void ChangeFontColor()
        {
            Color color = GetColor(pnlFontColor.BackColor);

            if (color != Color.Empty)
            {
                pnlFontColor.BackColor = color;
                // Font color changes also update the sample label so its preview matches.
                lbTitleFont.ForeColor = color;
                _partCtrl._cfgAppear.FontColor = color;
                _partCtrl.Refresh();
            }
        }

        private void GetDefaultAppear()
        {
            // Copies what the form currently shows into _cfgAppear and makes those values the
            // effective settings. This runs whenever the box is unchecked, whether by the user,
            // GetColor or btnChangeFont_Click.
            _partCtrl._cfgAppear.ColorTitle1 = pnlPrincipal.BackColor;
            _partCtrl._cfgAppear.ColorTitle2 = pnlDegrade.BackColor;
            _partCtrl._cfgAppear.FontColor = lbTitleFont.ForeColor;
            _partCtrl._cfgAppear.FontTitle = lbTitleFont.Font;
            _partCtrl.Refresh();
        }

        private void SetDefaultAppear()
        {
            _partCtrl._cfgAppear.ColorTitle1 = Color.White;
            _partCtrl._cfgAppear.ColorTitle2 = Color.LightSteelBlue;
            _partCtrl._cfgAppear.FontColor = Color.Black;
            // A new Font is created on every reset rather than shared with RMPartAppearance's
            // initializer.
            _partCtrl._cfgAppear.FontTitle = new Font("Tahoma", 10);

            // The form's controls are refreshed from the config so the swatches and preview show
            // the reset values.
            lbTitleFont.Font = _partCtrl._cfgAppear.FontTitle;
            lbTitleFont.ForeColor = _partCtrl._cfgAppear.FontColor;
            pnlFontColor.BackColor = _partCtrl._cfgAppear.FontColor;
            pnlPrincipal.BackColor = _partCtrl._cfgAppear.ColorTitle1;
            pnlDegrade.BackColor = _partCtrl._cfgAppear.ColorTitle2;

            _partCtrl.Refresh();
        }

        #endregion

        #region Event Handlers

        private void btnChangeFont_Click(object sender, EventArgs e)
        {
            fontDlg.Font = lbTitleFont.Font;

            if (fontDlg.ShowDialog() == DialogResult.OK)
            {
                // The label and config take the new font before the box is unchecked. The
                // GetDefaultAppear call that the uncheck triggers therefore copies the new font,
                // not the old one.
                lbTitleFont.Font = fontDlg.Font;
                _partCtrl._cfgAppear.FontTitle = fontDlg.Font;

                chkDefaultAppear.Checked = false;

                _partCtrl.Refresh();
            }
        }

        private void pnlFontColor_Click(object sender, EventArgs e)
        {
            ChangeFontColor();
        }

        private void linkLabelFontColor_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ChangeFontColor();
        }

        /// <summary>
        /// Trata o evento de click do checkbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkDefaultAppear_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the box resets to defaults, and unchecking it keeps the form's current
            // values.
            if (chkDefaultAppear.Checked)
                SetDefaultAppear();
            else
                GetDefaultAppear();
        }

        /// <summary>
        /// Trata o evento de click dos linksLabel e pnl Principal
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lnkPrincipal_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e)
        {
            ChangeColorPrincipal();
        }

        /// <summary>
        /// Trata o evento de click dos linksLabel e pnl Principal
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pnlPrincipal_Click(Object sender, EventArgs e)
        {
            // The panel and the link open the same picker, so either click target behaves the
            // same.
            ChangeColorPrincipal();
        }

        /// <summary>
        /// Trata o evento de click dos linksLabel e pnl Degrade
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pnlDegrade_Click(Object sender, EventArgs e)
        {
            ChangeColorDegrade();
        }
        
        /// <summary>
        /// Trata o evento de click dos linksLabel e pnl Degrade
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lnkDegrade_Click(Object sender, EventArgs e)
        {
            // This handler is wired to Click rather than LinkClicked, unlike the other two link
            // labels.
            ChangeColorDegrade();
        }
        #endregion 
    }
}
