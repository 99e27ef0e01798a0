using System;
using System.IO;
using System.Net;

// Downloads update files from an FTP server (FTPS when the settings ask for TLS) over FtpWebRequest, retrying a
// failed file up to MaxRetries times.
public static class FtpTransfer
{
	public static int MaxRetries = 4;

	public static bool RunDownload(ClientContext context, ConnectionSettings settings, string localPath, string remoteName, int size, string checksum, string prefix)
	{
		for (int attempt = 0; ; attempt++)
		{
			try
			{
				Download(context, settings, localPath, remoteName);
				break;
			}
			catch (WebException ex)
			{
				FtpWebResponse response = ex.Response as FtpWebResponse;
				if (attempt + 1 >= MaxRetries || (response != null && response.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable))
				{
					throw;
				}
				FileDownloaderBase.WriteTraceLine(prefix + ex.Message);
			}
		}
		if (size >= 0 && new FileInfo(localPath).Length != size)
		{
			return false;
		}
		return string.IsNullOrEmpty(checksum) || string.Compare(checksum, HashHelper.ComputeFileHash(localPath), false) == 0;
	}

	public static bool RunDownloadFiles(ClientContext context, ConnectionSettings settings, string target, string[] names)
	{
		foreach (string name in names)
		{
			if (!RunDownload(context, settings, Path.Combine(target, name), name, -1, null, ""))
			{
				return false;
			}
		}
		return true;
	}

	private static void Download(ClientContext context, ConnectionSettings settings, string localPath, string remoteName)
	{
		string directory = Path.GetDirectoryName(localPath);
		if (!string.IsNullOrEmpty(directory))
		{
			Directory.CreateDirectory(directory);
		}
		string remotePath = FileDownloaderBase.CombineRemotePath(context.GetRoot(), context.GetFolder(), context.GetSubFolder(), remoteName);
		FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + context.GetHost() + ":" + context.GetPort() + remotePath);
		request.Method = WebRequestMethods.Ftp.DownloadFile;
		request.UseBinary = true;
		request.UsePassive = settings.Passive;
		request.EnableSsl = settings.Secure;
		request.Timeout = settings.Timeout * 1000;
		request.Proxy = null;
		if (!string.IsNullOrEmpty(context.GetAccountUser()))
		{
			request.Credentials = new NetworkCredential(context.GetAccountUser(), context.GetAccountPassword());
		}
		using (WebResponse response = request.GetResponse())
		using (Stream input = response.GetResponseStream())
		using (FileStream output = File.Create(localPath))
		{
			input.CopyTo(output);
		}
	}
}
