/*
 * Wraps MessageBox.Show so one static flag, SuppressDialogs, can silence every message box shown
 * through these methods. Each method checks the flag before showing anything. The two methods that
 * return a DialogResult give back the caller's suppressedResult instead, so code that branches on
 * the answer still gets one when no box appears.
 */
using System.Windows.Forms;

public static class MessageDialog
{
	/// <summary>
	/// Every method reads this on each call, so changing it affects only later calls.
	/// </summary>
	public static bool SuppressDialogs;

	public static void ShowMessage(string text, string caption)
	{
		if (!SuppressDialogs)
		{
			MessageBox.Show(text, caption);
		}
	}

	public static void ShowMessageWithButtons(string text, string caption, MessageBoxButtons buttons)
	{
		if (!SuppressDialogs)
		{
			MessageBox.Show(text, caption, buttons);
		}
	}

	public static DialogResult ShowMessageForResult(string text, string caption, MessageBoxButtons buttons, DialogResult suppressedResult)
	{
		if (!SuppressDialogs)
		{
			return MessageBox.Show(text, caption, buttons);
		}
		// For example, with the flag set and suppressedResult DialogResult.No, the caller goes on
		// as if No had been clicked.
		return suppressedResult;
	}

	public static void ShowMessageWithIcon(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
	{
		if (!SuppressDialogs)
		{
			MessageBox.Show(text, caption, buttons, icon);
		}
	}

	public static DialogResult ShowMessageWithDefault(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, DialogResult suppressedResult)
	{
		if (!SuppressDialogs)
		{
			return MessageBox.Show(text, caption, buttons, icon, defaultButton);
		}
		return suppressedResult;
	}
}
