using System.Collections.Generic;
using System.Xml;

// A settings node in the form the property editor edits: a copy of the node in a document of its own, each child
// element's value standing as an attribute of the same name (c()). LoadNode reads the edited attributes,
// TransformValues writes them back into the child elements, after which c() reads as a settings node again.
public class XmlConfigNode
{
	private XmlElement node;
	private readonly List<string> names = new List<string>();
	private readonly Dictionary<string, string> values = new Dictionary<string, string>();

	public static XmlConfigNode FromNode(XmlNode source)
	{
		XmlDocument document = new XmlDocument();
		document.AppendChild(document.CreateElement("configuration"));
		XmlConfigNode result = new XmlConfigNode();
		result.node = (XmlElement)document.DocumentElement.AppendChild(document.ImportNode(source, true));
		foreach (XmlNode child in result.node.ChildNodes)
		{
			if (child is XmlElement && !result.names.Contains(child.Name))
			{
				result.names.Add(child.Name);
				result.node.SetAttribute(child.Name, child.InnerText);
			}
		}
		return result;
	}

	public XmlNode GetEditedNode()
	{
		return node;
	}

	public void LoadNode()
	{
		values.Clear();
		foreach (string name in names)
			values[name] = node.GetAttribute(name);
	}

	public void TransformValues()
	{
		foreach (KeyValuePair<string, string> value in values)
		{
			node.RemoveAttribute(value.Key);
			XmlHelper.EnsureElement(node, value.Key, value.Value);
		}
	}
}
