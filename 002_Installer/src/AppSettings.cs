// the values RowRecord gives for an empty cell of the Applications table
public static class AppSettings
{
	public static readonly string OptionalHint = string.Empty;
	public static readonly string ExtraNote = string.Empty;
	public static readonly string FallbackName = string.Empty;
	public static readonly string SecondaryHint = string.Empty;
	public static readonly string HeaderText = string.Empty;
	public static readonly string FooterText = string.Empty;
	public static readonly string BlankOne = string.Empty;
	public static readonly string BlankTwo = string.Empty;
	public static readonly string ServerHost = string.Empty;
	public static readonly string DefaultLevelName = string.Empty;
	public static readonly string ModeName = string.Empty;
	public static readonly string SourceTag = string.Empty;
	public static readonly bool UseSecureChannel = false;
	public static readonly bool ShowPrompt = false;
	public static readonly bool EnableCache = false;
	public static readonly int RetryLimit = 0;
	public static readonly int PoolSize = 0;
	public static readonly int StartIndex = 0;
}
