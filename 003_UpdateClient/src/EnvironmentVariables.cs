/*
 * Sets an environment variable for a chosen target and reports whether it failed, was already set,
 * or changed. SetVariable picks one of two routes, using a flag fixed once by the static
 * constructor from the operating system version. On newer systems, Machine and User targets are
 * written straight to a registry key through SetInRegistry, which deletes the value when it is
 * null and writes it only if it differs. Every other case goes through Environment. Errors are
 * added to the caller's StringBuilder, not thrown.
 */
using System;
using System.Text;
using Microsoft.Win32;

/// <summary>
/// Failed means an exception was caught; Unchanged means nothing had to be written or no key could
/// be obtained; Changed means a write or delete went through.
/// </summary>
public enum EnvironmentUpdateResult
{
    Failed,
    Unchanged,
    Changed
}

public static class EnvironmentVariables
{
    private static readonly string machineEnvironmentKey;
    private static readonly string userEnvironmentKey;
    /// <summary>
    /// Compared with the running OS version; when the OS version is equal or higher, non-process
    /// targets go through the registry.
    /// </summary>
    private static readonly Version registryWriteVersion;
    private static bool useRegistry;

    static EnvironmentVariables()
    {
        machineEnvironmentKey = Localizer.b("", 12);
        userEnvironmentKey = Localizer.b("", 12);
        registryWriteVersion = new Version(6, 1, 7601, 0);
        useRegistry = Environment.OSVersion.Version.CompareTo(registryWriteVersion) >= 0;
    }

    /// <summary>
    /// Catches any exception from either route, including the argument checks in SetInRegistry, so
    /// the caller gets Failed and the message in errors instead of an exception.
    /// </summary>
    public static EnvironmentUpdateResult SetVariable(string name, string value, EnvironmentVariableTarget target, StringBuilder errors)
    {
        EnvironmentUpdateResult result;
        try
        {
            // Process-level variables always go through Environment, whatever the OS version.
            if (useRegistry && target != EnvironmentVariableTarget.Process)
            {
                result = SetInRegistry(name, value, target, errors);
            }
            else if (string.Compare(Environment.GetEnvironmentVariable(name, target), value, false) == 0)
            {
                // Reached only when the current value matches value exactly, with case counted, so
                // nothing is written.
                result = EnvironmentUpdateResult.Unchanged;
            }
            else
            {
                Environment.SetEnvironmentVariable(name, value, target);
                result = EnvironmentUpdateResult.Changed;
            }
        }
        catch (Exception ex)
        {
            errors.AppendLine(ex.Message);
            result = EnvironmentUpdateResult.Failed;
        }
        return result;
    }

    /// <summary>
    /// Checks the name, picks the LocalMachine or CurrentUser root with its key path, then deletes,
    /// skips or writes.
    /// </summary>
    private static EnvironmentUpdateResult SetInRegistry(string name, string value, EnvironmentVariableTarget target, StringBuilder errors)
    {
        if (name == null)
            throw new ArgumentNullException(Localizer.b("", 6));
        if (name.Length == 0)
            throw new ArgumentException(Localizer.b("", 6));
        if (name.StartsWith(Localizer.b("", 6)))
            throw new ArgumentException(Localizer.b("", 6));
        if (name.Contains(Localizer.b("", 6)))
            throw new ArgumentException(Localizer.b("", 6));
        if (name.Length >= 32767)
            throw new ArgumentException(Localizer.b("", 6));
        if (target == EnvironmentVariableTarget.Process)
            throw new ArgumentException(Localizer.b("", 6));

        RegistryKey root;
        string path;
        if (target == EnvironmentVariableTarget.Machine)
        {
            root = Registry.LocalMachine;
            path = machineEnvironmentKey;
        }
        else
        {
            root = Registry.CurrentUser;
            path = userEnvironmentKey;
        }

        // A null value asks for removal, as Environment.SetEnvironmentVariable does.
        if (value == null)
            return DeleteValue(root, path, name, errors);

        // Skips the write when the stored string already equals value, so repeated calls return
        // Unchanged.
        if (!ValueDiffers(root, path, name, value))
            return EnvironmentUpdateResult.Unchanged;

        return WriteValue(root, path, name, value, errors);
    }

    /// <summary>
    /// Removes the value only if ValueExists finds a string value under the key. A value that is
    /// missing or not a string gives Unchanged without opening the key for writing.
    /// </summary>
    private static EnvironmentUpdateResult DeleteValue(RegistryKey root, string path, string name, StringBuilder errors)
    {
        if (!ValueExists(root, path, name))
            return EnvironmentUpdateResult.Unchanged;

        bool deleted = false;
        bool failed = false;
        RegistryKey key = null;
        try
        {
            // CreateSubKey opens the key for writing and creates it if it is absent; a null result
            // leaves deleted false and the method returns Unchanged.
            key = root.CreateSubKey(path);
            if (key != null)
            {
                key.DeleteValue(name);
                deleted = true;
            }
        }
        catch (Exception ex)
        {
            failed = true;
            if (ex.Message != null)
            {
                errors.Append(ex.Message);
                // Appends a separator only when the message does not already end with it, so
                // successive errors stay apart.
                if (!ex.Message.EndsWith(Localizer.b("", 15)))
                    errors.Append(Localizer.b("", 15));
            }
        }
        finally
        {
            if (key != null)
                key.Close();
        }

        // Failure takes precedence over the deleted flag.
        if (failed)
            return EnvironmentUpdateResult.Failed;
        if (!deleted)
            return EnvironmentUpdateResult.Unchanged;
        return EnvironmentUpdateResult.Changed;
    }

    /// <summary>
    /// Writes value as a REG_SZ string. The return rules match DeleteValue: an exception gives
    /// Failed, a null key gives Unchanged, and a completed write gives Changed.
    /// </summary>
    private static EnvironmentUpdateResult WriteValue(RegistryKey root, string path, string name, string value, StringBuilder errors)
    {
        bool written = false;
        bool failed = false;
        RegistryKey key = null;
        try
        {
            key = root.CreateSubKey(path);
            if (key != null)
            {
                key.SetValue(name, value, RegistryValueKind.String);
                written = true;
            }
        }
        catch (Exception ex)
        {
            failed = true;
            if (ex.Message != null)
            {
                errors.Append(ex.Message);
                if (!ex.Message.EndsWith(Localizer.b("", 4)))
                    errors.Append(Localizer.b("", 4));
            }
        }
        finally
        {
            if (key != null)
                key.Close();
        }

        if (failed)
            return EnvironmentUpdateResult.Failed;
        if (!written)
            return EnvironmentUpdateResult.Unchanged;
        return EnvironmentUpdateResult.Changed;
    }

    private static bool ValueDiffers(RegistryKey root, string path, string name, string value)
    {
        // Starts as true, so a missing key, an empty path, a null name or any exception counts as
        // different and leads to a write.
        bool differs = true;
        RegistryKey key = null;
        try
        {
            if (!string.IsNullOrEmpty(path) && name != null)
            {
                key = root.OpenSubKey(path);
                // The cast throws for a non-string value, and the catch below turns that into
                // differs = true. A missing value reads as null, which differs from any non-null
                // value.
                if (key != null && string.Compare((string)key.GetValue(name), value, false) == 0)
                    differs = false;
            }
        }
        catch
        {
        }
        finally
        {
            // The inner try keeps a failing Close from escaping and changing the result.
            try
            {
                if (key != null)
                    key.Close();
            }
            catch
            {
            }
        }
        return differs;
    }

    private static bool ValueExists(RegistryKey root, string path, string name)
    {
        // Starts as false, so an unreadable key, a missing value or a non-string value that fails
        // the cast all count as absent.
        bool exists = false;
        RegistryKey key = null;
        try
        {
            if (!string.IsNullOrEmpty(path) && name != null)
            {
                key = root.OpenSubKey(path);
                if (key != null && (string)key.GetValue(name) != null)
                    exists = true;
            }
        }
        catch
        {
        }
        finally
        {
            try
            {
                if (key != null)
                    key.Close();
            }
            catch
            {
            }
        }
        return exists;
    }
}
