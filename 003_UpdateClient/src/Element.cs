using System;
using System.Xml;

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
}
