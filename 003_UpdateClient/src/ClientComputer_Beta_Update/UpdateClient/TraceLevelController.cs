using System.Collections.Generic;

// collects the lines of a trace: a(text) appends one, a() gives them all
public class TraceLevelController
{
	private readonly List<string> lines = new List<string>();

	public void a(string text)
	{
		lock (this.lines)
		{
			this.lines.Add(text);
		}
	}

	public string[] a()
	{
		lock (this.lines)
		{
			return this.lines.ToArray();
		}
	}
}
