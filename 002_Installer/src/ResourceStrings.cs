public static class ResourceStrings
{
    public static string ErrorText
    {
        get { return "Error"; }
    }

    public static string WarningText
    {
        get { return "Warning"; }
    }
}
