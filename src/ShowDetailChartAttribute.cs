/*
 * Attribute carrying a Show flag that stays true unless the constructor argument or the setter
 * makes it false.
 */
using System;

namespace CyroTro.WinForms
{
    public class ShowDetailChartAttribute : Attribute
    {
        private Boolean _show = true;
        
        public ShowDetailChartAttribute()
        { }

        public ShowDetailChartAttribute(Boolean show)
        {
            _show = show;
        }

        public Boolean Show
        {
            get { return _show; }
            set { _show = value; }
        }
    }
}
