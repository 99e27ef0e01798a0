using System.Reflection;

public static class StateFlags
{
    public static readonly string PrimaryLabel;
    public static readonly string SecondaryLabel;

    static StateFlags()
    {
        AssemblyName name = typeof(StateFlags).Assembly.GetName();
        PrimaryLabel = name.Name;
        SecondaryLabel = name.Version.ToString();
    }
}
