// Stands in for the HTTP client of the commercial Catalyst SocketTools .NET library (no package is served):
// the members this product calls. Connect checks that the server answers on its port; GetFile and GetFileSize
// make the real requests over HttpWebRequest. The library's runtime licence stays in force: this stand-in can
// verify no runtime key, so Initialize refuses every key and an uninitialized client connects nowhere.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace SocketTools
{
    public class HttpClient
    {
        private string host;
        private int port;
        private bool initialized;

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

        // the host may be given as a URL
        public bool Connect(string hostName, int serverPort)
        {
            if (!initialized)
                return Fail(ErrorCode.HttpcErrorInvalidHandle, 0, new InvalidOperationException("the client has no valid runtime licence"));
            Uri url;
            if (Uri.TryCreate(hostName, UriKind.Absolute, out url) && url.Scheme.StartsWith("http"))
                hostName = url.Host;
            try
            {
                using (TcpClient probe = new TcpClient())
                {
                    probe.Connect(hostName, serverPort);
                }
            }
            catch (SocketException ex)
            {
                return Fail(ex.SocketErrorCode == SocketError.ConnectionRefused ? ErrorCode.HttpcErrorConnectionRefused : ErrorCode.HttpcErrorServerHostNotFound, ex.ErrorCode, ex);
            }
            host = hostName;
            port = serverPort;
            IsConnected = true;
            LastError = ErrorCode.HttpcErrorNone;
            return true;
        }

        public void Disconnect()
        {
            IsConnected = false;
        }

        public bool GetFile(string localFile, string remoteFile)
        {
            long done = 0;
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)CreateRequest(remoteFile, "GET").GetResponse())
                using (Stream input = response.GetResponseStream())
                using (FileStream output = File.Create(localFile))
                {
                    long total = response.ContentLength;
                    byte[] buffer = new byte[8192];
                    for (int read; (read = input.Read(buffer, 0, buffer.Length)) > 0; )
                    {
                        output.Write(buffer, 0, read);
                        done += read;
                        if (OnProgress != null)
                            OnProgress(this, new ProgressEventArgs(done, total));
                    }
                }
            }
            catch (WebException ex)
            {
                return Fail(ex);
            }
            LastError = ErrorCode.HttpcErrorNone;
            return true;
        }

        public bool GetFileSize(string remoteFile, ref int fileSize)
        {
            try
            {
                using (WebResponse response = CreateRequest(remoteFile, "HEAD").GetResponse())
                    fileSize = (int)response.ContentLength;
            }
            catch (WebException ex)
            {
                return Fail(ex);
            }
            return true;
        }

        private WebRequest CreateRequest(string remoteFile, string method)
        {
            if (!IsConnected)
                throw new HttpClientException("not connected", ErrorCode.HttpcErrorNotConnection, 10057);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create((Secure ? "https://" : "http://") + host + ":" + port + "/" + remoteFile.TrimStart('/'));
            request.Method = method;
            request.KeepAlive = KeepAlive;
            request.Timeout = Timeout * 1000;
            if (!string.IsNullOrEmpty(UserName))
                request.Credentials = new NetworkCredential(UserName, Password);
            request.Proxy = null;
            if (!string.IsNullOrEmpty(ProxyHost) && ProxyType == HttpProxyType.Http)
                request.Proxy = new WebProxy(ProxyHost, ProxyPort) { Credentials = new NetworkCredential(ProxyUser, ProxyPassword) };
            return request;
        }

        private bool Fail(WebException ex)
        {
            HttpWebResponse response = ex.Response as HttpWebResponse;
            if (response == null)
            {
                SocketException socket = ex.InnerException as SocketException;
                return Fail(ex.Status == WebExceptionStatus.Timeout ? ErrorCode.HttpcErrorOperationTimedOut : ErrorCode.HttpcErrorConnectionDropped, socket != null ? socket.ErrorCode : 10053, ex);
            }
            int status = (int)response.StatusCode;
            response.Close();
            return Fail(status == 404 ? ErrorCode.HttpcErrorResourceNotFound : status == 401 ? ErrorCode.HttpcErrorAuthenticationRequired : status == 403 ? ErrorCode.HttpcErrorAccessForbidden : ErrorCode.HttpcErrorServerException, status, ex);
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
