// Stands in for the exception of the HTTP client of the commercial Catalyst SocketTools .NET library (no package
// is served): the members this product reads.
using System;

namespace SocketTools
{
	public class HttpClientException : Exception
	{
		public HttpClientException(string message, HttpClient.ErrorCode errorCode, int number, Exception innerException = null)
			: base(message, innerException)
		{
			ErrorCode = errorCode;
			Number = number;
		}

		public HttpClient.ErrorCode ErrorCode { get; private set; }

		// the error number behind the code (a Windows Sockets number such as 10061 for a refused connection)
		public int Number { get; private set; }
	}
}
