using System;
using System.Xml;

// A setting of an XML file of a configuration with its prepare step: the file's path worked out for the install
// folder.
public class AttributeRef : XmlSetting
{
	public AttributeRef(XmlNode node) : base(node)
	{
	}

	public static AttributeRef[] FromNodeList(XmlNodeList nodes)
	{
		if (nodes == null || nodes.Count <= 0)
		{
			return new AttributeRef[0];
		}
		AttributeRef[] items = new AttributeRef[nodes.Count];
		for (int i = 0; i < nodes.Count; i++)
		{
			items[i] = new AttributeRef(nodes[i]);
		}
		return items;
	}

	public static XmlSetting[] FromXmlNodes(AttributeRef[] items)
	{
		if (items == null)
		{
			return new XmlSetting[0];
		}
		XmlSetting[] result = new XmlSetting[items.Length];
		Array.Copy(items, result, items.Length);
		return result;
	}

	public bool ExpandPathForFolder(string folder)
	{
		try
		{
			CachedValue = PathTokens.ExpandTokens(Path, folder);
			return true;
		}
		catch
		{
			return false;
		}
	}

	// the kind of run the setting belongs to (ConfigValueMapper.GetLevelLabel)
	public string LevelLabel()
	{
		return Title;
	}

	public bool IsSettingEnabled()
	{
		return Enabled;
	}

	// the rights the setting needs: a required setting is written by the administrator
	public UserAccount GetRequiredUserAccount()
	{
		return Required ? UserAccount.CreateAdmin() : UserAccount.CreateUser();
	}

	// writes the setting's value (Source) into the node Name selects in its XML file (the prepared path, else Path);
	// gives null when written, else what went wrong after the given prefix
	public string WriteTo(string prefix)
	{
		try
		{
			string file = CachedValue ?? Path;
			XmlDocument document = new XmlDocument();
			document.Load(file);
			XmlNode node = document.SelectSingleNode(Name);
			if (node == null)
			{
				return prefix + Name;
			}
			node.InnerText = Source ?? "";
			document.Save(file);
			return null;
		}
		catch (Exception ex)
		{
			return prefix + ex.Message;
		}
	}
}
