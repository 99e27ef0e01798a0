// a named value of a PropertyCollection; the grid shows its Value (ValueObjectConverter)
public class ValueObject
{
    public ValueObject(string name, string value)
    {
        this.Name = name;
        this.Value = value;
    }

    public string Name { get; private set; }

    public string Value { get; private set; }
}
