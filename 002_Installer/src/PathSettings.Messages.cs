public partial class PathSettings
{
    private const string CaptionKey = "The update package is not valid.";
    private const string ContentKey = "The downloaded content is not valid.";
    private const string EmailKey = " If the problem persists, please contact support.";
    private const string ErrorKey = "The operation failed.";
    private const string FooterKey = "The download could not be completed.";
    private const string FormatKey = "The data could not be processed.";
    private const string HeaderKey = "The update server rejected the request.";
    private const string MessageKey = "The data on the server is not valid.";
    private const string NameKey = "Access was denied.";
    private const string PasswordKey = " Please check the user name and password.";
    private const string PathKey = "The network is not available.";
    private const string PrefixKey = "The server could not be reached.";
    private const string SecretKey = "The encrypted data could not be read.";
    private const string StatusKey = " Please check the settings.";
    private const string SuffixKey = "The requested feature is not supported on this system.";
    private const string TemplateKey = "The login was rejected.";
    private const string TitleKey = "A required file could not be loaded.";
    private const string TokenKey = "The program files do not match. Please reinstall the program.";
    private const string ToolTipKey = "A communication error occurred.";
    private const string UserKey = "The connection to the server failed.";
    private const string ValueKey = "The system has run out of network resources.";
    private const string VersionKey = "The installed version is not supported.";
    private const string WarningKey = "The proxy server rejected the request.";

    public static string ResultBuffer;

    private static string ComposeLeadingSegment()
    {
        return " Please check the network connection and try again." + EmailKey;
    }

    private static string ComposeMiddleSegment()
    {
        return " Please try again later." + EmailKey;
    }

    private static string ComposeTrailingSegment()
    {
        return "An internal error occurred." + EmailKey;
    }

    private static string ComposeResult()
    {
        return string.IsNullOrEmpty(ResultBuffer) ? "" : ResultBuffer + " ";
    }

    public static string DescribeCode(ErrorCode2 code)
    {
        return string.Format("[{0}] {1}", (int)code, DecodeString(code));
    }

    public static string DescribeError(ErrorCode2 code)
    {
        return string.Format("{0}\r\n(Error code {1})", DecodeString(code), (int)code);
    }
}
