/*
 * Wraps a type's existing description provider so that TypeDescriptor consumers such as a property
 * grid see only properties carrying a visible ParamsProcAttribute, each shown as read-only. On
 * each lookup the provider builds a new custom descriptor around the parent's descriptor. That
 * descriptor wraps every base property in a forwarding property descriptor that keeps the
 * original's value access but overrides browsable and read-only state and drops writes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using CyroTro.Jobs;

namespace CyroTro.WinForms.Jobs
{
    /// <summary>
    /// Wraps the existing provider of a type or instance so its properties are presented through
    /// SOLRITRACustomTypeDescriptor.
    /// </summary>
    internal class SOLRITRAReadOnlyTypeDescriptionProvider : TypeDescriptionProvider
    {
        /// <summary>
        /// Takes the provider currently registered for this instance as the parent, so every call
        /// not overridden here falls through to it.
        /// </summary>
        public SOLRITRAReadOnlyTypeDescriptionProvider(object instance)
            : base(TypeDescriptor.GetProvider(instance))
        { }

        /// <summary>
        /// Type-level variant: the parent is the provider registered for the type rather than for
        /// one instance.
        /// </summary>
        public SOLRITRAReadOnlyTypeDescriptionProvider(Type objectType)
            : base(TypeDescriptor.GetProvider(objectType))
        { }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            // A fresh wrapper is built around the parent's descriptor on every request, so
            // filtering and the read-only flag apply to each lookup.
            return new SOLRITRACustomTypeDescriptor(base.GetTypeDescriptor(objectType, instance));
        }
    }

    internal class SOLRITRACustomTypeDescriptor : CustomTypeDescriptor
    {
        public SOLRITRACustomTypeDescriptor(ICustomTypeDescriptor descriptor) : base(descriptor) { }

        public override PropertyDescriptorCollection GetProperties()
        {
            // Routes the parameterless overload through the filtering overload so both return the
            // same set.
            return GetProperties(null);
        }
    
        /// <summary>
        /// The attributes argument is not consulted, so every call returns the same set. Example: a
        /// property marked with ParamsProcAttribute and Visible true is returned read-only, while
        /// one with Visible false or with no such attribute is dropped.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // A null array gives an empty collection that Add can still fill.
            PropertyDescriptorCollection properties = new PropertyDescriptorCollection(null);

            foreach (PropertyDescriptor descriptor in base.GetProperties())
            {
                SOLRITRAPropertyDescriptor property = new SOLRITRAPropertyDescriptor(descriptor);
                // With ReadOnly set, SetValue ignores writes, and grids that check IsReadOnly
                // disable editing.
                property.ReadOnly = true;
    
                // Always true here, since SOLRITRAPropertyDescriptor sets Browsable in its constructor.
                if (property.IsBrowsable)
                {
                    // Only the first ParamsProcAttribute on a property is used, because the loop
                    // breaks as soon as one is found.
                    ParamsProcAttribute paramProc = null;
                    
                    foreach (Attribute attribute in property.Attributes)
                        if (attribute is ParamsProcAttribute)
                        {
                            paramProc = (ParamsProcAttribute)attribute;
                            break;
                        }

                    if ((paramProc != null) && (paramProc.Visible))
                        properties.Add(property);
                }
            }
    
            return properties;
        }
    }

    /// <summary>
    /// Forwards value access and metadata to the wrapped descriptor, while browsable and read-only
    /// state come from the public fields.
    /// </summary>
    internal class SOLRITRAPropertyDescriptor : PropertyDescriptor
    {
        private PropertyDescriptor _descriptor;
        public bool ReadOnly;
        public bool Browsable;
    
        /// <summary>
        /// base(descriptor) copies name and attributes from the wrapped descriptor; ReadOnly starts
        /// false until the caller sets it.
        /// </summary>
        public SOLRITRAPropertyDescriptor(PropertyDescriptor descriptor)
            :
            base(descriptor)
        {
            _descriptor = descriptor;
            Browsable = true;
        }
    
        public override bool IsBrowsable
        {
            get
            {
                return Browsable;
            }

        }
    
        public override bool IsReadOnly
        {
            get
            {
                return ReadOnly;
            }
    
        }
    
        public override void ResetValue(object component)
        {
            _descriptor.ResetValue(component);
        }
    
        public override bool CanResetValue(object component)
        {
            return _descriptor.CanResetValue(component);
        }
    
        public override bool ShouldSerializeValue(object component)
        {
            return _descriptor.ShouldSerializeValue(component);
        }
    
        public override Type ComponentType
        {
            get
            {
                return _descriptor.ComponentType;
            }
        }
    
        public override Type PropertyType
        {
            get
            {
                return _descriptor.PropertyType;
            }
        }
    
        public override object GetValue(object component)
        {
            return _descriptor.GetValue(component);
        }

        /// <summary>
        /// When ReadOnly is set, the write is dropped silently and no exception is raised.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            if (IsReadOnly)
                return;

            _descriptor.SetValue(component, value);
        }
    }
}
