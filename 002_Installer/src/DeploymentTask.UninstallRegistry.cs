/*
 * Writes and removes a registry entry for a product, keyed by its product code under BasePath2 in
 * the local machine hive, using details read from a ConfigChecker. SaveToRegistry first validates
 * the checker and resolves the dependencies and the shared documents folder. It then creates the
 * subkey and fills it with title, version, a size-derived number, dependencies, date, ErrorPrefix
 * and a command line. ClearRegistry deletes a subkey tree built from BasePath2 and the product
 * code. Both methods pick the 32- or 64-bit registry view from the checker's platform string.
 */
using System;
using System.Collections;
using System.IO;
using Microsoft.Win32;

public abstract partial class DeploymentTask
{

	private bool SaveToRegistry(ConfigChecker A_0)
	{
		string dependencies = null;

		LogInfo(Logger.Decode("", 2));
		if (A_0 == null)
		{
			WarnAbout(Logger.Decode("", 2));
			return false;
		}
		// A missing version is not treated as a failure: the method returns true without writing
		// anything.
		if (string.IsNullOrEmpty(A_0.GetVersion()))
		{
			LogInfo(Logger.Decode("", 2));
			return true;
		}
		if (string.IsNullOrEmpty(A_0.GetProductCode()))
		{
			WarnAbout(Logger.Decode("", 2));
			return false;
		}
		try
		{
			dependencies = RegistrySettings.ReadSetting(A_0);
		}
		catch (Exception e)
		{
			WarnAbout(Logger.Decode("", 2) + e.Message);
			return false;
		}
		// A setting read through RegistrySettings wins; the checker's own dependencies are used
		// only when that read comes back empty. The method gives up when both are empty.
		if (string.IsNullOrEmpty(dependencies))
		{
			dependencies = A_0.GetDependencies();
			if (string.IsNullOrEmpty(dependencies))
			{
				WarnAbout(Logger.Decode("", 2));
				return false;
			}
		}
		if (string.IsNullOrEmpty(GetSharedDocumentsPath()))
		{
			WarnAbout(Logger.Decode("", 2));
			return false;
		}
		if (!Directory.Exists(GetSharedDocumentsPath()))
		{
			WarnAbout(string.Format(Logger.Decode("", 2), Logger.Decode("", 2), GetSharedDocumentsPath()));
			return false;
		}
		// The platform is compared case-insensitively, and any non-matching value keeps the 32-bit
		// view.
		RegistryView view = RegistryView.Registry32;
		if (string.Compare(A_0.GetPlatform(), Logger.Decode("", 2), true) == 0)
		{
			view = RegistryView.Registry64;
		}
		RegistryKey regKeystore = null;
		RegistryKey regKey = null;
		RegistryKey regCurrKey = null;
		bool isSuccess = false;
		try
		{
			string displayName = A_0.GetProductCode();
			regKeystore = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
			if (regKeystore == null)
			{
				return false;
			}
			regKey = regKeystore.OpenSubKey(BasePath2, writable: true);
			if (regKey == null)
			{
				throw new Exception(Logger.Decode("", 2));
			}
			LogInfo(string.Format(Logger.Decode("", 2), Logger.Decode("", 2), displayName));
			// CreateSubKey also opens an existing key, so running this again overwrites the values
			// in place.
			regCurrKey = regKey.CreateSubKey(displayName);
			if (regCurrKey == null)
			{
				throw new Exception(string.Format(Logger.Decode("", 2), displayName));
			}
			LogInfo(string.Format(Logger.Decode("", 2), Logger.Decode("", 2), A_0.GetTitle()));
			regCurrKey.SetValue(Logger.Decode("", 2), A_0.GetTitle());
			LogInfo(string.Format(Logger.Decode("", 2), Logger.Decode("", 2), A_0.GetVersion()));
			regCurrKey.SetValue(Logger.Decode("", 2), A_0.GetVersion());
			// Integer arithmetic truncates: a size of 1234 gives 3702 / 1000 = 3.
			int majorVersionNum = A_0.GetSize() * 3 / 1000;
			LogInfo(string.Format(Logger.Decode("", 2), Logger.Decode("", 2), majorVersionNum));
			regCurrKey.SetValue(Logger.Decode("", 2), majorVersionNum, RegistryValueKind.DWord);
			LogInfo(string.Format(Logger.Decode("", 2), Logger.Decode("", 2), dependencies));
			regCurrKey.SetValue(Logger.Decode("", 2), dependencies);
			DateTime now = DateTime.Now;
			string instalDate = string.Format(Logger.Decode("", 2), now.Year, now.Month, now.Day);
			LogInfo(string.Format(Logger.Decode("", 2), Logger.Decode("", 2), instalDate));
			regCurrKey.SetValue(Logger.Decode("", 2), instalDate);
			LogInfo(string.Format(Logger.Decode("", 2), Logger.Decode("", 2), ErrorPrefix));
			regCurrKey.SetValue(Logger.Decode("", 2), ErrorPrefix);
			// The command line combines the wrapped path of a file in the shared documents folder
			// with the wrapped product code.
			string uninstpath = Path.Combine(GetSharedDocumentsPath(), Logger.Decode("", 2));
			string cmdStr = string.Format(Logger.Decode("", 2), WrapPattern(uninstpath), WrapPattern(A_0.GetProductCode()));
			LogInfo(string.Format(Logger.Decode("", 2), Logger.Decode("", 2), cmdStr));
			regCurrKey.SetValue(Logger.Decode("", 2), cmdStr);
			isSuccess = true;
			return isSuccess;
		}
		catch (Exception e)
		{
			WarnAbout(Logger.Decode("", 2) + e.Message);
			return false;
		}
		finally
		{
			// Keys are released child first, then parent, then base. Each one is null-checked
			// because an exception can stop before later keys are opened.
			if (regCurrKey != null)
			{
				regCurrKey.Flush();
				regCurrKey.Close();
			}
			if (regKey != null)
			{
				regKey.Flush();
				regKey.Close();
			}
			if (regKeystore != null)
			{
				regKeystore.Flush();
				regKeystore.Close();
			}
		}
	}

	public void ClearRegistry(ConfigChecker A_0)
	{
		if (A_0 == null)
		{
			return;
		}
		if (string.IsNullOrEmpty(A_0.GetProductCode()))
		{
			return;
		}
		LogInfo(Logger.Decode("", 6));
		RegistryKey regKeystore = null;
		try
		{
			RegistryView view = RegistryView.Registry32;
			if (string.Compare(A_0.GetPlatform(), Logger.Decode("", 6), true) == 0)
			{
				view = RegistryView.Registry64;
			}
			string displayName = A_0.GetProductCode();
			string keyName = string.Format(Logger.Decode("", 6), BasePath2, displayName);
			regKeystore = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
			if (regKeystore != null)
			{
				// With throwOnMissingSubKey set to false, clearing an entry that does not exist
				// does nothing instead of throwing.
				regKeystore.DeleteSubKeyTree(keyName, throwOnMissingSubKey: false);
			}
			LogInfo(Logger.Decode("", 6));
		}
		catch (Exception ex)
		{
			// Failures are only logged, and the caller receives no signal that the entry may
			// remain.
			WarnAbout(Logger.Decode("", 6) + ex.Message);
		}
		finally
		{
			if (regKeystore != null)
			{
				regKeystore.Flush();
				regKeystore.Close();
			}
		}
	}

	private static ArrayList CollectItems(ConfigChecker A_0)
	{
		return CollectNames(A_0, true);
	}
}
