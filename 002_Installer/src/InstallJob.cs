using System;

// A patch component's command while it runs: the service it starts or stops, its process and start time.
public class InstallJob
{
	private string serviceName;

	private bool? serviceExists;

	private bool isStart;

	private bool isStop;

	private DateTime startTime;

	private int processId;

	public InstallJob(string serviceName, bool? serviceExists, bool isStart, bool isStop)
	{
		this.serviceName = serviceName;
		this.serviceExists = serviceExists;
		this.isStart = isStart;
		this.isStop = isStop;
	}

	public DateTime a()
	{
		return startTime;
	}

	public void a(DateTime value)
	{
		startTime = value;
	}

	public void a(int value)
	{
		processId = value;
	}

	public bool b()
	{
		return isStop;
	}

	public bool c()
	{
		return isStart;
	}

	public int d()
	{
		return processId;
	}

	public bool? e()
	{
		return serviceExists;
	}
}
