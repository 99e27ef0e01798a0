using System;
using System.ServiceModel;

// The update-admin web service's contract, as the ServiceClient reference calls it.
[ServiceContract(ConfigurationName = "UpdateAdmin.IService")]
public interface IService
{
	[OperationContract]
	int Ping(int Data);

	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginPing(int Data, AsyncCallback callback, object asyncState);

	int EndPing(IAsyncResult result);

	[OperationContract]
	string Query(string Data);

	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginQuery(string Data, AsyncCallback callback, object asyncState);

	string EndQuery(IAsyncResult result);

	[OperationContract]
	string Command(string Data);

	[OperationContract(AsyncPattern = true)]
	IAsyncResult BeginCommand(string Data, AsyncCallback callback, object asyncState);

	string EndCommand(IAsyncResult result);
}
