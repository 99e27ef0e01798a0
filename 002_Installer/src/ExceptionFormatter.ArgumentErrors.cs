/*
 * Each method turns one exception type into a block of text built in a StringBuilder. The block
 * opens with a tab line, then gives the message and target site, and the parameter name where the
 * type has one, each on its own tab-prefixed line; a bare tab line takes the place of an empty
 * value. The public wrappers pass DetailLevel.Detailed to their private workers, and only at that
 * level does a worker hand the builder by ref to AppendStackTrace. Each worker then appends the
 * text returned by FormatInnerException for the inner exception. An outer catch adds a line with
 * the message of anything thrown while formatting, so the text built so far is returned instead of
 * the exception escaping.
 */
using System;
using System.Collections;
using System.Text;

public static partial class ExceptionFormatter
{
    /// <summary>
    /// Formats an ArgumentNullException as message, target site and ParamName lines, followed by
    /// the stack trace (only when level is Detailed) and the inner exception text.
    /// </summary>
    private static string FormatNullArgument(ArgumentNullException exception, string source, DetailLevel level)
    {
        var stringBuilder = new StringBuilder();
        // Every path writes this opening tab line first, including the case where the exception
        // itself is null.
        stringBuilder.AppendLine("\t");
        try
        {
            if (exception != null)
            {
                if (!string.IsNullOrEmpty(exception.Message))
                {
                    stringBuilder.AppendLine("\t" + exception.Message);
                }
                else
                {
                    stringBuilder.AppendLine("\t");
                }
                // A failure while reading or printing TargetSite is caught here and replaced by a
                // bare tab line, so ParamName and the later steps still run instead of jumping to
                // the outer catch.
                try
                {
                    stringBuilder.AppendLine("\t" + exception.TargetSite?.ToString());
                }
                catch
                {
                    stringBuilder.AppendLine("\t");
                }
                if (!string.IsNullOrEmpty(exception.ParamName))
                {
                    stringBuilder.AppendLine("\t" + exception.ParamName);
                }
                else
                {
                    stringBuilder.AppendLine("\t");
                }
                if (level == DetailLevel.Detailed)
                {
                    // The builder is passed by ref, so AppendStackTrace may append to it or
                    // replace it, and this method returns whichever builder the variable holds
                    // afterwards.
                    AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
                }
                // Inner exception text comes after the outer exception's own lines, so the result
                // reads from outermost to innermost.
                stringBuilder.Append(FormatInnerException(exception.InnerException));
            }
            else
            {
                stringBuilder.AppendLine("\t");
            }
        }
        catch (Exception ex)
        {
            // Anything thrown above lands here. Its message is appended and the partial text is
            // still returned, so callers never see an exception from this method.
            stringBuilder.AppendLine("\t" + ex.Message);
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Public entry that always asks for DetailLevel.Detailed, so the stack trace step in
    /// FormatArgumentDetails always runs on this path; source is passed through unchanged.
    /// </summary>
    public static string FormatArgument(ArgumentException exception, string source)
    {
        return FormatArgumentDetails(exception, source, DetailLevel.Detailed);
    }

    /// <summary>
    /// Same layout as FormatNullArgument, with an extra block for the entries of exception.Data
    /// placed between the ParamName line and the stack trace.
    /// </summary>
    private static string FormatArgumentDetails(ArgumentException exception, string source, DetailLevel level)
    {
        var stringBuilder = new StringBuilder();
        stringBuilder.AppendLine("\t");
        try
        {
            if (exception != null)
            {
                if (!string.IsNullOrEmpty(exception.Message))
                {
                    stringBuilder.AppendLine("\t" + exception.Message);
                }
                else
                {
                    stringBuilder.AppendLine("\t");
                }
                try
                {
                    stringBuilder.AppendLine("\t" + exception.TargetSite?.ToString());
                }
                catch
                {
                    stringBuilder.AppendLine("\t");
                }
                if (!string.IsNullOrEmpty(exception.ParamName))
                {
                    stringBuilder.AppendLine("\t" + exception.ParamName);
                }
                else
                {
                    stringBuilder.AppendLine("\t");
                }
                // The Data block, with its own header tab line, is written only when there is at
                // least one entry. For example, two entries give one header line plus two entry
                // lines, and zero entries give nothing.
                if (exception.Data != null && exception.Data.Count > 0)
                {
                    stringBuilder.AppendLine("\t");
                    // This manual loop does what foreach would: it visits every entry and, in the
                    // finally, disposes the enumerator if it implements IDisposable, even when the
                    // loop throws.
                    var enumerator = exception.Data.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            // Exception.Data is an IDictionary, whose enumerator yields boxed
                            // DictionaryEntry values, so this unboxing cast matches each item.
                            var dictionaryEntry = (DictionaryEntry)enumerator.Current;
                            stringBuilder.AppendFormat("\t", dictionaryEntry.Key, dictionaryEntry.Value);
                            // AppendFormat writes no newline of its own, so this call ends each
                            // entry's line.
                            stringBuilder.AppendLine();
                        }
                    }
                    finally
                    {
                        if (enumerator is IDisposable disposable)
                        {
                            disposable.Dispose();
                        }
                    }
                }
                if (level == DetailLevel.Detailed)
                {
                    AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
                }
                stringBuilder.Append(FormatInnerException(exception.InnerException));
            }
            else
            {
                stringBuilder.AppendLine("\t");
            }
        }
        catch (Exception ex)
        {
            stringBuilder.AppendLine("\t" + ex.Message);
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// NotSupportedException carries no ParamName, so the message and target site lines lead
    /// straight into the optional stack trace and the inner exception.
    /// </summary>
    private static string FormatNotSupported(NotSupportedException exception, string source, DetailLevel level)
    {
        var stringBuilder = new StringBuilder();
        stringBuilder.AppendLine("\t");
        try
        {
            if (exception != null)
            {
                if (!string.IsNullOrEmpty(exception.Message))
                {
                    stringBuilder.AppendLine("\t" + exception.Message);
                }
                else
                {
                    stringBuilder.AppendLine("\t");
                }
                try
                {
                    stringBuilder.AppendLine("\t" + exception.TargetSite?.ToString());
                }
                catch
                {
                    stringBuilder.AppendLine("\t");
                }
                if (level == DetailLevel.Detailed)
                {
                    AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
                }
                stringBuilder.Append(FormatInnerException(exception.InnerException));
            }
            else
            {
                stringBuilder.AppendLine("\t");
            }
        }
        catch (Exception ex)
        {
            stringBuilder.AppendLine("\t" + ex.Message);
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Public entry fixed at DetailLevel.Detailed; FormatInvalidOperationDetails does the
    /// formatting.
    /// </summary>
    public static string FormatInvalidOperation(InvalidOperationException exception, string source)
    {
        return FormatInvalidOperationDetails(exception, source, DetailLevel.Detailed);
    }

    private static string FormatInvalidOperationDetails(InvalidOperationException exception, string source, DetailLevel level)
    {
        var stringBuilder = new StringBuilder();
        stringBuilder.AppendLine("\t");
        try
        {
            if (exception != null)
            {
                if (!string.IsNullOrEmpty(exception.Message))
                {
                    stringBuilder.AppendLine("\t" + exception.Message);
                }
                else
                {
                    stringBuilder.AppendLine("\t");
                }
                // TargetSite has no try of its own here, so a failure while reading it skips the
                // stack trace and inner exception steps and goes straight to the outer catch.
                stringBuilder.AppendLine("\t" + exception.TargetSite?.ToString());
                if (level == DetailLevel.Detailed)
                {
                    AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
                }
                stringBuilder.Append(FormatInnerException(exception.InnerException));
            }
            else
            {
                stringBuilder.AppendLine("\t");
            }
        }
        catch (Exception ex)
        {
            stringBuilder.AppendLine("\t" + ex.Message);
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Public entry fixed at DetailLevel.Detailed; FormatMissingMethodDetails does the formatting.
    /// </summary>
    public static string FormatMissingMethod(MissingMethodException exception, string source)
    {
        return FormatMissingMethodDetails(exception, source, DetailLevel.Detailed);
    }

    private static string FormatMissingMethodDetails(MissingMethodException exception, string source, DetailLevel level)
    {
        var stringBuilder = new StringBuilder();
        stringBuilder.AppendLine("\t");
        try
        {
            if (exception != null)
            {
                if (!string.IsNullOrEmpty(exception.Message))
                {
                    stringBuilder.AppendLine("\t" + exception.Message);
                }
                else
                {
                    stringBuilder.AppendLine("\t");
                }
                try
                {
                    stringBuilder.AppendLine("\t" + exception.TargetSite?.ToString());
                }
                catch
                {
                    stringBuilder.AppendLine("\t");
                }
                if (level == DetailLevel.Detailed)
                {
                    AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
                }
                // This line runs at every level, so the raw StackTrace text is written even when
                // level is not Detailed; at Detailed it comes after whatever AppendStackTrace
                // added.
                stringBuilder.AppendLine("\t" + exception.StackTrace);
                stringBuilder.Append(FormatInnerException(exception.InnerException));
            }
            else
            {
                stringBuilder.AppendLine("\t");
            }
        }
        catch (Exception ex)
        {
            stringBuilder.AppendLine("\t" + ex.Message);
        }
        return stringBuilder.ToString();
    }
}
