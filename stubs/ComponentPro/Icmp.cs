// Stands in for the ICMP echo client of the commercial ComponentPro Ultimate networking libraries (namespace
// ComponentPro.Net; no package is served): IcmpClient and its reply, over System.Net.NetworkInformation.Ping.
using System.Net.NetworkInformation;

namespace ComponentPro.Net
{
	public class EchoReplyMessage
	{
		internal EchoReplyMessage(PingReply reply)
		{
			Address = reply.Address;
			RoundtripTime = reply.RoundtripTime;
		}

		public System.Net.IPAddress Address { get; private set; }

		public long RoundtripTime { get; private set; }
	}

	public class IcmpClient
	{
		private readonly string host;

		public IcmpClient(string host)
		{
			this.host = host;
			Timeout = 5000;
		}

		public int Timeout { get; set; }

		// sends count echo requests; the last reply, or IcmpException when none came back
		public EchoReplyMessage Echo(int count)
		{
			PingReply last = null;
			using (Ping ping = new Ping())
			{
				for (int i = 0; i < count; i++)
				{
					PingReply reply;
					try
					{
						reply = ping.Send(host, Timeout);
					}
					catch (PingException ex)
					{
						throw new IcmpException(ex.InnerException != null ? ex.InnerException.Message : ex.Message, NetworkExceptionStatus.NameResolutionFailure, ex);
					}
					if (reply.Status == IPStatus.Success)
					{
						last = reply;
					}
				}
			}
			if (last == null)
			{
				throw new IcmpException("No echo reply from " + host, NetworkExceptionStatus.Timeout);
			}
			return new EchoReplyMessage(last);
		}
	}
}
