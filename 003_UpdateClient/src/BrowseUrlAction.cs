using System.Windows.Forms;

// Offers a download or web page: shows the notice (OK/Cancel) and, on OK, opens the address in the browser.
// IsExpired() is true when the page was opened.
public class BrowseUrlAction
{
	private readonly string notice;
	private readonly string url;

	public BrowseUrlAction(string notice, string url)
	{
		this.notice = notice;
		this.url = url;
	}

	public bool IsExpired()
	{
		if (!string.IsNullOrEmpty(notice) && MessageDialog.ShowMessageForResult(notice, AppStrings.HostLabel, MessageBoxButtons.OKCancel, DialogResult.OK) != DialogResult.OK)
			return false;
		return LinkNoticeDialog.TryOpenUrl(url);
	}
}
