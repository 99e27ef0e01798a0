using System;

public class PermanentEntry : TimedEntry
{
	[NonSerialized]
	internal string Note;

	public PermanentEntry()
	{
	}

	public override bool IsExpired()
	{
		return false;
	}
}
