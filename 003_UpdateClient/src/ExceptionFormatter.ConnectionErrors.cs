/*
 * Builds multi-line text reports for protocol, socket and security-token validation exceptions.
 * Each formatter takes the same path: a header line, then the message or a fallback line, then for
 * sockets the error codes, then the target site and any Data entries. It then passes the stack
 * trace to AppendInnerChain when detail is Standard, and finally appends FormatDetails of the
 * inner exception. Every label and format string comes from Localizer.b, with the number argument
 * fixed per exception kind (2, 14 or 10). Errors thrown while formatting are caught and their
 * message appended, so callers still get the text built so far.
 */
using System;
using System.Collections;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.Text;

public static partial class ExceptionFormatter
{
	/// <summary>
	/// Overload that passes ReportDetail.Standard, so the stack trace is included.
	/// </summary>
	public static string FormatProtocolException(ProtocolException exception, string context)
	{
		return ExceptionFormatter.FormatProtocolException(exception, context, ExceptionFormatter.ReportDetail.Standard);
	}

	public static string FormatProtocolException(ProtocolException exception, string context, ExceptionFormatter.ReportDetail detail)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Localizer.b("", 2));
		try
		{
			// A null exception yields only the header and one fallback line, with no codes, stack
			// or inner details.
			if (exception != null)
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(Localizer.b("", 2) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(Localizer.b("", 2));
				}
				MethodBase targetSite = exception.TargetSite;
				// TargetSite is null for an exception that was never thrown, and then only the
				// label is written.
				stringBuilder.AppendLine(Localizer.b("", 2) + ((targetSite != null) ? targetSite.ToString() : null));
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(Localizer.b("", 2));
					// Enumerating the IDictionary behind Data yields DictionaryEntry items, hence
					// the cast; each key and value fill a two-placeholder format string.
					foreach (object obj in exception.Data)
					{
						DictionaryEntry dictionaryEntry = (DictionaryEntry)obj;
						stringBuilder.AppendFormat(Localizer.b("", 2), dictionaryEntry.Key, dictionaryEntry.Value);
						stringBuilder.AppendLine();
					}
				}
				// Only the Standard level hands the stack trace to AppendInnerChain; any other
				// level skips it but still appends the inner exception details.
				if (detail == ExceptionFormatter.ReportDetail.Standard)
				{
					ExceptionFormatter.AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
				}
				stringBuilder.Append(ExceptionFormatter.FormatDetails(exception.InnerException));
			}
			else
			{
				stringBuilder.AppendLine(Localizer.b("", 2));
			}
		}
		catch (Exception ex)
		{
			// Catching here means a failure partway through still returns the lines already
			// appended plus the failure message, instead of throwing from the error-reporting
			// path.
			stringBuilder.AppendLine(Localizer.b("", 2) + ex.Message);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Overload that passes ReportDetail.Standard.
	/// </summary>
	public static string FormatSocketException(SocketException exception, string context)
	{
		return ExceptionFormatter.FormatSocketException(exception, context, ExceptionFormatter.ReportDetail.Standard);
	}

	public static string FormatSocketException(SocketException exception, string context, ExceptionFormatter.ReportDetail detail)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Localizer.b("", 14));
		try
		{
			if (exception != null)
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(Localizer.b("", 14) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(Localizer.b("", 14));
				}
				// ErrorCode and SocketErrorCode are both written, one as a number and one as the
				// enum name.
				stringBuilder.AppendLine(Localizer.b("", 14) + exception.ErrorCode.ToString());
				stringBuilder.AppendLine(Localizer.b("", 14) + exception.SocketErrorCode.ToString());
				// Native codes above 20000 use a format string from Localizer.b, and smaller ones
				// use the default decimal ToString; for example 10061 takes the default branch and
				// 20001 the formatted one.
				if (exception.NativeErrorCode > 20000)
				{
					stringBuilder.AppendLine(Localizer.b("", 14) + exception.NativeErrorCode.ToString(Localizer.b("", 14)));
				}
				else
				{
					stringBuilder.AppendLine(Localizer.b("", 14) + exception.NativeErrorCode.ToString());
				}
				MethodBase targetSite = exception.TargetSite;
				stringBuilder.AppendLine(Localizer.b("", 14) + ((targetSite != null) ? targetSite.ToString() : null));
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(Localizer.b("", 14));
					foreach (object obj in exception.Data)
					{
						DictionaryEntry dictionaryEntry = (DictionaryEntry)obj;
						stringBuilder.AppendFormat(Localizer.b("", 14), dictionaryEntry.Key, dictionaryEntry.Value);
						stringBuilder.AppendLine();
					}
				}
				if (detail == ExceptionFormatter.ReportDetail.Standard)
				{
					ExceptionFormatter.AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
				}
				stringBuilder.Append(ExceptionFormatter.FormatDetails(exception.InnerException));
			}
			else
			{
				stringBuilder.AppendLine(Localizer.b("", 14));
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(Localizer.b("", 14) + ex.Message);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// This formatter has no overload without a detail argument; otherwise it follows the same
	/// steps as the other two, with Localizer index 10.
	/// </summary>
	public static string FormatSecurityTokenException(SecurityTokenValidationException exception, string context, ExceptionFormatter.ReportDetail detail)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Localizer.b("", 10));
		try
		{
			if (exception != null)
			{
				if (!string.IsNullOrEmpty(exception.Message))
				{
					stringBuilder.AppendLine(Localizer.b("", 10) + exception.Message);
				}
				else
				{
					stringBuilder.AppendLine(Localizer.b("", 10));
				}
				MethodBase targetSite = exception.TargetSite;
				stringBuilder.AppendLine(Localizer.b("", 10) + ((targetSite != null) ? targetSite.ToString() : null));
				if (exception.Data != null && exception.Data.Count > 0)
				{
					stringBuilder.AppendLine(Localizer.b("", 10));
					foreach (object obj in exception.Data)
					{
						DictionaryEntry dictionaryEntry = (DictionaryEntry)obj;
						stringBuilder.AppendFormat(Localizer.b("", 10), dictionaryEntry.Key, dictionaryEntry.Value);
						stringBuilder.AppendLine();
					}
				}
				if (detail == ExceptionFormatter.ReportDetail.Standard)
				{
					ExceptionFormatter.AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
				}
				stringBuilder.Append(ExceptionFormatter.FormatDetails(exception.InnerException));
			}
			else
			{
				stringBuilder.AppendLine(Localizer.b("", 10));
			}
		}
		catch (Exception ex)
		{
			stringBuilder.AppendLine(Localizer.b("", 10) + ex.Message);
		}
		return stringBuilder.ToString();
	}
}
