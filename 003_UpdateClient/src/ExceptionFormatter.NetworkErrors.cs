/*
 * Turns network and proxy-socket failure statuses from ComponentPro.Net into the program's
 * ErrorCode2 values and renders FTP exceptions as indented, multi-line text reports. The two Map
 * methods are plain switch lookups that fall back to ErrorCode2.Unknown for any status they don't
 * list. DescribeFtpException forwards to BuildFtpExceptionReport at standard detail, which appends
 * the message, origin, status, transferred amount, stack trace, server response and inner
 * exception in that order. Two private predicates test an exception's message and the current
 * user's domain name against localized strings.
 */
using System;
using System.Text;
using ComponentPro.Net;

#region ExceptionFormatter
public static partial class ExceptionFormatter
{
    /// <summary>   Converts a network exception status to an error code. </summary>
    /// <param name="status">   The exception status. </param>
    /// <returns>   status as an ErrorCode2. </returns>
    public static ErrorCode2 MapNetworkStatus(NetworkExceptionStatus status)
    {
        // Each listed status maps to the ErrorCode2 member of the same name; any other value, such
        // as an integer cast to the enum that matches no member, yields ErrorCode2.Unknown.
        return status switch
        {
            NetworkExceptionStatus.UnclassifiableError => ErrorCode2.UnclassifiableError,
            NetworkExceptionStatus.ProtocolError => ErrorCode2.ProtocolError,
            NetworkExceptionStatus.ConnectFailure => ErrorCode2.ConnectFailure,
            NetworkExceptionStatus.ConnectionClosed => ErrorCode2.ConnectionClosed,
            NetworkExceptionStatus.NameResolutionFailure => ErrorCode2.NameResolutionFailure,
            NetworkExceptionStatus.ProxyNameResolutionFailure => ErrorCode2.ProxyNameResolutionFailure,
            NetworkExceptionStatus.ReceiveFailure => ErrorCode2.ReceiveFailure,
            NetworkExceptionStatus.ServerProtocolViolation => ErrorCode2.ServerProtocolViolation,
            NetworkExceptionStatus.SendFailure => ErrorCode2.SendFailure,
            NetworkExceptionStatus.OperationAborted => ErrorCode2.OperationAborted,
            NetworkExceptionStatus.Timeout => ErrorCode2.Timeout,
            _ => ErrorCode2.Unknown
        };
    }

    /// <summary>   Converts a proxy socket exception status to an error code. </summary>
    /// <param name="status">   The exception status. </param>
    /// <returns>   status as an ErrorCode2. </returns>
    public static ErrorCode2 MapProxySocketStatus(ProxySocketExceptionStatus status)
    {
        // Besides the shared network statuses this also covers proxy-only cases such as
        // ProxyAuthenticationFailed, AccessDenied and UnsupportedProxyType; unlisted values still
        // fall to Unknown.
        return status switch
        {
            ProxySocketExceptionStatus.ConnectFailure => ErrorCode2.ConnectFailure,
            ProxySocketExceptionStatus.ConnectionClosed => ErrorCode2.ConnectionClosed,
            ProxySocketExceptionStatus.NameResolutionFailure => ErrorCode2.NameResolutionFailure,
            ProxySocketExceptionStatus.ProxyNameResolutionFailure => ErrorCode2.ProxyNameResolutionFailure,
            ProxySocketExceptionStatus.ReceiveFailure => ErrorCode2.ReceiveFailure,
            ProxySocketExceptionStatus.ProxyAuthenticationFailed => ErrorCode2.ProxyAuthenticationFailed,
            ProxySocketExceptionStatus.ProxyProtocolError => ErrorCode2.ProxyProtocolError,
            ProxySocketExceptionStatus.UnclassifiableError => ErrorCode2.UnclassifiableError,
            ProxySocketExceptionStatus.SendFailure => ErrorCode2.SendFailure,
            ProxySocketExceptionStatus.Timeout => ErrorCode2.Timeout,
            ProxySocketExceptionStatus.AccessDenied => ErrorCode2.AccessDenied,
            ProxySocketExceptionStatus.UnsupportedProxyType => ErrorCode2.UnsupportedProxyType,
            ProxySocketExceptionStatus.OperationAborted => ErrorCode2.OperationAborted,
            _ => ErrorCode2.Unknown
        };
    }

    /// <summary>
    /// Returns true only when the message contains the localized string for key 17 and the current
    /// user's domain name equals that same string, ignoring case.
    /// </summary>
    private static bool IsTransientNetworkError(Exception exception)
    {
        const int key = 17;
        // A null exception or null message gives false, so callers may pass any exception without
        // checking it first.
        if (exception == null || exception.Message == null)
        {
            return false;
        }
        if (!exception.Message.Contains(Localizer.GetString("", key)))
        {
            return false;
        }
        // Both Contains calls here look up the same key as the check above, so once that check has
        // passed this branch cannot return false.
        if (!exception.Message.Contains(Localizer.GetString("", key)) && !exception.Message.Contains(Localizer.GetString("", key)))
        {
            return false;
        }
        // Environment.UserDomainName is the domain of the account the process runs under;
        // string.Compare with ignoreCase true treats differences in letter case as equal.
        return string.Compare(Environment.UserDomainName, Localizer.GetString("", key), true) == 0;
    }

    /// <summary>
    /// Same shape as IsTransientNetworkError but keyed on 9; every Contains test uses that one key,
    /// so the message passes if it holds that single string.
    /// </summary>
    private static bool IsRecoverableNetworkError(Exception exception)
    {
        const int key = 9;
        if (exception == null || exception.Message == null)
        {
            return false;
        }
        if (!exception.Message.Contains(Localizer.GetString("", key))
            && !exception.Message.Contains(Localizer.GetString("", key))
            && !exception.Message.Contains(Localizer.GetString("", key)))
        {
            return false;
        }
        return string.Compare(Environment.UserDomainName, Localizer.GetString("", key), true) == 0;
    }

    /// <summary>   Parse exception to get network exception status info. </summary>
    /// <param name="exception">    The exception. </param>
    /// <param name="doWrapUp">    If wrapping up </param>
    /// <returns>   exception status info. </returns>
    public static string DescribeFtpException(FtpException exception, string doWrapUp) => BuildFtpExceptionReport(exception, doWrapUp, ReportDetail.Standard);

    /// <inheritdoc cref="DescribeFtpException(FtpException, string)"/>
    /// <param name="detail"> The level of detail. </param>
    private static string BuildFtpExceptionReport(FtpException exception, string doWrapUp, ReportDetail detail)
    {
        // Declared outside the try and assigned only when the exception carries a server response.
        FtpResponse response;

        // Every report line starts with four spaces so the block sits indented under its "FTP"
        // header.
        const int indent = 4;
        StringBuilder msg = new StringBuilder();
        msg.AppendLine(new string(' ', indent) + "FTP");
        try
        {
            // For a null exception the report is just the header plus the localized text for key
            // 4, returned at once.
            if (exception == null)
            {
                msg.AppendLine(Localizer.GetString("", 4));
                return msg.ToString();
            }

            if (!string.IsNullOrEmpty(exception.Message))
            {
                msg.AppendLine($"{new string(' ', indent)}[Message]     " + exception.Message);
            }
            else msg.AppendLine(Localizer.GetString("", 4));

            if (exception.TargetSite == null)
            {
                // Concatenating null adds nothing, so this line ends right after the label.
                msg.AppendLine($"{new string(' ', indent)}[from]     " + null);
            }
            else msg.AppendLine($"{new string(' ', indent)}[from]     " + exception.TargetSite.ToString());

            msg.AppendLine($"{new string(' ', indent)}[ExceptionStatus]     " + exception.Status);
            msg.AppendLine($"{new string(' ', indent)}[TransFul]     " + exception.Transferred);

            // The stack trace is added only at Standard detail; the builder goes by ref, so
            // AppendInnerChain may append to it or replace it.
            if (detail == ReportDetail.Standard)
            {
                AppendInnerChain(ref msg, exception.StackTrace, detail);
            }

            if (exception.Response != null)
            {
                response = exception.Response;
                msg.AppendLine($"{new string(' ', indent)}[Response]");
                // Code and Group are always written for a response, while Description and
                // RawResponse are written only when non-empty.
                msg.AppendLine($"{new string(' ', indent)}[Code]     " + response.Code);

                if (!string.IsNullOrEmpty(response.Description))
                {
                    msg.AppendLine($"{new string(' ', indent)}[Description]     " + response.Description);
                }

                msg.AppendLine($"{new string(' ', indent)}[ResponseExceptionGrp]     " + response.Group);

                if (!string.IsNullOrEmpty(response.RawResponse))
                {
                    msg.AppendLine($"{new string(' ', indent)}[RawResponse]     " + response.RawResponse);
                }
            }

            // The inner exception is formatted by FormatDetails and appended last, after the
            // response block.
            msg.Append(FormatDetails(exception.InnerException));
        }
        catch (Exception ex)
        {
            // Anything thrown while building the report is caught here and its message appended,
            // so the caller gets the partial report instead of an exception.
            msg.AppendLine(new string(' ', indent) + ex.Message);
        }
        return msg.ToString();
    }

    /// <summary>   Parse exception to get network exception status info. </summary>
    /// <param name="exception">    The exception. </param>
    /// <param name="doWrapUp">    If wrapping up </param>
    /// <returns>   exception status info. </returns>
    public static string DescribeProxySocketException(ProxySocketException exception, string doWrapUp) => Describe(exception, doWrapUp, ReportDetail.Standard);
}
#endregion ExceptionFormatter
