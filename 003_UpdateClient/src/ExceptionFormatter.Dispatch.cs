/*
 * Turns an exception into a readable text report by checking its exact runtime type and handing it
 * to a formatter for that type, or to a general report builder when no type matches.
 * FormatException gives a detailed report, while FormatDetails gives a summary and is used for
 * inner exceptions, so a report recurses through the InnerException chain. Most helpers catch and
 * discard their own failures and return whatever text they built so far. GetHResult and
 * AppendWrappedLines are standalone helpers for reading an exception's HRESULT and writing
 * multi-line text under a title.
 */
using System;
using System.IdentityModel.Tokens;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Text;

public static partial class ExceptionFormatter
{
	/// <summary>
	/// Writes a heading line built from title, then each non-empty line of text, split on
	/// LineSeparators, prefixed by title plus a localized separator string. A null builder or empty
	/// text writes nothing, and any exception is swallowed, which can leave the builder partly
	/// written.
	/// </summary>
	private static void AppendWrappedLines(StringBuilder builder, string title, string text)
	{
		try
		{
			if (title == null)
			{
				title = "";
			}
			if (builder == null || string.IsNullOrEmpty(text))
			{
				return;
			}
			string[] lines = text.Split(LineSeparators, StringSplitOptions.RemoveEmptyEntries);
			if (StringArrayOps.IsEmptyArray(lines))
			{
				return;
			}
			builder.AppendFormat(Localizer.b(228), title);
			builder.AppendLine();
			string indent = title + Localizer.b(196);
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i];
				if (string.IsNullOrEmpty(line))
				{
					continue;
				}
				string part = line;
				// The line is trimmed only when the separator appears after its first character.
				// For "ab" + separator + "cd", part becomes the separator + "cd". A separator at
				// index 0 leaves the line whole.
				int index = part.IndexOf(Localizer.b(196));
				if (index > 0)
				{
					part = line.Substring(index);
				}
				builder.AppendFormat(Localizer.b(228), indent, part);
				builder.AppendLine();
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Returns 0 for a null exception or if Marshal.GetHRForException throws.
	/// </summary>
	public static int GetHResult(Exception exception)
	{
		int result = 0;
		try
		{
			if (exception != null)
			{
				result = Marshal.GetHRForException(exception);
			}
		}
		catch
		{
		}
		return result;
	}

	/// <summary>
	/// Summary level, used for inner exceptions, so nested reports leave out stack traces.
	/// </summary>
	private static string FormatDetails(Exception exception)
	{
		return FormatByType(exception, null, ReportDetail.Summary);
	}

	public static string FormatException(Exception exception)
	{
		return FormatByType(exception, null, ReportDetail.Detailed);
	}

	/// <summary>
	/// Compares the exact runtime type, so derived types such as ArgumentOutOfRangeException do not
	/// match the ArgumentException branch and fall through to BuildReportChecked at the end.
	/// </summary>
	private static string FormatByType(Exception exception, string title, ReportDetail detail)
	{
		if (exception == null)
		{
			return "";
		}
		// An empty title is turned into null, so the formatters only have to handle one "no title"
		// value.
		if (string.IsNullOrEmpty(title))
		{
			title = null;
		}
		Type type = exception.GetType();
		if (type == typeof(TargetInvocationException))
		{
			return FormatTargetInvocationDetails((TargetInvocationException)exception, title, detail);
		}
		if (type == typeof(SecurityException))
		{
			return FormatSecurityDetails((SecurityException)exception, title, detail);
		}
		if (type == typeof(ArgumentNullException))
		{
			return FormatArgumentNullDetails((ArgumentNullException)exception, title, detail);
		}
		if (type == typeof(ArgumentException))
		{
			return Describe((ArgumentException)exception, title, detail);
		}
		if (type == typeof(NotSupportedException))
		{
			return Describe((NotSupportedException)exception, title, detail);
		}
		if (type == typeof(MemberAccessException))
		{
			return Describe((MemberAccessException)exception, title, detail);
		}
		if (type == typeof(InvalidOperationException))
		{
			return Describe((InvalidOperationException)exception, title, detail);
		}
		// TimeoutException has no dedicated formatter and goes to the same builder as unmatched
		// types.
		if (type == typeof(TimeoutException))
		{
			return BuildReportChecked(exception, title, detail);
		}
		if (type == typeof(FileNotFoundException))
		{
			return FormatFileNotFound((FileNotFoundException)exception, title, detail);
		}
		if (type == typeof(FileLoadException))
		{
			return FormatFileLoad((FileLoadException)exception, title, detail);
		}
		if (type == typeof(InvalidDataException))
		{
			return FormatInvalidData((InvalidDataException)exception, title, detail);
		}
		if (type == typeof(HttpListenerException))
		{
			return DescribeListenerError((HttpListenerException)exception, title, detail);
		}
		if (type == typeof(CommunicationException))
		{
			return FormatCommunicationDetailed((CommunicationException)exception, title, detail);
		}
		if (type == typeof(AddressAlreadyInUseException))
		{
			return DescribeAddressInUse((AddressAlreadyInUseException)exception, title, detail);
		}
		if (type == typeof(EndpointNotFoundException))
		{
			return DescribeEndpointNotFoundDetailed((EndpointNotFoundException)exception, title, detail);
		}
		if (type == typeof(FaultException))
		{
			return DescribeFault((FaultException)exception, title, detail);
		}
		if (type == typeof(SecurityNegotiationException))
		{
			return DescribeNegotiation((SecurityNegotiationException)exception, title, detail);
		}
		if (type == typeof(SecurityTokenValidationException))
		{
			return FormatSecurityTokenException((SecurityTokenValidationException)exception, title, detail);
		}
		if (type == typeof(SocketException))
		{
			return FormatSocketException((SocketException)exception, title, detail);
		}
		if (type == typeof(ActionNotSupportedException))
		{
			return BuildExceptionReport((ActionNotSupportedException)exception, title, detail);
		}
		if (type == typeof(ProtocolException))
		{
			return FormatProtocolException((ProtocolException)exception, title, detail);
		}
		if (type == typeof(WebException))
		{
			return BuildWebExceptionReport((WebException)exception, title, detail);
		}
		if (type == typeof(CryptographicException))
		{
			return Describe((CryptographicException)exception, title, detail);
		}
		return BuildReportChecked(exception, title, detail);
	}

	/// <summary>
	/// Stack traces are added only at Detailed level, so summary reports of inner exceptions skip
	/// them.
	/// </summary>
	private static void AppendInnerChain(ref StringBuilder builder, string stackTrace, ReportDetail detail)
	{
		if (detail == ReportDetail.Detailed)
		{
			AppendStackTrace(ref builder, stackTrace);
		}
	}

	private static void AppendStackTrace(ref StringBuilder builder, string stackTrace)
	{
	}

	/// <summary>
	/// Always writes the localized header line. A null exception or null Message adds only a blank
	/// line after it. Otherwise it writes the message and then, where present, the file name,
	/// fusion log and target site.
	/// </summary>
	public static string FormatFileNotFound(FileNotFoundException exception, string title, ReportDetail detail)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Localizer.b(1194));
		try
		{
			if (exception == null)
			{
				stringBuilder.AppendLine();
			}
			else if (exception.Message == null)
			{
				stringBuilder.AppendLine();
			}
			else
			{
				stringBuilder.AppendLine(Localizer.b(1205) + exception.Message);
				if (exception.FileName != null)
				{
					stringBuilder.AppendLine(Localizer.b(1213) + exception.FileName);
				}
				if (exception.FusionLog != null)
				{
					stringBuilder.AppendFormat(Localizer.b(1219) + exception.FusionLog, Array.Empty<object>());
					stringBuilder.AppendLine();
				}
				if (exception.TargetSite != null)
				{
					string arg = Localizer.b(1243);
					MethodBase targetSite = exception.TargetSite;
					string arg2;
					if (targetSite == null)
					{
						arg2 = null;
					}
					else
					{
						arg2 = targetSite.ToString();
					}
					stringBuilder.AppendLine(arg + arg2);
				}
				if (detail == ReportDetail.Detailed)
				{
					AppendInnerChain(ref stringBuilder, exception.StackTrace, detail);
				}
				// Recurses through FormatDetails, which dispatches on the inner exception's type
				// at Summary level. A null inner exception adds an empty string, which ends the
				// chain.
				stringBuilder.Append(FormatDetails(exception.InnerException));
			}
		}
		catch
		{
		}
		return stringBuilder.ToString();
	}
}
