/*
 * Holds the two title colors, the font color and the title font of a part's appearance as plain
 * read-write properties. It is marked Serializable, so all four fields take part in runtime
 * serialization.
 */
using System;

using System.Drawing;

namespace CyroTro.WinForms.SOLRITRAParts
{
    [Serializable]
    public class RMPartAppearance
    {
        #region Constructors
        
        /// <summary>
        /// Construtor default das configurações
        /// de apencia
        /// </summary>
        public RMPartAppearance(){}

        #endregion

        #region Member Variables
        /// <summary>
        /// Private Members
        /// </summary>
        private Color _colorTitle1 = Color.White;
        private Color _colorTitle2 = Color.LightSteelBlue;
        private Color _fontColor = Color.Black;
        /// <summary>
        /// These defaults (White, LightSteelBlue, Black, Tahoma 10) are written again in
        /// SOLRITRAPartsFormAppearance.SetDefaultAppear. If one copy changes without the other,
        /// "default" means two different things.
        /// </summary>
        private Font _fontTitle = new Font("Tahoma", 10);
        #endregion

        #region Public Properties
        public Color ColorTitle1
        {
            get { return _colorTitle1; }
            set { _colorTitle1 = value; }
        }
        public Color ColorTitle2
        {
            get { return _colorTitle2; }
            set { _colorTitle2 = value; }
        }
        public Color FontColor
        {
            get { return _fontColor; }
            set { _fontColor = value; }
        }
        public Font FontTitle
        {
            get { return _fontTitle; }
            set { _fontTitle = value; }
        }
        #endregion
    }
}
