using System;

// A trace that writes the lines of a transfer to the console when it stops.
public class ConsoleStatusReporter : HostListSource
{
	protected override void OnStart()
	{
	}

	protected override void OnStop()
	{
		foreach (string line in GetTraceLines())
		{
			Console.WriteLine(line);
		}
	}

	protected override void ApplyPendingOptions()
	{
	}
}
