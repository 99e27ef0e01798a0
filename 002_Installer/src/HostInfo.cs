using System;
using System.Diagnostics;

// Whether the program a package names as its host is still running: md.a running, md.b not running, md.c
// the check failed.
public class HostInfo
{
	public enum md
	{
		a,
		b,
		c
	}

	private readonly md state;

	public HostInfo(md state)
	{
		this.state = state;
	}

	public md GetHostState()
	{
		return state;
	}
}
