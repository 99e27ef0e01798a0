using System.Windows.Forms;

public static class AppConstants
{
    public static bool IsLoaded = false;

    public static bool IsEnabled = false;

    private static readonly string primaryKeyText = Localizer.b("", 5);

    private static readonly string secondaryKeyText = Localizer.b("", 5);

    private static readonly string extraKeyText = Localizer.b("", 5);

    public static readonly string PrimaryKey = primaryKeyText;

    public static readonly string SecondaryKey = secondaryKeyText;
}
