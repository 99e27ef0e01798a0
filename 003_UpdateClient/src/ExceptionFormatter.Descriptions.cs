/*
 * Builds plain-text reports for proxy socket, ICMP, cryptographic and general exceptions, each
 * written line by line into a StringBuilder under a dashed header. The type-specific Describe
 * methods write the message, target site and status-like fields, sometimes the exception's Data
 * entries, pass the stack trace to AppendInnerChain when the detail level is Standard, and then
 * hand the inner exception on to FormatDetails or to the general Describe overload. An exception
 * raised while writing is caught and added as one more line, so the text built up to that point is
 * still returned. NormalizeLines is a separate helper that rewrites line breaks and blanks one
 * fixed line.
 */
using ComponentPro.Net;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Collections;

public static partial class ExceptionFormatter
{
    public static string Describe(ProxySocketException exception, string context, ReportDetail detail)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine("------------------------- Icmp Exception Details -------------------------");
        try
        {
            if (exception != null)
            {
                if (!string.IsNullOrEmpty(exception.Message))
                {
                    stringBuilder.AppendLine("Message: " + exception.Message);
                }
                else
                {
                    // When Message is null or empty, a localized text is written in its place, so
                    // the report never has an empty message line.
                    stringBuilder.AppendLine(Localizer.b("", 1));
                }
                stringBuilder.AppendLine("Exception target site: " + exception.TargetSite?.ToString());
                stringBuilder.AppendLine("SocketError: " + exception.ErrorCode);
                stringBuilder.AppendLine("Status: " + exception.Status);
                // The stack trace goes in only at Standard detail; any other level skips it.
                if (detail == ReportDetail.Standard)
                {
                    AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
                }
                // The inner exception is passed on without a null check.
                stringBuilder.Append(FormatDetails(exception.InnerException));
            }
            else
            {
                stringBuilder.AppendLine(Localizer.b("", 1));
            }
        }
        catch (Exception ex)
        {
            stringBuilder.AppendLine("Exception: " + ex.Message);
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// The three-argument IcmpException form is private, so outside callers always get Standard
    /// detail through this overload.
    /// </summary>
    public static string Describe(IcmpException exception, string context)
    {
        return Describe(exception, context, ReportDetail.Standard);
    }
    private static string Describe(IcmpException exception, string context, ReportDetail detail)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine("------------------------- Icmp Exception Details -------------------------");
        try
        {
            if (exception != null)
            {
                if (!string.IsNullOrEmpty(exception.Message))
                {
                    stringBuilder.AppendLine("Message: " + exception.Message);
                }
                else
                {
                    stringBuilder.AppendLine(Localizer.b("", 14));
                }
                stringBuilder.AppendLine("Exception target site: " + exception.TargetSite?.ToString());
                stringBuilder.AppendLine("Status: " + exception.Status);
                // Each Data entry becomes one indented line; for example, key "id" with value 5
                // gives "  key = id, value = 5".
                if (exception.Data != null && exception.Data.Count > 0)
                {
                    stringBuilder.AppendLine("Exception Data:");
                    IDictionaryEnumerator enumerator = exception.Data.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
                            stringBuilder.AppendFormat("  key = {0}, value = {1}", dictionaryEntry.Key, dictionaryEntry.Value);
                            stringBuilder.AppendLine();
                        }
                    }
                    finally
                    {
                        // Disposes the enumerator only when it implements IDisposable, the same
                        // cleanup a foreach loop would do.
                        IDisposable disposable;
                        if ((disposable = (enumerator as IDisposable)) != null)
                        {
                            disposable.Dispose();
                        }
                    }
                }
                if (detail == ReportDetail.Standard)
                {
                    AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
                }
                if (exception.InnerException != null)
                {
                    // InnerException is typed Exception, so this call binds to Describe(Exception,
                    // string), not back to the IcmpException overload, and the inner report comes
                    // from BuildReportChecked with a null context.
                    stringBuilder.Append(Describe(exception.InnerException, null));
                }
            }
            else
            {
                stringBuilder.AppendLine(Localizer.b("", 14));
            }
        }
        catch (Exception ex)
        {
            stringBuilder.AppendLine("Exception: " + ex.Message);
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Splits on '\n' and '\r' and drops empty pieces, so "a\r\n\r\nb" comes back as "a" and "b"
    /// joined by Environment.NewLine, and blank lines disappear. Null or empty input is returned as
    /// is. If anything throws, the original value is returned because text is reassigned only after
    /// the join succeeds.
    /// </summary>
    public static string NormalizeLines(string value)
    {
        string text = value;
        try
        {
            if (string.IsNullOrEmpty(value))
            {
                return text;
            }
            string[] array = value.Split(new char[]
            {
                '\n',
                '\r'
            }, StringSplitOptions.RemoveEmptyEntries);
            // Input made only of line breaks, such as "\r\n", splits to nothing and is returned
            // unchanged.
            if (EntryList.IsEmptyArray(array))
            {
                return text;
            }
            int num = 0;
            while (num < array.Length)
            {
                // The comparison ignores case and must match the whole line. A matching line is
                // emptied rather than removed, so ["x", match, "y"] joins to "x", an empty line,
                // then "y".
                if (string.Compare(array[num], "To clear this section on the Back Shop page, first clear all the theme colors in the right panel.", true) == 0)
                {
                    array[num] = "";
                }
                num++;
            }
            text = string.Join(Environment.NewLine, array);
        }
        catch
        {
        }
        return text;
    }
    public static string Describe(CryptographicException exception, string context)
    {
        return Describe(exception, context, ReportDetail.Standard);
    }
    public static string Describe(CryptographicException exception, string context, ReportDetail detail)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine("------------------------- Icmp Exception Details -------------------------");
        try
        {
            if (exception != null)
            {
                if (!string.IsNullOrEmpty(exception.Message))
                {
                    stringBuilder.AppendLine("Message: " + exception.Message);
                }
                else
                {
                    stringBuilder.AppendLine(Localizer.b("", 6));
                }
                // Source and target site lines are left out when null, while the other overloads
                // always write a target site line, even an empty one.
                if (exception.Source != null)
                {
                    stringBuilder.AppendLine("Source: " + exception.Source);
                }
                if (exception.TargetSite != null)
                {
                    stringBuilder.AppendLine("Exception target site: " + exception.TargetSite.ToString());
                }
                if (exception.Data != null && exception.Data.Count > 0)
                {
                    stringBuilder.AppendLine("Exception Data:");
                    IDictionaryEnumerator enumerator = exception.Data.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
                            stringBuilder.AppendFormat("  key = {0}, value = {1}", dictionaryEntry.Key, dictionaryEntry.Value);
                            stringBuilder.AppendLine();
                        }
                    }
                    finally
                    {
                        IDisposable disposable;
                        if ((disposable = (enumerator as IDisposable)) != null)
                        {
                            disposable.Dispose();
                        }
                    }
                }
                // This is the only overload that also needs IsReady to be true before it adds the
                // stack trace.
                if (detail == ReportDetail.Standard && IsReady())
                {
                    AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
                }
                stringBuilder.Append(FormatDetails(exception.InnerException));
            }
            else
            {
                stringBuilder.AppendLine(Localizer.b("", 6));
            }
        }
        catch (Exception ex)
        {
            stringBuilder.AppendLine("Exception: " + ex.Message);
        }

        // The closing banner is appended after the catch, so it appears even when writing the
        // report failed partway.
        stringBuilder.AppendLine();
        stringBuilder.AppendLine("----------------- Output Complete ---------------");
        stringBuilder.AppendLine();
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Returns the IsInitialized flag; nothing here sets it.
    /// </summary>
    public static bool IsReady()
    {
        return IsInitialized;
    }
    /// <summary>
    /// The general overload does not format anything itself; it passes the exception and context to
    /// BuildReportChecked at Standard detail.
    /// </summary>
    public static string Describe(Exception exception, string context)
    {
        return BuildReportChecked(exception, context, ReportDetail.Standard);
    }
}
