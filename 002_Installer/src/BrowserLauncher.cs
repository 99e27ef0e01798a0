using System;
using System.Diagnostics;
using System.Windows.Forms;

// Tells the user what is missing and opens its download page.
public class BrowserLauncher
{
	private readonly string text;

	private readonly string url;

	public BrowserLauncher(string text, string url)
	{
		this.text = text;
		this.url = url;
	}

	public bool OpenInBrowser()
	{
		if (MessageDialog.ShowMessageForResult(text + Environment.NewLine + url, ResourceStrings.ErrorText, MessageBoxButtons.OKCancel, DialogResult.Cancel) != DialogResult.OK)
		{
			return false;
		}
		try
		{
			Process.Start(url);
			return true;
		}
		catch
		{
			return false;
		}
	}
}
