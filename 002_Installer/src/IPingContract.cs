using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.ServiceModel.Description;

[ServiceContract(Namespace="http://beldabex.com/Licensing/PingService", ConfigurationName="IPingService")]
[GeneratedCode("System.ServiceModel", "4.0.0.0")]
public interface IPingContract
{
  [OperationContract(ProtectionLevel = System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://beldabex.com/Licensing/PingService/IPingService/Ping", ReplyAction="http://beldabex.com/Licensing/PingService/IPingService/PingResponse")]
  int Ping(int Data);
  [OperationContract(ProtectionLevel = System.Net.Security.ProtectionLevel.EncryptAndSign, AsyncPattern=true, Action="http://beldabex.com/Licensing/PingService/IPingService/Ping", ReplyAction="http://beldabex.com/Licensing/PingService/IPingService/PingResponse")]
  IAsyncResult BeginPing(int Data, AsyncCallback callback, object asyncState);

  int EndPing(IAsyncResult result);
}
