namespace UtilityCommon.PropertyGrid
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;

    /// <summary>
    /// Wraps a property descriptor so that its read-only state can depend on the object's IsEnabled
    /// answer. Everything else is passed through to the wrapped descriptor.
    /// </summary>
    public class DynamicReadonlyWrapper : PropertyDescriptor
    {
        private PropertyDescriptor oDescriptor;
        private IPropertyObject oValue;
        
        /// <summary>
        /// Wraps every descriptor in order, all sharing the same value object. An empty collection
        /// gives an empty collection.
        /// </summary>
        public static PropertyDescriptorCollection Wrap(PropertyDescriptorCollection pdc, IPropertyObject o)
        {
            List<PropertyDescriptor> pds = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor pd in pdc)
            {
                pds.Add(new DynamicReadonlyWrapper(pd, o));
            }
            
            return new PropertyDescriptorCollection(pds.ToArray());
        }
        
        private static Attribute[] ToArray(AttributeCollection ac)
        {
            Attribute[] ret = new Attribute[ac.Count];
            ac.CopyTo(ret, 0);
            return ret;
        }
        
        public DynamicReadonlyWrapper(PropertyDescriptor pd, IPropertyObject value)
            : base(pd.Name, DynamicReadonlyWrapper.ToArray(pd.Attributes))
        {
            oDescriptor = pd;
            oValue = value;
        }
        
        public override bool IsReadOnly
        {
            get
            {
                // The read-only state is recomputed on every get, so it follows the current result
                // of IsEnabled rather than a value fixed at wrap time.
                EnabledNameAttribute en = oDescriptor.Attributes[typeof(EnabledNameAttribute)] as EnabledNameAttribute;
                // Without the attribute or a value object, the wrapped descriptor's own read-only
                // flag applies.
                if (en != null && oValue != null)
                    return !oValue.IsEnabled(en.Name);
                return oDescriptor.IsReadOnly;
            }
        }
        
        public override Type ComponentType
        {
            get
            {
                return oDescriptor.ComponentType;
            }
        }
        
        public override TypeConverter Converter
        {
            get
            {
                return oDescriptor.Converter;
            }
        }
        
        public override bool IsLocalizable
        {
            get
            {
                return oDescriptor.IsLocalizable;
            }
        }
        
        public override Type PropertyType
        {
            get
            {
                return oDescriptor.PropertyType;
            }
        }
        
        public override bool SupportsChangeEvents
        {
            get
            {
                return oDescriptor.SupportsChangeEvents;
            }
        }
        
        public override void AddValueChanged(object component, EventHandler handler)
        {
            oDescriptor.AddValueChanged(component, handler);
        }
        
        public override bool CanResetValue(object component)
        {
            return oDescriptor.CanResetValue(component);
        }

        public override bool Equals(object obj)
        {
            return oDescriptor.Equals(obj);
        }

        public override PropertyDescriptorCollection GetChildProperties(object instance, Attribute[] filter)
        {
            return oDescriptor.GetChildProperties(instance, filter);
        }

        public override object GetEditor(Type editorBaseType)
        {
            return oDescriptor.GetEditor(editorBaseType);
        }

        /// <summary>
        /// Uses the wrapped descriptor's hash, matching Equals, which also delegates.
        /// </summary>
        public override int GetHashCode()
        {
            return oDescriptor.GetHashCode();
        }

        public override object GetValue(object component)
        {
            return oDescriptor.GetValue(component);
        }

        public override void RemoveValueChanged(object component, EventHandler handler)
        {
            oDescriptor.RemoveValueChanged(component, handler);   
        }

        public override void ResetValue(object component)
        {
            oDescriptor.ResetValue(component);
        }

        public override void SetValue(object component, object value)
        {
            oDescriptor.SetValue(component, value);  
        }

        public override bool ShouldSerializeValue(object component)
        {
            return oDescriptor.ShouldSerializeValue(component);
        }
    }
}
