/*
 * Shows a modal message box and arms a WinForms timer whose tick, if the box is still open after
 * timeout milliseconds, sends a keystroke to close it.
 */
using System;
using System.Windows.Forms;

public static class TimedMessageBox
{
	private static bool dialogOpen;

	private static Timer timer;

	public static void ShowAutoDismissMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, int timeout)
	{
		timer = new Timer();
		timer.Tick += OnTimerTick;
		timer.Interval = timeout;
		timer.Enabled = true;
		dialogOpen = true;
		MessageBox.Show(text, caption, buttons, icon);
		dialogOpen = false;
		timer.Enabled = false;
	}

	private static void OnTimerTick(object sender, EventArgs e)
	{
		if (timer != null)
		{
			timer.Enabled = false;
		}
		// Once Show has returned, no keystroke is sent.
		if (dialogOpen)
		{
			dialogOpen = false;
			SendKeys.SendWait(Logger.Decode("", 19));
		}
	}
}
