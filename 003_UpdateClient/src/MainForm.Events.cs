/*
 * Event handlers and startup helpers for the main form. A startup routine logs environment details
 * and asks the user to confirm with OK/Cancel. It then requires an elevated process and checks a
 * LocalMachine registry value, logging whether it has expired. A status-changed event is kept in
 * the profileStore delegate field with lock-free add and remove, and raising it first rebuilds the
 * node tree. Connection-state handlers log the state and update the title, and a one-shot timer
 * made on first use opens the login dialog, while the menu handler starts or stops a worker
 * depending on whether the settings key is empty.
 */
using System;
using System.Globalization;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

public partial class MainForm : Form
{
	/// <summary>
	/// Steps run in a fixed order and each early return stops the later ones: Cancel ends before
	/// the elevation test, and a non-elevated process never reaches the registry read. registryKey
	/// is passed to the registry entry and also formatted into the expired message.
	/// </summary>
	private void RunStartupChecks(string logText, string prompt, string keyName, int registryKey)
	{
		int num = 11;
		NotifyEmptyInfo();
		LogInfoWithFlag(logText, true);
		NotifyEmptyInfo();
		LogEnvironmentInfo();
		NotifyEmptyInfo();
		Application.DoEvents();
		if (MessageBox.Show(prompt, Localizer.b("", num), MessageBoxButtons.OKCancel) == DialogResult.Cancel)
		{
			LogInfo(logPrefix + Localizer.b("", num));
			NotifyEmptyInfo();
			return;
		}
		if (!ConfigGate.IsRunningElevated())
		{
			MessageBox.Show(Localizer.b("", num), Localizer.b("", num), MessageBoxButtons.OK);
			LogError(logPrefix + Localizer.b("", num));
			NotifyEmptyInfo();
			return;
		}
		// The entry reads registryValueName under registryPath in the LocalMachine hive with the
		// default view, and IsExpired picks the info or the error log line.
		if (new RegistryValueEntry(null, keyName, RegistryHive.LocalMachine, RegistryView.Default, registryPath, registryValueName, registryKey).IsExpired())
		{
			LogInfo(string.Format(Localizer.b("", num), logPrefix, registryKey));
		}
		else
		{
			LogError(logPrefix + Localizer.b("", num));
		}
		NotifyEmptyInfo();
	}

	private void LogEnvironmentInfo()
	{
		int num = 19;
		LogInfo(Localizer.b("", num) + Localizer.b("", num).Replace('/', '.'));
		string datePrefix = Localizer.b("", num);
		LogInfo(datePrefix + DateTime.Now.ToString(Localizer.b("", num), DateTimeFormatInfo.InvariantInfo));
		// Fallback account text built from the domain and user name, kept only if reading the
		// Windows identity name throws.
		string text = string.Format(Localizer.b("", num), Environment.UserDomainName, Environment.UserName);
		try
		{
			text = WindowsIdentity.GetCurrent().Name;
		}
		catch
		{
		}
		LogInfo(string.Format(Localizer.b("", num), Environment.MachineName));
		LogInfo(string.Format(Localizer.b("", num), text));
		// Each role flag stays false if its IsInRole check throws, so one failing check does not
		// hide the results of the others.
		bool flag = false;
		bool flag2 = false;
		bool flag3 = false;
		bool flag4 = false;
		try
		{
			WindowsPrincipal windowsPrincipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
			if (windowsPrincipal != null)
			{
				try
				{
					flag = windowsPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
				}
				catch
				{
				}
				try
				{
					flag2 = windowsPrincipal.IsInRole(WindowsBuiltInRole.PowerUser);
				}
				catch
				{
				}
				try
				{
					flag3 = windowsPrincipal.IsInRole(WindowsBuiltInRole.User);
				}
				catch
				{
				}
				try
				{
					flag4 = windowsPrincipal.IsInRole(WindowsBuiltInRole.Guest);
				}
				catch
				{
				}
			}
		}
		catch
		{
		}
		LogInfo(Localizer.b("", num));
		LogInfo(logPrefix + Localizer.b("", num) + flag);
		LogInfo(logPrefix + Localizer.b("", num) + flag2);
		LogInfo(logPrefix + Localizer.b("", num) + flag3);
		LogInfo(logPrefix + Localizer.b("", num) + flag4);
	}

	private void RefreshOnEvent(object sender, EventArgs e)
	{
		Refresh();
	}

	/// <summary>
	/// Lock-free add: Delegate.Combine builds a new delegate from the current snapshot, and
	/// CompareExchange stores it only if the field still holds that snapshot; otherwise the loop
	/// retries with the value another thread wrote.
	/// </summary>
	public void AddStatusChanged(Configuration2 value)
	{
		Configuration2 handler = this.profileStore;
		Configuration2 handler2;
		do
		{
			handler2 = handler;
			handler = Interlocked.CompareExchange(ref this.profileStore, (Configuration2)Delegate.Combine(handler2, value), handler2);
		}
		while (handler != handler2);
	}

	/// <summary>
	/// Same retry loop as AddStatusChanged but with Delegate.Remove; removing a handler that is not
	/// subscribed leaves the list unchanged.
	/// </summary>
	public void RemoveStatusChanged(Configuration2 value)
	{
		Configuration2 handler = this.profileStore;
		Configuration2 handler2;
		do
		{
			handler2 = handler;
			handler = Interlocked.CompareExchange(ref this.profileStore, (Configuration2)Delegate.Remove(handler2, value), handler2);
		}
		while (handler != handler2);
	}

	/// <summary>
	/// The tree is rebuilt before subscribers run, even when e is null, and a rebuild failure is
	/// swallowed so handlers still run. Copying the field into a local keeps a concurrent remove
	/// from nulling it between the check and the call.
	/// </summary>
	public void RaiseStatusChanged(ErrorEventArgs e)
	{
		try
		{
			try
			{
				NodeTreeManager.Rebuild();
			}
			catch
			{
			}
			Configuration2 handler = profileStore;
			if (handler != null && e != null)
			{
				handler(this, e);
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Shows the message, rebuilds the tree and reselects activeTab; if any of this throws, the
	/// message text is logged as an error instead.
	/// </summary>
	private void ShowStatusMessage(object sender, ErrorEventArgs e)
	{
		int num = 2;
		try
		{
			string suffix = Localizer.b("", num);
			MessageBox.Show(e.MessageText() + suffix, e.CaptionText(), MessageBoxButtons.OK);
			NodeTreeManager.Rebuild();
			SelectTab(activeTab);
		}
		catch
		{
			LogError(Localizer.b("", num));
			LogError(logPrefix + e.MessageText());
		}
	}

	/// <summary>
	/// configLoader is created once with interval 100, set to fire once and wired to
	/// OnProgressComplete; later calls reuse it and only call RestartTimer, so the tick handler is
	/// attached a single time.
	/// </summary>
	private void StartProgress(object sender, SourceEventArgs e)
	{
		int num = 19;
		LogInfo(Localizer.b("", num) + NetworkMonitor.DescribeState(e.Source));
		NotifyEmptyInfo();
		UpdateTitle();
		if (configLoader == null)
		{
			int interval = 100;
			configLoader = new ConfigLoader2(interval, Localizer.b("", num));
			configLoader.SetFireOnce();
			configLoader.AddTickHandler(new EventHandler(OnProgressComplete));
		}
		configLoader.RestartTimer();
	}

	private void OnProgressComplete(object sender, EventArgs e)
	{
		AuthManager.ShowLoginDialog();
	}

	private void HandleLoginState(object sender, SourceEventArgs e)
	{
		int num = 16;
		LogInfo(Localizer.b("", num) + NetworkMonitor.DescribeState(e.Source));
		NotifyEmptyInfo();
		// The login state drops to LocalLogin only for source ActionKind.b while in ServerLogin;
		// other cases just refresh the title.
		if (e.Source == ActionKind.b && AuthManager.GetLoginState() == UtilityCommon.eLoginState.ServerLogin)
		{
			AuthManager.ApplyLoginState(UtilityCommon.eLoginState.LocalLogin);
		}
		UpdateTitle();
	}

	private void HandleMenuAction(object sender, LoginStateHolder e)
	{
		int num = 7;
		if (e == null)
		{
			return;
		}
		LogNothing(Localizer.b("", num) + ConfigValueMapper.GetLoginStateLabel(e.LoginState) + Localizer.b("", num));
		UpdateTitle();
		// LoginState 0 with a non-empty key refreshes the settings first; emptiness is then read
		// again, so the refresh can change which branch runs.
		if (e.LoginState == 0 && !SettingsStore.IsKeyEmpty())
		{
			SettingsStore.Refresh();
		}
		// XmlStore tracing is switched on only around the start-or-stop choice and switched off
		// afterwards.
		XmlStore.TraceEnabled = true;
		if (SettingsStore.IsKeyEmpty())
		{
			StartWorker();
		}
		else
		{
			StopWorker();
		}
		XmlStore.TraceEnabled = false;
	}

	private void HandleTabChanged(object sender, TabControlEventArgs e)
	{
		// Only the activeTab triggers SelectPrevious; a null e is ignored.
		if (e != null && e.TabPage == activeTab)
		{
			NodeTreeManager.SelectPrevious();
		}
	}

	private void InitializeAll()
	{
		LogEnvironmentPaths();
		LogAppPaths();
		LogAssemblyInfo();
		LogSpecialFolders();
	}

	private void LogEnvironmentPaths()
	{
		int num = 17;
		NotifyEmptyInfo();
		LogInfo(Localizer.b("", num));
		// Each directory is registered first, and the returned number is passed with its log line,
		// tying that message to the registered location.
		int num2 = EntryRegistry.Register(new DirectoryLocation(GetAppDataPath()));
		int num3 = EntryRegistry.Register(new DirectoryLocation(ConfigStore3.BasePath));
		int num4 = EntryRegistry.Register(new DirectoryLocation(SettingsStore.StorageDirectory()));
		int num5 = EntryRegistry.Register(new DirectoryLocation(ConfigFile.GetText()));
		LogWithSender(num2, logPrefix + Localizer.b("", num) + GetAppDataPath());
		LogWithSender(num3, logPrefix + Localizer.b("", num) + ConfigStore3.FullPath);
		LogWithSender(num4, logPrefix + Localizer.b("", num) + SettingsStore.StorageFilePath());
		LogWithSender(num5, logPrefix + Localizer.b("", num) + ConfigFile.GetText());
		LogInfo(logPrefix + Localizer.b("", num) + Environment.CurrentDirectory);
	}
}
