using System.ServiceModel;
using System.Net.Security;
using System.IdentityModel.Selectors;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Schema;

using System;

[System.Diagnostics.DebuggerStepThrough()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public class PingClient2 : System.ServiceModel.ClientBase<IPingContract>, IPingContract {
	[System.NonSerializedAttribute()]
	internal System.String Label;
	public PingClient2() {
	}

	public PingClient2(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : base(binding, remoteAddress) {
	}

	public  System.Int32 Ping(System.Int32 Data) {
		return base.Channel.Ping(Data);
	}

	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
	public System.IAsyncResult BeginPing(System.Int32 Data, System.AsyncCallback callback, object asyncState) {
		return base.Channel.BeginPing(Data, callback, asyncState);
	}

	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
	public System.Int32 EndPing(System.IAsyncResult result) {
		return base.Channel.EndPing(result);
	}
}
