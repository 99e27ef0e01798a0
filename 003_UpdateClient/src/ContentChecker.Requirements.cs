/*
 * Answers requirement and readiness questions for a content item by combining values read from its
 * own configuration with values from each child node returned by SelectChildren, each wrapped as a
 * ValidationItem. The counting methods tally non-null entries whose IsReady is true, and the
 * version methods keep the highest .NET, VC redist or product version they find. IsMinimumVersion
 * checks the configuration, the state and the folder before it runs each copy operation in order.
 * Several readers swallow exceptions and return whatever they had gathered so far.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using UtilityCommon;

public partial class ContentChecker : ConfigItem
{
	public int ItemCount()
	{
		Element[] array = Tag();
		int num = 0;
		if (array == null)
		{
			return num;
		}
		foreach (Element element in array)
		{
			if (element != null && ((ConfigNode)element).IsReady())
			{
				num++;
			}
		}
		return num;
	}

	public int SelectNodes2()
	{
		ShortcutItem2[] array = SelectAttributes();
		int num = 0;
		if (array == null)
		{
			return num;
		}
		foreach (ShortcutItem2 shortcutItem in array)
		{
			if (shortcutItem != null && ((ConfigNode)shortcutItem).IsReady())
			{
				num++;
			}
		}
		return num;
	}

	public eNetVersion SelectEntries()
	{
		eNetVersion result = eNetVersion.Unknown;
		try
		{
			result = ReadNetVersion();
			// When Filter returns null, the child nodes are not consulted and only the item's own
			// version is returned.
			if (Filter() == null)
			{
				return result;
			}
			foreach (XmlNode item in SelectChildren())
			{
				ValidationItem validationItem = new ValidationItem(item);
				eNetVersion eNetVersion = validationItem.NetVersion();
				// The comparison uses the enum's underlying numeric order, so the result is the
				// highest-ordered value seen, starting from the item's own.
				if (eNetVersion > result)
				{
					result = eNetVersion;
				}
			}
			return result;
		}
		catch
		{
			return result;
		}
	}

	public ArrayList EntryCount()
	{
		ArrayList arrayList = new ArrayList(30);
		try
		{
			eVCRedistVersion redistVersion = ReadVCRedistVersion();
			if (redistVersion != eVCRedistVersion.Unknown)
			{
				arrayList.Add(redistVersion);
			}
			if (Filter() == null)
			{
				return arrayList;
			}
			foreach (XmlNode current in SelectChildren())
			{
				ValidationItem validationItem = new ValidationItem(current);
				eVCRedistVersion eVCRedistVersion = validationItem.VCRedistVersion();
				// Unknown values and duplicates are skipped, so the list holds each distinct known
				// version once, with the item's own version first.
				if (eVCRedistVersion != eVCRedistVersion.Unknown && !arrayList.Contains(eVCRedistVersion))
				{
					arrayList.Add(eVCRedistVersion);
				}
			}
			return arrayList;
		}
		catch
		{
			return arrayList;
		}
	}

	public Version SelectLinks()
	{
		Version result = null;
		try
		{
			result = ReadProductVersion();
		}
		catch
		{
		}
		return result;
	}

	public Version LinkCount()
	{
		Version result = new Version(0, 0, 0, 0);
		try
		{
			result = ReadVersionOrDefault();
			if (Filter() == null)
			{
				return result;
			}
			foreach (XmlNode current in SelectChildren())
			{
				ValidationItem validationItem = new ValidationItem(current);
				Version version = validationItem.Version();
				// Null child versions are ignored, and versions compare by component, so 1.2
				// against 1.10 yields 1.10.
				result = NewerVersion(result, version);
			}
			return result;
		}
		catch
		{
			return result;
		}
	}

	private static Version NewerVersion(Version current, Version candidate)
	{
		if (current == null)
		{
			return candidate;
		}
		if (candidate == null)
		{
			return current;
		}
		// On a tie the current version is kept.
		if (current.CompareTo(candidate) >= 0)
		{
			return current;
		}
		return candidate;
	}

	public bool HasItems()
	{
		// Returns true when the base node list is missing or empty, which IsMinimumVersion treats
		// as failure.
		if (base.SelectNodes2() == null)
		{
			return true;
		}
		if (base.SelectNodes2().Count == 0)
		{
			return true;
		}
		return false;
	}

	public bool OptionCount()
	{
		if (string.IsNullOrEmpty(Title()))
		{
			return false;
		}
		if (string.IsNullOrEmpty(InstallFolder()))
		{
			return false;
		}
		if (string.IsNullOrEmpty(Prefix()))
		{
			return false;
		}
		return true;
	}

	public bool IsMinimumVersion()
	{
		if (HasItems())
		{
			return false;
		}
		if (!OptionCount())
		{
			return false;
		}
		if (!ResolveState(false, false, null))
		{
			return false;
		}
		if (!Directory.Exists(InstallFolder()))
		{
			return false;
		}
		CopyOperation[] array = Filter();
		// A null Filter means there are no operations, so the method returns true; otherwise it
		// stops at the first failing operation and leaves the later ones unrun.
		for (int i = 0; array != null && i < array.Length; i++)
		{
			CopyOperation copyOperation = array[i];
			copyOperation.RunOperation(InstallFolder(), Key(), false);
			if (!copyOperation.Succeeded())
			{
				return false;
			}
		}
		return true;
	}

	public bool HasDownloadUrl()
	{
		try
		{
			// Returns true only when the base Separator value is non-empty, and any exception
			// counts as false.
			if (string.IsNullOrEmpty(base.Separator()))
			{
				return false;
			}
			return true;
		}
		catch
		{
			return false;
		}
	}
}
