/*
 * Fetches a web-hosted document for an archive job, downloads its collected entries into the
 * checker's install folder, and keeps a trace of the work that is later written to the log.
 * LoadEntry runs input, platform, network and server-login checks before fetching, and returns
 * null on any failure. CanSave may open the trace through Start. HandleError adds to the trace and
 * MaskSecrets closes it and logs it, so both do nothing until Start has run.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;

public class PageLoader : ArchiveJob
{
	/// <summary>
	/// Null until Start runs; HandleError and MaskSecrets check for null before using it.
	/// </summary>
	private TraceLevelController _traceController;

	[NonSerialized]
	internal string cachedBody;

	public PageLoader()
	{
		Transport = Channel2.Web;
		_traceController = null;
	}

	public override ContentChecker LoadEntry(string strUrl)
	{
		WebExceptionStatus eState;
		ContentChecker checker;
		StringBuilder sb;

		LogInfo("" + strUrl + "");

		if (!ValidateInput(strUrl, "", Argument.Quiet))
		{
			return null;
		}

		if (!IsPlatformSupported(Argument.Quiet))
		{
			return null;
		}

		if (!NetworkInterface.GetIsNetworkAvailable())
		{
			LogWarning("");

			return null;
		}

		// Any login state other than a server login stops the fetch, and the user is told in a
		// message box.
		if (AuthManager.GetLoginState() != UtilityCommon.eLoginState.ServerLogin)
		{
			string textMessage = "";

			LogWarning("" + textMessage);
			MessageBox.Show(textMessage, "");

			return null;
		}

		// The status starts as Success, so only a change made by FetchDocument counts as a
		// failure.
		eState = WebExceptionStatus.Success;
		checker = ConfigFile.FetchDocument(strUrl, ref eState, false);

		if (eState != WebExceptionStatus.Success)
		{
			LogWarning("" + ConfigValueMapper.WebStatusText(eState));

			return null;
		}

		if (checker == null)
		{
			return null;
		}

		sb = new StringBuilder();

		// On failure the builder holds the text that gets logged.
		if (!checker.WriteXmlNodes(sb, ""))
		{
			LogWarning(sb.ToString());

			return null;
		}

		return checker;
	}

	protected override bool CanSave(ContentChecker checker)
	{
		bool retValue = true;
		string textMessage = "";
		string cacheKey = "";

		ResourceCache.Remove(checker.Name(), cacheKey);

		LogInfo("");
		LogInfo("");

		SortedList entries = CollectEntries(checker, true);
		string targetPath = Path.Combine(checker.InstallFolder(), "");
		ErrorCode2 result = ErrorCode2.None;

		try
		{
			// With no entries nothing is downloaded, result stays None and the method still
			// returns true.
			if (entries.Count > 0)
			{
				if (GetBusy())
				{
					Start(checker.Name());
				}

				LogInfo(string.Format("", "", entries.Count, textMessage));

				result = Downloader.DownloadWithSettings(checker.Name(), targetPath, entries);
			}
		}
		catch (Exception ex)
		{
			// Exceptions become an error code and a false result instead of propagating.
			result = ExceptionFormatter.Classify(ex);

			LogWarning("" + checker.Name());
			LogWarning(ExceptionFormatter.Describe(ex, ""));

			retValue = false;
		}

		if (result != ErrorCode2.None)
		{
			retValue = false;
		}

		// Pending copy operations are marked done only after full success; operations in other
		// states are left as they are.
		if (retValue)
		{
			CopyOperation[] operations = checker.Filter();

			for (int n = 0; n < operations.Length; n++)
			{
				CopyOperation operation = operations[n];

				if (operation.State == EntryStatus.Pending)
				{
					operation.State = EntryStatus.Done;
				}
			}
		}

		return retValue;
	}

	public override void Save(ContentChecker checker)
	{
		if (checker == null)
		{
			return;
		}

		if (checker.SelectItems() <= 0)
		{
			return;
		}

		RecordView record = CacheManager.GetRecords().FindRow(checker.Name());

		if (record == null)
		{
			return;
		}

		// The record is unlocked only for the comment change and locked again right after.
		record.SetReadOnly(false);
		record.Comment = "";
		record.SetReadOnly(true);
	}

	protected override void InstallItem(ContentChecker checker)
	{
	}

	protected override void RemoveShortcut(ContentChecker checker)
	{
	}

	protected override void Start(string name)
	{
		LogInfo("");

		_traceController = new TraceLevelController();

		_traceController.Initialize();
		_traceController.UseWarningLevel();
		_traceController.Refresh();
		_traceController.Append("" + name);
	}

	protected override void HandleError(Exception ex)
	{
		if (_traceController == null)
		{
			return;
		}

		if (ex == null)
		{
			return;
		}

		_traceController.Refresh();
		_traceController.Append("" + ex.Message);

		if (ex.InnerException != null && ex.InnerException.Message != null)
		{
			_traceController.Append("" + ex.InnerException.Message);
		}
	}

	protected override void MaskSecrets()
	{
		string[] lines;
		string line;
		int keyIndex;
		int start;
		int length;

		if (_traceController == null)
		{
			return;
		}

		// Pending trace output is refreshed before closing, so GetLines returns the whole trace.
		if (_traceController.IsPending())
		{
			_traceController.Refresh();
		}

		_traceController.Close();
		lines = _traceController.GetLines();

		if (lines == null || lines.Length == 0)
		{
			return;
		}

		WriteDefault();
		LogConditional("", true);
		WriteRecord(LogLevel.Info);

		for (int n = 0; n < lines.Length; n++)
		{
			line = lines[n];

			if (line != null && line.Contains(""))
			{
				keyIndex = line.IndexOf("");

				// A match at index 0 leaves the line unchanged.
				if (keyIndex > 0)
				{
					// The text from five characters past the match is replaced with asterisks. For
					// example, a match at 10 in a 20-character line keeps 15 characters and adds 5
					// asterisks. At least one asterisk is added.
					start = keyIndex + 5;
					length = line.Length - start;

					if (length < 1)
					{
						length = 1;
					}

					line = line.Substring(0, start) + new string('*', length);
				}
			}

			LogInfo(line);
		}

		WriteRecord(LogLevel.Debug);
	}
}
