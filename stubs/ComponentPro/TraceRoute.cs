// Stands in for the trace-route client of the commercial ComponentPro Ultimate networking libraries (namespace
// ComponentPro.Net; no package is served): echo requests with a growing TTL over System.Net.NetworkInformation.Ping.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;

namespace ComponentPro.Net
{
	public class TraceRouteException : Exception
	{
		public TraceRouteException(string message, Exception innerException = null)
			: base(message, innerException)
		{
		}
	}

	public class TraceRouteReply
	{
		internal TraceRouteReply(int hop, IPAddress host, string hostName)
		{
			Hop = hop;
			Host = host;
			HostName = hostName;
		}

		public int Hop { get; private set; }

		// null when the hop did not answer in time
		public IPAddress Host { get; private set; }

		public string HostName { get; private set; }
	}

	public class TraceRouteHopStartingEventArgs : EventArgs
	{
		internal TraceRouteHopStartingEventArgs(int hop)
		{
			Hop = hop;
		}

		public int Hop { get; private set; }
	}

	public class TraceRouteReplyPacketReceivedEventArgs : EventArgs
	{
		internal TraceRouteReplyPacketReceivedEventArgs(int hop, IPStatus status)
		{
			Hop = hop;
			Status = status;
		}

		public int Hop { get; private set; }

		public IPStatus Status { get; private set; }
	}

	public class TraceRouteReplyReceivedEventArgs : EventArgs
	{
		internal TraceRouteReplyReceivedEventArgs(TraceRouteReply reply)
		{
			Reply = reply;
		}

		public TraceRouteReply Reply { get; private set; }
	}

	public class TraceRouteClient
	{
		public TraceRouteClient()
		{
			Timeout = 5000;
			MaxHops = 30;
		}

		public int Timeout { get; set; }

		public int MaxHops { get; set; }

		public event EventHandler<TraceRouteHopStartingEventArgs> HopStarting;

		public event EventHandler<TraceRouteReplyPacketReceivedEventArgs> ReplyPacketReceived;

		public event EventHandler<TraceRouteReplyReceivedEventArgs> ReplyReceived;

		// one reply per hop up to the host or MaxHops; TraceRouteException when the host does not resolve
		public List<TraceRouteReply> Tracert(string host)
		{
			IPAddress target;
			if (!IPAddress.TryParse(host, out target))
			{
				try
				{
					target = Dns.GetHostAddresses(host)[0];
				}
				catch (Exception ex)
				{
					throw new TraceRouteException("Cannot resolve host " + host + ": " + ex.Message, ex);
				}
			}
			List<TraceRouteReply> replies = new List<TraceRouteReply>();
			using (Ping ping = new Ping())
			{
				for (int hop = 1; hop <= MaxHops; hop++)
				{
					if (HopStarting != null)
					{
						HopStarting(this, new TraceRouteHopStartingEventArgs(hop));
					}
					PingReply answer;
					try
					{
						answer = ping.Send(target, Timeout, new byte[32], new PingOptions(hop, true));
					}
					catch (PingException ex)
					{
						throw new TraceRouteException(ex.InnerException != null ? ex.InnerException.Message : ex.Message, ex);
					}
					if (ReplyPacketReceived != null)
					{
						ReplyPacketReceived(this, new TraceRouteReplyPacketReceivedEventArgs(hop, answer.Status));
					}
					bool answered = answer.Status == IPStatus.Success || answer.Status == IPStatus.TtlExpired;
					TraceRouteReply reply = new TraceRouteReply(hop, answered ? answer.Address : null, answered ? HostNameOf(answer.Address) : null);
					replies.Add(reply);
					if (ReplyReceived != null)
					{
						ReplyReceived(this, new TraceRouteReplyReceivedEventArgs(reply));
					}
					if (answer.Status == IPStatus.Success)
					{
						break;
					}
				}
			}
			return replies;
		}

		private static string HostNameOf(IPAddress address)
		{
			try
			{
				return Dns.GetHostEntry(address).HostName;
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
