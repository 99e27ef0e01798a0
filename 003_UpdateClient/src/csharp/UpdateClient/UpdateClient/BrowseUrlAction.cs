using System;
using System.Diagnostics;
using System.Windows.Forms;

// Offers the user the download page of a missing prerequisite; IsExpired() is true when the page was opened.
public class BrowseUrlAction
{
	private string message;
	private string url;

	public BrowseUrlAction(string message, string url)
	{
		this.message = message;
		this.url = url;
	}

	public bool IsExpired()
	{
		if (string.IsNullOrEmpty(url) || MessageDialog.ShowMessageForResult(message, AppStrings.HostLabel, MessageBoxButtons.YesNo, DialogResult.No) != DialogResult.Yes)
		{
			return false;
		}
		try
		{
			Process.Start(url);
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}
}
