using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;

public static partial class ExceptionFormatter
{
	public enum DetailLevel
	{
		Summary,
		Detailed
	}

	static ExceptionFormatter()
	{
		LineBreakChars = new char[2] { '\r', '\n' };
		PrimaryRules = new PatternFilter[2]
		{
			new PatternFilter("text/html"),
			new PatternFilter("proxy authentication")
		};
		FullRules = new PatternFilter[3]
		{
			new PatternFilter("unexpected response"),
			new PatternFilter("content type", "text/html"),
			new PatternFilter("unrecognized message version")
		};
	}

	// Length of the chain: the exception itself and every inner exception below it.
	private static int CountInnerExceptions(Exception exception)
	{
		int count = 0;
		while (exception != null)
		{
			count++;
			exception = exception.InnerException;
		}
		return count;
	}

	// A timeout on a machine that belongs to a domain: the domain's firewall or proxy holds the connection back.
	private static bool IsEnvironmentError(Exception exception)
	{
		if (exception == null || exception.Message == null)
		{
			return false;
		}
		string message = exception.Message.ToLowerInvariant();
		if (!message.Contains("timed out") && !message.Contains("timeout"))
		{
			return false;
		}
		return IsDomainMember();
	}

	// A connection that never came up (no listener, no answer) on a machine that belongs to a domain.
	private static bool IsSpecialEnvironmentError(Exception exception)
	{
		if (exception == null || exception.Message == null)
		{
			return false;
		}
		string message = exception.Message.ToLowerInvariant();
		if (!message.Contains("connect") && !message.Contains("endpoint"))
		{
			return false;
		}
		if (!message.Contains("failed") && !message.Contains("no endpoint listening") && !message.Contains("did not properly respond"))
		{
			return false;
		}
		return IsDomainMember();
	}

	private static bool IsDomainMember()
	{
		return string.Compare(Environment.UserDomainName, Environment.MachineName, true) != 0;
	}

	// A status code "(nnn)" in the message: an HTTP status gives Code26nnn, an FTP status Code28nnn.
	private static bool ClassifyKeyword(string message, ref ErrorCode2 result)
	{
		if (string.IsNullOrEmpty(message))
		{
			return false;
		}
		int open = message.IndexOf('(');
		while (open >= 0 && open + 4 < message.Length)
		{
			int status;
			if (message[open + 4] == ')' && int.TryParse(message.Substring(open + 1, 3), out status))
			{
				if (Enum.IsDefined(typeof(ErrorCode2), 26000 + status))
				{
					result = (ErrorCode2)(26000 + status);
					return true;
				}
				if (Enum.IsDefined(typeof(ErrorCode2), 28000 + status))
				{
					result = (ErrorCode2)(28000 + status);
					return true;
				}
				return false;
			}
			open = message.IndexOf('(', open + 1);
		}
		return false;
	}

	private static bool IsInPrimaryList(string message)
	{
		return PatternFilter.CountMatches(message, PrimaryRules) > 0;
	}

	private static bool IsInSecondaryList(string message)
	{
		return PatternFilter.CountMatches(message, FullRules) > 0;
	}

	public static string FormatSocketException(SocketException exception, string context, DetailLevel level)
	{
		StringBuilder builder = new StringBuilder();
		builder.AppendLine("SocketException");
		try
		{
			if (exception == null)
			{
				builder.AppendLine("Exception is null");
				return builder.ToString();
			}
			builder.AppendLine("Message: " + exception.Message);
			builder.AppendLine("ErrorCode: " + exception.ErrorCode.ToString());
			builder.AppendLine("SocketErrorCode: " + exception.SocketErrorCode.ToString());
			if (exception.NativeErrorCode > 20000)
			{
				builder.AppendLine("NativeErrorCode: 0x" + exception.NativeErrorCode.ToString("X8"));
			}
			else
			{
				builder.AppendLine("NativeErrorCode: " + exception.NativeErrorCode.ToString());
			}
			builder.AppendLine("TargetSite: " + exception.TargetSite);
			AppendDataAndInner(builder, exception, level);
		}
		catch (Exception ex)
		{
			builder.AppendLine(ex.Message);
		}
		return builder.ToString();
	}

	public static string FormatWebException(WebException exception, string context, DetailLevel level)
	{
		StringBuilder builder = new StringBuilder();
		builder.AppendLine("WebException");
		try
		{
			if (exception == null)
			{
				builder.AppendLine("Exception is null");
				return builder.ToString();
			}
			builder.AppendLine("Message: " + exception.Message);
			builder.AppendLine("TargetSite: " + exception.TargetSite);
			builder.AppendLine("Status: " + exception.Status.ToString());
			if (level == DetailLevel.Detailed)
			{
				AppendStackTrace(ref builder, exception.StackTrace, level);
			}
			HttpWebResponse httpResponse = exception.Response as HttpWebResponse;
			FtpWebResponse ftpResponse = exception.Response as FtpWebResponse;
			if (httpResponse != null)
			{
				builder.AppendLine("Server: " + httpResponse.Server);
				if (httpResponse.ResponseUri != null)
				{
					builder.AppendLine("ResponseUri: " + httpResponse.ResponseUri.AbsoluteUri);
				}
				builder.AppendLine("StatusCode: " + httpResponse.StatusCode.ToString() + " (" + ((int)httpResponse.StatusCode).ToString() + ")");
			}
			else if (ftpResponse != null)
			{
				if (ftpResponse.ResponseUri != null)
				{
					builder.AppendLine("ResponseUri: " + ftpResponse.ResponseUri.AbsoluteUri);
				}
				builder.AppendLine("StatusCode: " + ftpResponse.StatusCode.ToString() + " (" + ((int)ftpResponse.StatusCode).ToString() + ")");
			}
			builder.Append(FormatInnerException(exception.InnerException));
		}
		catch (Exception ex)
		{
			builder.AppendLine(ex.Message);
		}
		return builder.ToString();
	}

	public static string FormatActionNotSupported(ActionNotSupportedException exception, string context, DetailLevel level)
	{
		StringBuilder builder = new StringBuilder();
		builder.AppendLine("ActionNotSupportedException");
		try
		{
			if (exception == null)
			{
				builder.AppendLine("Exception is null");
				return builder.ToString();
			}
			builder.AppendLine("Message: " + exception.Message);
			builder.AppendLine("TargetSite: " + exception.TargetSite);
			AppendDataAndInner(builder, exception, level);
		}
		catch (Exception ex)
		{
			builder.AppendLine(ex.Message);
		}
		return builder.ToString();
	}

	// the exception's data, its stack trace when detailed, and its inner exceptions
	private static void AppendDataAndInner(StringBuilder builder, Exception exception, DetailLevel level)
	{
		if (exception.Data != null && exception.Data.Count > 0)
		{
			builder.AppendLine("Data:");
			foreach (DictionaryEntry entry in exception.Data)
			{
				builder.AppendFormat("   Key: {0}   Value: {1}", entry.Key, entry.Value);
				builder.AppendLine();
			}
		}
		if (level == DetailLevel.Detailed)
		{
			AppendStackTrace(ref builder, exception.StackTrace, level);
		}
		builder.Append(FormatInnerException(exception.InnerException));
	}
}
