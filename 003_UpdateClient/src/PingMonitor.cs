/*
 * Sends an ICMP echo to an address and keeps the outcome in properties: success flags, the
 * measured time, and on failure the exception message plus a formatted description. Each Ping call
 * resets these before trying, so values never carry over from an earlier call.
 */
using System;
using System.Diagnostics;

public class PingMonitor
{
	#region Variables

	private string _address;
	private bool _succeeded;
	private bool _busy;
	private double _responseTime;
	private string _errorMessage;
	private string _status;
	[NonSerialized]
	internal string Messages;

	#endregion

	#region Properties

	public string Address { get { return _address; } private set { _address = value; } }
	public bool Succeeded { get { return _succeeded; } private set { _succeeded = value; } }
	public bool Busy { get { return _busy; } private set { _busy = value; } }
	private double ResponseTime { set { _responseTime = value; } }
	public string ErrorMessage { get { return _errorMessage; } private set { _errorMessage = value; } }
	public string Status { get { return _status; } private set { _status = value; } }

	#endregion

	#region Constructors

	public PingMonitor()
	{
		Address = "";
		Succeeded = false;
		Busy = false;
		ErrorMessage = null;
		Status = null;
	}

	#endregion

	#region Methods

	public void Ping(string address)
	{
		Ping(address, 3000);
	}

	public void Ping(string address, int timeout)
	{
		// Send the echo request. The "timeout" parameter sets how long
		// we will wait for a reply before giving up (in milliseconds)

		ComponentPro.Net.IcmpClient icmpClient;
		Stopwatch p;
		ComponentPro.Net.EchoReplyMessage response;

		Address = address;
		Succeeded = false;
		Busy = false;
		ResponseTime = -1;
		ErrorMessage = "";
		Status = null;

		// Shorter timeouts are raised, so a request for 1000 ms still waits 3000 ms.
		if ((timeout < 3000)) timeout = 3000;

		p = null;

		try
		{
			// A null or empty address returns with Succeeded false and an empty ErrorMessage, and
			// the finally block finds no stopwatch.
			if ((string.IsNullOrEmpty(address))) return;

			icmpClient = new ComponentPro.Net.IcmpClient(address);
			icmpClient.Timeout = timeout;

			p = new Stopwatch();
			p.Start();

			response = icmpClient.Echo(5);

			if ((response != null))
			{
				Succeeded = true;
				Busy = true;
				p.Stop();
				// The elapsed time is divided by 5, so 400 ms in total is stored as 80.
				ResponseTime = (p.ElapsedMilliseconds / 5d);
				// Nulling the stopwatch keeps the finally block from overwriting the divided time.
				p = null;
			}
		}
		catch (ComponentPro.Net.IcmpException e)
		{
			ErrorMessage = e.Message;
			Status = ExceptionFormatter.Describe(e, null);
		}
		catch (ComponentPro.Net.ProxySocketException e)
		{
			ErrorMessage = e.Message;
			Status = ExceptionFormatter.DescribeProxySocketException(e, null);
		}
		catch (System.Net.WebException e)
		{
			ErrorMessage = e.Message;
			Status = ExceptionFormatter.GetWebExceptionReport(e, null);
		}
		catch (System.Net.Sockets.SocketException e)
		{
			ErrorMessage = e.Message;
			Status = ExceptionFormatter.FormatSocketException(e, null);
		}
		catch (Exception e)
		{
			ErrorMessage = e.Message;
			Status = ExceptionFormatter.Describe(e, null);
		}
		finally
		{
			// Reached only when the stopwatch started but no reply came back or an exception was
			// thrown; the full, undivided time is then stored.
			if ((p != null) && (p.IsRunning))
			{
				p.Stop();
				ResponseTime = p.ElapsedMilliseconds;
			}
		}
	} //Ping

	#endregion
} //PingMonitor
