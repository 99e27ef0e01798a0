using System.Collections.Generic;

// collects the lines of a trace: f() starts it, a(text) appends a line (marked as a warning after
// UseWarningLevel()), a() gives them all, e() stops it and d() drops them
public partial class TraceLevelController
{
	private readonly List<string> lines = new List<string>();

	private bool active;

	private bool warnings;

	public void StartCollecting()
	{
		lock (this.lines)
		{
			this.lines.Clear();
			this.active = true;
			this.warnings = false;
		}
	}

	public void UseWarningLevel()
	{
		this.warnings = true;
		if (listener != null)
		{
			listener.Filter = new System.Diagnostics.EventTypeFilter(System.Diagnostics.SourceLevels.Warning);
		}
	}

	public void AddLine(string text)
	{
		lock (this.lines)
		{
			if (this.active)
			{
				this.lines.Add(this.warnings ? "! " + text : text);
			}
		}
	}

	public string[] CollectedLines()
	{
		lock (this.lines)
		{
			return this.lines.ToArray();
		}
	}

	public void StopCollecting()
	{
		this.active = false;
	}

	public void ClearCollectedLines()
	{
		lock (this.lines)
		{
			this.lines.Clear();
		}
	}
}
