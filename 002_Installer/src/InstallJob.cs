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

	public DateTime GetStartTime()
	{
		return startTime;
	}

	public void SetStartTime(DateTime value)
	{
		startTime = value;
	}

	public void SetProcessId(int value)
	{
		processId = value;
	}

	public bool StopsService()
	{
		return isStop;
	}

	public bool StartsService()
	{
		return isStart;
	}

	public int GetProcessId()
	{
		return processId;
	}

	public bool? GetServiceExists()
	{
		return serviceExists;
	}
}
