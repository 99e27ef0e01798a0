using System;

// Thrown by CacheManager.CopyTree when a failed copy must stop the item (it is locked); the error is already logged.
public class AbortCopyException : Exception
{
	public AbortCopyException()
	{
	}
}
