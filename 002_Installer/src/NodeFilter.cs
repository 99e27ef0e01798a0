using System.Xml;

public class NodeFilter
{
	private bool accepted;

	private bool dirty;

	private static readonly string filterKey = Logger.Decode("牋牐牍牎牯牄牓牰牵牰牿牍牼牱牵牷", 4);

	private XmlNode currentNode;

	public NodeFilter()
	{
		accepted = false;
		dirty = false;
	}

	public bool Accept(XmlNode node)
	{
		if (accepted)
		{
			return true;
		}
		dirty = false;
		currentNode = node;
		if (currentNode != null)
		{
			accepted = true;
			return true;
		}
		accepted = false;
		return false;
	}
}
