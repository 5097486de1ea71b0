/*
 * Description attribute whose text is read, on the first access to Description, from a static
 * non-public property of the given resources type.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Reflection;

namespace CyroTro.WinForms
{
    public class SOLRITRADescriptionAttribute : DescriptionAttribute
    {
        private bool _replaced = false;
        private Type resources = null;
        private string resourceName = "";

        public SOLRITRADescriptionAttribute(Type Resources, string ResourceName)
            : base()
        {
            // -V3064
            resources = Resources;
            resourceName = ResourceName;
        }

        private string GetResource()
        {
            // Only static non-public properties match; any other name returns null.
            PropertyInfo Property = resources.GetProperty(resourceName, BindingFlags.Static | BindingFlags.NonPublic);
            if (Property != null)
                return Convert.ToString(Property.GetValue(null, null));
            else
                return null;
        }

        public override string Description
        {
            get
            {
                // _replaced is set before the lookup, so a missing or empty resource is never
                // retried and the base description, empty from base(), is returned.
                if (!_replaced)
                {
                    _replaced = true;
                    string Resource = GetResource();
                    if (!string.IsNullOrEmpty(Resource))
                        DescriptionValue = Resource;
                }
                return base.Description;
            }
        }
    }
}
