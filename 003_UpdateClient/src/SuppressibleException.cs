/*
 * Exception that starts out suppressed; CachedMessage is excluded from serialization.
 */
using System;

public class SuppressibleException : Exception
{
	private bool suppressed;

	[NonSerialized]
	internal string CachedMessage;

	private void SetSuppressed(bool value)
	{
		this.suppressed = value;
	}

	public SuppressibleException()
	{
		this.SetSuppressed(true);
	}
}
