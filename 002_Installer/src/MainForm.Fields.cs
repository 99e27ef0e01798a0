/*
 * Holds the form's static and per-instance state and three menu click handlers. The folder-access
 * handler logs progress through ReportStatus, ReportMessage, ReportInfo and ReportError. It asks
 * the user to confirm, requires administrator rights, and then walks a fixed table of folder paths
 * under the common documents and recent folders. Each missing folder is created, and full control
 * is granted unless the access check already reports it. The two version handlers each build a
 * key, a value name and a display name, then hand them with SubtitleText and a numeric code to
 * CheckRegistryAndNotify. User-facing text and path parts come from Logger.Decode, with a number
 * as the second argument.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

public partial class MainForm : Form
{
	private static readonly string TitleText;
	private static readonly string SubtitleText;
	private static readonly int DefaultCode;
	private static readonly int ActiveCode;
	public static readonly string DefaultPath;
	private static string AppTitle;
	private static readonly string HeaderTitle;
	private static readonly string HeaderVersion;
	private static readonly string HeaderText;
	private static readonly string FooterText;
	private static readonly string ErrorText;
	private static readonly string HeaderDate;
	private static readonly string HeaderMachine;
	private static readonly string DateFormat;
	private static readonly string FilterKey;
	private static readonly string HeaderArch;
	private static readonly string EmailText;
	private static readonly string HeaderPath;
	private static readonly string BaseKey;
	private static string title;
	private static bool isElevated;
	/// <summary>
	/// Nullable, so this flag can be true, false, or unset.
	/// </summary>
	private static bool? LoadedFlag;
	private static ArrayList pageList;
	private static bool isEnabled;
	private static bool isVisible;
	private static bool isLocked;
	private static bool IsInitialized;
	private static bool isBusy;
	private static bool isLoaded;
	private static bool isOpen;
	private static bool isActive;
	private static ArrayList cacheList;
	private static string filePath;
	private static string userName;
	private static string displayLabel;
	private static bool? ActiveFlag;
	private static int? CachedCount;
	private static ConfigFile Config;
	private bool isBusy2;
	private bool isCompleted;
	private static bool EventsWired;
	private static bool IsClosing;
	private static string LastMessage;
	private static string LastStatus;
	private static string LastTitle;
	private static string LastDetail;
	private static string LastSource;
	private static string LastTarget;
	private static NoteHolder notifyHandler;
	private static readonly string LogPrefix;
	private static readonly string ErrorPrefix;
	private static readonly string ProductLabel;
	private static CacheRecord errorHandler;
	private IContainer components;
	private MenuStrip mainMenuStrip;
	private ToolStripMenuItem toolStripMenuItem1;
	private ToolStripMenuItem toolStripMenuItem2;
	private ToolStripMenuItem toolStripMenuItem3;
	private ToolStripMenuItem toolStripMenuItem4;
	private ToolStripSeparator toolStripSeparator1;
	private ToolStripMenuItem toolStripMenuItem5;
	private ToolStripMenuItem fileMenuItem2;
	private TableLayoutPanel tableLayoutPanel;
	private GroupBox groupBox;
	private ProgressBar progressBar;
	private TreeView navigationTree;
	private ToolStripMenuItem editMenuItem;
	private ToolStripMenuItem toolStripMenuItem6;
	private ToolStripMenuItem viewMenuItem;
	private ToolStripMenuItem toolStripMenuItem7;
	private ToolStripMenuItem toolsMenuItem;
	private ToolStripSeparator toolStripSeparator2;
	private ToolStripMenuItem toolStripMenuItem8;
	private ToolStripMenuItem toolStripMenuItem9;
	private ToolStripSeparator toolStripSeparator3;
	private ToolStripMenuItem helpMenuItem;
	private ToolStripMenuItem toolStripMenuItem10;
	private ToolStripMenuItem toolStripMenuItem11;
	private ToolStripSeparator toolStripSeparator4;
	private ToolStripMenuItem toolStripMenuItem12;
	private ToolStripMenuItem toolStripMenuItem13;
	private ToolStripSeparator toolStripSeparator5;
	private ToolStripMenuItem toolStripMenuItem14;
	private ToolStripSeparator toolStripSeparator6;
	private ToolStripMenuItem toolStripMenuItem15;
	private ToolStripMenuItem toolStripMenuItem16;
	private ToolStripSeparator menuSeparator;
	private ToolStripMenuItem toolStripMenuItem17;
	private ToolStripMenuItem toolStripMenuItem18;
	private ToolStripMenuItem fileMenuItem;
	private ToolStripSeparator toolStripSeparator7;
	private ToolStripMenuItem toolStripMenuItem19;
	private ToolStripMenuItem ShutdownHelper;
	private ToolStripSeparator toolStripSeparator8;
	private ToolStripMenuItem toolStripMenuItem20;
	private ToolStripMenuItem toolStripMenuItem21;
	private ToolStripMenuItem toolStripMenuItem22;
	private ToolStripMenuItem toolStripMenuItem23;
	private ToolStripSeparator toolStripSeparator9;
	private ToolStripMenuItem toolStripMenuItem24;
	private ToolStripMenuItem toolStripMenuItem25;
	private ToolStripMenuItem toolStripMenuItem26;
	private ToolStripMenuItem toolStripMenuItem27;
	private ToolStripSeparator toolStripSeparator10;
	private ToolStripMenuItem toolStripMenuItem28;
	public static XmlSettings CurrentDeployer;
	public static ClientContext CurrentPackage;
	private static object SyncLock;
	public static readonly string[] Arguments;
	private static readonly string PrimaryEndpoint;
	private static readonly string SecondaryEndpoint;
	private static string CurrentTag;
	private static FieldDescriptor[] PageEntries;
	private static string ConfigPath;
	/// <summary>
	/// The ManualResetEvent stays signalled once set until it is reset. The AutoResetEvent releases
	/// a single waiter and then resets itself.
	/// </summary>
	private static Thread WorkerThread;
	private static ManualResetEvent StopEvent;
	private static AutoResetEvent WakeSignal;
	private static WaitHandle[] WaitHandles;
	private static bool EventsInitialized;
	private ConnectionSettings PendingSettings;
	private static FlagPair LastResult;
	private string statusText;
	private string detailText;
	private bool isReady;
	private bool isPending;
	private string ComputerName;
	private AppKeys.ConfigStore settingsStore;
	private string LoggedOnUser;
	private string DomainValue;
	private bool isInstalling;
	private bool FolderSink;
	private bool isChecked;
	private bool isUpdated;
	/// <summary>
	/// Nullable, so these codes can hold no value at all, which is distinct from a zero code.
	/// </summary>
	private uint? lastExitCode;
	private uint? lastErrorCode;
	private string lastOutput;
	private DomainStatus domainStatus;
	private static readonly Version AppVersion;
	private static readonly string AppVersionText;

	[NonSerialized]
	internal string marker;

	/// <summary>
	/// GetProfileType writes the current user's profile type flags into the ref argument.
	/// SetLastError is on, so after a false return Marshal.GetLastWin32Error gives the failure
	/// code.
	/// </summary>
	[DllImport("Userenv.dll", EntryPoint = "GetProfileType", CharSet=CharSet.Auto, ExactSpelling=false, PreserveSig=true, SetLastError=true)]
	public static extern bool GetProfileType(ref uint A_0);

	/// <summary>
	/// Runs on the UI thread. It interleaves ReportStatus calls with the log messages, and no
	/// folder is touched until both the confirmation and the administrator check pass.
	/// </summary>
	private void OnGrantFolderAccessClick(object sender, EventArgs e)
	{
		// Marks the form busy and not completed before any reporting starts.
		isBusy2 = true;
		isCompleted = false;
		ReportStatus();
		ReportMessage(Logger.Decode("담땁唫儭嫯彵悷掹擻昽涿씁密佣徥性恩憫旭昷樹沋沍盏秣", 17), true);
		ReportStatus();
		// Writes system details to the log before the user is asked to confirm.
		LogSystemInfo();
		ReportStatus();
		// Choosing Cancel returns here, before the rights check and before any folder is touched.
		if (MessageBox.Show(Logger.Decode("淭痯傱儳唵从夷媹嫻尽崿持攃旅昇欉泉涋爋盍瞏砓砕羗裙", 17), Logger.Decode("傭儯喱婳張德忹恻格栽滽爿牔秇私粵粼紱紓綥赧贬贯赯輗輘踙遚醛醞醁醃酽磭", 17), MessageBoxButtons.OKCancel) == DialogResult.Cancel)
		{
			return;
		}
		// A non-administrator process gets a message box and returns without creating or changing
		// anything.
		if (!AppKeys.IsRunningAsAdministrator())
		{
			MessageBox.Show(Logger.Decode("獩洠湡敵敬ͩⵥ┽唽唽唽唽唽唽唽唽唽唽唽唽ഽഽ᬴⭽⤴亨樫", 17), Logger.Decode("獩洠湡敵敬ͩⵥ┽唽唽唽唽唽唽唽唽唽唽唽唽ഽഽ᬴⭽⤴亨楫", 17), MessageBoxButtons.OK);
			return;
		}
		// Lets pending window messages run so the form can repaint before the loop blocks the UI
		// thread.
		Application.DoEvents();
		// Base folders for the table: the first five entries sit under this folder and the sixth
		// under the second one.
		string text = PathResolver.GetFolderByKind(PathResolver.FolderKind.CommonDocuments);
		string text2 = PathResolver.GetFolderByKind(PathResolver.FolderKind.Recent);
		string item = Logger.Decode("擯旨", 17);
		string item2 = Logger.Decode("擯旨", 17);
		// Key is the folder path and Value is a label used in the log. The seventh slot is null,
		// so the loop handles six real paths.
		NameValuePair[] array = new NameValuePair[7]
		{
			new NameValuePair(Path.Combine(text, item, Logger.Decode("檯旮旼攩", 17)), Logger.Decode("敠攩攡敀敀攩敤敡敧攩攠敡敧攩敡攩敠攩", 17)),
			new NameValuePair(Path.Combine(text, item, Logger.Decode("檯旮旼温", 17)), Logger.Decode("敠攩攩敠攩敡攩敧攩攠敡敧", 17)),
			new NameValuePair(Path.Combine(text, item, Logger.Decode("檯旮旼崩", 17)), Logger.Decode("敠攩攩敠攩敡攩敧攩攠敡敧", 17)),
			new NameValuePair(Path.Combine(text, item2, Logger.Decode("敮攡敨敥敮攩敡攩攡攩敡攩敤敡攩敡攩敠攩  攩攩扎枏", 17)), Logger.Decode("攩敡敨攩攡敨攩敡攩敥攩敡攩敧敥攩攠敡敧", 17)),
			new NameValuePair(Path.Combine(text, item2, Logger.Decode("獩⽡湡㵧", 17)), Logger.Decode("", 17)),
			new NameValuePair(Path.Combine(text2, item, Logger.Decode("攩攠湤栠䁛䁛H䘠䭥㱤⌶㠶䅥㬴㜸䅌㜿⨫㌶㬅5㴍㬐>㼒㎵㤷㜾住㒵䱌⌾≂⠸≝㭆㐎㬲上ㄞ唴㏎8㔕噞㨅⌵䄽", 17)), Logger.Decode("攩", 17)),
			null
		};
		// Entries are handled independently. A failure on one entry moves on to the next and never
		// aborts the whole run.
		for (int num = 0; num < array.Length; num++)
		{
			NameValuePair folder = array[num];
			try
			{
				// Skips the trailing null slot of the table.
				if (folder == null)
				{
					continue;
				}
				string path = folder.Key;
				ReportStatus();
				ReportInfo(string.Format(Logger.Decode("", 17), folder.Value));
				ReportStatus();
				ReportInfo(string.Format(Logger.Decode("", 17), LogPrefix, path));
				ReportStatus();
				// A missing folder is created first. If creation throws, the error is logged and
				// this entry is dropped without an access check.
				if (!Directory.Exists(path))
				{
					ReportInfo(LogPrefix + Logger.Decode("", 17));
					try
					{
						Directory.CreateDirectory(path);
						ReportInfo(ErrorPrefix + Logger.Decode("", 17));
					}
					catch (Exception ex)
					{
						ReportError(ErrorPrefix + ex.Message);
						continue;
					}
				}
				ReportInfo(LogPrefix + Logger.Decode("", 17));
				try
				{
					// The tri-state result picks the branch. True means full control is already
					// present, so the entry is logged and skipped. False is logged and falls
					// through to the grant. Null is logged as an error and still falls through to
					// the grant.
					bool? hasFullControl = DirectoryAccessHelper.HasFullControlAccess(path);
					if (hasFullControl.HasValue)
					{
						if (hasFullControl.Value)
						{
							ReportInfo(ErrorPrefix + Logger.Decode("", 17));
							continue;
						}
						ReportInfo(ErrorPrefix + Logger.Decode("", 17));
					}
					else
					{
						ReportError(ErrorPrefix + Logger.Decode("", 17));
					}
					ReportInfo(ErrorPrefix + Logger.Decode("", 17));
					// The grant's boolean result only selects which ProductLabel message is
					// logged. An exception from the check or the grant is caught below and logged
					// with its message.
					if (DirectoryAccessHelper.GrantFullControlAccess(path, true))
					{
						ReportInfo(ProductLabel + Logger.Decode("", 17));
					}
					else
					{
						ReportInfo(ProductLabel + Logger.Decode("", 17));
					}
				}
				catch (Exception ex)
				{
					ReportError(ProductLabel + Logger.Decode("", 17) + ex.Message);
				}
			}
			catch
			{
			}
		}
		// Final status and summary line after every table entry has been processed.
		ReportStatus();
		ReportInfo(Logger.Decode("", 17));
		ReportStatus();
	}

	/// <summary>
	/// Checks the value for the active code. It differs from the default handler only in the
	/// decoded strings and in passing ActiveCode.
	/// </summary>
	private void OnCheckActiveVersionClick(object sender, EventArgs e)
	{
		string registryKey = Logger.Decode("Ḹ攩絸Ḻ", 19);
		string valueName = Logger.Decode("Ḹ攩絸Ḻ", 19);
		string displayName = Logger.Decode("ỳ攩ῑ▷", 19);
		this.CheckRegistryAndNotify(registryKey, valueName, displayName, SubtitleText, ActiveCode);
	}

	/// <summary>
	/// Same flow as the active-version handler, but decodes its strings with 0 as the second
	/// argument and passes DefaultCode. Both handlers pass SubtitleText as the fourth argument.
	/// </summary>
	private void OnCheckDefaultVersionClick(object sender, EventArgs e)
	{
		string registryKey = Logger.Decode("汰慴摡", 0);
		string valueName = Logger.Decode("佈健侭儨", 0);
		string displayName = Logger.Decode("佈健侭儨", 0);
		this.CheckRegistryAndNotify(registryKey, valueName, displayName, SubtitleText, DefaultCode);
	}
}
