using System;

// An error to show: a() the message, b() the caption.
public class ErrorEventArgs : EventArgs
{
	private string caption;
	private string message;

	public ErrorEventArgs(string caption, string message)
	{
		this.caption = caption;
		this.message = message;
	}

	public string MessageText()
	{
		return message;
	}

	public string CaptionText()
	{
		return caption;
	}
}
