/*
 * Lets objects be shown and browsed in a Windows Forms PropertyGrid. ObjectPropertyDescriptor
 * presents one element of a PropertyCollection as a read-only row, and the converters supply the
 * collapsed text for collections and value objects. SortedPropertyConverter orders a type's
 * properties by PropertyOrderAttribute and then by name, unless the owning grid is in alphabetical
 * mode. Before sorting, it passes the properties through
 * FilteredPropertyDescriptor.FilterProperties.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;

/// <summary>
/// Describes the element at a fixed index of the collection captured at construction; the component
/// argument of every member is ignored. For index 3 the base name is "#3", while Name reports
/// "Option #3".
/// </summary>
public class ObjectPropertyDescriptor : PropertyDescriptor
{
    PropertyCollection options;
    int index;

    public ObjectPropertyDescriptor(PropertyCollection options, int index)
        : base("#" + index.ToString(), null)
    {
        this.options = options;
        this.index = index;
    }

    /// <summary>
    /// A new empty collection is returned on each call, so the row carries no attributes of its
    /// own.
    /// </summary>
    public override AttributeCollection Attributes
    {
        get
        {
            return new AttributeCollection(null);
        }
    }

    /// <summary>
    /// Reports resettable, but ResetValue and SetValue do nothing, so the value can only change
    /// through the collection itself.
    /// </summary>
    public override bool CanResetValue(object component)
    {
        return true;
    }

    public override Type ComponentType
    {
        get
        {
            return this.options.GetType();
        }
    }

    public override object GetValue(object component)
    {
        return this.options[index];
    }

    public override bool IsReadOnly
    {
        get { return true; }
    }

    public override string Name
    {
        get
        {
            return "Option #" + this.index.ToString();
        }
    }

    /// <summary>
    /// Uses the element's runtime type, so the grid picks the editor and converter from what is
    /// actually stored at that index.
    /// </summary>
    public override Type PropertyType
    {
        get
        {
            return this.options[index].GetType();
        }
    }

    public override void ResetValue(object component)
    {
    }

    public override bool ShouldSerializeValue(object component)
    {
        return true;
    }

    public override void SetValue(object component, object value)
    {
    }

    /// <summary>
    /// The element's Name is the visible label, while Name keeps the index-based form.
    /// </summary>
    public override string DisplayName
    {
        get
        {
            return this.options[index].Name;
        }
    }

    public override string Description
    {
        get
        {
            return this.options[index].Name + " (key)";
        }
    }
}

public class PropertyCollectionConverter : ExpandableObjectConverter
{
    /// <summary>
    /// The summary text is "(Collection)" whether or not the collection is empty; expansion into
    /// child rows still comes from the base class.
    /// </summary>
    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
    {
        if (destType == typeof(string) && value is PropertyCollection)
        {
            if ((value as PropertyCollection).Count == 0)
            {
                return "(Collection)";
            }
            return "(Collection)";
        }

        return base.ConvertTo(context, culture, value, destType);
    }
}

public class ValueObjectConverter : ExpandableObjectConverter
{
    /// <summary>
    /// A collapsed ValueObject row shows its Value; other conversions fall through to the base
    /// class.
    /// </summary>
    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
    {
        if (destType == typeof(string) && value is ValueObject)
        {
            return ((ValueObject)value).Value;
        }
        else
            return base.ConvertTo(context, culture, value, destType);
    }
}

public class ValueUITypeEditor : UITypeEditor
{
    /// <summary>
    /// None means the grid offers no drop-down or dialog button for the value.
    /// </summary>
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
        return UITypeEditorEditStyle.None;
    }
}

/// <summary>
/// Properties without this attribute sort as if their order were 0.
/// </summary>
[AttributeUsage(AttributeTargets.Property, Inherited = false)]
public class PropertyOrderAttribute : Attribute
{
    public PropertyOrderAttribute(int sort)
    {
        Order = sort;
    }

    private int sort;

    public int Order
    {
        get { return sort; }
        protected set { sort = value; }
    }
}

[AttributeUsage(AttributeTargets.Property, Inherited = false)]
public class PropertyLabelAttribute : Attribute
{
    public PropertyLabelAttribute(string label)
    {
        Label = label;
    }

    private string label;

    public string Label
    {
        get { return label; }
        protected set { label = value; }
    }
}

public class SortedPropertyConverter : ExpandableObjectConverter
{
    public override bool GetPropertiesSupported(ITypeDescriptorContext context)
    {
        return true;
    }

    /// <summary>
    /// Reads the grid through a public OwnerGrid property found by reflection on the context's
    /// runtime type. A missing context, property or grid yields NoSort, and the caller then applies
    /// the custom order.
    /// </summary>
    private static PropertySort GetPropertySort(ITypeDescriptorContext context)
    {
        if (context == null)
            return PropertySort.NoSort;

        PropertyInfo prop = context.GetType().GetProperty("OwnerGrid");
        if (prop == null)
            return PropertySort.NoSort;

        PropertyGrid grid = prop.GetValue(context, null) as PropertyGrid;
        if (grid == null)
            return PropertySort.NoSort;

        return grid.PropertySort;
    }

    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
    {
        // In alphabetical mode the grid's own ordering is kept.
        if (SortedPropertyConverter.GetPropertySort(context) == PropertySort.Alphabetical)
            return base.GetProperties(context, value, attributes);

        PropertyDescriptorCollection newCollection = TypeDescriptor.GetProperties(value, attributes);//call GetProperties on the original object to avoid stack overflow

        ArrayList itemsList = new ArrayList();

        foreach (PropertyDescriptor desc in newCollection)
        {
            PropertyOrderAttribute attrib = desc.Attributes[typeof(PropertyOrderAttribute)] as PropertyOrderAttribute;

            itemsList.Add(new SortEntry(desc.Name, attrib == null ? 0 : attrib.Order));
        }

        // Uses SortEntry.CompareTo: lower Order first, and ties are ordered by name. For A(2),
        // B(1) and C(1) the result is B, C, A.
        itemsList.Sort();
        ArrayList sortedList = new ArrayList();

        foreach (SortEntry sorter in itemsList)
        {
            sortedList.Add(sorter.Name());
        }

        // Sort(string[]) places properties in the order of the given names, and the filtering is
        // applied before that order.
        return FilteredPropertyDescriptor.FilterProperties(newCollection, value as ComponentInstance).Sort((string[])sortedList.ToArray(typeof(string)));
    }

    public class SortEntry : IComparable
    {
        public SortEntry(string name, int sort)
        {
            this.sort = sort;
            SetName(name);
        }

        private int sort;

        private string strName;

        /// <summary>
        /// The argument is cast to SortEntry, so comparing with any other type throws
        /// InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            int otherSort = ((SortEntry)obj).sort;

            if (otherSort == sort)
                return string.Compare(Name(), ((SortEntry)obj).Name());

            if (otherSort > sort)
                return -1;

            return 1;
        }

        public string Name()
        {
            return this.strName;
        }

        protected void SetName(string value)
        {
            this.strName = value;
        }
    }
}
