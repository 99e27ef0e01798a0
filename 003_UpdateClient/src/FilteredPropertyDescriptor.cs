/*
 * Wraps each property descriptor in a collection so that a ComponentInstance can decide whether
 * that property is editable, while every other member passes straight through to the wrapped
 * descriptor. FilterProperties builds the wrappers and gives them all the same ComponentInstance.
 * The only logic of its own is in IsReadOnly, which looks up a PropertyLabelAttribute on the
 * wrapped descriptor and asks the component whether that label may be edited. The name and
 * attributes are copied once, at construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// 
/// </summary>
public class FilteredPropertyDescriptor : PropertyDescriptor
{
    /// <summary>
    /// The wrapped descriptor; every override except IsReadOnly forwards to it, so values are read
    /// and written through it.
    /// </summary>
    private PropertyDescriptor basePropertyDescriptor;
    /// <summary>
    /// May be null, in which case IsReadOnly falls back to the wrapped descriptor's own setting.
    /// </summary>
    private ComponentInstance property = null;
    [NonSerialized] internal string tag;

    /// <summary>
    /// 
    /// </summary>
    /// <param name="original"></param>
    /// <param name="property"></param>
    /// <returns></returns>
    public static PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection original, ComponentInstance property)
    {
        List<PropertyDescriptor> list = new List<PropertyDescriptor>();
        // Makes one wrapper per input descriptor, in the same order, so an empty collection yields
        // an empty one and five descriptors yield five wrappers sharing one component.
        foreach (PropertyDescriptor pd in original)
        {
            // make a new PropertyDescriptor, and add it
            list.Add(new FilteredPropertyDescriptor(pd, property));
        }

        // return the collection
        return new PropertyDescriptorCollection(list.ToArray());
    }

    /// <summary>
    /// The base constructor needs an Attribute array, so the collection is copied into one of equal
    /// length; three attributes give a three-element array.
    /// </summary>
    private static Attribute[] ToArray(AttributeCollection original)
    {
        Attribute[] attribArray = new Attribute[original.Count];
        original.CopyTo(attribArray, 0);
        return attribArray;
    }

    /// <summary>
    /// Passing the wrapped name and attributes to the base makes the wrapper report the same name
    /// and attribute set as the descriptor it wraps.
    /// </summary>
    public FilteredPropertyDescriptor(PropertyDescriptor basePropertyDescriptor, ComponentInstance property)
        : base(basePropertyDescriptor.Name, ToArray(basePropertyDescriptor.Attributes))
    {
        this.basePropertyDescriptor = basePropertyDescriptor;
        this.property = property;
    }

    public override bool IsReadOnly
    {
        // For example, if the label attribute carries "Size" and AllowsEditing("Size") returns
        // false, the property reads as read-only even when the wrapped descriptor is writable; if
        // it returns true, the property is editable even when the wrapped descriptor says
        // read-only.
        get
        {
            // without a component, use the property's base IsReadOnly setting..
            if (this.property == null)
                return this.basePropertyDescriptor.IsReadOnly;

            // without a label attribute, use the property's base IsReadOnly setting..
            PropertyLabelAttribute attrib = this.basePropertyDescriptor.Attributes[typeof(PropertyLabelAttribute)] as PropertyLabelAttribute;
            // A descriptor with no label gives the component nothing to decide on, so it keeps its
            // own setting.
            if (attrib == null)
                return this.basePropertyDescriptor.IsReadOnly;

            // otherwise the component decides by the property's label..
            return !this.property.AllowsEditing(attrib.Label);
        }
    }

    public override Type ComponentType
    {
        get
        {
            return this.basePropertyDescriptor.ComponentType;
        }
    }

    public override System.ComponentModel.TypeConverter Converter
    {
        get
        {
            return this.basePropertyDescriptor.Converter;
        }
    }

    public override bool IsLocalizable
    {
        get
        {
            return this.basePropertyDescriptor.IsLocalizable;
        }
    }

    public override Type PropertyType
    {
        get
        {
            return this.basePropertyDescriptor.PropertyType;
        }
    }

    public override bool SupportsChangeEvents
    {
        get
        {
            return this.basePropertyDescriptor.SupportsChangeEvents;
        }
    }

    public override void AddValueChanged(object component, EventHandler handler)
    {
        this.basePropertyDescriptor.AddValueChanged(component, handler);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="component"></param>
    /// <returns></returns>
    public override bool CanResetValue(object component)
    {
        return this.basePropertyDescriptor.CanResetValue(component);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override bool Equals(object obj)
    {
        // Equality and hashing both defer to the wrapped descriptor, which keeps the two
        // consistent with each other.
        return this.basePropertyDescriptor.Equals(obj);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="instance"></param>
    /// <returns></returns>
    public override PropertyDescriptorCollection GetChildProperties(object instance, Attribute[] filter)
    {
        return this.basePropertyDescriptor.GetChildProperties(instance, filter);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="editorBaseType"></param>
    /// <returns></returns>
    public override object GetEditor(Type editorBaseType)
    {
        return this.basePropertyDescriptor.GetEditor(editorBaseType);
    }

    public override int GetHashCode()
    {
        return this.basePropertyDescriptor.GetHashCode();
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="component"></param>
    /// <returns></returns>
    public override object GetValue(object component)
    {
        // Reads from the component passed in, not from the stored ComponentInstance, which only
        // affects IsReadOnly.
        return this.basePropertyDescriptor.GetValue(component);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="component"></param>
    /// <param name="handler"></param>
    public override void RemoveValueChanged(object component, EventHandler handler)
    {
        this.basePropertyDescriptor.RemoveValueChanged(component, handler);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="component"></param>
    public override void ResetValue(object component)
    {
        this.basePropertyDescriptor.ResetValue(component);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="component"></param>
    /// <param name="value"></param>
    public override void SetValue(object component, object value)
    {
        // This method itself consults neither IsReadOnly nor the stored component before writing
        // through the wrapped descriptor.
        this.basePropertyDescriptor.SetValue(component, value);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="component"></param>
    /// <returns></returns>
    public override bool ShouldSerializeValue(object component)
    {
        return this.basePropertyDescriptor.ShouldSerializeValue(component);
    }
}
