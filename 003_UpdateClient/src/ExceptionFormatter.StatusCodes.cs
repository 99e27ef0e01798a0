using System;
using ComponentPro.Net;

public static partial class ExceptionFormatter
{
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

	// An FTP failure: the code of its status; a protocol error takes the server's reply code (28000 + reply) where one is named.
	private static ErrorCode2 FromStatusAndMessage(NetworkExceptionStatus status, int protocolCode)
	{
		ErrorCode2 code = MapNetworkStatus(status);
		if (status == NetworkExceptionStatus.ProtocolError && Enum.IsDefined(typeof(ErrorCode2), 28000 + protocolCode))
		{
			code = (ErrorCode2)(28000 + protocolCode);
		}
		return code;
	}

	// A status code "(nnn)" in the message: an HTTP status gives 26nnn, an FTP status 28nnn (where one is named).
	private static bool ResolveListingReply(string message, ref ErrorCode2 code)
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
					code = (ErrorCode2)(26000 + status);
					return true;
				}
				if (Enum.IsDefined(typeof(ErrorCode2), 28000 + status))
				{
					code = (ErrorCode2)(28000 + status);
					return true;
				}
				return false;
			}
			open = message.IndexOf('(', open + 1);
		}
		return false;
	}

	private static bool IsSecureCommand(string message)
	{
		return UrlFilter.CountMatches(message, DefaultRules) > 0;
	}

	private static bool IsPlainCommand(string message)
	{
		return UrlFilter.CountMatches(message, ExtendedRules) > 0;
	}
}
