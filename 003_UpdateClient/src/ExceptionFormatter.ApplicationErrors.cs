/*
 * Builds plain-text error reports from thread exceptions, unhandled-exception event arguments,
 * timeout exceptions, error details and critical messages, and returns each as a string. Each
 * Format method that creates its own StringBuilder writes a header line before its try block, so
 * the returned text holds at least that line even when reading the argument throws. Line text
 * comes from Localizer.b with a fixed number per report kind, while FormatException,
 * FormatDetails, AppendStackTrace and AppendWrappedLines supply body and inner-exception text.
 * Failures inside the try blocks are caught: some reports record the failure message, others
 * silently return what was built so far.
 */
using System;
using System.Text;
using System.Threading;

// Converts exceptions and error details into report strings.

public static partial class ExceptionFormatter
{
    //  ------------------------------------

    //  Allows quick retrieval of the Exception fields (message and stack trace) as a String composite.

    public static string FormatThreadException(ThreadExceptionEventArgs e)
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendLine(Localizer.b("", 14)); // Header is written even when the argument is a bad object (or a "Null" Reference).

        try
        {
            // If e itself is null this throws, and the outer catch returns a report holding only
            // the header line.
            Exception exception = e.Exception;

            if (exception == null)
            {
                builder.AppendLine(Localizer.b("", 14));
            }
            else if (exception.Message == null)
            {
                builder.AppendLine(Localizer.b("", 14));
            }
            else
            {
                // Records whether the FormatException path finished, so the fallback below runs
                // only when it did not.
                bool _wasFormatted = false;

                try
                {
                    // Computing details before the three AppendLine calls means a throw here
                    // leaves the builder untouched, so the fallback output is not mixed with a
                    // half-written first attempt.
                    string details = FormatException(e.Exception);
                    builder.AppendLine(Localizer.b("", 14));
                    builder.AppendLine(Localizer.b("", 14));
                    builder.AppendLine(Localizer.b("", 14));
                    builder.Append(details);
                    _wasFormatted = true;
                }
                catch { }

                if (!_wasFormatted)
                {
                    // Fallback path: the type name, the message and the raw stack trace are
                    // written without FormatException.
                    builder.AppendLine(Localizer.b("", 14) + exception.GetType());

                    if (exception.Message != null)
                    {
                        builder.AppendLine(Localizer.b("", 14) + exception.Message);
                    }

                    if (exception.StackTrace != null)
                    {
                        AppendStackTrace(ref builder, exception.StackTrace);
                    }
                }

                // Runs after either path, so the inner-exception chain is appended whether or not
                // FormatException succeeded.
                builder.AppendLine(Localizer.b("", 14));
                builder.Append(FormatDetails(exception.InnerException));
            }
        }
        catch { }

        return builder.ToString();
    }

    //  ------------------------------------

    //  Unhandled Exceptions (AppDomain.CurrentDomain.UnhandledException).

    //  Allows quick retrieval of the Exception fields (message and stack trace) as a String composite.

    public static string FormatUnhandledException(UnhandledExceptionEventArgs e)
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendLine(Localizer.b("", 16)); // Header is written even when the argument is a bad object (or a "Null" Reference).

        try
        {
            // The cast throws InvalidCastException when the thrown object is not an Exception,
            // which the outer catch absorbs and leaves just the header; a null ExceptionObject
            // casts to null and takes the first branch.
            Exception exception = (Exception)e.ExceptionObject;

            if (exception == null)
            {
                builder.AppendLine(Localizer.b("", 16));
            }
            else if (exception.Message == null)
            {
                builder.AppendLine(Localizer.b("", 16));
            }
            else
            {
                bool _wasFormatted = false;

                try
                {
                    // As in the thread report, details is built first so a throw here appends
                    // nothing before the fallback takes over.
                    string details = FormatException(exception);
                    builder.AppendLine(Localizer.b("", 16));
                    builder.AppendLine(Localizer.b("", 16));
                    builder.AppendLine(Localizer.b("", 16));
                    builder.Append(details);
                    _wasFormatted = true;
                }
                catch { }

                if (!_wasFormatted)
                {
                    builder.AppendLine(Localizer.b("", 16) + exception.GetType());

                    if (exception.Message != null)
                    {
                        builder.AppendLine(Localizer.b("", 16) + exception.Message);
                    }

                    if (exception.StackTrace != null)
                    {
                        AppendStackTrace(ref builder, exception.StackTrace);
                    }
                }

                // Inner exceptions are appended in both paths, as in FormatThreadException.
                builder.AppendLine(Localizer.b("", 16));
                builder.Append(FormatDetails(exception.InnerException));
            }
        }
        catch { }

        return builder.ToString();
    }

    //  ------------------------------------

    //  Overload accepting a context string; the report is the same as the default overload.

    public static string FormatTimeoutWithContext(TimeoutException exception, string context)
    {
        return FormatTimeoutException(exception);
    }

    //  ------------------------------------

    //  Allows quick retrieval of the Exception fields (message and stack trace) as a String composite.

    public static string FormatTimeoutException(TimeoutException exception)
    {
        StringBuilder Var_AppendStringExceptionStringRet = new StringBuilder();
        Var_AppendStringExceptionStringRet.AppendLine(Localizer.b("", 9)); // Header is written even with a "Null" argument.

        try
        {
            if (exception == null)
            {
                // A null argument yields the header plus one placeholder line.
                Var_AppendStringExceptionStringRet.AppendLine(Localizer.b("", 9));
            }
            else if (exception.Message != null)
            {
                Var_AppendStringExceptionStringRet.AppendLine(Localizer.b("", 9) + exception.Message);
                // If AppendStackTrace or FormatDetails throws, the silent catch returns the report
                // with the message line already in place but no inner-exception text.
                AppendStackTrace(ref Var_AppendStringExceptionStringRet, exception.StackTrace);
                Var_AppendStringExceptionStringRet.Append(FormatDetails(exception.InnerException));
            }
            else
            {
                // A non-null exception with a null message gets a placeholder line and no stack
                // trace or inner exceptions.
                Var_AppendStringExceptionStringRet.AppendLine(Localizer.b("", 9));
            }
        }
        catch { }

        return Var_AppendStringExceptionStringRet.ToString();
    }

    //  ------------------------------------

    //  Builds a report from an error detail: its message followed by the inner exception chain.

    public static string FormatErrorDetails(ErrorDetail detail, string context)
    {
        StringBuilder Var_AppendStringExceptionStringRet = new StringBuilder();
        Var_AppendStringExceptionStringRet.AppendLine(Localizer.b("", 18));

        try
        {
            if (detail == null)
            {
                Var_AppendStringExceptionStringRet.AppendLine(Localizer.b("", 18));
            }
            else
            {
                // IsNullOrEmpty sends an empty message down the same placeholder branch as a
                // missing one.
                if (!string.IsNullOrEmpty(detail.Message))
                {
                    Var_AppendStringExceptionStringRet.AppendLine(Localizer.b("", 18) + detail.Message);
                }
                else
                {
                    Var_AppendStringExceptionStringRet.AppendLine(Localizer.b("", 18));
                }

                // The inner chain is appended whether or not the detail had a message.
                Var_AppendStringExceptionStringRet.Append(FormatDetails(detail.InnerException));
            }
        }
        catch (Exception failure)
        {
            // Unlike the exception reports above, a failure here is recorded in the returned text
            // with its own message.
            Var_AppendStringExceptionStringRet.AppendLine(Localizer.b("", 18) + failure.Message);
        }

        return Var_AppendStringExceptionStringRet.ToString();
    }

    //  ------------------------------------

    //  Overload accepting a context string; uses the standard level of detail.

    public static string FormatCriticalMessage(UtilityCommon.CriticalMessageException exception, string context)
    {
        return FormatCriticalMessageStyled(exception, context, ReportDetail.Standard);
    }

    //  Allows quick retrieval of the Exception message as a String composite.

    public static string FormatCriticalMessageStyled(UtilityCommon.CriticalMessageException exception, string context, ReportDetail detail)
    {
        StringBuilder Var_AppendStringExceptionStringRet = new StringBuilder();
        Var_AppendStringExceptionStringRet.AppendLine(Localizer.b("", 17)); // Header is written even with a "Null" argument.

        try
        {
            // Only the message is reported here; no stack trace or inner-exception chain is
            // written.
            if (exception == null)
            {
                Var_AppendStringExceptionStringRet.AppendLine(Localizer.b("", 17));
            }
            else if (!string.IsNullOrEmpty(exception.Message))
            {
                Var_AppendStringExceptionStringRet.AppendLine(Localizer.b("", 17) + exception.Message);
            }
            else
            {
                Var_AppendStringExceptionStringRet.AppendLine(Localizer.b("", 17));
            }
        }
        catch (Exception failure)
        {
            // A failure while reading the exception is written into the report rather than
            // dropped.
            Var_AppendStringExceptionStringRet.AppendLine(Localizer.b("", 17) + failure.Message);
        }

        return Var_AppendStringExceptionStringRet.ToString();
    }

    //  ------------------------------------

    //  Appends the exception and each of its inner exceptions, indenting one level deeper per inner exception.

    public static void AppendExceptionDetails(StringBuilder builder, Exception exception)
    {
        // Holds the prefix handed to each per-exception call; it grows by one piece per level
        // walked.
        string _escrow;

        try
        {
            // A null exception appends nothing at all.
            if (exception != null)
            {
                _escrow = "";

                while (exception != null)
                {
                    // The three-argument overload writes one exception using the current prefix.
                    AppendExceptionDetails(builder, _escrow, exception);
                    exception = exception.InnerException;

                    if (exception != null)
                    {
                        // A blank line is written only when another inner exception follows, so
                        // the output never ends with one; an exception with two inner exceptions
                        // gets three entries and two blank lines.
                        builder.AppendLine();
                    }

                    // For an outer, inner and innermost exception the prefixes are empty, one
                    // piece, then two pieces, with the piece taken from Localizer.b(“”, 19).
                    _escrow += Localizer.b("", 19);
                }
            }
        }
        catch (Exception failure)
        {
            // The catch writes only when there is a builder to write into.
            if (builder != null)
            {
                builder.AppendLine();
                // The failure's message is written through a Localizer.b(“”, 19) format string,
                // followed by its stack trace through AppendWrappedLines.
                builder.AppendFormat(Localizer.b("", 19), Localizer.b("", 19), failure.Message);
                builder.AppendLine();
                AppendWrappedLines(builder, Localizer.b("", 19), failure.StackTrace);
            }
        }

        return;
    }
}
