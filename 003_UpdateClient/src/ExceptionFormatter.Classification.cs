/*
 * Maps one exception to an ErrorCode2 value by comparing its exact runtime type against a fixed
 * sequence of framework, WCF, remoting and third-party network exception types. Some branches
 * refine the result by searching the lower-cased message for localized substrings, or by reading
 * status and error-number fields. Because matching uses type equality, a subclass of a listed type
 * falls through to the final cq result unless its own type is listed. Socket and HTTP-client
 * numbers go through FromErrorNumber, and two timeout-style branches also consult a time window
 * built from the current clock, writing its report into the shared ConfigStrings.ExtraText.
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
	/// Expects exceptionType to be the runtime type of exception; a null type returns cq before
	/// exception is touched. Exceptions thrown inside propagate to the caller, and TryResolveCode
	/// turns them into cq.
	/// </summary>
	private static ErrorCode2 ClassifyError(Exception exception, Type exceptionType)
	{
		int stringKey = 1;
		// cq is the unclassified result; branches that only conditionally refine, and third-party
		// branches whose cast or mapping throws, return it unchanged.
		ErrorCode2 code = ErrorCode2.cq;

		if (exceptionType == null)
		{
			return code;
		}

		if (exceptionType == typeof(SecurityException))
		{
			return ErrorCode2.bh;
		}

		if (exceptionType == typeof(InvalidOperationException))
		{
			// A null Message is replaced by an empty string so the Contains tests can run without
			// a null check, and lower-casing makes the tests compare against lower-case text.
			string message = exception.Message != null ? exception.Message.ToLower() : string.Empty;
			if (message.Contains(Localizer.b(string.Empty, stringKey)))
			{
				code = ErrorCode2.dr;
			}
			return code;
		}

		if (exceptionType == typeof(CryptographicException))
		{
			string message = exception.Message != null ? exception.Message.ToLower() : string.Empty;
			// The first test needs both lookups to appear and gives hn; failing that, the single
			// lookup alone gives j2, and any other message gives bk.
			if (message.Contains(Localizer.b(string.Empty, stringKey)) && message.Contains(Localizer.b(string.Empty, stringKey)))
			{
				return ErrorCode2.hn;
			}
			if (message.Contains(Localizer.b(string.Empty, stringKey)))
			{
				return ErrorCode2.j2;
			}
			return ErrorCode2.bk;
		}

		if (exceptionType == typeof(FileNotFoundException))
		{
			return ErrorCode2.bi;
		}

		if (exceptionType == typeof(FileLoadException))
		{
			return ErrorCode2.bj;
		}

		if (exceptionType == typeof(WebException))
		{
			WebException webException = (WebException)exception;
			// Most statuses map directly to one code; only ProtocolError and Timeout inspect more,
			// and unlisted statuses share be with UnknownError.
			switch (webException.Status)
			{
				case WebExceptionStatus.NameResolutionFailure:
					return ErrorCode2.av;
				case WebExceptionStatus.ConnectFailure:
					return ErrorCode2.ay;
				case WebExceptionStatus.ReceiveFailure:
					return ErrorCode2.a6;
				case WebExceptionStatus.SendFailure:
					return ErrorCode2.a3;
				case WebExceptionStatus.PipelineFailure:
					return ErrorCode2.bb;
				case WebExceptionStatus.RequestCanceled:
					return ErrorCode2.bc;
				case WebExceptionStatus.ProtocolError:
					code = ErrorCode2.a8;
					if (webException.Message != null)
					{
						// ResolveListingReply can overwrite code through the ref parameter; its
						// bool result is ignored here, so a8 is returned whenever it leaves code
						// alone.
						ResolveListingReply(webException.Message.ToLower(), ref code);
					}
					return code;
				case WebExceptionStatus.ConnectionClosed:
					return ErrorCode2.bd;
				case WebExceptionStatus.TrustFailure:
					return ErrorCode2.bm;
				case WebExceptionStatus.SecureChannelFailure:
					return ErrorCode2.a0;
				case WebExceptionStatus.ServerProtocolViolation:
					return ErrorCode2.a9;
				case WebExceptionStatus.KeepAliveFailure:
					return ErrorCode2.ba;
				case WebExceptionStatus.Pending:
					return ErrorCode2.a4;
				case WebExceptionStatus.Timeout:
				{
					code = ErrorCode2.a5;
					// The window is built from local DateTime.Now, so the result depends on when
					// the failure is classified. Inside the period the code becomes bf and the
					// window's report is stored in ConfigStrings.ExtraText as a side effect;
					// otherwise a recoverable error becomes cl.
					ZoneTimeWindow timeWindow = new ZoneTimeWindow(DateTime.Now);
					if (timeWindow.IsWithinPeriod())
					{
						code = ErrorCode2.bf;
						ConfigStrings.ExtraText = timeWindow.BuildReport();
					}
					else if (IsRecoverableNetworkError(exception))
					{
						code = ErrorCode2.cl;
					}
					return code;
				}
				case WebExceptionStatus.ProxyNameResolutionFailure:
					return ErrorCode2.aw;
				case WebExceptionStatus.UnknownError:
					return ErrorCode2.be;
				case WebExceptionStatus.MessageLengthLimitExceeded:
					return ErrorCode2.a7;
				case WebExceptionStatus.CacheEntryNotFound:
					return ErrorCode2.a1;
				case WebExceptionStatus.RequestProhibitedByCachePolicy:
					return ErrorCode2.a2;
				case WebExceptionStatus.RequestProhibitedByProxy:
					return ErrorCode2.ax;
				default:
					return ErrorCode2.be;
			}
		}

		if (exceptionType == typeof(ActionNotSupportedException))
		{
			return ErrorCode2.bt;
		}

		if (exceptionType == typeof(AddressAccessDeniedException))
		{
			return ErrorCode2.bu;
		}

		if (exceptionType == typeof(AddressAlreadyInUseException))
		{
			return ErrorCode2.bv;
		}

		if (exceptionType == typeof(ChannelTerminatedException))
		{
			return ErrorCode2.bw;
		}

		if (exceptionType == typeof(EndpointNotFoundException))
		{
			code = ErrorCode2.bx;
			// Same time-window check as the WebException Timeout status but giving ck, and the
			// second test is IsTransientNetworkError rather than IsRecoverableNetworkError.
			ZoneTimeWindow timeWindow = new ZoneTimeWindow(DateTime.Now);
			if (timeWindow.IsWithinPeriod())
			{
				code = ErrorCode2.ck;
				ConfigStrings.ExtraText = timeWindow.BuildReport();
			}
			else if (IsTransientNetworkError(exception))
			{
				code = ErrorCode2.cl;
			}
			return code;
		}

		if (exceptionType == typeof(FaultException))
		{
			code = ErrorCode2.by;
			if (exception.Message != null)
			{
				// Uses ToLowerInvariant, unlike the culture-sensitive ToLower used by the other
				// branches.
				string message = exception.Message.ToLowerInvariant();
				if (message != null && message.Contains(Localizer.b(string.Empty, stringKey)) && message.Contains(Localizer.b(string.Empty, stringKey)))
				{
					code = ErrorCode2.cb;
				}
			}
			return code;
		}

		if (exceptionType == typeof(MessageSecurityException))
		{
			string message = exception.Message != null ? exception.Message.ToLower() : string.Empty;
			// Any one of these three lookups is decisive and returns el before any counting
			// starts.
			if (message.Contains(Localizer.b(string.Empty, stringKey))
				|| message.Contains(Localizer.b(string.Empty, stringKey))
				|| message.Contains(Localizer.b(string.Empty, stringKey)))
			{
				return ErrorCode2.el;
			}
			// Counts how many of six further lookups occur; a message with 3 hits returns bz,
			// while 4 or more of the 6 return cj.
			int matches = 0;
			if (message.Contains(Localizer.b(string.Empty, stringKey)))
			{
				matches++;
			}
			if (message.Contains(Localizer.b(string.Empty, stringKey)))
			{
				matches++;
			}
			if (message.Contains(Localizer.b(string.Empty, stringKey)))
			{
				matches++;
			}
			if (message.Contains(Localizer.b(string.Empty, stringKey)))
			{
				matches++;
			}
			if (message.Contains(Localizer.b(string.Empty, stringKey)))
			{
				matches++;
			}
			if (message.Contains(Localizer.b(string.Empty, stringKey)))
			{
				matches++;
			}
			if (matches >= 4)
			{
				return ErrorCode2.cj;
			}
			return ErrorCode2.bz;
		}

		if (exceptionType == typeof(ProtocolException))
		{
			code = ErrorCode2.b0;
			if (exception == null || exception.Message == null)
			{
				return code;
			}
			string message = exception.Message.ToLower();
			// Order matters: a true result from ResolveListingReply wins with whatever code it
			// set, then the secure-command test gives cn before the plain-command test gives cc,
			// and only then can three lookups, all required, reclassify as bx.
			if (ResolveListingReply(message, ref code))
			{
				return code;
			}
			if (IsSecureCommand(message))
			{
				return ErrorCode2.cn;
			}
			if (IsPlainCommand(message))
			{
				return ErrorCode2.cc;
			}
			if (message.Contains(Localizer.b(string.Empty, stringKey))
				&& message.Contains(Localizer.b(string.Empty, stringKey))
				&& message.Contains(Localizer.b(string.Empty, stringKey)))
			{
				code = ErrorCode2.bx;
			}
			return code;
		}

		if (exceptionType == typeof(QuotaExceededException))
		{
			return ErrorCode2.b8;
		}

		if (exceptionType == typeof(SecurityAccessDeniedException))
		{
			return ErrorCode2.b1;
		}

		if (exceptionType == typeof(SecurityTokenValidationException))
		{
			code = ErrorCode2.b2;
			// Only a matching lookup in the lower-cased message changes b2 to cd;
			// SecurityNegotiationException below returns b2 unconditionally.
			if (exception != null && exception.Message != null
				&& exception.Message.ToLower().Contains(Localizer.b(string.Empty, stringKey)))
			{
				code = ErrorCode2.cd;
			}
			return code;
		}

		if (exceptionType == typeof(SecurityNegotiationException))
		{
			return ErrorCode2.b2;
		}

		if (exceptionType == typeof(ServerTooBusyException))
		{
			return ErrorCode2.b3;
		}

		if (exceptionType == typeof(ServiceActivationException))
		{
			return ErrorCode2.b4;
		}

		// Only an exception whose type is exactly CommunicationException reaches bs; the
		// subclasses listed above have their own codes, and unlisted subclasses fall to cq.
		if (exceptionType == typeof(CommunicationException))
		{
			return ErrorCode2.bs;
		}

		if (exceptionType == typeof(RemotingException))
		{
			string message = exception.Message != null ? exception.Message.ToLower() : string.Empty;
			// RemotingException and TargetInvocationException share the hl or hm outcome; the
			// latter tests its inner exception's message, using an empty string when there is no
			// inner exception.
			if (message.Contains(Localizer.b(string.Empty, stringKey)) && message.Contains(Localizer.b(string.Empty, stringKey)))
			{
				return ErrorCode2.hl;
			}
			return ErrorCode2.hm;
		}

		if (exceptionType == typeof(TargetInvocationException))
		{
			string innerMessage = string.Empty;
			if (exception.InnerException != null && exception.InnerException.Message != null)
			{
				innerMessage = exception.InnerException.Message.ToLower();
			}
			if (innerMessage.Contains(Localizer.b(string.Empty, stringKey)) && innerMessage.Contains(Localizer.b(string.Empty, stringKey)))
			{
				return ErrorCode2.hl;
			}
			return ErrorCode2.hm;
		}

		if (exceptionType == typeof(NotSupportedException))
		{
			return ErrorCode2.hl;
		}

		if (exceptionType == typeof(SocketTools.HttpClientException))
		{
			// Each third-party branch casts inside a try with an empty catch, so a failing cast or
			// mapper leaves code at cq instead of propagating.
			try
			{
				// Reuses the socket error-number table, with b5 for numbers it does not list.
				code = FromErrorNumber(((SocketTools.HttpClientException)exception).Number, ErrorCode2.b5);
			}
			catch
			{
			}
			return code;
		}

		if (exceptionType == typeof(ComponentPro.Net.TlsException))
		{
			try
			{
				// Status is read through the NetworkException base type.
				code = MapNetworkStatus(((ComponentPro.Net.NetworkException)(ComponentPro.Net.TlsException)exception).Status);
			}
			catch
			{
			}
			return code;
		}

		if (exceptionType == typeof(ComponentPro.Net.FtpException))
		{
			try
			{
				ComponentPro.Net.FtpException ftpException = (ComponentPro.Net.FtpException)exception;
				// Combines the FTP status with ProtocolCode read through the NetworkException base
				// type.
				code = FromStatusAndMessage(ftpException.Status, ((ComponentPro.Net.NetworkException)ftpException).ProtocolCode);
			}
			catch
			{
			}
			return code;
		}

		if (exceptionType == typeof(ComponentPro.Net.ProxySocketException))
		{
			try
			{
				code = MapProxySocketStatus(((ComponentPro.Net.ProxySocketException)exception).Status);
			}
			catch
			{
			}
			return code;
		}

		if (exceptionType == typeof(SocketException))
		{
			// FromSocketException maps ErrorCode and can upgrade the result to cl.
			return FromSocketException((SocketException)exception);
		}

		if (exceptionType == typeof(TimeoutException))
		{
			// Defaults to b6 and becomes cl when IsRecoverableNetworkError accepts the exception;
			// unlike the WebException timeout, no time window is consulted.
			code = ErrorCode2.b6;
			if (IsRecoverableNetworkError(exception))
			{
				code = ErrorCode2.cl;
			}
			return code;
		}

		if (exceptionType == typeof(XmlException))
		{
			code = ErrorCode2.b7;
			string message = exception.Message.ToLower();
			if (message.Contains(Localizer.b(string.Empty, stringKey)) && message.Contains(Localizer.b(string.Empty, stringKey)))
			{
				code = ErrorCode2.b8;
			}
			return code;
		}

		if (exceptionType == typeof(InvalidCastException))
		{
			return ErrorCode2.bl;
		}

		if (exceptionType == typeof(NotImplementedException))
		{
			return ErrorCode2.bm;
		}

		if (exceptionType == typeof(MissingMemberException))
		{
			return ErrorCode2.bn;
		}

		if (exceptionType == typeof(TypeLoadException))
		{
			code = ErrorCode2.bo;
			// This test uses the original casing of Message, not a lower-cased copy.
			if (exception.Message != null
				&& exception.Message.Contains(Localizer.b(string.Empty, stringKey))
				&& exception.Message.Contains(Localizer.b(string.Empty, stringKey)))
			{
				code = ErrorCode2.ce;
			}
			return code;
		}

		if (exceptionType == typeof(TypeInitializationException))
		{
			return ErrorCode2.bp;
		}

		if (exceptionType == typeof(SerializationException))
		{
			return ErrorCode2.bq;
		}

		if (exceptionType == typeof(ArgumentException))
		{
			// The message is examined only when the throwing method's name contains the lookup;
			// otherwise code stays cq.
			if (exception.TargetSite != null
				&& exception.TargetSite.Name != null
				&& exception.TargetSite.Name.Contains(Localizer.b(string.Empty, stringKey)))
			{
				string message = exception.Message.ToLower();
				int markerIndex = message.IndexOf(Localizer.b(string.Empty, stringKey));
				// markerIndex must be strictly positive, so a marker at the very start is ignored,
				// and the second lookup is searched from 5 characters after it; for example, a
				// marker at 2 searches from 7, and a hit there gives cf.
				if (markerIndex > 0 && message.IndexOf(Localizer.b(string.Empty, stringKey), markerIndex + 5) > 0)
				{
					code = ErrorCode2.cf;
				}
				// If cf was not set, the relative order of two markers decides: first at 3 and
				// second at 10 gives ci, second at 3 and first at 10 gives cm, and either missing,
				// equal or at position 0 leaves cq.
				if (code == ErrorCode2.cq)
				{
					int firstIndex = message.IndexOf(Localizer.b(string.Empty, stringKey));
					int secondIndex = message.IndexOf(Localizer.b(string.Empty, stringKey));
					if (firstIndex > 0 && secondIndex > firstIndex)
					{
						code = ErrorCode2.ci;
					}
					else if (secondIndex > 0 && firstIndex > secondIndex)
					{
						code = ErrorCode2.cm;
					}
				}
			}
			return code;
		}

		if (exceptionType == typeof(InvalidDataException))
		{
			if (exception.Message.ToLower().Contains(Localizer.b(string.Empty, stringKey)))
			{
				return ErrorCode2.cg;
			}
			return ErrorCode2.br;
		}

		if (exceptionType == typeof(Exception))
		{
			// Only a plain System.Exception reaches this branch; the two pairs of lookups are
			// tried in order, so b7 takes precedence over cx.
			string message = exception.Message != null ? exception.Message.ToLower() : string.Empty;
			if (message.Contains(Localizer.b(string.Empty, stringKey)) && message.Contains(Localizer.b(string.Empty, stringKey)))
			{
				return ErrorCode2.b7;
			}
			if (message.Contains(Localizer.b(string.Empty, stringKey)) && message.Contains(Localizer.b(string.Empty, stringKey)))
			{
				return ErrorCode2.cx;
			}
			return ErrorCode2.cq;
		}

		// Any type not listed above, including subclasses of listed types, is unclassified.
		return ErrorCode2.cq;
	}
}
