using System;

// A change written after the user confirms it; a(true) marks it cancelled.
public abstract class IFileSink
{
	private bool cancelled;

	protected void SetCancelled(bool value)
	{
		cancelled = value;
	}

	public abstract bool WriteValue();
}
