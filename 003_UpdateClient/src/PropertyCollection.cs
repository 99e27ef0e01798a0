using System.Collections;

// the named values a property grid shows as one expandable collection (ObjectPropertyDescriptor)
public class PropertyCollection : CollectionBase
{
    public ValueObject this[int index]
    {
        get { return (ValueObject)this.List[index]; }
    }

    public int Add(ValueObject value)
    {
        return this.List.Add(value);
    }
}
