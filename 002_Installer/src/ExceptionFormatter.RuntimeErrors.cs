/*
 * Builds plain-text reports for member-access, thread, unhandled and timeout exceptions, plus an
 * HRESULT lookup. Each formatter starts a StringBuilder with a header line from Logger.Decode,
 * then appends the message, the stack trace and a summary of the inner exception. Inner exceptions
 * go through FormatInnerException, and FormatException gives the full report; both call
 * DescribeException, at Summary and Detailed level. Each formatter catches exceptions thrown while
 * it builds the text, so it returns whatever has been written so far instead of throwing.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

public static partial class ExceptionFormatter
{

    #region Methods


    /// <summary>
    /// Writes the message, or a fallback line when the message is null or empty, then the target
    /// site and the inner-exception summary. If anything inside throws, its message is appended and
    /// the partial text is still returned.
    /// </summary>
    private static string FormatMemberAccess(
        System.MemberAccessException exception,
        string source,
        DetailLevel level)
    {
        System.Text.StringBuilder x = new StringBuilder();
        x.AppendLine(Logger.Decode("", 7));
        try
        {
            if (exception != null)
            {
                if (!string.IsNullOrEmpty(exception.Message))
                {
                    x.AppendLine(Logger.Decode("", 7) + exception.Message);
                }
                else
                {
                    x.AppendLine(Logger.Decode("", 7));
                }
                // Reading TargetSite has its own try, so a failure there writes a fallback line
                // and the stack trace and inner exception are still reported. A null TargetSite
                // leaves just the prefix, because concatenating null adds nothing.
                try
                {
                    x.AppendLine(Logger.Decode("", 7) + exception.TargetSite?.ToString());
                }
                catch
                {
                    x.AppendLine(Logger.Decode("", 7));
                }
                // The stack trace is added only at Detailed level, but the inner exception below
                // is summarised at every level.
                if (level == DetailLevel.Detailed)
                {
                    AppendStackTrace(ref x, exception.StackTrace, level);
                }
                x.Append(FormatInnerException(exception.InnerException));
            }
            else
            {
                x.AppendLine(Logger.Decode("", 7));
            }
        }
        catch (System.Exception ex)
        {
            x.AppendLine(Logger.Decode("", 7) + ex.Message);
        }
        return x.ToString();
    }

    /// <summary>
    /// Tries the full detailed report first and falls back to writing the type, message and stack
    /// trace itself. The inner exception is summarised on both paths.
    /// </summary>
    public static string FormatThreadException(
        System.Threading.ThreadExceptionEventArgs args)
    {
        System.Text.StringBuilder x = new StringBuilder();
        x.AppendLine(Logger.Decode("", 4));
        try
        {
            System.Exception ex = args.Exception;
            if (ex != null)
            {
                if (ex.Message != null)
                {
                    bool flag = false;
                    try
                    {
                        // FormatException runs before the three header lines are written. If it
                        // throws, the catch skips those lines and no half-finished detailed block
                        // appears.
                        string myString = FormatException(args.Exception);
                        x.AppendLine(Logger.Decode("", 4));
                        x.AppendLine(Logger.Decode("", 4));
                        x.AppendLine(Logger.Decode("", 4));
                        x.Append(myString);
                        flag = true;
                    }
                    catch
                    {
                    }
                    // The flag is still false only when FormatException threw, and this fallback
                    // then uses plain properties that are unlikely to fail.
                    if (!flag)
                    {
                        x.AppendLine(Logger.Decode("", 4) + ex.GetType().ToString());
                        if (ex.Message != null)
                        {
                            x.AppendLine(Logger.Decode("", 4) + ex.Message);
                        }
                        if (ex.StackTrace != null)
                        {
                            AppendNote(ref x, ex.StackTrace);
                        }
                    }
                    x.AppendLine(Logger.Decode("", 4));
                    x.Append(FormatInnerException(ex.InnerException));
                }
                else
                {
                    x.AppendLine(Logger.Decode("", 4));
                }
            }
            else
            {
                x.AppendLine(Logger.Decode("", 4));
            }
        }
        catch
        {
        }
        return x.ToString();
    }

    /// <summary>
    /// Mirrors FormatThreadException for AppDomain events. A null ExceptionObject casts to null and
    /// takes the null branch. A non-Exception object makes the cast throw, which the outer catch
    /// swallows, leaving only the header line.
    /// </summary>
    public static string FormatUnhandledException(System.UnhandledExceptionEventArgs args)
    {
        System.Text.StringBuilder text = new System.Text.StringBuilder();
        text.AppendLine(Logger.Decode("", 0));
        try
        {
            System.Exception ex = (System.Exception)args.ExceptionObject;
            if (ex != null)
            {
                if (ex.Message != null)
                {
                    bool flag = false;
                    try
                    {
                        string myString = FormatException(ex);
                        text.AppendLine(Logger.Decode("", 0));
                        text.AppendLine(Logger.Decode("", 0));
                        text.AppendLine(Logger.Decode("", 0));
                        text.Append(myString);
                        flag = true;
                    }
                    catch
                    {
                    }
                    if (!flag)
                    {
                        text.AppendLine(Logger.Decode("", 0) + ex.GetType().ToString());
                        if (ex.Message != null)
                        {
                            text.AppendLine(Logger.Decode("", 0) + ex.Message);
                        }
                        if (ex.StackTrace != null)
                        {
                            AppendNote(ref text, ex.StackTrace);
                        }
                    }
                    text.AppendLine(Logger.Decode("", 0));
                    text.Append(FormatInnerException(ex.InnerException));
                }
                else
                {
                    text.AppendLine(Logger.Decode("", 0));
                }
            }
            else
            {
                text.AppendLine(Logger.Decode("", 0));
            }
        }
        catch
        {
        }
        return text.ToString();
    }

    /// <summary>
    /// Returns exactly what FormatTimeout returns for the same exception.
    /// </summary>
    public static string FormatTimeoutWithSource(System.TimeoutException exception, string source)
    {
        return FormatTimeout(exception);
    }

    public static string FormatTimeout(System.TimeoutException exception)
    {
        System.Text.StringBuilder x = new StringBuilder();
        x.AppendLine(Logger.Decode("", 10));
        try
        {
            if (exception != null)
            {
                // When the message is null, only one fallback line is written, and the stack trace
                // and inner exception are left out.
                if (exception.Message != null)
                {
                    x.AppendLine(Logger.Decode("", 10) + exception.Message);
                    AppendNote(ref x, exception.StackTrace);
                    x.Append(FormatInnerException(exception.InnerException));
                }
                else
                {
                    x.AppendLine(Logger.Decode("", 10));
                }
            }
            else
            {
                x.AppendLine(Logger.Decode("", 10));
            }
        }
        catch
        {
        }
        return x.ToString();
    }

    /// <summary>
    /// Returns the HRESULT that Marshal.GetHRForException reports. A null exception or a throwing
    /// call both give 0, so callers cannot tell these cases apart from a real result of 0.
    /// </summary>
    public static int GetHResult(System.Exception exception)
    {
        int hRForException = 0;
        try
        {
            if (exception != null)
            {
                hRForException = System.Runtime.InteropServices.Marshal.GetHRForException(exception);
            }
        }
        catch
        {
        }
        return hRForException;
    }

    /// <summary>
    /// Passes no source and uses Summary level, so nested exceptions give shorter output than the
    /// top-level report.
    /// </summary>
    private static string FormatInnerException(System.Exception exception)
    {
        return DescribeException(exception, null, DetailLevel.Summary);
    }

    /// <summary>
    /// Uses the same call as FormatInnerException except for Detailed level, and both formatters
    /// that fall back call it first.
    /// </summary>
    public static string FormatException(System.Exception exception)
    {
        return DescribeException(exception, null, DetailLevel.Detailed);
    }

    #endregion
}
