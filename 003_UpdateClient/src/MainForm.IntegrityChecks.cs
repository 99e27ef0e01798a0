/*
 * Runs a startup routine, a form-closing cleanup routine, and three handlers that check for a
 * required runtime or redistributable. The startup path goes through RunStartupSequence, then
 * LogStepResult, then CheckCallerMethod. CheckCallerMethod verifies the module's memory hashes and
 * inspects its own method attributes, and it escalates by throwing exceptions that the startup
 * routine rethrows. The hasFailed, errorCount, cleanupDone, depthCounter and isBusy fields are
 * shared instance state across these calls. Each check handler either reports that its component
 * is present or offers an install path and then refreshes VersionUtil.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

public partial class MainForm : Form
{
	private void RunStartupSequence()
	{
		int step = 5;
		// Exceptions from CheckCallerMethod escape to the caller, but any other exception is only
		// logged. For example, if errorCount starts at 0 and hasFailed is false, this block leaves
		// errorCount at 2, one from RecordFailure and one from LogStepResult.
		try
		{
			if (!hasFailed)
			{
				this.RecordFailure(Localizer.b("", step));
			}
			this.LogStepResult(errorCount);
		}
		catch (FieldAccessException)
		{
			throw;
		}
		catch (InvalidOperationException)
		{
			throw;
		}
		catch (Exception ex)
		{
			LogInfo(Localizer.b("", step) + ex.Message);
		}
	}

	private void RunCleanupSequence()
	{
		int step = 15;
		try
		{
			// depthCounter guards against re-entry, so a nested call returns at once while a
			// cleanup is already in progress.
			if (depthCounter != 0)
			{
				return;
			}
			depthCounter++;
			if (!hasFailed)
			{
				this.RecordFailure(Localizer.b("", step));
			}
			// cleanupDone is set by MarkCompleted, so this step runs at most once per form
			// instance.
			if (!cleanupDone)
			{
				this.MarkCompleted((uint)errorCount);
			}
			depthCounter--;
		}
		catch (Exception ex)
		{
			LogInfo(Localizer.b("", step) + ex.Message);
		}
	}

	/// <summary>
	/// Sets hasFailed, so the callers' `!hasFailed` guards let this run once per sequence. The
	/// message is not stored.
	/// </summary>
	private void RecordFailure(string message)
	{
		hasFailed = true;
		errorCount++;
	}

	private void LogStepResult(int count)
	{
		errorCount++;
		// Exceptions from CheckCallerMethod are not caught here and propagate to
		// RunStartupSequence.
		this.CheckCallerMethod(1, 2, 1976, Application.ProductName);
	}

	private void MarkCompleted(uint count)
	{
		cleanupDone = true;
	}

	private void CheckCallerMethod(int first, int second, int year, string productName)
	{
		int step = 18;
		// The first three loaded strings are passed as the expected hash inputs for the assembly's
		// module base address. A mismatch sets isBusy, and the InvalidOperationException at the
		// end is thrown only after the attribute scan has run.
		string[] strings = LoadStrings();
		bool tampered = !IntegrityChecker.VerifyMemoryHashes(IntegrityChecker.GetModuleBaseAddress(Assembly.GetAssembly(typeof(MainForm))), strings[0], strings[1], strings[2]);
		isBusy = tampered;
		try
		{
			StackTrace stackTrace = new StackTrace(true);
			// Frame 0 of a new StackTrace is the current method, so methodName resolves to this
			// method's own name.
			if (stackTrace != null && stackTrace.FrameCount > 0)
			{
				string methodName = stackTrace.GetFrame(0).GetMethod().Name;
				Type type = typeof(MainForm);
				MethodInfo methodInfo = null;
				// Each lookup runs only when the previous one returned null: first public members,
				// then non-public declared instance members, then the overload with the (int, int,
				// int, string) signature. Lookup exceptions are swallowed so that the next form
				// can be tried.
				try
				{
					methodInfo = type.GetMethod(methodName);
				}
				catch
				{
				}
				try
				{
					if (methodInfo == null)
					{
						methodInfo = type.GetMethod(methodName, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
					}
				}
				catch
				{
				}
				try
				{
					if (methodInfo == null)
					{
						methodInfo = type.GetMethod(methodName, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(int), typeof(int), typeof(int), typeof(string) }, null);
					}
				}
				catch
				{
				}
				object[] attributes = methodInfo.GetCustomAttributes(true);
				string marker = Localizer.b("", step);
				// If the text of any attribute contains the marker string, the scan throws a
				// FieldAccessException. That exception is rethrown below and is not merely logged.
				for (int i = 0; i < attributes.Length; i++)
				{
					if (attributes[i].ToString().Contains(marker))
					{
						throw new FieldAccessException();
					}
				}
			}
		}
		catch (FieldAccessException)
		{
			throw;
		}
		catch (Exception ex)
		{
			LogInfo(Localizer.b("", step) + ex.Message);
		}
		if (isBusy)
		{
			throw new InvalidOperationException();
		}
	}

	private void OnFormClosing2(object sender, FormClosingEventArgs e)
	{
		// closeAttempts counts every closing event, even when the cleanup returns early.
		closeAttempts++;
		this.RunCleanupSequence();
	}

	private void CheckDotNetRequirement(object sender, EventArgs e)
	{
		int step = 19;
		UtilityCommon.eNetVersion eNetVersion;
		eNetVersion = UtilityCommon.eNetVersion.NET_4_8_Full;
		try
		{
			// If .NET 4.8 Full is already installed, the handler only shows a message box and
			// skips the install prompt and the refresh.
			if (VersionUtil.IsInstalled(eNetVersion))
			{
				MessageBox.Show(Localizer.b("", step), Localizer.b("", step));
				return;
			}
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendFormat(Localizer.b("", step), Array.Empty<object>());
			stringBuilder.AppendLine();
			// The message and install path are handed to BrowseUrlAction. Only an expired result
			// is logged, and VersionUtil.Refresh runs in either case.
			if (new BrowseUrlAction(stringBuilder.ToString(), ArgumentBuilder.GetInstallPath(eNetVersion)).IsExpired())
			{
				LogInfo(Localizer.b("", step) + ConfigValueMapper.GetNetVersionName(eNetVersion));
			}
			VersionUtil.Refresh();
		}
		catch (Exception ex)
		{
			LogError(Localizer.b("", step) + ConfigValueMapper.GetNetVersionName(eNetVersion));
			LogError(Localizer.b("", step) + ex.Message);
			MessageBox.Show(Localizer.b("", step) + ConfigValueMapper.GetNetVersionName(eNetVersion) + Localizer.b("", step) + ex.Message, Localizer.b("", step), MessageBoxButtons.OK);
		}
	}

	private void CheckVcRedist2005x86(object sender, EventArgs e)
	{
		int step = 1;
		UtilityCommon.eVCRedistVersion eVCRedistVersion;
		eVCRedistVersion = UtilityCommon.eVCRedistVersion.eVCR2005x86sp1;
		try
		{
			// Follows the same present-or-prompt pattern as CheckDotNetRequirement, but uses
			// VcRedistDetector for the 2005 x86 SP1 display name and install path.
			if (VersionUtil.IsInstalled(eVCRedistVersion))
			{
				MessageBox.Show(VcRedistDetector.GetDisplayName(eVCRedistVersion) + Localizer.b("", step), Localizer.b("", step));
				return;
			}
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendFormat(Localizer.b("", step) + VcRedistDetector.GetDisplayName(eVCRedistVersion) + Localizer.b("", step), Array.Empty<object>());
			stringBuilder.AppendLine();
			stringBuilder.AppendLine();
			stringBuilder.AppendLine(Localizer.b("", step));
			stringBuilder.AppendLine(Localizer.b("", step));
			if (new BrowseUrlAction(stringBuilder.ToString(), VcRedistDetector.GetInstallPath(eVCRedistVersion)).IsExpired())
			{
				LogInfo(Localizer.b("", step) + VcRedistDetector.GetDisplayName(eVCRedistVersion));
			}
			VersionUtil.Refresh();
		}
		catch (Exception ex)
		{
			LogError(Localizer.b("", step) + VcRedistDetector.GetDisplayName(eVCRedistVersion));
			LogError(Localizer.b("", step) + ex.Message);
			MessageBox.Show(Localizer.b("", step) + VcRedistDetector.GetDisplayName(eVCRedistVersion) + Localizer.b("", step) + ex.Message, Localizer.b("", step), MessageBoxButtons.OK);
		}
	}

	private void CheckVcRedist2005x64(object sender, EventArgs e)
	{
		// Matches CheckVcRedist2005x86 except that it targets the 2005 x64 SP1 redistributable.
		int step = 10;
		UtilityCommon.eVCRedistVersion eVCRedistVersion;
		eVCRedistVersion = UtilityCommon.eVCRedistVersion.eVCR2005x64sp1;
		try
		{
			if (VersionUtil.IsInstalled(eVCRedistVersion))
			{
				MessageBox.Show(VcRedistDetector.GetDisplayName(eVCRedistVersion) + Localizer.b("", step), Localizer.b("", step));
				return;
			}
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendFormat(Localizer.b("", step) + VcRedistDetector.GetDisplayName(eVCRedistVersion) + Localizer.b("", step), Array.Empty<object>());
			stringBuilder.AppendLine();
			stringBuilder.AppendLine();
			stringBuilder.AppendLine(Localizer.b("", step));
			stringBuilder.AppendLine(Localizer.b("", step));
			if (new BrowseUrlAction(stringBuilder.ToString(), VcRedistDetector.GetInstallPath(eVCRedistVersion)).IsExpired())
			{
				LogInfo(Localizer.b("", step) + VcRedistDetector.GetDisplayName(eVCRedistVersion));
			}
			VersionUtil.Refresh();
		}
		catch (Exception ex)
		{
			LogError(Localizer.b("", step) + VcRedistDetector.GetDisplayName(eVCRedistVersion));
			LogError(Localizer.b("", step) + ex.Message);
			MessageBox.Show(Localizer.b("", step) + VcRedistDetector.GetDisplayName(eVCRedistVersion) + Localizer.b("", step) + ex.Message, Localizer.b("", step), MessageBoxButtons.OK);
		}
	}
}
