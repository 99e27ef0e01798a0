using System.Collections;
using System.Text;
using System.Xml;

// A requirement of a package (a runtime or a named program), compared between two versions by its label.
public class UpdateItem : PatchNode
{
	public UpdateItem(XmlNode node)
	{
		SetNode(node);
	}

	protected string Read(string name)
	{
		return XmlHelper.ReadAttributeValue(Node(), name, false);
	}

	public string Label()
	{
		return Read("Name") ?? Read("Redist");
	}

	public static UpdateItem FindByLabel(UpdateItem[] items, UpdateItem item)
	{
		foreach (UpdateItem candidate in items)
		{
			if (string.Compare(candidate.Label(), item.Label(), true) == 0)
			{
				return candidate;
			}
		}
		return null;
	}

	public UpdateStatus CompareWith(UpdateItem other)
	{
		if (other == null)
		{
			return UpdateStatus.Added;
		}
		UpdateStatus status = string.Compare(Read("MinVersion"), other.Read("MinVersion"), true) == 0 ? UpdateStatus.Same : UpdateStatus.Newer;
		other.State = status == UpdateStatus.Same ? UpdateStatus.Same : UpdateStatus.Outdated;
		return status;
	}

	public override bool TryWrite(StringBuilder output, string prefix)
	{
		return TryWriteItems(output, prefix, null);
	}

	public override bool TryWriteItems(StringBuilder output, string prefix, ArrayList seen)
	{
		if (IsNodeMissing() || string.IsNullOrEmpty(Label()))
		{
			output.AppendLine(prefix + ErrorPrefix + "requirement without a name");
			return false;
		}
		if (seen != null)
		{
			if (seen.Contains(Label().ToLowerInvariant()))
			{
				output.AppendLine(prefix + ErrorPrefix + "requirement named twice: " + Label());
				return false;
			}
			seen.Add(Label().ToLowerInvariant());
		}
		return true;
	}
}
