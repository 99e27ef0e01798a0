// Stands in for the exceptions of the commercial ComponentPro Ultimate networking libraries (namespace
// ComponentPro.Net; no package is served): the members this product reads when it turns a failure into text.
using System;

namespace ComponentPro.Net
{
	public enum NetworkExceptionStatus
	{
		UnclassifiableError,
		ProtocolError,
		ConnectFailure,
		ConnectionClosed,
		NameResolutionFailure,
		ProxyNameResolutionFailure,
		ReceiveFailure,
		SendFailure,
		ServerProtocolViolation,
		OperationAborted,
		Timeout
	}

	public class NetworkException : Exception
	{
		public NetworkException(string message, NetworkExceptionStatus status, int protocolCode = 0, Exception innerException = null)
			: base(message, innerException)
		{
			Status = status;
			ProtocolCode = protocolCode;
		}

		public NetworkExceptionStatus Status { get; private set; }

		// the server's reply code (an FTP reply such as 530) when Status is ProtocolError
		public int ProtocolCode { get; private set; }
	}

	public class TlsException : NetworkException
	{
		public TlsException(string message, NetworkExceptionStatus status, Exception innerException = null)
			: base(message, status, 0, innerException)
		{
		}
	}

	public class IcmpException : NetworkException
	{
		public IcmpException(string message, NetworkExceptionStatus status, Exception innerException = null)
			: base(message, status, 0, innerException)
		{
		}
	}

	public class FtpResponse
	{
		public FtpResponse(int code, string description, string rawResponse)
		{
			Code = code;
			Description = description;
			RawResponse = rawResponse;
		}

		public int Code { get; private set; }

		public string Description { get; private set; }

		// the reply's first digit: 1 preliminary, 2 completed, 3 intermediate, 4 transient and 5 permanent failure
		public int Group
		{
			get { return Code / 100; }
		}

		public string RawResponse { get; private set; }
	}

	public class FtpException : NetworkException
	{
		public FtpException(string message, NetworkExceptionStatus status, FtpResponse response, long transferred = 0, Exception innerException = null)
			: base(message, status, response != null ? response.Code : 0, innerException)
		{
			Response = response;
			Transferred = transferred;
		}

		public FtpResponse Response { get; private set; }

		// bytes moved before the failure
		public long Transferred { get; private set; }
	}

	public enum ProxySocketExceptionStatus
	{
		UnclassifiableError,
		ConnectFailure,
		ConnectionClosed,
		NameResolutionFailure,
		ProxyNameResolutionFailure,
		ReceiveFailure,
		SendFailure,
		ProxyAuthenticationFailed,
		ProxyProtocolError,
		AccessDenied,
		UnsupportedProxyType,
		OperationAborted,
		Timeout
	}

	public class ProxySocketException : Exception
	{
		public ProxySocketException(string message, ProxySocketExceptionStatus status, int errorCode = 0, Exception innerException = null)
			: base(message, innerException)
		{
			Status = status;
			ErrorCode = errorCode;
		}

		public ProxySocketExceptionStatus Status { get; private set; }

		// the socket error number (e.g. 10061)
		public int ErrorCode { get; private set; }
	}
}
