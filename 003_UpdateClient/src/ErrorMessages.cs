/*
 * Turns an error code from the SocketTools HTTP client into a fixed English sentence that can be
 * shown to a user. The method is static and keeps no state. It looks up the code in a single
 * switch, so the result depends only on the code passed in. Codes the switch does not list give
 * null, so callers must handle a null result. The instance field is separate from this lookup, and
 * the method never reads or writes it.
 */
using System;

/// <summary>
/// The class holds one static lookup method and one instance field. GetErrorMessage can be called
/// without creating an object, for example when an operation fails.
/// </summary>
public class ErrorMessages
{
    /// <summary>
    /// The NonSerialized attribute tells serializers that honor it to skip this field. The field is
    /// internal, so any code in the same assembly can set it, but only an ErrorMessages instance
    /// can hold it.
    /// </summary>
    [System.NonSerialized]
    internal string cachedMessage;

    /// <summary>
    /// Provides a string description for the specified HTTP client error code.
    /// </summary>
    public static string GetErrorMessage(SocketTools.HttpClient.ErrorCode errorCode)
    {
        // A C# enum variable can hold any value of its underlying integer type, not just its named
        // members. The switch therefore compares the argument against each listed member in turn
        // and returns the matching string literal. Anything that matches no case falls through to
        // the default branch.
        switch (errorCode)
        {
            // The success code maps to a real string rather than null. A null result can then only
            // mean the code is not listed, which lets callers tell "no error" apart from an
            // unknown code.
            case SocketTools.HttpClient.ErrorCode.HttpcErrorNone:
                return "No error";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorOperationCanceled:
                return "The blocking operation has been canceled";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorInvalidHandle:
                return "Invalid client handle";
            // The text describes an internal library failure rather than repeating the member
            // name. Callers that log the code should log the enum value as well as this text to
            // keep the exact cause.
            case SocketTools.HttpClient.ErrorCode.HttpcErrorAddressNotAvailable:
                return "Internal network library error";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorInvalidServerAddress:
                return "Invalid server address specified";
            // A connection that cannot be made at all is reported here. A name lookup failure is
            // reported separately as ServerHostNotFound, so the two causes give different
            // messages.
            case SocketTools.HttpClient.ErrorCode.HttpcErrorNetworkUnavailable:
                return "Unable to establish network connection";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorInvalidRequestMethod:
                return "Invalid request method specified";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorInvalidRequestScheme:
                return "Invalid request scheme specified";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorInvalidRequestProtocol:
                return "Invalid request protocol specified";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorInvalidRequestChunkSize:
                return "Invalid data block size specified";
            // Name resolution failures get their own message. The resolver failing to start at all
            // is a separate code, ResolverInitialize, further down.
            case SocketTools.HttpClient.ErrorCode.HttpcErrorServerHostNotFound:
                return "Unable to resolve the specified server name";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorLocalServiceNotFound:
                return "Internet services are not available";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorErrorOpenningFile:
                return "Unable to open specified file";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorFileFormatUnknown:
                return "Unable to determine format of the specified file";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorImageEngineInit:
                return "Unable to initialize the HTML imaging engine";
            // The two certificate codes are kept apart. This one is for a certificate that never
            // arrived, and the next is for a certificate the client received and then refused.
            case SocketTools.HttpClient.ErrorCode.HttpcErrorReceiveCertificate:
                return "Unable to receive the server certificate";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorRejectCertificate:
                return "Client rejected the server certificate";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorFileExists:
                return "The specified file already exists on the local system";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorInvalidCookieData:
                return "Invalid cookie data specified";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorCookieNotAccepted:
                return "Client rejected the server cookie";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorInvalidCacheFile:
                return "The specified local file cannot be connected with a remote file on the web server";
            // The message tells the user the transfer can only be restarted from the beginning. A
            // caller that resumes partial downloads can use this code to decide to download the
            // whole file again.
            case SocketTools.HttpClient.ErrorCode.HttpcErrorDownloadNotResumable:
                return "The remote file can only be downloaded from the beginning";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorCreateFileMapping:
                return "Unable to create file mapping object";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorMapFileView:
                return "Unable to map file into memory";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorHostAuthenticationFailed:
                return "Unable to authenticate the specified server";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorNoRemoteResource:
                return "No resource specified";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorNoLocalResource:
                return "No local file name specified";
            // Form data over the request size limit is reported here. The text does not give the
            // limit, so a caller wanting to show the size must get it elsewhere.
            case SocketTools.HttpClient.ErrorCode.HttpcErrorFormTooLarge:
                return "Form data exceeds maximum request size";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorInsufficientMemory:
                return "Unable to allocate resources needed by the client";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorInvalidParameter:
                return "Invalid parameter has been passed to a method";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorResolverInitialize:
                return "Unable to initialize to the host name resolver";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorOperationNotBlocking:
                return "The requested operation was not blocking";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorInternalFailure:
                return "An unexpected internal error occurred in the HTTP protocol library";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorOperationFailed:
                return "The requested operation exited with an internal error";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorCommandFailed:
                return "HTTP command returned a failure response";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorInvalidCommand:
                return "The HTTP command is invalid or not supported by the server";
            // This is the only listed member named as a warning. Like the success code, it still
            // gets a string. A non-null result therefore does not by itself mean the operation
            // failed, so callers should compare the code rather than test the string.
            case SocketTools.HttpClient.ErrorCode.HttpcWarningCommandIssued:
                return "HTTP command was issued, but operation is not complete";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorInvalidAddress:
                return "Invalid network address specified";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorInvalidServerPort:
                return "Invalid server port specified";
            // This covers a timeout on the direct connection. A timeout while waiting for a proxy
            // has its own code, ProxyRequestTimeout, so callers can tell which hop stalled.
            case SocketTools.HttpClient.ErrorCode.HttpcErrorOperationTimedOut:
                return "The operation has timed out";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorConnectionDropped:
                return "The connection to the server has been dropped";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorConnectionRefused:
                return "The server is not currently accepting connections from this client";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorNotConnection:
                return "The client is not connected to the server";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorNetworkReset:
                return "Network connection has been reset";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorNetworkShutdown:
                return "Network connection has been shutdown";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorCreateSocket:
                return "Unable to allocate a network socket";
            // Both this text and the unsupported-protocol text name Windows Sockets. They come
            // from the socket layer under the HTTP client, not from the server's response.
            case SocketTools.HttpClient.ErrorCode.HttpcErrorSocketBlocked:
                return "Windows Sockets has been unable to allocate resources for the client";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorSocketError:
                return "An internal socket error has occurred";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorPermissionDenied:
                return "The operating system denied access to the specified socket address";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorUnsupportedProtocol:
                return "Windows Sockets does not support the specified network protocol";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorSocketBufferSize:
                return "Operation requires larger socket buffer size than currently specified";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorUnavailableResource:
                return "Server resource cannot currently be accessed or is temporarily unavailable";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorInvalidResourceName:
                return "Invalid server resource name specified";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorInvalidResourcePath:
                return "Invalid server resource path specified";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorMaximumRequests:
                return "Maximum number of requests for this client session has been exceeded";
            // From here the codes describe what the server said in its reply: forbidden, not
            // found, expired, or not modified. They are not local or network failures, so retrying
            // the same request unchanged is likely to give the same code.
            case SocketTools.HttpClient.ErrorCode.HttpcErrorAccessForbidden:
                return "The server has refused to authorize this operation";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorResourceNotFound:
                return "The server resource could not be found";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorResourceExpired:
                return "The requested context has expired and is no longer available";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorNotModified:
                return "The requested resource has not been modified since the last request";
            // The five proxy codes are grouped together. Their texts cover an invalid reply, a
            // refusal, required authentication, a timeout, and a failed connection to the proxy.
            case SocketTools.HttpClient.ErrorCode.HttpcErrorProxyInvalidResponse:
                return "The proxy server returned an invalid response";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorProxyConnectionRefused:
                return "The proxy server refused the specified operation";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorProxyAuthenticationRequired:
                return "The proxy server requires authentication before it can be used";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorProxyRequestTimeout:
                return "The client session has timed out while waiting for the proxy server";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorProxyConnectionFailed:
                return "The client could not establish a connection to the proxy server";
            // The two moved codes differ only in "temporarily" and "permanently". Their text does
            // not include the new location, so a caller that follows redirects has to read it from
            // the response itself.
            case SocketTools.HttpClient.ErrorCode.HttpcErrorMovedTemporarily:
                return "The requested resource is temporarily located at a different local URI";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorMovedPermanently:
                return "The requested resource is permanently located at a different local URI";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorAuthenticationRequired:
                return "The client is not authorized to access the requested resource";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorPaymentRequired:
                return "The client is required to make a payment to use the requested resource";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorMethodNotSupported:
                return "The request method is not allowed for the specified resource";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorResourceConflict:
                return "The resource cannot currently be modified due to a resource conflict";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorResourceRequired:
                return "The server requires that the resource length be included with the request";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorInvalidVariableName:
                return "Invalid variable name specified";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorInvalidVariableValue:
                return "Invalid variable value specified";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorInvalidHeaderValue:
                return "Invalid header value specified";
            // Credentials that are wrong or expired are reported here. The earlier
            // AuthenticationRequired code is for a request made without the authorization it
            // needs.
            case SocketTools.HttpClient.ErrorCode.HttpcErrorInvalidCredentials:
                return "The client credentials are invalid or have expired";
            // The codes from here on are server-side failures: an exception, a missing
            // implementation, a gateway problem, an unavailable service, or an unsupported
            // protocol or scheme.
            case SocketTools.HttpClient.ErrorCode.HttpcErrorServerException:
                return "The server encountered an unexpected error and can not complete the request";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorResourceNotImplemented:
                return "The server does not have the requested resource and may not be acquired in the future";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorGatewayNotResponding:
                return "An upstream gateway did not receive a valid response from another gateway or server";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorServiceNotAvailable:
                return "The server is currently unable to handle the request due to a temporary service or network condition";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorProtocolNotSupported:
                return "The server does not supported the specified HTTP protocol";
            case SocketTools.HttpClient.ErrorCode.HttpcErrorSchemeNotSupported:
                return "The server does not supported the specified resource scheme";
            // Any value with no case above, such as an integer cast to ErrorCode that matches no
            // listed member, returns null. Calling a member on the result, such as Length, would
            // then throw a NullReferenceException. Callers should check for null before using the
            // string.
            default:
                return null;
        }
    }
}
