/*
 * Turns an exception into an ErrorCode2 value for the installer's error reporting. It compares the
 * supplied type with a fixed list of framework exception types. The first match picks a base code,
 * and some branches refine it using lower-cased message text, the WebException status,
 * inner-exception text, helper predicates, or the current daylight-saving state. Two timeout-style
 * branches also write a schedule description into PathSettings.ResultBuffer, which other code can
 * read after classification. Any type with no branch falls back to Code23000.
 */
using System;
using System.IdentityModel.Tokens;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Xml;

public static partial class ExceptionFormatter
{
	/// <summary>
	/// Each branch compares type with ==, so only exact types match. A subclass, such as a generic
	/// FaultException&lt;T&gt;, skips its base type's branch and falls through to the next check or
	/// to the default.
	/// </summary>
	private static ErrorCode2 ClassifyException(Exception exception, Type type)
	{
		// Code23000 is the fallback: it is returned for a null type, an unmatched type, and any
		// refinement branch that finds nothing.
		ErrorCode2 result = ErrorCode2.Code23000;
		if (type == null)
		{
			return result;
		}
		if (type == typeof(SecurityException))
		{
			return ErrorCode2.Code20000;
		}
		if (type == typeof(InvalidOperationException))
		{
			// A null message becomes empty text so the Contains checks below cannot throw.
			string message = (exception.Message != null) ? exception.Message.ToLower() : "";
			if (message.Contains(Logger.Decode("", 16)))
			{
				result = ErrorCode2.Code23037;
			}
			return result;
		}
		if (type == typeof(CryptographicException))
		{
			string message = (exception.Message != null) ? exception.Message.ToLower() : "";
			// The two-term test runs first, so the single-term test below only catches messages
			// that lack the pairing.
			if (message.Contains(Logger.Decode("", 16)) && message.Contains(Logger.Decode("", 16)))
			{
				return ErrorCode2.Code30012;
			}
			if (message.Contains(Logger.Decode("", 16)))
			{
				return ErrorCode2.Code33000;
			}
			return ErrorCode2.Code20003;
		}
		if (type == typeof(FileNotFoundException))
		{
			return ErrorCode2.Code20001;
		}
		if (type == typeof(FileLoadException))
		{
			return ErrorCode2.Code20002;
		}
		if (type == typeof(WebException))
		{
			WebException webException = (WebException)exception;
			// Any status not listed here maps to Code12019, the same code as UnknownError.
			switch (webException.Status)
			{
			case WebExceptionStatus.NameResolutionFailure:
				return ErrorCode2.Code12000;
			case WebExceptionStatus.ConnectFailure:
				return ErrorCode2.Code12003;
			case WebExceptionStatus.ReceiveFailure:
				return ErrorCode2.Code12011;
			case WebExceptionStatus.SendFailure:
				return ErrorCode2.Code12008;
			case WebExceptionStatus.PipelineFailure:
				return ErrorCode2.Code12016;
			case WebExceptionStatus.RequestCanceled:
				return ErrorCode2.Code12017;
			case WebExceptionStatus.ProtocolError:
				// The code starts at Code12013, and ClassifyKeyword may overwrite it through the
				// ref argument. Its boolean result is ignored here because the refined or base
				// value is returned either way.
				result = ErrorCode2.Code12013;
				if (webException.Message != null)
				{
					ClassifyKeyword(webException.Message.ToLower(), ref result);
				}
				return result;
			case WebExceptionStatus.ConnectionClosed:
				return ErrorCode2.Code12018;
			case WebExceptionStatus.TrustFailure:
				return ErrorCode2.Code12004;
			case WebExceptionStatus.SecureChannelFailure:
				return ErrorCode2.Code12005;
			case WebExceptionStatus.ServerProtocolViolation:
				return ErrorCode2.Code12014;
			case WebExceptionStatus.KeepAliveFailure:
				return ErrorCode2.Code12015;
			case WebExceptionStatus.Pending:
				return ErrorCode2.Code12009;
			case WebExceptionStatus.Timeout:
			{
				result = ErrorCode2.Code12010;
				// The daylight-saving check wins over IsEnvironmentError. When it holds, the
				// description is stored in PathSettings.ResultBuffer as a side effect of
				// classifying.
				DaylightSchedule schedule = new DaylightSchedule(DateTime.Now);
				if (schedule.IsInDaylightSavingTime())
				{
					result = ErrorCode2.Code12800;
					PathSettings.ResultBuffer = schedule.Describe();
				}
				else if (IsEnvironmentError(exception))
				{
					result = ErrorCode2.Code21029;
				}
				return result;
			}
			case WebExceptionStatus.ProxyNameResolutionFailure:
				return ErrorCode2.Code12001;
			case WebExceptionStatus.UnknownError:
				return ErrorCode2.Code12019;
			case WebExceptionStatus.MessageLengthLimitExceeded:
				return ErrorCode2.Code12012;
			case WebExceptionStatus.CacheEntryNotFound:
				return ErrorCode2.Code12006;
			case WebExceptionStatus.RequestProhibitedByCachePolicy:
				return ErrorCode2.Code12007;
			case WebExceptionStatus.RequestProhibitedByProxy:
				return ErrorCode2.Code12002;
			default:
				return ErrorCode2.Code12019;
			}
		}
		if (type == typeof(ActionNotSupportedException))
		{
			return ErrorCode2.Code21001;
		}
		if (type == typeof(AddressAccessDeniedException))
		{
			return ErrorCode2.Code21002;
		}
		if (type == typeof(AddressAlreadyInUseException))
		{
			return ErrorCode2.Code21003;
		}
		if (type == typeof(ChannelTerminatedException))
		{
			return ErrorCode2.Code21004;
		}
		if (type == typeof(EndpointNotFoundException))
		{
			result = ErrorCode2.Code21005;
			// This follows the Timeout pattern but with its own codes: Code21028 for daylight
			// time, and IsSpecialEnvironmentError instead of IsEnvironmentError.
			DaylightSchedule schedule = new DaylightSchedule(DateTime.Now);
			if (schedule.IsInDaylightSavingTime())
			{
				result = ErrorCode2.Code21028;
				PathSettings.ResultBuffer = schedule.Describe();
			}
			else if (IsSpecialEnvironmentError(exception))
			{
				result = ErrorCode2.Code21029;
			}
			return result;
		}
		if (type == typeof(FaultException))
		{
			result = ErrorCode2.Code21006;
			if (exception.Message != null)
			{
				string message = exception.Message.ToLowerInvariant();
				if (message.Contains(Logger.Decode("", 16)) && message.Contains(Logger.Decode("", 16)))
				{
					result = ErrorCode2.Code21019;
				}
			}
			return result;
		}
		if (type == typeof(MessageSecurityException))
		{
			result = ErrorCode2.Code21007;
			string message = (exception.Message != null) ? exception.Message.ToLower() : "";
			// Any one of these three terms returns Code24001 at once, so the counting below is
			// skipped.
			if (message.Contains(Logger.Decode("", 16)) || message.Contains(Logger.Decode("", 16)) || message.Contains(Logger.Decode("", 16)))
			{
				return ErrorCode2.Code24001;
			}
			// Counts how many of seven terms occur, and four or more selects Code21027. For
			// example, five matching terms give hits = 5 and Code21027, while three give
			// Code21007.
			int hits = 0;
			if (message.Contains(Logger.Decode("", 16)))
			{
				hits++;
			}
			if (message.Contains(Logger.Decode("", 16)))
			{
				hits++;
			}
			if (message.Contains(Logger.Decode("", 16)))
			{
				hits++;
			}
			if (message.Contains(Logger.Decode("", 16)))
			{
				hits++;
			}
			if (message.Contains(Logger.Decode("", 16)))
			{
				hits++;
			}
			if (message.Contains(Logger.Decode("", 16)))
			{
				hits++;
			}
			if (message.Contains(Logger.Decode("", 16)))
			{
				hits++;
			}
			if (hits >= 4)
			{
				result = ErrorCode2.Code21027;
			}
			return result;
		}
		if (type == typeof(ProtocolException))
		{
			result = ErrorCode2.Code21008;
			if (exception != null && exception.Message != null)
			{
				string message = exception.Message.ToLower();
				// A true result from ClassifyKeyword ends classification with its value. Otherwise
				// the primary list, secondary list and three-term checks run in that order, and
				// the first match wins. The last check reuses Code21005, the
				// EndpointNotFoundException code.
				if (ClassifyKeyword(message, ref result))
				{
					return result;
				}
				if (IsInPrimaryList(message))
				{
					result = ErrorCode2.Code21800;
				}
				else if (IsInSecondaryList(message))
				{
					result = ErrorCode2.Code21020;
				}
				else if (message.Contains(Logger.Decode("", 16)) && message.Contains(Logger.Decode("", 16)) && message.Contains(Logger.Decode("", 16)))
				{
					result = ErrorCode2.Code21005;
				}
			}
			return result;
		}
		if (type == typeof(QuotaExceededException))
		{
			return ErrorCode2.Code21016;
		}
		if (type == typeof(SecurityAccessDeniedException))
		{
			return ErrorCode2.Code21009;
		}
		if (type == typeof(SecurityTokenValidationException))
		{
			result = ErrorCode2.Code21010;
			if (exception != null && exception.Message != null && exception.Message.ToLower().Contains(Logger.Decode("", 16)))
			{
				result = ErrorCode2.Code21021;
			}
			return result;
		}
		if (type == typeof(SecurityNegotiationException))
		{
			// This shares Code21010 with the unrefined SecurityTokenValidationException case.
			return ErrorCode2.Code21010;
		}
		if (type == typeof(ServerTooBusyException))
		{
			return ErrorCode2.Code21011;
		}
		if (type == typeof(ServiceActivationException))
		{
			return ErrorCode2.Code21012;
		}
		if (type == typeof(CommunicationException))
		{
			// Only a bare CommunicationException reaches here. Derived types not listed above fall
			// through to the default.
			return ErrorCode2.Code21000;
		}
		if (type == typeof(RemotingException))
		{
			string message = (exception.Message != null) ? exception.Message.ToLower() : "";
			if (message.Contains(Logger.Decode("", 16)) && message.Contains(Logger.Decode("", 16)))
			{
				return ErrorCode2.Code30010;
			}
			return ErrorCode2.Code30011;
		}
		if (type == typeof(TargetInvocationException))
		{
			// If there is no inner exception or inner message, the empty text fails both Contains
			// checks and yields Code30011.
			string innerMessage = "";
			if (exception.InnerException != null && exception.InnerException.Message != null)
			{
				innerMessage = exception.InnerException.Message.ToLower();
			}
			if (innerMessage.Contains(Logger.Decode("", 16)) && innerMessage.Contains(Logger.Decode("", 16)))
			{
				return ErrorCode2.Code30010;
			}
			return ErrorCode2.Code30011;
		}
		if (type == typeof(NotSupportedException))
		{
			return ErrorCode2.Code30010;
		}
		if (type == typeof(SocketException))
		{
			// Socket errors are mapped by ClassifySocketError, based on the SocketException
			// itself.
			return ClassifySocketError((SocketException)exception);
		}
		if (type == typeof(TimeoutException))
		{
			result = ErrorCode2.Code21014;
			// Unlike the WebException timeout, no daylight-saving check happens here, only
			// IsEnvironmentError.
			if (IsEnvironmentError(exception))
			{
				result = ErrorCode2.Code21029;
			}
			return result;
		}
		if (type == typeof(XmlException))
		{
			result = ErrorCode2.Code21015;
			string message = exception.Message.ToLower();
			if (message.Contains(Logger.Decode("", 16)) && message.Contains(Logger.Decode("", 16)))
			{
				result = ErrorCode2.Code21016;
			}
			return result;
		}
		if (type == typeof(InvalidCastException))
		{
			return ErrorCode2.Code20004;
		}
		if (type == typeof(NotImplementedException))
		{
			return ErrorCode2.Code20005;
		}
		if (type == typeof(MissingMemberException))
		{
			return ErrorCode2.Code20006;
		}
		if (type == typeof(TypeLoadException))
		{
			result = ErrorCode2.Code20007;
			// The message is not lower-cased here, so these terms must match its case exactly.
			if (exception.Message != null && exception.Message.Contains(Logger.Decode("", 16)) && exception.Message.Contains(Logger.Decode("", 16)))
			{
				result = ErrorCode2.Code21022;
			}
			return result;
		}
		if (type == typeof(TypeInitializationException))
		{
			return ErrorCode2.Code20008;
		}
		if (type == typeof(SerializationException))
		{
			return ErrorCode2.Code20009;
		}
		if (type == typeof(ArgumentException))
		{
			// Refinement runs only when the throwing method's name contains the decoded term.
			// Otherwise the method returns the default Code23000.
			if (exception.TargetSite == null || exception.TargetSite.Name == null || !exception.TargetSite.Name.Contains(Logger.Decode("", 16)))
			{
				return result;
			}
			string message = exception.Message.ToLower();
			int first = message.IndexOf(Logger.Decode("", 16));
			// A match at index 0 is ignored because first must be greater than 0. The second term
			// is searched from first + 5; for example, a first match at 10 makes the search start
			// at 15.
			if (first > 0 && message.IndexOf(Logger.Decode("", 16), first + 5) > 0)
			{
				result = ErrorCode2.Code21023;
			}
			// The position checks run only if Code21023 was not set. Their relative order picks
			// the code: second at 4 and third at 9 give Code21026, while third at 4 and second at
			// 9 give Code21030. If either term is absent, neither branch matches.
			if (result == ErrorCode2.Code23000)
			{
				int second = message.IndexOf(Logger.Decode("", 16));
				int third = message.IndexOf(Logger.Decode("", 16));
				if (second > 0 && third > second)
				{
					result = ErrorCode2.Code21026;
				}
				else if (third > 0 && second > third)
				{
					result = ErrorCode2.Code21030;
				}
			}
			return result;
		}
		if (type == typeof(InvalidDataException))
		{
			// The message is lower-cased before the check, so case does not matter; a match gives
			// Code21024, otherwise Code20010.
			if (exception.Message.ToLower().Contains(Logger.Decode("", 16)))
			{
				return ErrorCode2.Code21024;
			}
			return ErrorCode2.Code20010;
		}
		if (type == typeof(Exception))
		{
			// For a plain Exception, the two term pairs are tested in order. Code21015 wins when
			// both pairs match.
			string message = (exception.Message != null) ? exception.Message.ToLower() : "";
			if (message.Contains(Logger.Decode("", 16)) && message.Contains(Logger.Decode("", 16)))
			{
				return ErrorCode2.Code21015;
			}
			if (message.Contains(Logger.Decode("", 16)) && message.Contains(Logger.Decode("", 16)))
			{
				return ErrorCode2.Code23007;
			}
			return ErrorCode2.Code23000;
		}
		// Any type not matched above ends here with the default code.
		return ErrorCode2.Code23000;
	}
}
