/*
 * Runs a ping-based health check over a PingServiceClient. CreateChannel calls Open to clear
 * earlier state, builds a client from the given binding and address, stores it as Channel, and can
 * install a custom server-certificate validator. CreateResult then sends 1 and expects 2 back. A
 * reply of 2 maps to Code0, and each failure is recorded as the pending exception, reported, and
 * mostly turned into a code by ExceptionFormatter. The client lives in a static field, so all
 * instances use the most recently created channel, and CreateResult needs CreateChannel to have
 * run first.
 */
using System;
using System.IdentityModel.Selectors;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;

public class ServiceClient : ServiceClientBase
{
  /// <summary>
  /// Open sets this to null and CreateChannel replaces it, for every instance at once.
  /// </summary>
  private static PingServiceClient client;
  [NonSerialized]
  internal string endpointLabel;

  public ServiceClient(ClientSettings A_0, ClientContext A_1, string A_2)
    : base(A_1)
  {
    this.TransportKind = A_0;
    this.AddressTemplate = A_2;
    this.AddressValue = Logger.Decode("", 16);
  }

  public override ICommunicationObject CreateChannel(Binding A_0, EndpointAddress A_1)
  {
    this.Open();
    ServiceClient.client = new PingServiceClient(A_0, A_1);
    this.Channel = (ICommunicationObject) ServiceClient.client;
    ServiceClientBase.Reset();
    // When Config.m() returns true, certificate checking is set to Custom and handed to an
    // ExpectedCertificateValidator built from Hints, ServiceName and Aliases. Otherwise the
    // default validation mode is left in place.
    if (this.Config.m())
    {
      this.RegisterCertificateCallback();
      ServiceClient.client.ClientCredentials.ServiceCertificate.Authentication.CertificateValidationMode = X509CertificateValidationMode.Custom;
      ServiceClient.client.ClientCredentials.ServiceCertificate.Authentication.CustomCertificateValidator = (X509CertificateValidator) new ExpectedCertificateValidator(this.Hints, this.ServiceName, this.Aliases);
    }
    return (ICommunicationObject) ServiceClient.client;
  }

  public override void Open()
  {
    ServiceClient.client = (PingServiceClient) null;
    this.Channel = (ICommunicationObject) null;
  }

  public override ErrorCode2 CreateResult()
  {
    // The result starts as failure, so a ping that returns without throwing but with a wrong value
    // still reports Code23000.
    ErrorCode2 result = ErrorCode2.Code23000;
    // Clears any exception left from an earlier attempt, so only this call's failure is kept.
    base.SetPendingException((Exception) null);
    try
    {
      int value = 1;
      // The service must echo the value plus one: sending 1 must give 2. A reply of 1 or 3 leaves
      // Code23000.
      if (ServiceClient.client.Ping(value) == value + 1)
        result = ErrorCode2.Code0;
    }
    catch (NullReferenceException ex)
    {
      // This happens, for example, when CreateChannel has not run and client is null. This handler
      // reports but does not classify, so the result stays Code23000.
      this.SetPendingException((Exception) ex);
      ServiceClientBase.ReportWithSender(null, Logger.Decode("", 10));
      ServiceClientBase.ReportWithSender(null, ExceptionFormatter.FormatException((Exception) ex, (string) null));
    }
    catch (EndpointNotFoundException ex)
    {
      this.SetPendingException((Exception) ex);
      ServiceClientBase.ReportWithSender(null, ExceptionFormatter.FormatEndpointNotFound(ex, (string) null));
      result = ExceptionFormatter.ClassifyException((Exception) ex);
    }
    catch (ProtocolException ex)
    {
      this.SetPendingException((Exception) ex);
      ServiceClientBase.ReportWithSender(null, ExceptionFormatter.Describe(ex, (string) null));
      result = ExceptionFormatter.ClassifyException((Exception) ex);
    }
    catch (TimeoutException ex)
    {
      this.SetPendingException((Exception) ex);
      ServiceClientBase.ReportWithSender(null, ExceptionFormatter.FormatTimeoutWithSource(ex, (string) null));
      result = ExceptionFormatter.ClassifyException((Exception) ex);
    }
    catch (MessageSecurityException ex)
    {
      this.SetPendingException((Exception) ex);
      ServiceClientBase.ReportWithSender(null, ExceptionFormatter.FormatCommunication((CommunicationException) ex, (string) null));
      result = ExceptionFormatter.ClassifyException((Exception) ex);
    }
    catch (InvalidOperationException ex)
    {
      this.SetPendingException((Exception) ex);
      ServiceClientBase.ReportWithSender(null, ExceptionFormatter.FormatInvalidOperation(ex, (string) null));
      result = ExceptionFormatter.ClassifyException((Exception) ex);
    }
    catch (ArgumentException ex)
    {
      this.SetPendingException((Exception) ex);
      ServiceClientBase.ReportWithSender(null, ExceptionFormatter.FormatArgument(ex, (string) null));
      result = ExceptionFormatter.ClassifyException((Exception) ex);
    }
    catch (SecurityNegotiationException ex)
    {
      this.SetPendingException((Exception) ex);
      ServiceClientBase.ReportWithSender(null, ExceptionFormatter.Describe(ex, (string) null));
      result = ExceptionFormatter.ClassifyException((Exception) ex);
    }
    catch (Exception ex)
    {
      // The catch-all means CreateResult never throws; any other exception is recorded, reported
      // and classified in the same way as those above.
      this.SetPendingException(ex);
      ServiceClientBase.ReportWithSender(null, ExceptionFormatter.FormatException(ex, (string) null));
      result = ExceptionFormatter.ClassifyException(ex);
    }
    return result;
  }
}
