/*
 * Turns exceptions into multi-line text for reporting, with one formatter each for cryptographic,
 * security and target-invocation exceptions and one for the general case. Each formatter fills a
 * StringBuilder line by line: a fallback line for a null exception, otherwise the message and the
 * properties specific to that exception type. Stack traces and some members are added only at the
 * Detailed level, and the inner exception is always handed to FormatInnerException. Any failure
 * while formatting is caught and its message is written into the same output, so callers get text
 * back rather than an exception.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Text;

public static partial class ExceptionFormatter
{
    /// <summary>
    /// Writes the message, Source, TargetSite and every Data entry. The stack trace is added only
    /// when Detailed is requested and IsDetailLevelSet reports the shared Initialized flag as true.
    /// The trailing lines are appended after the try/catch, so they also close output that was cut
    /// short by a caught failure.
    /// </summary>
    public static string FormatCryptographicError(CryptographicException exception, string context, DetailLevel level)//암호화 과정에서 발생하는 예외 처리
    {
        // Declared outside the try so the finally block below can reach it to dispose it.
        IDictionaryEnumerator dictionaryEnumerator;
        StringBuilder stringBuilder = new StringBuilder();//stringBuilder라는 변수 선언
        stringBuilder.AppendLine("");

        try// 다음의 코드 블록에서 오류가 발생할 경우 오류 처리를 수행
        {
            if (exception == null)
            {
                stringBuilder.AppendLine("");
            }
            else
            {
                // A null or empty message still produces a line, so the output keeps the same
                // number of lines in both cases.
                if (!string.IsNullOrEmpty(exception.Message))
                    stringBuilder.AppendLine("" + exception.Message);
                else
                    stringBuilder.AppendLine("");
                if (exception.Source != null)
                    stringBuilder.AppendLine("" + exception.Source);
                if (exception.TargetSite != null)
                {
                    StringBuilder sb = stringBuilder;
                    string str = "";
                    MethodBase targetSite = exception.TargetSite;
                    // The null test repeats the guard above; a null TargetSite adds nothing to the
                    // line.
                    sb.AppendLine(str + (targetSite != null ? targetSite.ToString() : null));
                }
                // Data is enumerated only when it holds at least one entry, so an empty dictionary
                // adds no heading line.
                if (exception.Data != null && exception.Data.Count > 0)
                {
                    stringBuilder.AppendLine("");
                    dictionaryEnumerator = exception.Data.GetEnumerator();
                    try
                    {
                        while (dictionaryEnumerator.MoveNext())//배열에 다음의 요소가 있는지 확인, 있으면 참
                        {
                            // Enumerating an IDictionary yields boxed DictionaryEntry values, so
                            // the cast is what gives access to Key and Value.
                            DictionaryEntry current = (DictionaryEntry)dictionaryEnumerator.Current;
                            // Key and Value are passed as arguments to the format string, and
                            // AppendLine ends each entry with its own line break.
                            stringBuilder.AppendFormat("", current.Key, current.Value);
                            stringBuilder.AppendLine();//개행
                        }
                    }
                    finally
                    {
                        // IDictionaryEnumerator does not extend IDisposable, so the enumerator is
                        // disposed only if its concrete type supports it, as a foreach loop would
                        // do.
                        IDisposable disposable = dictionaryEnumerator as IDisposable;
                        if (disposable != null)
                            disposable.Dispose();
                    }
                }
                if (level == DetailLevel.Detailed && IsDetailLevelSet())
                    AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
                // The inner chain is formatted last, so its text follows everything written for
                // the outer exception.
                stringBuilder.Append(FormatInnerException(exception.InnerException));
            }
        }
        catch (Exception ex)//모든 예외를 잡아 변수에 저장
        {
            stringBuilder.AppendLine("" + ex.Message);
        }
        stringBuilder.AppendLine();//개행
        stringBuilder.AppendLine("");
        stringBuilder.AppendLine();//개행
        return stringBuilder.ToString();//stringBuilder에 저장된 문자열 반환
    }

    /// <summary>
    /// Reads the shared Initialized flag; the cryptographic formatter requires it as well as
    /// Detailed before it writes a stack trace.
    /// </summary>
    public static bool IsDetailLevelSet()
    {
        return ExceptionFormatter.Initialized;
    }

    /// <summary>
    /// Uses Detailed by default, so callers of this overload always get context, target site and
    /// stack text.
    /// </summary>
    public static string FormatException(Exception exception, string context)
    {
        return ExceptionFormatter.FormatExceptionWithDetail(exception, context, ExceptionFormatter.DetailLevel.Detailed);
    }

    private static string FormatExceptionWithDetail(Exception exception, string context, ExceptionFormatter.DetailLevel level)
    {
        return ExceptionFormatter.FormatExceptionChain(exception, context, level);
    }

    /// <summary>
    /// Context is written only at the Detailed level and only when it is not null. The runtime type
    /// name is written at every level. Unlike the other formatters, this one passes the stack trace
    /// to AppendNote rather than AppendStackTrace and adds no trailing lines.
    /// </summary>
    public static string FormatExceptionChain(Exception exception, string context, ExceptionFormatter.DetailLevel level)// 일반적인 예외 처리
    {
        StringBuilder stringBuilder = null;
        stringBuilder = new StringBuilder();//stringBuilder 초기화
        stringBuilder.AppendLine("");
        try// 다음의 코드 블록에서 오류가 발생할 경우 오류 처리를 수행
        {
            if (level == DetailLevel.Detailed && context != null)
                stringBuilder.AppendLine("" + context);
            if (exception == null)
            {
                stringBuilder.AppendLine("");
            }
            else
            {
                if (!string.IsNullOrEmpty(exception.Message))
                    stringBuilder.AppendLine("" + exception.Message);
                else
                    stringBuilder.AppendLine("");
                stringBuilder.AppendLine("" + exception.GetType()?.ToString());
                if (level == DetailLevel.Detailed)
                {
                    if (exception.TargetSite != null)
                    {
                        // Each step of DeclaringType.FullName is checked, because TargetSite can
                        // have no declaring type and generic types can have no full name.
                        if (exception.TargetSite.DeclaringType != null)
                        {
                            if (exception.TargetSite.DeclaringType.FullName != null)
                                stringBuilder.AppendLine("" + exception.TargetSite.DeclaringType.FullName);
                        }
                        stringBuilder.AppendLine("" + exception.TargetSite?.ToString());
                    }
                    AppendNote(ref stringBuilder, exception.StackTrace);
                }
                stringBuilder.Append(FormatInnerException(exception.InnerException));
            }
        }
        catch (Exception ex)//모든 예외를 잡아 ex라는 이름으로 저장
        {
            stringBuilder.AppendLine("" + ex.Message);
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Writes the same message and target-site lines as the cryptographic formatter. The stack
    /// trace here depends only on the Detailed level, without the Initialized check.
    /// </summary>
    private static string FormatTargetInvocationError(TargetInvocationException exception, string context, ExceptionFormatter.DetailLevel level)
    {
        StringBuilder stringBuilder = new StringBuilder();//stringBuilder 초기화
        stringBuilder.AppendLine("");
        try
        {
            if (exception == null)
            {
                stringBuilder.AppendLine("");
            }
            else
            {
                if (!string.IsNullOrEmpty(exception.Message))
                    stringBuilder.AppendLine("" + exception.Message);
                else
                    stringBuilder.AppendLine("");
                if (exception.TargetSite != null)
                {
                    StringBuilder stringBuilder1 = stringBuilder;
                    string str = "";//string 초기화
                    MethodBase targetSite = exception.TargetSite;
                    stringBuilder1.AppendLine(str + (targetSite != null ? targetSite.ToString() : null));
                }
                if (level == ExceptionFormatter.DetailLevel.Detailed)
                    AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
                stringBuilder.Append(FormatInnerException(exception.InnerException));
            }
        }
        catch (Exception ex)//모든 예외를 잡아서 ex라는 이름으로 저장
        {
            stringBuilder.AppendLine("" + ex.Message);
        }
        stringBuilder.AppendLine();//stringBuilder 개행
        stringBuilder.AppendLine("");
        stringBuilder.AppendLine();//stringBuilder 개행
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Context is followed by a blank line, and a null exception also gets a blank line after its
    /// fallback line.
    /// </summary>
    private static string FormatSecurityError(SecurityException exception, string context, ExceptionFormatter.DetailLevel level)
    {
        StringBuilder stringBuilder = new StringBuilder();//stringBuilder 초기화
        stringBuilder.AppendLine("");
        try
        {
            if (level == ExceptionFormatter.DetailLevel.Detailed && context != null)
            {
                stringBuilder.AppendLine("" + context);
                stringBuilder.AppendLine();
            }
            if (exception == null)
            {
                stringBuilder.AppendLine("");
                stringBuilder.AppendLine();
            }
            else
            {
                if (!string.IsNullOrEmpty(exception.Message))
                    stringBuilder.AppendLine("" + exception.Message);
                else
                    stringBuilder.AppendLine("");
                // Demanded, FirstPermissionThatFailed and Method can be null, and the ?. operators
                // turn these into an empty suffix rather than an error.
                stringBuilder.AppendLine("" + exception.Demanded?.ToString());
                StringBuilder stringBuilder1 = stringBuilder;
                string str = "";//str을 빈 문자열로 초기화
                // Action is an enum value, so ToString gives its member name and no null check is
                // needed.
                string obj = exception.Action.ToString();//obj에 action을 문자열로 변환하여 저장
                stringBuilder1.AppendLine(str + obj);
                stringBuilder.AppendLine("" + exception.FirstPermissionThatFailed?.ToString());
                stringBuilder.AppendLine("" + exception.Method?.ToString());
                if (level == ExceptionFormatter.DetailLevel.Detailed)
                    AppendStackTrace(ref stringBuilder, exception.StackTrace, level);
                stringBuilder.Append(FormatInnerException(exception.InnerException));
            }
        }
        catch (Exception ex)//모든 예외를 잡아서 ex라는 이름으로 저장
        {
            stringBuilder.AppendLine("" + ex.Message);
        }
        // Only a single blank line closes this output, unlike the three trailing lines of the
        // cryptographic and target-invocation formatters.
        stringBuilder.AppendLine();
        return stringBuilder.ToString();
    }
}
