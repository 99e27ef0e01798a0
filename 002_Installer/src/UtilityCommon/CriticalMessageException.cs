using System;

namespace UtilityCommon
{
	// A failure whose message is meant for the user: the update client shows it in a message box.
	public class CriticalMessageException : Exception
	{
		public CriticalMessageException(string message) : base(message)
		{
		}
	}
}
