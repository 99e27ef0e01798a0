/*
 * Event data holding an ErrorCode2 and a handled flag; the constructor starts the flag as false,
 * and both are set only through private setters.
 */
using System;

public class SelectionEventArgs : EventArgs
{
	private ErrorCode2 errorCode;

	private bool handled;

	private ErrorCode2 ErrorCode
	{
		set
		{
			errorCode = value;
		}
	}

	private bool Handled
	{
		set
		{
			handled = value;
		}
	}

	public SelectionEventArgs(ErrorCode2 errorCode)
	{
		ErrorCode = errorCode;
		Handled = false;
	}
}
