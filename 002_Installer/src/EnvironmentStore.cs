/*
 * Writes an environment variable for the process, user or machine scope and reports whether it was
 * applied, skipped as unchanged, or failed. When the OS version meets the threshold, user and
 * machine variables are written straight to registry values under a per-scope subkey. Otherwise,
 * and always for the process scope, the Environment API is used. On the registry path a null value
 * deletes the entry, and a string is written only when the stored one differs. Errors go into the
 * caller's StringBuilder as text rather than being thrown.
 */
using Microsoft.Win32;
using System;
using System.Text;

public static class EnvironmentStore
{
	private static readonly string machineKeyPath = Logger.Decode("", 1);

	private static readonly string userKeyPath = Logger.Decode("", 1);

	private static readonly Version registryMinimumVersion = new Version(6, 1, 7601, 0);

	/// <summary>
	/// Evaluated once at type initialization; the comparison is &gt;= 0, so a version exactly equal
	/// to the threshold also selects the registry path.
	/// </summary>
	private static bool useRegistry = Environment.OSVersion.Version.CompareTo(registryMinimumVersion) >= 0;

	public static Scope SyncVariable(string name, string value, EnvironmentVariableTarget target, StringBuilder errors)
	{
		Scope result;
		try
		{
			// Process-scope variables never go to the registry, whatever the OS version.
			if (useRegistry && target != EnvironmentVariableTarget.Process)
			{
				result = SyncRegistryVariable(name, value, target, errors);
			}
			else if (string.Compare(Environment.GetEnvironmentVariable(name, target), value, ignoreCase: false) != 0)
			{
				// Ordinal, case-sensitive compare, so a repeated call with the same text returns
				// Skipped.
				Environment.SetEnvironmentVariable(name, value, target);
				result = Scope.Applied;
			}
			else
			{
				result = Scope.Skipped;
			}
		}
		catch (Exception ex)
		{
			// Validation exceptions thrown by SyncRegistryVariable land here too, so an invalid
			// name yields Failed with its message recorded.
			errors.AppendLine(ex.Message);
			result = Scope.Failed;
		}
		return result;
	}

	private static Scope SyncRegistryVariable(string name, string value, EnvironmentVariableTarget target, StringBuilder errors)
	{
		if (name == null)
		{
			throw new ArgumentNullException(Logger.Decode("", 4));
		}
		if (name.Length == 0)
		{
			throw new ArgumentException(Logger.Decode("", 4));
		}
		if (name.StartsWith(Logger.Decode("", 4)))
		{
			throw new ArgumentException(Logger.Decode("", 4));
		}
		if (name.Contains(Logger.Decode("", 4)))
		{
			throw new ArgumentException(Logger.Decode("", 4));
		}
		if (name.Length >= 32767)
		{
			throw new ArgumentException(Logger.Decode("", 4));
		}
		if (target == EnvironmentVariableTarget.Process)
		{
			throw new ArgumentException(Logger.Decode("", 4));
		}

		RegistryKey registryKey;
		string text;
		// Any target other than Machine, here User, maps to the current-user hive.
		if (target == EnvironmentVariableTarget.Machine)
		{
			registryKey = Registry.LocalMachine;
			text = machineKeyPath;
		}
		else
		{
			registryKey = Registry.CurrentUser;
			text = userKeyPath;
		}

		// A null value removes the variable; an empty string is still written as a value.
		if (IsUnset(value))
		{
			return DeleteValue(registryKey, text, name, errors);
		}
		if (!ValueDiffers(registryKey, text, name, value))
		{
			return Scope.Skipped;
		}
		return SetValue(registryKey, text, name, value, errors);
	}

	private static Scope DeleteValue(RegistryKey root, string subKey, string name, StringBuilder errors)
	{
		// Nothing to delete counts as Skipped, not Failed.
		if (!ValueExists(root, subKey, name))
		{
			return Scope.Skipped;
		}
		bool flag = false;
		bool flag2 = false;
		RegistryKey registryKey = null;
		try
		{
			// CreateSubKey opens the key writable and creates it if missing.
			registryKey = root.CreateSubKey(subKey);
			if (registryKey != null)
			{
				registryKey.DeleteValue(name);
				flag = true;
			}
		}
		catch (Exception ex)
		{
			flag2 = true;
			if (ex.Message != null)
			{
				errors.Append(ex.Message);
				if (!ex.Message.EndsWith(Logger.Decode("", 0)))
				{
					errors.Append(Logger.Decode("", 0));
				}
			}
		}
		finally
		{
			if (registryKey != null)
			{
				registryKey.Close();
			}
		}
		// A caught exception outranks the success flag; a null key without an exception yields
		// Skipped.
		if (flag2)
		{
			return Scope.Failed;
		}
		if (!flag)
		{
			return Scope.Skipped;
		}
		return Scope.Applied;
	}

	private static Scope SetValue(RegistryKey root, string subKey, string name, string value, StringBuilder errors)
	{
		bool flag = false;
		bool flag2 = false;
		RegistryKey registryKey = null;
		try
		{
			registryKey = root.CreateSubKey(subKey);
			if (registryKey != null)
			{
				// Stored as a plain string kind, not an expandable one.
				registryKey.SetValue(name, value, RegistryValueKind.String);
				flag = true;
			}
		}
		catch (Exception ex)
		{
			flag2 = true;
			if (ex.Message != null)
			{
				errors.Append(ex.Message);
				if (!ex.Message.EndsWith(Logger.Decode("", 13)))
				{
					errors.Append(Logger.Decode("", 13));
				}
			}
		}
		finally
		{
			if (registryKey != null)
			{
				registryKey.Close();
			}
		}
		if (flag2)
		{
			return Scope.Failed;
		}
		if (!flag)
		{
			return Scope.Skipped;
		}
		return Scope.Applied;
	}

	private static bool IsUnset(string value)
	{
		if (value == null)
		{
			return true;
		}
		return false;
	}

	private static bool ValueDiffers(RegistryKey root, string subKey, string name, string value)
	{
		// Starts true, so a missing key, a read error or a non-string stored value all count as
		// different and lead to a write.
		bool flag = true;
		RegistryKey registryKey = null;
		try
		{
			if (!string.IsNullOrEmpty(subKey) && name != null)
			{
				registryKey = root.OpenSubKey(subKey);
				if (registryKey != null && string.Compare((string)registryKey.GetValue(name), value, ignoreCase: false) == 0)
				{
					flag = false;
				}
			}
		}
		catch
		{
		}
		finally
		{
			try
			{
				if (registryKey != null)
				{
					registryKey.Close();
				}
			}
			catch
			{
			}
		}
		return flag;
	}

	private static bool ValueExists(RegistryKey root, string subKey, string name)
	{
		bool result = false;
		RegistryKey registryKey = null;
		try
		{
			if (!string.IsNullOrEmpty(subKey) && name != null)
			{
				registryKey = root.OpenSubKey(subKey);
				// A non-string stored value makes the cast throw; the empty catch turns that into
				// false, so DeleteValue skips it.
				if (registryKey != null && (string)registryKey.GetValue(name) != null)
				{
					result = true;
				}
			}
		}
		catch
		{
		}
		finally
		{
			try
			{
				if (registryKey != null)
				{
					registryKey.Close();
				}
			}
			catch
			{
			}
		}
		return result;
	}
}
