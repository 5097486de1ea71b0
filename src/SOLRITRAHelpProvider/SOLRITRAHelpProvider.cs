/*
 * Gives forms a HelpKeyword string in the designer through IExtenderProvider, with each keyword
 * stored in a Hashtable keyed by its control.
 */
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;

namespace SOLRITRAHelpProvider
{
    [ProvideProperty("HelpKeyword", typeof(Control))]
    public class SOLRITRAHelpProvider : Component, IExtenderProvider
    {
        public SOLRITRAHelpProvider()
        {
            keywords = new Hashtable();
        }

        private Hashtable keywords;

        public bool CanExtend(object extendee)
        {
            // The property is offered only to Form instances, although the getter and setter
            // accept any Control.
            if (extendee is Form)
            {
                return true;
            }
            return false;
        }

        [Category("Northwind Components"), DefaultValue(null), RefreshProperties(
        System.ComponentModel.RefreshProperties.Repaint)]
        public virtual string GetHelpKeyword(Control ctl)
        {
            return (string)keywords[ctl];
        }

        public virtual void SetHelpKeyword(Control ctl, string keyword)
        {
            // A null or empty keyword removes the entry, so GetHelpKeyword then returns null,
            // which matches DefaultValue(null).
            if (!string.IsNullOrEmpty(keyword))
                keywords[ctl] = keyword;
            else
                if (keywords.ContainsKey(ctl))
                    keywords.Remove(ctl);
        }
    }
}
