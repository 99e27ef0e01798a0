using System.Reflection;

// an object shown in a property grid: p(label) tells whether the property of that label may be edited
// (FilteredPropertyDescriptor); the label names a bool property or field of the object
public class ComponentInstance
{
    public virtual bool AllowsEditing(string label)
    {
        PropertyInfo property = this.GetType().GetProperty(label, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (property != null && property.PropertyType == typeof(bool))
            return (bool)property.GetValue(this, null);
        FieldInfo field = this.GetType().GetField(label, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (field != null && field.FieldType == typeof(bool))
            return (bool)field.GetValue(this);
        return true;
    }
}
