using System;
using System.Collections;
using System.IO;
using IWshRuntimeLibrary;
using SHDocVw;

public abstract partial class DeploymentTask {

	private static void CollectMatchingWindows(ShellWindows windows, string target, ArrayList results) {
		if (windows == null || ((IShellWindows)windows).Count == 0 || string.IsNullOrEmpty(target) || results == null) {
			return;
		}
		try {
			foreach (InternetExplorer window in (IShellWindows)windows) {
				try {
					IWebBrowser2 browser = (IWebBrowser2)window;
					string name = Path.GetFileNameWithoutExtension(browser.FullName).ToLower();
					if (string.IsNullOrEmpty(name)) {
						name = Logger.Decode("઩ચચ\u0ac5ચ\u0aba\u0ac4ચ\u0ab1ચ\u0ac2ૄ\u0ac3ૄ\u0ac5", 10);
					}
					Uri location = string.IsNullOrEmpty(browser.LocationURL) ? null : new Uri(browser.LocationURL);
					Uri targetUri = new Uri(target);
					if (location == null || targetUri == null) {
						continue;
					}
					string locationText = location.AbsoluteUri.ToLower();
					string targetText = targetUri.AbsoluteUri.ToLower();
					if (!string.IsNullOrEmpty(locationText) && locationText.StartsWith(targetText)) {
						results.Add(string.Format(Logger.Decode("䃍䆈䉓䌹䏾䒺䕧䘹䛲☶ⱁ⸎⻡㢤㥥㪤㧯㬺㯞㲽㵚㸣㻍㾳຿ໆ\u0ec9\u0efb\u0ec9\u0eecໃ൩ໃ", 10), name, location.LocalPath));
					}
				} catch {
				}
			}
		} catch {
		}
	}

	private static bool EnsureDirectory(string prefix) {
		if (prefix == null) {
			prefix = "";
		}
		ReportInfo(prefix + Logger.Decode("⍜➇➇⍊\u2353\u2354\u2356", 4));
		string failure = Logger.Decode("⍯➇➔\u235c", 4);
		string folder = null;
		try {
			folder = PathResolver.GetFolderByKind(PathResolver.FolderKind.CommonDocuments);
		} catch (Exception ex) {
			WarnAbout(prefix + Logger.Decode("⋚➐➒⍏\u235d\u235c\u235e", 4));
			WarnAbout(prefix + Logger.Decode("⍕➇⍗\u235c\u2358", 4) + ex.Message);
			if (ex.InnerException != null && ex.InnerException.Message != null) {
				WarnAbout(prefix + Logger.Decode("⋙➑➓⍏\u235d\u235c\u235e", 4) + ex.InnerException.Message);
			}
			ReportDebug(prefix + failure);
			return false;
		}
		if (string.IsNullOrEmpty(folder)) {
			WarnAbout(prefix + Logger.Decode("⍑➇➇⍊\u2353\u2354\u2356", 4));
			ReportDebug(prefix + failure);
			return false;
		}
		if (folder.IndexOfAny(Path.GetInvalidPathChars()) >= 0) {
			WarnAbout(prefix + Logger.Decode("⍻➇➆\u235c", 4));
			WarnAbout(prefix + Logger.Decode("⍼➇➆\u235c", 4) + folder);
			ReportDebug(prefix + failure);
			return false;
		}
		if (!Directory.Exists(folder)) {
			WarnAbout(prefix + Logger.Decode("⍟➌➇➎␟➒➈➜⍏\u2355\u2348\u2345\u2345", 4));
			WarnAbout(prefix + Logger.Decode("⍊➇➆➜␟➂➏➎⍊\u2355\u2356", 4) + folder);
			ReportDebug(prefix + failure);
			return false;
		}
		ReportInfo(Logger.Decode("⍽➇➇⍊\u2353\u2354\u2356", 4));
		return true;
	}

	public static bool CanCreateShell() {
		try {
			if (new WshShellClass() != null) {
				return true;
			}
		} catch {
		}
		return false;
	}

	public static string ProbeShellError() {
		string result;
		try {
			if (new WshShellClass() == null) {
				result = Logger.Decode("\u2504", 3);
			} else {
				result = null;
			}
		} catch (Exception ex) {
			result = ex.Message;
		}
		return result;
	}

	protected static bool ValidatePath(string name, string source, Phase phase) {
		bool result = true;
		if (string.IsNullOrEmpty(name)) {
			Report(source, Logger.Decode("≫⍟⍚⍧≝", 14), phase);
			return false;
		}
		char[] invalidPathChars = Path.GetInvalidPathChars();
		if (invalidPathChars != null && name.IndexOfAny(invalidPathChars) >= 0) {
			Report(source, Logger.Decode("", 14), phase);
			result = false;
		}
		char[] invalidNameChars = Path.GetInvalidFileNameChars();
		if (invalidNameChars != null && name.IndexOfAny(invalidNameChars) >= 0) {
			Report(source, Logger.Decode("", 14), phase);
			result = false;
		}
		if (InvalidFileChars != null && name.IndexOfAny(InvalidFileChars) >= 0) {
			Report(source, Logger.Decode("", 14), phase);
			result = false;
		}
		return result;
	}

	protected static bool IsSupportedOs(Phase phase) {
		if (Environment.OSVersion == null || Environment.OSVersion.Version.CompareTo(appVersion) >= 0) {
			return true;
		}
		Report(Logger.Decode("⎩⍚⍧⎫\u2373\u2378⎩", 9), GetOsVersionText() + Logger.Decode("", 9), phase);
		return false;
	}

	protected static void Report(string source, string message, Phase phase) {
		if (phase == Phase.Second) {
			WarnAbout(source + message);
			return;
		}
		if (phase == Phase.Third) {
			throw new Exception(message);
		}
	}
}
