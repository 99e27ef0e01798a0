using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Xunit;

public class ExceptionFormatterTests
{
    [Fact]
    public void ChainShowsEveryLevelsMessageAtBothDetailLevels()
    {
        Exception chain = new Exception("outer failure",
            new InvalidOperationException("middle failure", new ArgumentException("inner failure", "path")));

        string detailed = ExceptionFormatter.FormatExceptionChain(chain, "while saving", ExceptionFormatter.DetailLevel.Detailed);
        string summary = ExceptionFormatter.FormatExceptionChain(chain, "while saving", ExceptionFormatter.DetailLevel.Summary);

        foreach (string text in new[] { detailed, summary })
        {
            Assert.Contains("outer failure", text);
            Assert.Contains("middle failure", text);
            Assert.Contains("inner failure", text);
        }
        Assert.Contains("while saving", detailed);
        Assert.DoesNotContain("while saving", summary);
    }

    [Fact]
    public void WcfFailuresAreReportedWithTheirFaultDetails()
    {
        Exception chain = new EndpointNotFoundException("no endpoint listening",
            new FaultException(new FaultReason("fault reason"), FaultCode.CreateSenderFaultCode("Busy", "urn:test")));

        string report = ExceptionFormatter.FormatException(chain);

        Assert.Contains("Message: no endpoint listening", report);
        Assert.Contains("Message: fault reason", report);
        Assert.Contains("IsSenderFault: True", report);
        Assert.Contains("Name: Sender", report);
    }

    [Fact]
    public void SocketExceptionIsReportedWithItsErrorCodesAndClassified()
    {
        SocketException refused = new SocketException((int)SocketError.ConnectionRefused);

        string report = ExceptionFormatter.FormatException(new Exception("connect", refused));

        Assert.Contains("connect", report);
        Assert.Contains("SocketErrorCode: ConnectionRefused", report);
        Assert.Contains("ErrorCode: 10061", report);
        Assert.Equal(ErrorCode2.Code10061, ExceptionFormatter.ClassifyException(refused));
        Assert.StartsWith("[10061] The server could not be reached.", PathSettings.DescribeCode(ErrorCode2.Code10061));
    }

    [Fact]
    public void WebExceptionIsReportedWithTheServersStatusAndClassifiedByIt()
    {
        HttpListener listener = null;
        string prefix = null;
        for (int port = 18431; listener == null; port++)
        {
            try
            {
                prefix = "http://localhost:" + port + "/";
                listener = new HttpListener();
                listener.Prefixes.Add(prefix);
                listener.Start();
            }
            catch (Exception)
            {
                listener = null;
            }
        }
        Thread server = new Thread(() =>
        {
            HttpListenerContext context = listener.GetContext();
            context.Response.StatusCode = 404;
            context.Response.Close();
        });
        server.Start();
        WebException failure = null;
        try
        {
            WebRequest.Create(prefix + "missing").GetResponse().Close();
        }
        catch (WebException ex)
        {
            failure = ex;
        }
        finally
        {
            server.Join(5000);
            listener.Close();
        }

        string report = ExceptionFormatter.FormatException(failure);

        Assert.Contains(failure.Message, report);
        Assert.Contains("Status: ProtocolError", report);
        Assert.Contains("StatusCode: NotFound (404)", report);
        Assert.Equal(ErrorCode2.Code26404, ExceptionFormatter.ClassifyException(failure));
    }
}
