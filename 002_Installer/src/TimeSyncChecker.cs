/*
 * Checks whether this machine's clock agrees with a network time server and tells the user when it
 * does not. Synchronize asks the server for its time over TCP port 13 and then records the local
 * time, which fills the instance state that IsSynced, GetDriftMinutes and GetReport read.
 * RunCheckAndReport ties these together: it opens ReportUrl in a browser when no usable server
 * time was obtained, shows a short message when drift is under 3.5 minutes, and otherwise shows
 * the text built by BuildTimeReport. The static constructor fills every shared string before any
 * member runs.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

public class TimeSyncChecker
{
	public static readonly string ReportUrl;

	private static readonly string timeServerHost;

	private static readonly string serverTimeFormat;

	private static readonly string displayTimeFormat;

	public static readonly string DefaultTitle;

	/// <summary>
	/// Local wall-clock time, taken right after the server reply; localUtc is the same instant in
	/// UTC.
	/// </summary>
	private DateTime localNow;

	private DateTime localUtc;

	/// <summary>
	/// Server time in UTC. It is meaningful only when synced is true.
	/// </summary>
	private DateTime serverUtc;

	private string serverTimeText;

	private string serverUtcText;

	private string errorText;

	private bool synced;

	public DateTime LocalNow()
	{
		return this.localNow;
	}

	private void SetLocalNow(DateTime value)
	{
		this.localNow = value;
	}

	public DateTime LocalUtc()
	{
		return this.localUtc;
	}

	private void SetLocalUtc(DateTime value)
	{
		this.localUtc = value;
	}

	public DateTime ServerUtc()
	{
		return this.serverUtc;
	}

	private void SetServerUtc(DateTime value)
	{
		this.serverUtc = value;
	}

	private void SetServerTimeText(string value)
	{
		this.serverTimeText = value;
	}

	private void SetServerUtcText(string value)
	{
		this.serverUtcText = value;
	}

	private void SetErrorText(string value)
	{
		this.errorText = value;
	}

	public bool IsSynced()
	{
		return this.synced;
	}

	private void SetSynced(bool value)
	{
		this.synced = value;
	}

	/// <summary>
	/// Uses the same 3.5-minute threshold as BuildTimeReport, so a true result here means
	/// BuildTimeReport returns text for the same two times.
	/// </summary>
	public bool IsDriftExceeded()
	{
		if (this.GetDriftMinutes() >= 3.5)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns 0 until Synchronize has succeeded, because the zero span is kept when IsSynced is
	/// false. Example: local 10:05:00 UTC and server 10:00:00 UTC give 5.0, and swapping the two
	/// also gives 5.0.
	/// </summary>
	public double GetDriftMinutes()
	{
		TimeSpan timeSpan = new TimeSpan(0, 0, 0);
		try
		{
			if (this.IsSynced())
			{
				timeSpan = this.LocalUtc().Subtract(this.ServerUtc());
			}
		}
		catch
		{
		}
		return Math.Abs(timeSpan.TotalMinutes);
	}

	/// <summary>
	/// Until Synchronize runs, synced stays false, so drift reads as 0 and RunCheckAndReport would
	/// take the browser path.
	/// </summary>
	public TimeSyncChecker()
	{
		this.SetServerTimeText("");
		this.SetServerUtcText("");
		this.SetErrorText("");
		this.SetSynced(false);
	}

	/// <summary>
	/// The server is queried before the local time is read, so any time spent connecting, waiting
	/// or retrying shows up as extra drift with local time ahead.
	/// </summary>
	public void Synchronize()
	{
		this.SetSynced(this.QueryTimeServer());
		this.CaptureLocalTime();
	}

	private void CaptureLocalTime()
	{
		this.SetLocalNow(DateTime.Now);
		DateTime now = this.LocalNow();
		this.SetLocalUtc(now.ToUniversalTime());
	}

	/// <summary>
	/// Makes up to five attempts, 250 ms apart, and stops at the first reply that is not blank. On
	/// each failure the exception text goes into errorText, and if it matches the previous
	/// failure's text (ignoring case) the method gives up at once.
	/// </summary>
	private bool QueryTimeServer()
	{
		int num = 18;
		string text = null;
		string lastError = "";
		if (!NetworkInterface.GetIsNetworkAvailable())
		{
			this.SetErrorText(Logger.Decode("38c206994f6549c32003048932f0c627-2", num));
			return false;
		}
		for (int i = 0; i < 5 && text == null; i++)
		{
			if (i > 0)
			{
				Thread.Sleep(250);
			}
			TcpClient tcpClient = null;
			try
			{
				// This constructor connects right away. The send and receive timeouts set after it
				// apply only to the exchange that follows the connection.
				tcpClient = new TcpClient(TimeSyncChecker.timeServerHost, 13);
				tcpClient.SendTimeout = 1000;
				tcpClient.ReceiveTimeout = 1000;
				tcpClient.NoDelay = true;
				using (StreamReader streamReader = new StreamReader(tcpClient.GetStream()))
				{
					// ReadToEnd returns only after the server closes the connection, and the whole
					// reply is kept as one string.
					string text2 = streamReader.ReadToEnd();
					if (!string.IsNullOrWhiteSpace(text2))
					{
						text = text2;
					}
				}
			}
			catch (Exception ex)
			{
				this.SetErrorText(ex.Message);
				if (!string.IsNullOrEmpty(lastError) && string.Compare(lastError, ex.Message, true) == 0)
				{
					return false;
				}
				lastError = ex.Message;
			}
			finally
			{
				if (tcpClient != null)
				{
					tcpClient.Close();
				}
			}
		}
		if (string.IsNullOrWhiteSpace(text))
		{
			this.SetErrorText(Logger.Decode("38c206994f6549c32003048932f0c627-2", num));
			return false;
		}
		try
		{
			// Takes 17 characters starting at index 7. A reply shorter than 24 characters, or one
			// that does not match serverTimeFormat, throws and ends up in the catch below.
			// AssumeUniversal makes ParseExact return local time, and ToUniversalTime turns it
			// back into UTC.
			DateTime parsed = DateTime.ParseExact(text.Substring(7, 17), TimeSyncChecker.serverTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
			this.SetServerUtc(parsed.ToUniversalTime());
			this.SetServerTimeText(parsed.ToString(TimeSyncChecker.displayTimeFormat, DateTimeFormatInfo.InvariantInfo) + Logger.Decode("38c206994f6549c32003048932f0c627-1", num));
			DateTime server = this.ServerUtc();
			this.SetServerUtcText(server.ToString(TimeSyncChecker.displayTimeFormat, DateTimeFormatInfo.InvariantInfo));
			return true;
		}
		catch (Exception ex2)
		{
			this.SetErrorText(ex2.Message);
			return false;
		}
	}

	public string GetReport(string title)
	{
		return TimeSyncChecker.BuildTimeReport(this.LocalUtc(), this.ServerUtc(), title);
	}

	/// <summary>
	/// Returns null when the absolute drift is under 3.5 minutes. Otherwise it builds a multi-line
	/// message with the drift split into days, hours, minutes and seconds, the current local time,
	/// and what the time would be with the drift removed.
	/// </summary>
	public static string BuildTimeReport(DateTime localUtc, DateTime serverUtc, string title)
	{
		int num = 19;
		TimeSpan timeSpan = localUtc.Subtract(serverUtc);
		if (Math.Abs(timeSpan.TotalMinutes) < 3.5)
		{
			return null;
		}
		// True when the local clock is ahead of the server or equal to it. This choice selects the
		// first or the second group of four phrasings below.
		bool flag = timeSpan.TotalMinutes >= 0.0;
		double totalHours = Math.Abs(timeSpan.TotalHours);
		double totalMinutes = Math.Abs(timeSpan.TotalMinutes);
		int num2 = Math.Abs(timeSpan.Days);
		int num3 = Math.Abs(timeSpan.Hours);
		int num4 = Math.Abs(timeSpan.Minutes);
		int num5 = Math.Abs(timeSpan.Seconds);
		DateTime now = DateTime.Now;
		// Subtracting the signed drift from the local time gives the local time as the server sees
		// it. Example: a drift of +5 minutes at 14:00 gives 13:55.
		DateTime dateTime = now.Subtract(timeSpan);
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine(Logger.Decode("38c206994f6549c32003048932f0c627-3", num));
		stringBuilder.AppendLine();
		// Days, hours, minutes and seconds are the absolute parts of the span. Example: 26 h 30 m
		// gives num2=1, num3=2 and num4=30, which selects the single-day phrasing.
		if (num2 > 1)
		{
			stringBuilder.AppendFormat(Logger.Decode("38c206994f6549c32003048932f0c627-4", num), num2, num3, num4, num5);
		}
		else if (num2 == 1)
		{
			stringBuilder.AppendFormat(Logger.Decode("38c206994f6549c32003048932f0c627-5", num), num2, num3, num4, num5);
		}
		else
		{
			stringBuilder.AppendFormat(Logger.Decode("38c206994f6549c32003048932f0c627-6", num), num3, num4, num5);
		}
		stringBuilder.AppendLine();
		stringBuilder.AppendLine();
		stringBuilder.AppendLine(Logger.Decode("38c206994f6549c32003048932f0c627-10", num));
		stringBuilder.AppendLine();
		stringBuilder.AppendLine(Logger.Decode("38c206994f6549c32003048932f0c627-11", num) + now.ToString(Logger.Decode("38c206994f6549c32003048932f0c627-12", num)));
		stringBuilder.AppendLine();
		stringBuilder.AppendLine(Logger.Decode("38c206994f6549c32003048932f0c627-13", num) + dateTime.ToString(Logger.Decode("38c206994f6549c32003048932f0c627-12", num)));
		stringBuilder.AppendLine();
		stringBuilder.AppendLine();
		stringBuilder.AppendLine(Logger.Decode("38c206994f6549c32003048932f0c627-14", num));
		stringBuilder.AppendLine();
		stringBuilder.AppendLine(Logger.Decode("38c206994f6549c32003048932f0c627-15", num));
		stringBuilder.AppendLine(Logger.Decode("38c206994f6549c32003048932f0c627-16", num));
		// Each direction uses the minutes-only form below 60 minutes and the hours-and-minutes
		// form below 24 hours. Above that, exactly one day and more than one day each get their
		// own form.
		if (flag)
		{
			if (0.0 < totalMinutes && totalMinutes < 60.0)
			{
				stringBuilder.AppendFormat(Logger.Decode("38c206994f6549c32003048932f0c627-7", num), num4);
			}
			else if (totalHours < 24.0)
			{
				stringBuilder.AppendFormat(Logger.Decode("38c206994f6549c32003048932f0c627-8", num), num3, num4);
			}
			else if (num2 == 1)
			{
				stringBuilder.AppendFormat(Logger.Decode("38c206994f6549c32003048932f0c627-9", num), num2, num3, num4);
			}
			else
			{
				stringBuilder.AppendFormat(Logger.Decode("38c206994f6549c32003048932f0c627-28", num), num2, num3, num4);
			}
		}
		else if (0.0 < totalMinutes && totalMinutes < 60.0)
		{
			stringBuilder.AppendFormat(Logger.Decode("38c206994f6549c32003048932f0c627-29", num), num4);
		}
		else if (totalHours < 24.0)
		{
			stringBuilder.AppendFormat(Logger.Decode("38c206994f6549c32003048932f0c627-30", num), num3, num4);
		}
		else if (num2 == 1)
		{
			stringBuilder.AppendFormat(Logger.Decode("38c206994f6549c32003048932f0c627-31", num), num2, num3, num4);
		}
		else
		{
			stringBuilder.AppendFormat(Logger.Decode("38c206994f6549c32003048932f0c627-32", num), num2, num3, num4);
		}
		stringBuilder.AppendLine();
		// The title is matched in lower case, but the unchanged title is inserted into the text.
		// When the title is null, no title-specific line is added.
		string lowerTitle = (title == null) ? null : title.ToLower();
		if (lowerTitle != null)
		{
			if (lowerTitle.Contains(Logger.Decode("38c206994f6549c32003048932f0c627-33", num)) || lowerTitle.Contains(Logger.Decode("38c206994f6549c32003048932f0c627-34", num)))
			{
				stringBuilder.AppendLine(Logger.Decode("38c206994f6549c32003048932f0c627-17", num) + title + Logger.Decode("38c206994f6549c32003048932f0c627-18", num));
				stringBuilder.AppendLine(Logger.Decode("38c206994f6549c32003048932f0c627-19", num));
			}
			else if (lowerTitle.Contains(Logger.Decode("38c206994f6549c32003048932f0c627-35", num)))
			{
				stringBuilder.AppendLine(Logger.Decode("38c206994f6549c32003048932f0c627-36", num));
			}
		}
		stringBuilder.AppendLine(Logger.Decode("38c206994f6549c32003048932f0c627-37", num));
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Any exception raised while checking or displaying is caught and shown in a message box, with
	/// the exception's message appended.
	/// </summary>
	public static void RunCheckAndReport(string title)
	{
		try
		{
			TimeSyncChecker checker = new TimeSyncChecker();
			checker.Synchronize();
			if (!checker.IsSynced())
			{
				// When no usable server time was obtained, the page at ReportUrl is opened instead
				// of showing a drift figure.
				BrowserForm.TryNavigate(TimeSyncChecker.ReportUrl);
			}
			else if (!checker.IsDriftExceeded())
			{
				MessageBox.Show(Logger.Decode("38c206994f6549c32003048932f0c627-21", 15), title, MessageBoxButtons.OK);
			}
			else
			{
				string text = checker.GetReport(title);
				// A null or empty report also falls back to opening ReportUrl.
				if (string.IsNullOrEmpty(text))
				{
					BrowserForm.TryNavigate(TimeSyncChecker.ReportUrl);
				}
				else
				{
					MessageBox.Show(text, Logger.Decode("38c206994f6549c32003048932f0c627-20", 15), MessageBoxButtons.OK);
				}
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(Logger.Decode("38c206994f6549c32003048932f0c627-22", 15) + ex.Message, title, MessageBoxButtons.OK);
		}
	}

	/// <summary>
	/// Runs before any static or instance member is used, so ReportUrl, the host and both formats
	/// are always set before QueryTimeServer or RunCheckAndReport read them.
	/// </summary>
	static TimeSyncChecker()
	{
		int num = 14;
		TimeSyncChecker.ReportUrl = Logger.Decode("38c206994f6549c32003048932f0c627-23", num);
		TimeSyncChecker.timeServerHost = Logger.Decode("38c206994f6549c32003048932f0c627-24", num);
		TimeSyncChecker.serverTimeFormat = Logger.Decode("38c206994f6549c32003048932f0c627-25", num);
		TimeSyncChecker.displayTimeFormat = Logger.Decode("38c206994f6549c32003048932f0c627-26", num);
		TimeSyncChecker.DefaultTitle = Logger.Decode("38c206994f6549c32003048932f0c627-27", num);
	}
}
