/*
 * Writes, reads and deletes one string value in the Windows registry, using a ConfigChecker that
 * supplies the key path, the value name, the registry view and the install folder. Each operation
 * gets the root hive from the path with RegistrySetting.ParseRootKey and the subkey with
 * RegistrySetting.StripRootKey, then works on that subkey. Exceptions are caught and turned into
 * messages through Log, which raises the LogHandler multicast delegate. Handlers must be added
 * with AddLogHandler before an operation for them to receive its messages.
 */
using Microsoft.Win32;
using System;
using System.Threading;

public static class RegistrySettings
{
	private static RegistrySettings.LogHandler logHandlers;

	[NonSerialized]
	internal static string CachePath;

	/// <summary>
	/// Returns true when the stored value already matches InstallFolder, or after writing it.
	/// Returns false when the path or value name is empty, when the root is not recognised, or on
	/// any exception caught by the outer handler.
	/// </summary>
	public static bool TrySaveSetting(ConfigChecker A_0)
	{
		int num = 10;
		RegistryKey registryKey = null;
		bool result;
		try
		{
			string text = A_0.RegistryKeyPath();
			if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(A_0.RegistryValueName()))
			{
				RegistrySettings.Log(string.Format(Logger.Decode("跼跹跠跠跺跴跶跤跸", num), A_0.a3()));
				result = false;
			}
			else
			{
				RegistryView registryView = A_0.GetRegistryView();
				RegistryKey registryKey2 = RegistrySetting.ParseRootKey(text, registryView);
				if (registryKey2 == null)
				{
					RegistrySettings.Log(string.Format(Logger.Decode("跼跹跠跠跺跴跶跤跸", num), A_0.a3()));
					result = false;
				}
				else
				{
					string text2 = RegistrySetting.StripRootKey(text, registryView);
					// This read-only probe lets an unchanged value skip the write. string.Compare
					// here is culture-sensitive and case-sensitive. Any exception in the probe,
					// such as a non-string value failing the cast, is swallowed and the code goes
					// on to the write.
					try
					{
						registryKey = registryKey2.OpenSubKey(text2, false);
						if (registryKey != null && string.Compare((string)registryKey.GetValue(A_0.RegistryValueName()), A_0.InstallFolder()) == 0)
						{
							return true;
						}
					}
					catch
					{
					}
					finally
					{
						if (registryKey != null)
						{
							registryKey.Close();
						}
						// Clearing the variable means the outer finally cannot close this key a
						// second time, and the variable is then reused for the writable key.
						registryKey = null;
					}
					// CreateSubKey opens the key for writing, or creates it if it is absent. The
					// result stays true even when it returns null and nothing is written.
					registryKey = registryKey2.CreateSubKey(text2);
					if (registryKey != null)
					{
						registryKey.SetValue(A_0.RegistryValueName(), A_0.InstallFolder());
					}
					result = true;
				}
			}
		}
		catch (Exception ex)
		{
			RegistrySettings.Log(string.Format(Logger.Decode("跼跹跠跠跺跴跶跤跸", num), A_0.a3()));
			RegistrySettings.Log(Logger.Decode("跼跹跠跠跺跴跶跤跸", num) + ex.Message);
			if (ex.InnerException != null)
			{
				RegistrySettings.Log(Logger.Decode("跼跹跠跠跺跴跶跤跸", num) + ex.InnerException.Message);
			}
			result = false;
		}
		finally
		{
			if (registryKey != null)
			{
				registryKey.Close();
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the trimmed value, or null when the checker is null, the path or value name is
	/// empty, the root or subkey is missing, the value is blank, or an exception is caught.
	/// </summary>
	public static string ReadSetting(ConfigChecker A_0)
	{
		int num = 9;
		string result;
		try
		{
			if (A_0 == null)
			{
				return null;
			}
			string text = A_0.RegistryKeyPath();
			if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(A_0.RegistryValueName()))
			{
				return null;
			}
			RegistryView registryView = A_0.GetRegistryView();
			RegistryKey registryKey = RegistrySetting.ParseRootKey(text, registryView);
			if (registryKey == null)
			{
				return null;
			}
			RegistryKey registryKey2 = registryKey.OpenSubKey(RegistrySetting.StripRootKey(text, registryView));
			if (registryKey2 == null)
			{
				return null;
			}
			// With the "" default a missing value reads as empty, which then becomes null. A
			// non-string value makes the cast throw, and the catch logs it.
			string text2 = (string)registryKey2.GetValue(A_0.RegistryValueName(), "");
			if (text2 != null)
			{
				text2 = text2.Trim();
			}
			if (string.IsNullOrEmpty(text2))
			{
				return null;
			}
			result = text2;
		}
		catch (Exception ex)
		{
			RegistrySettings.Log(string.Format(Logger.Decode("駜駊駖駖駦駆駴駬駞", num), A_0.a3()));
			RegistrySettings.Log(Logger.Decode("駜駊駖駖駦駆駴駬駞", num) + ex.Message);
			if (ex.InnerException != null)
			{
				RegistrySettings.Log(Logger.Decode("駜駊駖駖駦駆駴駬駞", num) + ex.InnerException.Message);
			}
			result = null;
		}
		return result;
	}

	/// <summary>
	/// Returns true when the key does not exist or the delete call completes. DeleteValue with
	/// false does not throw if the value is absent.
	/// </summary>
	public static bool TryRemoveSetting(ConfigChecker A_0)
	{
		bool result = false;
		RegistryKey registryKey = null;
		int num = 19;
		try
		{
			RegistryView registryView = A_0.GetRegistryView();
			string text = A_0.RegistryKeyPath();
			if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(A_0.RegistryValueName()))
			{
				return result;
			}
			RegistryKey registryKey2 = RegistrySetting.ParseRootKey(text, registryView);
			if (registryKey2 == null)
			{
				return result;
			}
			registryKey = registryKey2.OpenSubKey(RegistrySetting.StripRootKey(text, registryView), true);
			if (registryKey != null)
			{
				registryKey.DeleteValue(A_0.RegistryValueName(), false);
			}
			result = true;
		}
		catch (Exception ex)
		{
			RegistrySettings.Log(string.Format(Logger.Decode("麂麐麇麇麍麅麃麉麅", num), A_0.a3()));
			RegistrySettings.Log(Logger.Decode("麂麐麇麇麍麅麃麉麅", num) + ex.Message);
			if (ex.InnerException != null)
			{
				RegistrySettings.Log(Logger.Decode("麂麐麇麇麍麅麃麉麅", num) + ex.InnerException.Message);
			}
		}
		finally
		{
			if (registryKey != null)
			{
				registryKey.Close();
			}
		}
		return result;
	}

	public static void AddLogHandler(RegistrySettings.LogHandler A_0)
	{
		RegistrySettings.LogHandler current = RegistrySettings.logHandlers;
		RegistrySettings.LogHandler previous;
		// Compare-and-swap loop: if another thread changed the field between the read and the
		// swap, the combine is redone from the newer delegate, so no concurrent add is lost.
		do
		{
			previous = current;
			RegistrySettings.LogHandler combined = (RegistrySettings.LogHandler)Delegate.Combine(previous, A_0);
			current = Interlocked.CompareExchange<RegistrySettings.LogHandler>(ref RegistrySettings.logHandlers, combined, previous);
		}
		while ((object)current != (object)previous);
	}

	public static void RemoveLogHandler(RegistrySettings.LogHandler A_0)
	{
		RegistrySettings.LogHandler current = RegistrySettings.logHandlers;
		RegistrySettings.LogHandler previous;
		// Same retry scheme as adding. Delegate.Remove yields null once the last handler is
		// removed.
		do
		{
			previous = current;
			RegistrySettings.LogHandler remaining = (RegistrySettings.LogHandler)Delegate.Remove(previous, A_0);
			current = Interlocked.CompareExchange<RegistrySettings.LogHandler>(ref RegistrySettings.logHandlers, remaining, previous);
		}
		while ((object)current != (object)previous);
	}

	private static void RaiseLog(LogEntry A_0)
	{
		try
		{
			// Reading the field once into a local stops a concurrent removal from nulling it
			// between the check and the call. Handler exceptions are swallowed so that logging
			// never changes an operation's result. The sender is always null.
			RegistrySettings.LogHandler handler = RegistrySettings.logHandlers;
			if (handler != null && A_0 != null)
			{
				handler(null, A_0);
			}
		}
		catch
		{
		}
	}

	private static void Log(string A_0)
	{
		RegistrySettings.RaiseLog(new LogEntry(LogLevel.h, A_0));
	}

	public delegate void LogHandler(object sender, LogEntry entry);
}
