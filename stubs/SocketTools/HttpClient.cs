// Stands in for the HTTP client of the commercial Catalyst SocketTools .NET library (no package is served):
// the members this product calls. The library's runtime licence stays in force: this stand-in can verify no
// runtime key, so Initialize refuses every key, an uninitialized client connects nowhere and its transfers fail
// as those of a client that is not connected.
using System;

namespace SocketTools
{
    public class HttpClient
    {
        public bool IsConnected { get; private set; }
        public ErrorCode LastError { get; private set; }
        public bool Secure { get; set; }
        public int Timeout { get; set; }
        public bool KeepAlive { get; set; }
        public bool ThrowError { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public HttpProxyType ProxyType { get; set; }
        public string ProxyHost { get; set; }
        public int ProxyPort { get; set; }
        public string ProxyUser { get; set; }
        public string ProxyPassword { get; set; }
        public bool Trace { get; set; }
        public string TraceFile { get; set; }
        public TraceOptions TraceFlags { get; set; }

        public event EventHandler<ProgressEventArgs> OnProgress;

        public bool Initialize(string licenseKey)
        {
            Timeout = 20;
            return false;
        }

        public void Uninitialize()
        {
            Disconnect();
        }

        public bool Connect(string hostName, int serverPort)
        {
            return Fail(ErrorCode.HttpcErrorInvalidHandle, 0, new InvalidOperationException("the client has no valid runtime licence"));
        }

        public void Disconnect()
        {
            IsConnected = false;
        }

        public bool GetFile(string localFile, string remoteFile)
        {
            throw new HttpClientException("not connected", ErrorCode.HttpcErrorNotConnection, 10057);
        }

        public bool GetFileSize(string remoteFile, ref int fileSize)
        {
            throw new HttpClientException("not connected", ErrorCode.HttpcErrorNotConnection, 10057);
        }

        private bool Fail(ErrorCode code, int number, Exception cause)
        {
            LastError = code;
            if (ThrowError)
                throw new HttpClientException(cause.Message, code, number, cause);
            return false;
        }

        public class ProgressEventArgs : EventArgs
        {
            public ProgressEventArgs(long copied, long total)
            {
                BytesCopied = copied;
                BytesTotal = total;
                Percent = total > 0 ? copied * 100.0 / total : 0.0;
            }

            public long BytesCopied { get; private set; }
            public long BytesTotal { get; private set; }
            public double Percent { get; private set; }
        }

        [Flags]
        public enum TraceOptions
        {
            None = 0,
            Hexdump = 2,
            Process = 4
        }

        public enum HttpProxyType
        {
            None,
            Http,
            Socks4,
            Socks5
        }

        public enum ErrorCode
        {
            HttpcErrorNone,
            HttpcErrorOperationCanceled,
            HttpcErrorInvalidHandle,
            HttpcErrorAddressNotAvailable,
            HttpcErrorInvalidServerAddress,
            HttpcErrorNetworkUnavailable,
            HttpcErrorInvalidRequestMethod,
            HttpcErrorInvalidRequestScheme,
            HttpcErrorInvalidRequestProtocol,
            HttpcErrorInvalidRequestChunkSize,
            HttpcErrorServerHostNotFound,
            HttpcErrorLocalServiceNotFound,
            HttpcErrorErrorOpenningFile,
            HttpcErrorFileFormatUnknown,
            HttpcErrorImageEngineInit,
            HttpcErrorReceiveCertificate,
            HttpcErrorRejectCertificate,
            HttpcErrorFileExists,
            HttpcErrorInvalidCookieData,
            HttpcErrorCookieNotAccepted,
            HttpcErrorInvalidCacheFile,
            HttpcErrorDownloadNotResumable,
            HttpcErrorCreateFileMapping,
            HttpcErrorMapFileView,
            HttpcErrorHostAuthenticationFailed,
            HttpcErrorNoRemoteResource,
            HttpcErrorNoLocalResource,
            HttpcErrorFormTooLarge,
            HttpcErrorInsufficientMemory,
            HttpcErrorInvalidParameter,
            HttpcErrorResolverInitialize,
            HttpcErrorOperationNotBlocking,
            HttpcErrorInternalFailure,
            HttpcErrorOperationFailed,
            HttpcErrorCommandFailed,
            HttpcErrorInvalidCommand,
            HttpcWarningCommandIssued,
            HttpcErrorInvalidAddress,
            HttpcErrorInvalidServerPort,
            HttpcErrorOperationTimedOut,
            HttpcErrorConnectionDropped,
            HttpcErrorConnectionRefused,
            HttpcErrorNotConnection,
            HttpcErrorNetworkReset,
            HttpcErrorNetworkShutdown,
            HttpcErrorCreateSocket,
            HttpcErrorSocketBlocked,
            HttpcErrorSocketError,
            HttpcErrorPermissionDenied,
            HttpcErrorUnsupportedProtocol,
            HttpcErrorSocketBufferSize,
            HttpcErrorUnavailableResource,
            HttpcErrorInvalidResourceName,
            HttpcErrorInvalidResourcePath,
            HttpcErrorMaximumRequests,
            HttpcErrorAccessForbidden,
            HttpcErrorResourceNotFound,
            HttpcErrorResourceExpired,
            HttpcErrorNotModified,
            HttpcErrorProxyInvalidResponse,
            HttpcErrorProxyConnectionRefused,
            HttpcErrorProxyAuthenticationRequired,
            HttpcErrorProxyRequestTimeout,
            HttpcErrorProxyConnectionFailed,
            HttpcErrorMovedTemporarily,
            HttpcErrorMovedPermanently,
            HttpcErrorAuthenticationRequired,
            HttpcErrorPaymentRequired,
            HttpcErrorMethodNotSupported,
            HttpcErrorResourceConflict,
            HttpcErrorResourceRequired,
            HttpcErrorInvalidVariableName,
            HttpcErrorInvalidVariableValue,
            HttpcErrorInvalidHeaderValue,
            HttpcErrorInvalidCredentials,
            HttpcErrorServerException,
            HttpcErrorResourceNotImplemented,
            HttpcErrorGatewayNotResponding,
            HttpcErrorServiceNotAvailable,
            HttpcErrorProtocolNotSupported,
            HttpcErrorSchemeNotSupported
        }
    }
}
