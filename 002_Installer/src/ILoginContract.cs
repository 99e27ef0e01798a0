using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.ServiceModel.Description;

[ServiceContract(Namespace="http://beldabex.com/Licensing/LoginService", ConfigurationName="ILoginService")]
[GeneratedCode("System.ServiceModel", "4.0.0.0")]
public interface ILoginContract
{
  [OperationContract(ProtectionLevel = System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://beldabex.com/Licensing/LoginService/ILoginService/Ping", ReplyAction="http://beldabex.com/Licensing/LoginService/ILoginService/PingResponse")]
  int Ping(int Data);
  [OperationContract(ProtectionLevel = System.Net.Security.ProtectionLevel.EncryptAndSign, AsyncPattern=true, Action="http://beldabex.com/Licensing/LoginService/ILoginService/Ping", ReplyAction="http://beldabex.com/Licensing/LoginService/ILoginService/PingResponse")]
  IAsyncResult BeginPing(int Data, AsyncCallback callback, object asyncState);

  int EndPing(IAsyncResult result);
      
  [OperationContract(ProtectionLevel = System.Net.Security.ProtectionLevel.EncryptAndSign, Action="http://beldabex.com/Licensing/LoginService/ILoginService/Login", ReplyAction="http://beldabex.com/Licensing/LoginService/ILoginService/LoginResponse")]
  string Login(string Data);
  [OperationContract(ProtectionLevel = System.Net.Security.ProtectionLevel.EncryptAndSign, AsyncPattern=true, Action="http://beldabex.com/Licensing/LoginService/ILoginService/Login", ReplyAction="http://beldabex.com/Licensing/LoginService/ILoginService/LoginResponse")]
  IAsyncResult BeginLogin(string Data, AsyncCallback callback, object asyncState);

  string EndLogin(IAsyncResult result);
}
