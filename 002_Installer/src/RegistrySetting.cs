/*
 * Holds one registry entry read from an XML node and takes it through preparation, checking,
 * writing and removal. ReportTrace must run first. It stores the string that Enabled returns and,
 * when ValueFormat is the default Orientation, builds the RegistryValue that Verify, FullPath and
 * WriteValue check, compare or write. Ensure dispatches on ValueFormat to WriteValue or RemoveKey,
 * while FullPath and Node only read the registry and classify its state as a Weight or Grade. The
 * registry operations open the hive from Status and Hive, reach the subkey Name, act on the value
 * named Path, and close opened subkeys in finally blocks.
 */
using System;
using System.Text;
using System.Xml;
using Microsoft.Win32;

public class RegistrySetting : RegistryItem
{
	/// <summary>
	/// Starts as null from the constructor and is set by ReportTrace; Verify(true) throws while it
	/// is null or empty.
	/// </summary>
	private string enabled;

	/// <summary>
	/// Value after token expansion with the enabled string; ReportTrace assigns it only for the
	/// default ValueFormat.
	/// </summary>
	private string expandedValue;

	/// <summary>
	/// Expected value built from expandedValue, ValueKind and Data; it stays null until ReportTrace
	/// succeeds for the default format.
	/// </summary>
	private RegistryValue registryValue;

	/// <summary>
	/// Lazy cache for ParentKeyPath; once set, later changes to Name are not seen.
	/// </summary>
	private string parentKeyPath;

	/// <summary>
	/// Lazy cache for KeyName, filled on the first call that yields a non-null segment.
	/// </summary>
	private string keyName;

	[NonSerialized]
	internal string cachedValue;

	public RegistrySetting(XmlNode node)
		: base(node)
	{
		// Clearing enabled here makes every Verify(true) call fail until ReportTrace supplies a
		// value.
		SetEnabled(null);
	}

	private RegistryItem AsBaseItem()
	{
		return this;
	}

	/// <summary>
	/// The install path is passed to ReportTrace as the enabled value.
	/// </summary>
	public override bool Install(string path) { return ReportTrace(path); }

	/// <summary>
	/// A null or empty node list gives an empty array, never null; otherwise there is one setting
	/// per node, in order.
	/// </summary>
	public static RegistrySetting[] FromNodes(XmlNodeList nodes)
	{
		RegistrySetting[] array = new RegistrySetting[0];
		int num = 0;
		if (nodes != null && nodes.Count > 0)
		{
			array = new RegistrySetting[nodes.Count];
			while (num < nodes.Count)
			{
				array[num] = new RegistrySetting(nodes[num]);
				num++;
			}
		}
		return array;
	}

	/// <summary>
	/// A null input gives an empty array; a null element throws NullReferenceException at the
	/// AsBaseItem call.
	/// </summary>
	public static RegistryItem[] ToBaseItems(RegistrySetting[] settings)
	{
		int num = 0;
		RegistryItem[] array = new RegistryItem[0];
		if (settings != null)
		{
			num = settings.Length;
			array = new RegistryItem[num];
			for (int i = 0; i < num; i++)
			{
				array[i] = settings[i].AsBaseItem();
			}
		}
		return array;
	}

	public string Enabled()
	{
		return enabled;
	}

	private void SetEnabled(string value)
	{
		enabled = value;
	}

	/// <summary>
	/// Splits Name on both slash kinds, drops empty segments, removes the last entry and rejoins
	/// the rest. A trailing "Software\" is taken off before splitting and added back afterwards. A
	/// null or empty Name is cached as it is.
	/// </summary>
	private string ParentKeyPath()
	{
		if (parentKeyPath != null)
		{
			return parentKeyPath;
		}
		string text = Name();
		if (!string.IsNullOrEmpty(text))
		{
			bool flag = text.EndsWith("Software" + "\\");
			if (flag)
			{
				text = text.TrimEnd(new char[1] { '\\' });
			}
			string[] array = text.Split(new char[2] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (!SemicolonList.IsNullOrEmptyArray(array))
			{
				array = SemicolonList.TrimLastEntry(array);
				text = StringArrays.JoinWith("", array);
			}
			if (flag)
			{
				text += "Software" + "\\";
			}
		}
		parentKeyPath = text;
		return parentKeyPath;
	}

	private string KeyName()
	{
		if (keyName == null)
		{
			keyName = PathUtil.GetLastSegment(Name());
		}
		return keyName;
	}

	/// <summary>
	/// enabled is stored before the try block, so Enabled reflects the argument even when expansion
	/// fails. Any exception from ExpandTokens or Create gives false and leaves the earlier
	/// expandedValue and registryValue in place. Other formats build nothing and return true.
	/// </summary>
	public bool ReportTrace(string value)
	{
		SetEnabled(value);
		bool result = true;
		try
		{
			if (base.ValueFormat() == default(Orientation))
			{
				expandedValue = PathTokens.ExpandTokens(base.Value(), Enabled());
				registryValue = RegistryValue.Create(expandedValue, ValueKind(), Data());
			}
		}
		catch
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// With checkValue false only the base TryWrite check runs, which IsNodeMissing relies on. An
	/// empty Value skips the expandedValue and registryValue checks even for the default format.
	/// </summary>
	public void Verify(bool checkValue)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (!base.TryWrite(stringBuilder, null))
		{
			throw new Exception(stringBuilder.ToString());
		}
		if (!checkValue)
		{
			return;
		}
		if (string.IsNullOrEmpty(Enabled()))
		{
			throw new Exception("(" + base.Node() + ")");
		}
		if (base.ValueFormat() != default(Orientation))
		{
			return;
		}
		if (base.Value() != string.Empty)
		{
			if (string.IsNullOrEmpty(expandedValue))
			{
				throw new Exception("(" + base.Node() + ")");
			}
			if (registryValue == null)
			{
				throw new Exception("(" + base.Node() + ")");
			}
		}
	}

	private RegistryKey OpenHiveKey(RegistryHive2 hive)
	{
		return OpenHiveKey(hive, Hive());
	}

	/// <summary>
	/// Maps RegistryHive2 onto RegistryHive with the given view; an unmapped hive returns null, so
	/// callers that dereference the result throw and fall into their catch blocks.
	/// </summary>
	private static RegistryKey OpenHiveKey(RegistryHive2 hive, RegistryView view)
	{
		switch (hive)
		{
		case RegistryHive2.ClassesRoot:
			return RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, view);
		case RegistryHive2.CurrentUser:
			return RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, view);
		case RegistryHive2.LocalMachine:
			return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
		case RegistryHive2.Users:
			return RegistryKey.OpenBaseKey(RegistryHive.Users, view);
		case RegistryHive2.CurrentConfig:
			return RegistryKey.OpenBaseKey(RegistryHive.CurrentConfig, view);
		default:
			return null;
		}
	}

	/// <summary>
	/// A null or empty path gives null. Otherwise the trimmed path is tested against the prefixes
	/// in order, ignoring case, and the first match opens its base key. The caller owns that key.
	/// </summary>
	public static RegistryKey ParseRootKey(string path, RegistryView view)
	{
		if (string.IsNullOrEmpty(path))
		{
			return null;
		}
		path = path.Trim();
		if (path.StartsWith("", StringComparison.InvariantCultureIgnoreCase))
		{
			return RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, view);
		}
		if (path.StartsWith("", StringComparison.InvariantCultureIgnoreCase))
		{
			return RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, view);
		}
		if (path.StartsWith("", StringComparison.InvariantCultureIgnoreCase))
		{
			return RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, view);
		}
		if (path.StartsWith("", StringComparison.InvariantCultureIgnoreCase))
		{
			return RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, view);
		}
		if (path.StartsWith("", StringComparison.InvariantCultureIgnoreCase))
		{
			return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
		}
		if (path.StartsWith("", StringComparison.InvariantCultureIgnoreCase))
		{
			return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
		}
		if (path.StartsWith("", StringComparison.InvariantCultureIgnoreCase))
		{
			return RegistryKey.OpenBaseKey(RegistryHive.Users, view);
		}
		if (path.StartsWith("", StringComparison.InvariantCultureIgnoreCase))
		{
			return RegistryKey.OpenBaseKey(RegistryHive.CurrentConfig, view);
		}
		if (path.StartsWith("", StringComparison.InvariantCultureIgnoreCase))
		{
			return RegistryKey.OpenBaseKey(RegistryHive.CurrentConfig, view);
		}
		return null;
	}

	/// <summary>
	/// Splits on the separator strings; if the first piece opens a root key, the remaining pieces
	/// are rejoined, otherwise the trimmed path is returned unchanged. Null or empty input gives
	/// null.
	/// </summary>
	public static string StripRootKey(string path, RegistryView view)
	{
		if (!string.IsNullOrEmpty(path))
		{
			path = path.Trim();
			string[] array = path.Split(new string[2] { "", "" }, StringSplitOptions.None);
			string result;
			if (array == null || array.Length == 0 || ParseRootKey(array[0], view) == null)
			{
				result = path;
			}
			else
			{
				result = string.Join("", array, 1, array.Length - 1);
			}
			return result;
		}
		return null;
	}

	/// <summary>
	/// Any exception, including one from Verify, gives First. A missing subkey or value gives
	/// Second. An invalid or differing value gives Third. Fourth comes when base.IsNodeMissing is
	/// false or the values match under Mode.
	/// </summary>
	public Weight FullPath()
	{
		RegistryKey registryKey = null;
		Weight result;
		try
		{
			Verify(true);
			registryKey = OpenHiveKey(Status()).OpenSubKey(Name());
			if (registryKey != null)
			{
				object value = registryKey.GetValue(Path());
				if (value != null)
				{
					RegistryValue current = RegistryValue.FromObject(value);
					if (!current.IsValid())
					{
						result = Weight.Third;
					}
					else if (!base.IsNodeMissing())
					{
						result = Weight.Fourth;
					}
					else if (RegistryValue.AreEqual(current, registryValue, base.Mode()))
					{
						result = Weight.Fourth;
					}
					else
					{
						result = Weight.Third;
					}
				}
				else
				{
					result = Weight.Second;
				}
			}
			else
			{
				result = Weight.Second;
			}
		}
		catch
		{
			result = Weight.First;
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

	/// <summary>
	/// A missing hive or subkey gives Third. For Orientation.Fourth an absent value also gives
	/// Third and a present one Second. Other formats give Second once the subkey exists. Any
	/// exception gives First.
	/// </summary>
	public Grade Node()
	{
		RegistryKey registryKey = null;
		Grade result;
		try
		{
			Verify(true);
			RegistryKey registryKey2 = OpenHiveKey(Status());
			if (registryKey2 != null)
			{
				registryKey = registryKey2.OpenSubKey(Name());
			}
			if (registryKey2 == null || registryKey == null)
			{
				result = Grade.Third;
			}
			else if (base.ValueFormat() != Orientation.Fourth)
			{
				result = Grade.Second;
			}
			else if (registryKey.GetValue(Path()) != null)
			{
				result = Grade.Second;
			}
			else
			{
				result = Grade.Third;
			}
		}
		catch
		{
			result = Grade.First;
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

	/// <summary>
	/// A format that is neither the default nor link-state-visible does nothing and returns false.
	/// </summary>
	public bool Ensure(bool report)
	{
		bool result = false;
		if (base.ValueFormat() == default(Orientation))
		{
			result = WriteValue(report);
		}
		else if (EnumTextExtensions.IsLinkStateVisible(base.ValueFormat()))
		{
			result = RemoveKey(report);
		}
		return result;
	}

	/// <summary>
	/// Returns true whenever no exception occurs, whether or not anything changed. CreateSubKey
	/// builds any missing path. An absent value is written with its own kind, and an existing one
	/// is rewritten only when base.IsNodeMissing is true and the values differ under Mode.
	/// </summary>
	public bool WriteValue(bool report)
	{
		bool valueCreated = false;
		bool valueUpdated = false;
		string text = null;
		RegistryKey registryKey = null;
		try
		{
			Verify(true);
			registryKey = OpenHiveKey(Status()).CreateSubKey(Name());
			object value = registryKey.GetValue(Path());
			if (value == null)
			{
				registryKey.SetValue(Path(), registryValue.ReadTypedValue(), registryValue.GetKind());
				valueCreated = true;
			}
			else if (base.IsNodeMissing())
			{
				RegistryValue current = RegistryValue.FromObject(value);
				RegistryValue expected = registryValue;
				if (!RegistryValue.AreEqual(current, expected, base.Mode()))
				{
					expected.WriteTo(registryKey, Path(), base.Mode());
					valueUpdated = true;
				}
			}
			if (valueCreated)
			{
				text = "";
			}
			else if (valueUpdated)
			{
				text = "";
			}
			else if (!base.IsNodeMissing())
			{
				text = "";
			}
			else
			{
				text = "";
			}
			if (text != null & report)
			{
				PatchNode.ReportFailure(PatchNode.InfoPrefix + base.HasUpdate() + "" + base.Value() + text);
			}
			return true;
		}
		catch (Exception ex)
		{
			if (report)
			{
				PatchNode.ReportWarning(PatchNode.InfoPrefix + base.HasUpdate() + "(Thread:" + base.Value() + ")" + PatchNode.ErrorPrefix + "" + ex.Message);
			}
			else
			{
				PatchNode.ReportWarning(PatchNode.InfoPrefix + "" + ex.Message);
			}
			return false;
		}
		finally
		{
			if (registryKey != null)
			{
				registryKey.Close();
			}
		}
	}

	/// <summary>
	/// Orientation.Fourth deletes only the value, Second deletes the subkey with DeleteSubKey
	/// (which throws if it has child subkeys), and Third deletes the whole tree. Returns true when
	/// nothing was found or it was removed, so other formats also return true, and false on any
	/// exception.
	/// </summary>
	public bool RemoveKey(bool report)
	{
		bool keyFound = false;
		bool removed = false;
		RegistryKey baseKey = null;
		RegistryKey parentKey = null;
		RegistryKey subKey = null;
		try
		{
			Verify(true);
			baseKey = OpenHiveKey(Status(), Hive());
			if (base.ValueFormat() == Orientation.Fourth)
			{
				subKey = baseKey.OpenSubKey(Name(), writable: true);
				if (subKey != null && subKey.GetValue(Path()) != null)
				{
					keyFound = true;
					subKey.DeleteValue(Path());
					removed = true;
				}
			}
			else if (base.ValueFormat() == Orientation.Second)
			{
				// The read-only handle only proves the subkey exists; it is closed before the
				// parent is opened writable to delete the child.
				subKey = baseKey.OpenSubKey(Name(), writable: false);
				if (subKey != null)
				{
					keyFound = true;
					subKey.Close();
					subKey = null;
					parentKey = baseKey.OpenSubKey(ParentKeyPath(), writable: true);
					if (parentKey != null && KeyName() != null)
					{
						parentKey.DeleteSubKey(KeyName());
						removed = true;
					}
				}
			}
			else if (base.ValueFormat() == Orientation.Third)
			{
				subKey = baseKey.OpenSubKey(Name(), writable: false);
				if (subKey != null)
				{
					keyFound = true;
					subKey.Close();
					subKey = null;
					parentKey = baseKey.OpenSubKey(ParentKeyPath(), writable: true);
					if (parentKey != null && KeyName() != null)
					{
						parentKey.DeleteSubKeyTree(KeyName(), throwOnMissingSubKey: false);
						removed = true;
					}
				}
			}
			if (report)
			{
				if (!keyFound)
				{
					PatchNode.ReportFailure(string.Format("", PatchNode.InfoPrefix, base.HasUpdate()));
				}
				else if (!removed)
				{
					PatchNode.ReportFailure(string.Format("", PatchNode.InfoPrefix, base.HasUpdate()));
				}
				else
				{
					PatchNode.ReportFailure(string.Format("", PatchNode.InfoPrefix, base.HasUpdate()));
				}
			}
		}
		catch (Exception ex)
		{
			if (report)
			{
				PatchNode.ReportWarning(string.Format("(Thread:){2}", PatchNode.InfoPrefix, base.HasUpdate(), EnumTextExtensions.DescribeLinkState(base.ValueFormat()), ex.Message));
			}
			else
			{
				PatchNode.ReportWarning(string.Format("", PatchNode.InfoPrefix, ex.Message));
			}
			return false;
		}
		finally
		{
			if (subKey != null)
			{
				subKey.Close();
			}
			if (parentKey != null)
			{
				parentKey.Close();
			}
			if (baseKey != null)
			{
				baseKey.Close();
			}
		}
		return !keyFound || removed;
	}

	/// <summary>
	/// Only the CurrentUser hive maps to the current-user account; every other hive maps to the
	/// machine.
	/// </summary>
	public AccountInfo HasUpdate()
	{
		AccountInfo result = AccountInfo.ForMachine();
		if (Status() == RegistryHive2.CurrentUser)
		{
			return AccountInfo.ForCurrentUser();
		}
		return result;
	}

	/// <summary>
	/// Only Verify(false) runs, so a missing enabled value is not rejected here. For formats that
	/// are not link-state-visible, it reads the live value into registryValue, then deletes the
	/// subkey when it has neither values nor subkeys. Returns false only when Verify, the key
	/// opening or ReadFrom throws.
	/// </summary>
	public bool IsNodeMissing()
	{
		bool result = false;
		RegistryKey registryKey = null;
		RegistryKey registryKey2 = null;
		try
		{
			Verify(false);
			if (!EnumTextExtensions.IsLinkStateVisible(base.ValueFormat()))
			{
				registryKey = OpenHiveKey(Status());
				if (registryKey != null)
				{
					registryKey2 = registryKey.OpenSubKey(Name(), writable: true);
					if (registryKey2 != null)
					{
						registryValue.ReadFrom(registryKey2, Path(), base.Mode());
						// Failed counts are ignored, so num holds only what could be read. If both
						// reads fail it stays zero and the delete is still attempted.
						int num = 0;
						try
						{
							num += registryKey2.GetValueNames().Length;
						}
						catch
						{
						}
						try
						{
							num += registryKey2.GetSubKeyNames().Length;
						}
						catch
						{
						}
						try
						{
							if (num == 0)
							{
								registryKey.DeleteSubKey(Name(), throwOnMissingSubKey: false);
							}
						}
						catch
						{
						}
					}
				}
			}
			result = true;
		}
		catch (Exception ex)
		{
			PatchNode.ReportWarning(PatchNode.ErrorPrefix + "" + base.HasUpdate());
			PatchNode.ReportWarning(PatchNode.ErrorPrefix + ex.Message);
			return false;
		}
		finally
		{
			if (registryKey2 != null)
			{
				registryKey2.Close();
			}
			if (registryKey != null)
			{
				registryKey.Close();
			}
		}
		return result;
	}
}
