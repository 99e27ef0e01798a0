extern alias Installer;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Authentication;
using System.ServiceModel;
using ComponentPro.Net;
using SocketTools;
using Xunit;

public class ExceptionReportTests
{
    [Fact]
    public void FtpFailureShowsStatusReplyAndInnerException()
    {
        FtpException failure = new FtpException("login refused", NetworkExceptionStatus.ProtocolError,
            new FtpResponse(534, "Policy requires SSL", "534 Policy requires SSL"), 1024, new IOException("control connection closed"));

        string report = ExceptionFormatter.DescribeFtpException(failure, null);

        Assert.Contains("[ExceptionStatus]     ProtocolError", report);
        Assert.Contains("[TransFul]     1024", report);
        Assert.Contains("[Code]     534", report);
        Assert.Contains("control connection closed", report);
        // a named reply code wins over the status; an unnamed one leaves the status's code
        Assert.Equal(ErrorCode2.g3, ExceptionFormatter.Classify(failure));
        Assert.Equal(ErrorCode2.ProtocolError, ExceptionFormatter.Classify(
            new FtpException("x", NetworkExceptionStatus.ProtocolError, new FtpResponse(530, "Not logged in", null))));
        Assert.Equal(ErrorCode2.Timeout, ExceptionFormatter.Classify(new FtpException("x", NetworkExceptionStatus.Timeout, null)));
    }

    [Fact]
    public void ProxyFailureShowsStatusAndSocketErrorAndKeepsTheProxyCode()
    {
        ProxySocketException failure = new ProxySocketException("proxy refused the credentials",
            ProxySocketExceptionStatus.ProxyAuthenticationFailed, 10061, new SocketException(10061));

        string report = ExceptionFormatter.DescribeProxySocketException(failure, null);

        Assert.Contains("Status: ProxyAuthenticationFailed", report);
        Assert.Contains("SocketError: 10061", report);
        Assert.Contains("ConnectionRefused", report);
        // the refused connection below does not hide what the proxy said
        Assert.Equal(ErrorCode2.ProxyAuthenticationFailed, ExceptionFormatter.Classify(failure));
    }

    [Fact]
    public void TlsFailureIsClassifiedByItsStatusAndShowsTheInnerException()
    {
        TlsException failure = new TlsException("handshake failed", NetworkExceptionStatus.ConnectionClosed,
            new AuthenticationException("certificate rejected"));

        string report = ExceptionFormatter.FormatException(failure);

        Assert.Contains("handshake failed", report);
        Assert.Contains("ComponentPro.Net.TlsException", report);
        Assert.Contains("certificate rejected", report);
        Assert.Equal(ErrorCode2.ConnectionClosed, ExceptionFormatter.Classify(failure));
    }

    [Fact]
    public void SocketFailureShowsItsErrorCodesAndMapsTheWinsockNumber()
    {
        SocketException failure = new SocketException(10061);

        string report = ExceptionFormatter.FormatSocketException(failure, null);

        Assert.Contains("10061", report);
        Assert.Contains("ConnectionRefused", report);
        Assert.Equal(ErrorCode2.ai, ExceptionFormatter.Classify(failure));
        Assert.Equal(ErrorCode2.b5, ExceptionFormatter.Classify(new SocketException(12345)));
    }

    [Fact]
    public void HttpClientFailureShowsErrorCodeNumberAndInnerException()
    {
        HttpClientException failure = new HttpClientException("could not connect",
            HttpClient.ErrorCode.HttpcErrorConnectionRefused, 10060, new IOException("no route"));

        string report = ExceptionFormatter.FormatHttpClient(failure, null);

        Assert.Contains("HttpcErrorConnectionRefused", report);
        Assert.Contains("10060", report);
        Assert.Contains("no route", report);
        Assert.Equal(ErrorCode2.ah, ExceptionFormatter.Classify(
            new HttpClientException("x", HttpClient.ErrorCode.HttpcErrorOperationTimedOut, 10060)));
        Assert.Equal(ErrorCode2.b5, ExceptionFormatter.Classify(
            new HttpClientException("x", HttpClient.ErrorCode.HttpcErrorServerException, 500)));
    }

    [Fact]
    public void WcfFailuresShowTheFaultAndTakeTheirCodeFromTheChain()
    {
        FaultException fault = new FaultException(new FaultReason("server busy"),
            FaultCode.CreateSenderFaultCode("Busy", "urn:updates"));

        string report = ExceptionFormatter.DescribeFault(fault, null);

        Assert.Contains("server busy", report);
        Assert.Contains("Sender", report);
        Assert.Contains("Busy", report);
        Assert.Contains("channel faulted", ExceptionFormatter.FormatCommunication(
            new CommunicationException("channel faulted", new IOException("pipe broken")), null));
        Assert.Contains("pipe broken", ExceptionFormatter.FormatCommunication(
            new CommunicationException("channel faulted", new IOException("pipe broken")), null));
        // a communication failure over a closed connection, and a status code "(nnn)" in a protocol error
        Assert.Equal(ErrorCode2.ch, ExceptionFormatter.Classify(new CommunicationException("x",
            new WebException("closed", WebExceptionStatus.ConnectionClosed))));
        Assert.Equal(ErrorCode2.gl, ExceptionFormatter.Classify(
            new ProtocolException("The remote server returned an error: (404) Not Found.")));
        Assert.Equal(ErrorCode2.gt, ExceptionFormatter.Classify(
            new WebException("The remote server returned an error: (503) Server Unavailable.", null, WebExceptionStatus.ProtocolError, null)));
    }

    [Fact]
    public void NestedFailureShowsEveryLevelAndTheContextOnlyInTheDetailedReport()
    {
        Exception failure = new TargetInvocationException(new InvalidOperationException("update step failed", new SocketException(10060)));

        string report = ExceptionFormatter.FormatException(failure);
        string detailed = ExceptionFormatter.BuildExceptionReport(failure, "while checking for updates", ExceptionFormatter.ReportDetail.Detailed);
        string summary = ExceptionFormatter.BuildExceptionReport(failure, "while checking for updates", ExceptionFormatter.ReportDetail.Summary);

        Assert.Contains("update step failed", report);
        Assert.Contains("10060", report);
        Assert.Contains("TimedOut", report);
        Assert.Contains("while checking for updates", detailed);
        Assert.DoesNotContain("while checking for updates", summary);
        Assert.Contains("update step failed", summary);
        // the innermost failure gives the code
        Assert.Equal(ErrorCode2.ah, ExceptionFormatter.Classify(failure));
    }

    [Fact]
    public void MessageBoxTextsCarryTheMessageAndItsInnerException()
    {
        Exception failure = new InvalidOperationException("update failed", new IOException("disk full"));

        string unhandled = ExceptionFormatter.FormatUnhandledException(new UnhandledExceptionEventArgs(failure, false));
        string critical = ExceptionFormatter.FormatCriticalMessage(new Installer::UtilityCommon.CriticalMessageException("licence server refused"), null);

        Assert.Contains("update failed", unhandled);
        Assert.Contains("disk full", unhandled);
        Assert.Contains("licence server refused", critical);
    }
}
