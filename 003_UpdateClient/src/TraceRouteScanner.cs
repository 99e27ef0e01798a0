/*
 * Runs an ICMP route trace to a host with ComponentPro's TraceRouteClient and keeps each reply as
 * an ItemDescriptor in Hops. RunTrace resets the instance state, wires the client's events and
 * blocks in Tracert while OnReplyReceived adds hops and writes log entries. Every log entry goes
 * through RaiseLog to the static TraceProgress event, so each subscriber hears every instance.
 */
using System;
using System.Collections;
using System.Threading;
using ComponentPro.Net;

[Serializable]
public class TraceRouteScanner
{
	public delegate void TraceCallback(object sender, LogEntry entry);

	private ArrayList hops;

	private string statusText;

	private static string prefix;

	private static TraceCallback traceProgress;

	static TraceRouteScanner()
	{
		prefix = Localizer.b("", 15);
	}

	public TraceRouteScanner()
	{
		this.Hops = new ArrayList();
		this.StatusText = null;
	}

	public bool RunTrace(string host)
	{
		try
		{
			// A fresh list on each run keeps hops from an earlier trace out of this one.
			this.Hops = new ArrayList();
			this.StatusText = "";
			if (!string.IsNullOrEmpty(host))
			{
				TraceRouteClient traceRouteClient = new TraceRouteClient();
				traceRouteClient.Timeout = 3000;
				traceRouteClient.MaxHops = 15;
				traceRouteClient.HopStarting += this.OnHopStarting;
				traceRouteClient.ReplyReceived += this.OnReplyReceived;
				traceRouteClient.ReplyPacketReceived += this.OnReplyPacketReceived;
				// True only when both the client's result count and the hops recorded by
				// OnReplyReceived stay below the 15-hop limit; for example, 15 recorded hops gives
				// false.
				return traceRouteClient.Tracert(host).Count < 15 && this.Hops.Count < 15;
			}
			// A null or empty host skips the trace and falls through to return false.
			this.StatusText = "目标主机地址为空";
		}
		catch (TraceRouteException ex)
		{
			this.StatusText = ex.Message;
			this.LogFrom(null, prefix + "路由跟踪失败、或系统已禁止ICMP偵测封包" + ex.Message);
		}
		catch (Exception ex2)
		{
			this.StatusText = ex2.Message;
			this.LogFrom(null, prefix + "路由跟踪失败、或系统已禁止ICMP偵测封包" + ex2.Message);
		}
		return false;
	}

	private void OnHopStarting(object sender, TraceRouteHopStartingEventArgs e)
	{
	}

	private void OnReplyPacketReceived(object sender, TraceRouteReplyPacketReceivedEventArgs e)
	{
	}

	private void OnReplyReceived(object sender, TraceRouteReplyReceivedEventArgs e)
	{
		try
		{
			TraceRouteReply reply = e.Reply;
			// A reply without data adds nothing to Hops.
			if (reply == null)
			{
				return;
			}
			string item;
			if (!string.IsNullOrEmpty(reply.HostName))
			{
				item = reply.HostName;
			}
			else
			{
				item = "";
			}
			string item2;
			if (reply.Host != null)
			{
				item2 = reply.Host.ToString();
			}
			else
			{
				item2 = Localizer.b("", 19);
			}
			if (reply.HostName != null)
			{
				this.LogInfo(string.Concat(new string[]
				{
					prefix,
					reply.Hop.ToString(),
					"、",
					(reply.Host == null) ? null : reply.Host.ToString(),
					" [",
					reply.HostName
				}));
			}
			else
			{
				this.LogInfo(prefix + reply.Hop.ToString() + "、" + ((reply.Host == null) ? null : reply.Host.ToString()));
			}
			// Stores the hop number, the address text (or the fallback text when Host is null) and
			// the host name (an empty string when absent).
			this.Hops.Add(new ItemDescriptor(reply.Hop, item2, item));
		}
		catch
		{
		}
	}

	public ArrayList Hops
	{
		get
		{
			return this.hops;
		}
		private set
		{
			this.hops = value;
		}
	}

	private string StatusText
	{
		set
		{
			this.statusText = value;
		}
	}

	public static event TraceCallback TraceProgress
	{
		add
		{
			TraceCallback previous;
			// Lock-free subscribe: the compare-exchange is retried until no other thread changed
			// the field between the read and the swap.
			TraceCallback current = traceProgress;
			do
			{
				previous = current;
				current = Interlocked.CompareExchange<TraceCallback>(ref traceProgress, (TraceCallback)Delegate.Combine(previous, value), previous);
			}
			while (current != previous);
		}
		remove
		{
			TraceCallback previous;
			TraceCallback current = traceProgress;
			do
			{
				previous = current;
				current = Interlocked.CompareExchange<TraceCallback>(ref traceProgress, (TraceCallback)Delegate.Remove(previous, value), previous);
			}
			while (current != previous);
		}
	}

	protected void RaiseLog(LogEntry entry)
	{
		try
		{
			// The local copy stops a concurrent unsubscribe from nulling the handler between the
			// check and the call; any exceptions thrown by handlers are swallowed below.
			TraceCallback handler = traceProgress;
			if (handler != null && entry != null)
			{
				handler(this, entry);
			}
		}
		catch
		{
		}
	}

	protected void Log(LogEntry entry)
	{
		this.RaiseLog(entry);
	}

	protected void LogInfo(string message)
	{
		this.Log(new LogEntry(LogLevel2.a, message));
	}

	protected void LogFrom(object source, string message)
	{
		this.Log(new LogEntry(source, LogLevel2.h, message));
	}
}
