/*
 * Wraps each node of an XmlNodeList in an XmlItem and turns XmlItem arrays into SettingNode
 * arrays, with null or empty input giving a new empty array.
 */
using System;
using System.Xml;

public class XmlItem : SettingNode
{
	/// <summary>
	/// Excluded from serialization by the NonSerialized attribute.
	/// </summary>
	[NonSerialized]
	internal string AppId;

	public XmlItem(XmlNode node) : base(node)
	{
	}

	public SettingNode IsEmpty()
	{
		return this;
	}

	public static XmlItem[] FromNodes(XmlNodeList nodes)
	{
		if (nodes == null || nodes.Count <= 0)
		{
			return new XmlItem[0];
		}
		XmlItem[] result = new XmlItem[nodes.Count];
		for (int num = 0; num < nodes.Count; num++)
		{
			result[num] = new XmlItem(nodes[num]);
		}
		return result;
	}

	public static SettingNode[] ToBaseArray(XmlItem[] items)
	{
		if (items == null)
		{
			return new SettingNode[0];
		}
		int count = items.Length;
		if (count <= 0)
		{
			return new SettingNode[0];
		}
		SettingNode[] array = new SettingNode[count];
		for (int num = 0; num < count; num++)
		{
			// IsEmpty returns the item itself, so the array holds the same objects.
			array[num] = items[num].IsEmpty();
		}
		return array;
	}
}
