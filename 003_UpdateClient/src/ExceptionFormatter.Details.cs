/*
 * Writes a multi-line description of one exception into a caller's StringBuilder, with each line's
 * layout taken from a format string fetched through Localizer.GetString. Common properties come
 * first: message, type, declaring type, source and target site. Extra sections follow for
 * particular exception types, each found by its own `as` cast, then the Data dictionary, and last
 * the stack trace through AppendWrappedLines. The indent argument prefixes top-level lines, and
 * two deeper indents built from it prefix nested fault-code, sub-code and data lines. Nothing is
 * returned; the caller reads the builder afterwards.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text;

public static partial class ExceptionFormatter
{
    /// <summary>
    /// A null builder or null exception makes the call a no-op. Sections are appended in a fixed
    /// order, and each one above the stack trace ends with its own AppendLine, so one call's output
    /// can be nested in a larger report by passing a longer indent.
    /// </summary>
    private static void AppendExceptionDetails(StringBuilder builder, string indent, Exception exception)
    {
        if (builder == null || exception == null)
        {
            return;
        }

        // Normalizing here means the derived indents below and every indent argument passed to
        // AppendFormat start from an empty prefix rather than null.
        if (indent == null)
        {
            indent = "";
        }

        // Both nested indents extend the caller's indent. With indent "" they are just the
        // localized suffix, and a deeper caller indent shifts every nested line right by the same
        // amount.
        string codeIndent = indent + Localizer.GetString("rpeoe01131", 5);
        string subCodeIndent = indent + Localizer.GetString("rpeoe01131", 5);

        // The empty-message branch passes only the indent, so its format string takes one argument
        // where the other branch's takes two.
        if (string.IsNullOrEmpty(exception.Message))
        {
            builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), indent);
        }
        else
        {
            builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), indent, exception.Message);
        }

        builder.AppendLine();
        builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), indent, exception.GetType());
        builder.AppendLine();

        // TargetSite is null when no throwing method is recorded, and DeclaringType can be null
        // for a method not declared on a type, so each link is checked before FullName is read.
        if (exception.TargetSite != null
            && exception.TargetSite.DeclaringType != null
            && exception.TargetSite.DeclaringType.FullName != null)
        {
            builder.AppendFormat(Localizer.GetString("bpeoa@a129rpeoe01131", 5),
                indent, exception.TargetSite.DeclaringType.FullName);
            builder.AppendLine();
        }

        // Null and empty sources both skip the line.
        if (!string.IsNullOrEmpty(exception.Source))
        {
            builder.AppendFormat(Localizer.GetString("bpeoa", 5), indent, exception.Source);
            builder.AppendLine();
        }

        // Only this block is guarded. Anything thrown while appending the target site is discarded
        // and the remaining sections are still written. A failure in any other block propagates to
        // the caller and leaves the builder partly filled.
        try
        {
            if (exception.TargetSite != null)
            {
                builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), indent, exception.TargetSite);
            }
            else
            {
                builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), indent);
            }

            builder.AppendLine();
        }
        catch
        {
        }

        // The type-specific checks that follow are independent ifs rather than an else chain. An
        // exception matching more than one of them gets every matching section, in this order.
        TypeLoadException typeLoadException = exception as TypeLoadException;
        if (typeLoadException != null && typeLoadException.TypeName != null)
        {
            builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), indent, typeLoadException.TypeName);
            builder.AppendLine();
        }

        TypeInitializationException typeInitializationException = exception as TypeInitializationException;
        if (typeInitializationException != null && typeInitializationException.TypeName != null)
        {
            builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), indent, typeInitializationException.TypeName);
            builder.AppendLine();
        }

        // ErrorCode is the HRESULT carried by the exception, written as a signed int.
        COMException comException = exception as COMException;
        if (comException != null)
        {
            builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), indent, comException.ErrorCode);
            builder.AppendLine();
        }

        // FileNotFoundException does not derive from FileLoadException, so it needs its own block
        // below; FileName and FusionLog are each printed only when set.
        FileLoadException fileLoadException = exception as FileLoadException;
        if (fileLoadException != null)
        {
            if (fileLoadException.FileName != null)
            {
                builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), indent, fileLoadException.FileName);
                builder.AppendLine();
            }

            if (fileLoadException.FusionLog != null)
            {
                builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), indent, fileLoadException.FusionLog);
                builder.AppendLine();
            }
        }

        FileNotFoundException fileNotFoundException = exception as FileNotFoundException;
        if (fileNotFoundException != null)
        {
            if (fileNotFoundException.FileName != null)
            {
                builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), indent, fileNotFoundException.FileName);
                builder.AppendLine();
            }

            if (fileNotFoundException.FusionLog != null)
            {
                builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), indent, fileNotFoundException.FusionLog);
                builder.AppendLine();
            }
        }

        // Both the managed error code and the native Win32 code are written, each on its own line.
        HttpListenerException listenerException = exception as HttpListenerException;
        if (listenerException != null)
        {
            builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), indent, listenerException.ErrorCode);
            builder.AppendLine();
            builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), indent, listenerException.NativeErrorCode);
            builder.AppendLine();
        }

        FaultException faultException = exception as FaultException;
        if (faultException != null)
        {
            if (faultException.Action != null)
            {
                builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), indent, faultException.Action);
                builder.AppendLine();
            }

            // A heading line at the base indent comes first, then the receiver and sender flags at
            // codeIndent. Name and Namespace lines appear only when they are non-null.
            if (faultException.Code != null)
            {
                builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), indent);
                builder.AppendLine();
                builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), codeIndent, faultException.Code.IsReceiverFault);
                builder.AppendLine();
                builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), codeIndent, faultException.Code.IsSenderFault);
                builder.AppendLine();

                if (faultException.Code.Name != null)
                {
                    builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), codeIndent, faultException.Code.Name);
                    builder.AppendLine();
                }

                if (faultException.Code.Namespace != null)
                {
                    builder.AppendFormat(Localizer.GetString("bpeoa", 5), codeIndent, faultException.Code.Namespace);
                    builder.AppendLine();
                }

                // Only one sub-code level is written, with its own Name shown when set; deeper
                // nesting is not followed.
                if (faultException.Code.SubCode != null)
                {
                    builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), codeIndent);
                    builder.AppendLine();
                    builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), subCodeIndent,
                        faultException.Code.SubCode.IsReceiverFault);
                    builder.AppendLine();
                    builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), subCodeIndent,
                        faultException.Code.SubCode.IsSenderFault);
                    builder.AppendLine();

                    if (faultException.Code.SubCode.Name != null)
                    {
                        builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), subCodeIndent,
                            faultException.Code.SubCode.Name);
                        builder.AppendLine();
                    }
                }
            }
        }

        SocketException socketException = exception as SocketException;
        if (socketException != null)
        {
            builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), indent, socketException.ErrorCode);
            builder.AppendLine();
            builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), indent, socketException.SocketErrorCode);
            builder.AppendLine();

            // Both branches leave the line open and share the AppendLine after them. A
            // NativeErrorCode of 10054 takes the else branch; 20001 takes the first.
            if (socketException.NativeErrorCode > 20000)
            {
                builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), indent, socketException.NativeErrorCode);
            }
            else
            {
                builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), indent, socketException.NativeErrorCode);
            }

            builder.AppendLine();
        }

        // A WebException gets its target site and Status first. Response details follow only when
        // a response object is attached.
        WebException webException = exception as WebException;
        if (webException != null)
        {
            builder.AppendFormat(Localizer.GetString("gpeog", 5), indent, webException.TargetSite);
            builder.AppendLine();
            builder.AppendFormat(Localizer.GetString("gpeog", 5), indent, webException.Status);
            builder.AppendLine();

            if (webException.Response != null)
            {
                HttpWebResponse httpResponse = webException.Response as HttpWebResponse;
                if (httpResponse != null)
                {
                    builder.AppendFormat(Localizer.GetString("gpeog", 5), indent, httpResponse.Server);
                    builder.AppendLine();

                    if (httpResponse.ResponseUri != null && httpResponse.ResponseUri.AbsoluteUri != null)
                    {
                        builder.AppendFormat(Localizer.GetString("gpeog", 5), indent, httpResponse.ResponseUri.AbsoluteUri);
                        builder.AppendLine();
                    }

                    // The status enum is passed both as itself and as its int value, so the line
                    // can show the name and the number. For example, HttpStatusCode.NotFound
                    // yields NotFound and 404.
                    int httpStatus = (int)httpResponse.StatusCode;
                    builder.AppendFormat(Localizer.GetString("gpeog", 5), indent, httpResponse.StatusCode, httpStatus);
                    builder.AppendLine();
                }
                else
                {
                    // A response that is not HTTP is tried as FTP; for example,
                    // FtpStatusCode.ActionNotTakenFileUnavailable is written with 550. Any other
                    // response type adds nothing more.
                    FtpWebResponse ftpResponse = webException.Response as FtpWebResponse;
                    if (ftpResponse != null)
                    {
                        if (ftpResponse.ResponseUri != null && ftpResponse.ResponseUri.AbsoluteUri != null)
                        {
                            builder.AppendFormat(Localizer.GetString("gpeog", 5), indent, ftpResponse.ResponseUri.AbsoluteUri);
                            builder.AppendLine();
                        }

                        int ftpStatus = (int)ftpResponse.StatusCode;
                        builder.AppendFormat(Localizer.GetString("gpeog", 5), indent, ftpResponse.StatusCode, ftpStatus);
                        builder.AppendLine();
                    }
                }
            }
        }

        // A heading line at the base indent precedes the entries, which are written one per line
        // at codeIndent as key and value. AppendFormat renders a null value as empty text. An
        // empty Data dictionary writes no heading.
        if (exception.Data != null && exception.Data.Count > 0)
        {
            builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), indent);
            builder.AppendLine();

            foreach (DictionaryEntry entry in exception.Data)
            {
                builder.AppendFormat(Localizer.GetString("rpeoe01131", 5), codeIndent, entry.Key, entry.Value);
                builder.AppendLine();
            }
        }

        // The stack trace goes last, at the caller's indent. It is null for an exception that was
        // never thrown, and how that renders is left to AppendWrappedLines.
        AppendWrappedLines(builder, indent, exception.StackTrace);
    }
}
