using System;
using System.Xml;
using Microsoft.Win32;

// A registry value of a configuration with its prepare step: the value worked out for the install folder.
public class Element : RegistryItem
{
	public Element(XmlNode node) : base(node)
	{
	}

	public static Element[] a(XmlNodeList nodes)
	{
		if (nodes == null || nodes.Count <= 0)
		{
			return new Element[0];
		}
		Element[] items = new Element[nodes.Count];
		for (int i = 0; i < nodes.Count; i++)
		{
			items[i] = new Element(nodes[i]);
		}
		return items;
	}

	public static RegistryItem[] FromXmlNodes(Element[] items)
	{
		if (items == null)
		{
			return new RegistryItem[0];
		}
		RegistryItem[] result = new RegistryItem[items.Length];
		Array.Copy(items, result, items.Length);
		return result;
	}

	public bool a(string folder)
	{
		try
		{
			CachedValue = PathTokens.ExpandTokens(DefaultValue, folder);
			return true;
		}
		catch
		{
			return false;
		}
	}

	// the rights the value needs: the current user's hive is the user's, every other the administrator's
	public UserAccount c()
	{
		return State == RegistryHive2.CurrentUser ? UserAccount.CreateUser() : UserAccount.CreateAdmin();
	}

	// the apply step: the value written under its key (or removed); false when the registry refuses it
	public bool Apply(bool write)
	{
		try
		{
			RegistryHive hive;
			switch (State)
			{
			case RegistryHive2.ClassesRoot: hive = RegistryHive.ClassesRoot; break;
			case RegistryHive2.CurrentConfig: hive = RegistryHive.CurrentConfig; break;
			case RegistryHive2.CurrentUser: hive = RegistryHive.CurrentUser; break;
			case RegistryHive2.Users: hive = RegistryHive.Users; break;
			default: hive = RegistryHive.LocalMachine; break;
			}
			using (RegistryKey key = RegistryKey.OpenBaseKey(hive, View).CreateSubKey(SubKey ?? ""))
			{
				if (!write)
				{
					key.DeleteValue(Path ?? "", false);
					return true;
				}
				return RegistryValue.Create(CachedValue ?? DefaultValue, ValueKind, null).SaveTo(key, Path ?? "", Fixed2);
			}
		}
		catch (Exception ex)
		{
			ConfigNode.LogAtLevelG(ex.Message);
			return false;
		}
	}
}

