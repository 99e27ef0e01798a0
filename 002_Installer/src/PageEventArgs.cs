/// <summary>
/// Carries a name and value pair that outside code can read but not change, because both setters
/// are private.
/// </summary>
public class PageEventArgs : System.EventArgs

{
    private string name;

    private string value;

    public string GetName()
    {
        return name;
    }

    private void SetName(string newName)
    {
        name = newName;
    }

    public string GetValue()
    {
        return value;
    }

    private void SetValue(string newValue)
    {
        value = newValue;
    }

    public PageEventArgs(string name, string value)
    {
        SetName((string)null);
        SetValue((string)null);
        // Both stay null unless both arguments are non-empty; for example, ("a", "") leaves name
        // and value null.
        if ( !string.IsNullOrEmpty(name) )
        {
            if ( !string.IsNullOrEmpty(value) )
            {
                SetName(name);
                SetValue(value);
            }

        }

    }
}
