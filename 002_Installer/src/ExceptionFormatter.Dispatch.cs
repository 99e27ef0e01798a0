/*
 * Turns an exception into a readable text report. DescribeException picks a formatter by the
 * exception's exact runtime type and passes it the exception, a context string and a DetailLevel;
 * any type not listed goes to a general formatter. The two file formatters build a multi-line
 * report, adding the message, file name, fusion log and target site when present, the stack trace
 * only at the Detailed level, and then the inner exception's text. An exception raised while
 * building is swallowed, so callers get whatever text was built before it.
 */
using System;
using System.IdentityModel.Tokens;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Text;

public static partial class ExceptionFormatter
{
	/// <summary>
	/// Returns an empty string for a null exception and turns an empty context into null, so
	/// formatters see either null or real text.
	/// </summary>
	private static string DescribeException(Exception exception, string context, DetailLevel level)
	{
		if (exception == null)
		{
			return "";
		}
		if (string.IsNullOrEmpty(context))
		{
			context = null;
		}
		// Types are compared with == rather than is, so an unlisted subclass such as
		// ArgumentOutOfRangeException does not reach the ArgumentException branch and falls
		// through to FormatExceptionWithDetail. For the same reason, the order of these checks
		// does not change which branch runs.
		Type type = exception.GetType();
		if (type == typeof(TargetInvocationException))
		{
			return FormatTargetInvocationError((TargetInvocationException)exception, context, level);
		}
		if (type == typeof(SecurityException))
		{
			return FormatSecurityError((SecurityException)exception, context, level);
		}
		if (type == typeof(ArgumentNullException))
		{
			return FormatNullArgument((ArgumentNullException)exception, context, level);
		}
		if (type == typeof(ArgumentException))
		{
			return FormatArgumentDetails((ArgumentException)exception, context, level);
		}
		if (type == typeof(NotSupportedException))
		{
			return FormatNotSupported((NotSupportedException)exception, context, level);
		}
		if (type == typeof(MemberAccessException))
		{
			return FormatMemberAccess((MemberAccessException)exception, context, level);
		}
		if (type == typeof(InvalidOperationException))
		{
			return FormatInvalidOperationDetails((InvalidOperationException)exception, context, level);
		}
		// TimeoutException has no formatter of its own and shares the general one used as the
		// final fallback.
		if (type == typeof(TimeoutException))
		{
			return FormatExceptionWithDetail(exception, context, level);
		}
		if (type == typeof(FileNotFoundException))
		{
			return DescribeFileNotFound((FileNotFoundException)exception, context, level);
		}
		if (type == typeof(FileLoadException))
		{
			return DescribeFileLoad((FileLoadException)exception, context, level);
		}
		if (type == typeof(InvalidDataException))
		{
			return FormatInvalidData((InvalidDataException)exception, context, level);
		}
		if (type == typeof(HttpListenerException))
		{
			return FormatHttpListener((HttpListenerException)exception, context, level);
		}
		if (type == typeof(CommunicationException))
		{
			return FormatCommunicationDetailed((CommunicationException)exception, context, level);
		}
		if (type == typeof(AddressAlreadyInUseException))
		{
			return FormatAddressInUse((AddressAlreadyInUseException)exception, context, level);
		}
		if (type == typeof(EndpointNotFoundException))
		{
			return Gist((EndpointNotFoundException)exception, context, level);
		}
		if (type == typeof(FaultException))
		{
			return Gist((FaultException)exception, context, level);
		}
		if (type == typeof(SecurityNegotiationException))
		{
			return Describe((SecurityNegotiationException)exception, context, level);
		}
		if (type == typeof(SecurityTokenValidationException))
		{
			return Describe((SecurityTokenValidationException)exception, context, level);
		}
		if (type == typeof(SocketException))
		{
			return FormatSocketException((SocketException)exception, context, level);
		}
		if (type == typeof(ActionNotSupportedException))
		{
			return FormatActionNotSupported((ActionNotSupportedException)exception, context, level);
		}
		if (type == typeof(ProtocolException))
		{
			return Describe((ProtocolException)exception, context, level);
		}
		if (type == typeof(WebException))
		{
			return FormatWebException((WebException)exception, context, level);
		}
		if (type == typeof(CryptographicException))
		{
			return FormatCryptographicError((CryptographicException)exception, context, level);
		}
		return FormatExceptionWithDetail(exception, context, level);
	}

	/// <summary>
	/// Hands the trace to AppendNote only when level is Detailed; at any other level nothing is
	/// added.
	/// </summary>
	private static void AppendStackTrace(ref StringBuilder builder, string stackTrace, DetailLevel level)
	{
		if (level == DetailLevel.Detailed)
		{
			AppendNote(ref builder, stackTrace);
		}
	}

	private static void AppendNote(ref StringBuilder builder, string text)
	{
	}

	/// <summary>
	/// key is passed to every Logger.Decode call here, which supplies the heading and each label. A
	/// null exception, or one with a null Message, adds one decoded line after the heading.
	/// Otherwise, each non-null property adds its own labelled line.
	/// </summary>
	public static string DescribeFileNotFound(FileNotFoundException exception, string context, DetailLevel level)
	{
		int key = 11;
		StringBuilder builder = new StringBuilder();
		// The heading is appended before the try block, so it is present even if a later step
		// throws.
		builder.AppendLine(Logger.Decode("", key));
		try
		{
			if (exception == null)
			{
				builder.AppendLine(Logger.Decode("", key));
			}
			else if (exception.Message == null)
			{
				builder.AppendLine(Logger.Decode("", key));
			}
			else
			{
				builder.AppendLine(Logger.Decode("", key) + exception.Message);
				if (exception.FileName != null)
				{
					builder.AppendLine(Logger.Decode("", key) + exception.FileName);
				}
				if (exception.FusionLog != null)
				{
					builder.AppendFormat(Logger.Decode("", key) + exception.FusionLog, Array.Empty<object>());
					builder.AppendLine();
				}
				if (exception.TargetSite != null)
				{
					string prefix = Logger.Decode("", key);
					builder.AppendLine(prefix + exception.TargetSite?.ToString());
				}
				// Level is checked here and again inside AppendStackTrace; both checks must pass
				// before a trace is added.
				if (level == DetailLevel.Detailed)
				{
					AppendStackTrace(ref builder, exception.StackTrace, level);
				}
				// Comes last, so the inner exception's text follows this exception's own lines.
				builder.Append(FormatInnerException(exception.InnerException));
			}
		}
		catch
		{
		}
		// Also reached after a swallowed exception, returning the heading plus any lines appended
		// before the failure.
		return builder.ToString();
	}

	/// <summary>
	/// Takes the same steps as DescribeFileNotFound for a FileLoadException, passing key 19 instead
	/// of 11; neither method reads context.
	/// </summary>
	public static string DescribeFileLoad(FileLoadException exception, string context, DetailLevel level)
	{
		int key = 19;
		StringBuilder builder = new StringBuilder();
		builder.AppendLine(Logger.Decode("", key));
		try
		{
			if (exception == null)
			{
				builder.AppendLine(Logger.Decode("", key));
			}
			else if (exception.Message == null)
			{
				builder.AppendLine(Logger.Decode("", key));
			}
			else
			{
				builder.AppendLine(Logger.Decode("", key) + exception.Message);
				if (exception.FileName != null)
				{
					builder.AppendLine(Logger.Decode("", key) + exception.FileName);
				}
				if (exception.FusionLog != null)
				{
					builder.AppendFormat(Logger.Decode("", key) + exception.FusionLog, Array.Empty<object>());
					builder.AppendLine();
				}
				if (exception.TargetSite != null)
				{
					string prefix = Logger.Decode("", key);
					builder.AppendLine(prefix + exception.TargetSite?.ToString());
				}
				if (level == DetailLevel.Detailed)
				{
					AppendStackTrace(ref builder, exception.StackTrace, level);
				}
				builder.Append(FormatInnerException(exception.InnerException));
			}
		}
		catch
		{
		}
		return builder.ToString();
	}
}
