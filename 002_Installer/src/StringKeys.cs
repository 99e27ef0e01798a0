// The licensing servers' names per feature, put in the address template's placeholder. They stood in the shipped
// resources, which are not known: empty.
public static class StringKeys
{
    public static string ResourceKey3 { get { return ""; } }
    public static string ResourceKey6 { get { return ""; } }
    public static string ResourceKey9 { get { return ""; } }
    public static string ResourceKey12 { get { return ""; } }
    public static string ResourceKey13 { get { return ""; } }
}
