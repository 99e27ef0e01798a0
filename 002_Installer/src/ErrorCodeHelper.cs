using System.ComponentModel;

// The system's text of an error code read from an event message (a code the system has no text for is not known).
public static class ErrorCodeHelper
{
    public static string GetText(int code)
    {
        return IsKnown(code) ? new Win32Exception(code).Message : null;
    }

    public static bool IsKnown(int code)
    {
        string text = new Win32Exception(code).Message;
        return !string.IsNullOrEmpty(text) && text.IndexOf(code.ToString()) < 0 && text.ToLower().IndexOf(code.ToString("x")) < 0;
    }
}
