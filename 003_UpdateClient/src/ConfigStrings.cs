public partial class ConfigStrings
{
	// the text pieces ResolveMessage joins (002's PathSettings keys); their texts are not recoverable
	private static readonly string Text1 = "", Text3 = "", Text4 = "", Text5 = "", Text6 = "", Text7 = "", Text8 = "", Text9 = "", Text10 = "", Text11 = "", Text12 = "";

	private static readonly string Text13 = "", Text14 = "", Text15 = "", Text16 = "", Text17 = "", Text19 = "", Text20 = "", Text21 = "", Text22 = "", Text23 = "", Text25 = "";

	private static readonly string StringDecoder = "";

	private static readonly string prefix = "", separator = "", suffix = "";

	// set by ExceptionFormatter with the report of a time window; ResolveMessage puts it before the text
	public static string ExtraText;

	private static string BuildPrefix()
	{
		return prefix;
	}

	private static string BuildSeparator()
	{
		return separator;
	}

	private static string BuildSuffix()
	{
		return suffix;
	}

	private static string GetExtraText()
	{
		return ExtraText ?? "";
	}

	// whether the error lies with the proxy (its settings are worth a look)
	public static bool IsProxyError(ErrorCode2 code)
	{
		return code == ErrorCode2.ProxyNameResolutionFailure || code == ErrorCode2.ProxyAuthenticationFailed || code == ErrorCode2.ProxyProtocolError || code == ErrorCode2.UnsupportedProxyType;
	}

	public static string FormatErrorCode(ErrorCode2 code)
	{
		return code + " (" + (int)code + ")";
	}

	public static string GetStatusText(ErrorCode2 code)
	{
		return FormatErrorCode(code);
	}

	public static string GetMessage(ErrorCode2 code)
	{
		return ResolveMessage(code);
	}
}
