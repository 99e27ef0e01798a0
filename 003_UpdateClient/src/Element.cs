using System;
using System.Xml;
using Microsoft.Win32;

// A registry value of a configuration with its prepare step: the value worked out for the install folder.
public class Element : RegistryItem
{
	public Element(XmlNode node) : base(node)
	{
	}

	public static Element[] FromNodeList(XmlNodeList nodes)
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

	public bool ResolveValueForFolder(string folder)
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
	public UserAccount RequiredAccount()
	{
		return State == RegistryHive2.CurrentUser ? UserAccount.CreateUser() : UserAccount.CreateAdmin();
	}

	// the apply step: the value written under its key (or removed); false when the registry refuses it
	public bool Apply(bool write)
	{
		try
		{
			using (RegistryKey key = OpenKey(true))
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

	private RegistryKey OpenKey(bool create)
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
		RegistryKey root = RegistryKey.OpenBaseKey(hive, View);
		return create ? root.CreateSubKey(SubKey ?? "") : root.OpenSubKey(SubKey ?? "");
	}

	public new bool IsReady()
	{
		return ((ConfigNode)this).IsReady();
	}

	// what the install has to do with the key: None when it is there, Primary when it has to be created
	public new ItemKind2 KeyName()
	{
		using (RegistryKey key = OpenKey(false))
		{
			return key != null ? ItemKind2.None : ItemKind2.Primary;
		}
	}

	// what the install has to do with the value: None when it holds the value, Write when it has to be written
	public new Mode Node()
	{
		using (RegistryKey key = OpenKey(false))
		{
			object current = key == null ? null : key.GetValue(Path ?? "");
			return current != null && current.ToString() == (CachedValue ?? DefaultValue) ? Mode.None : Mode.Write;
		}
	}
}

