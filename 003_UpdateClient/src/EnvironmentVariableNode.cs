using System;
using System.Xml;

// An environment variable of a configuration with its prepare step: the value worked out for the install folder.
public class EnvironmentVariableNode : EnvVarEntry
{
	public EnvironmentVariableNode(XmlNode node) : base(node)
	{
	}

	public static EnvironmentVariableNode[] FromXmlNodes(XmlNodeList nodes)
	{
		if (nodes == null || nodes.Count <= 0)
		{
			return new EnvironmentVariableNode[0];
		}
		EnvironmentVariableNode[] items = new EnvironmentVariableNode[nodes.Count];
		for (int i = 0; i < nodes.Count; i++)
		{
			items[i] = new EnvironmentVariableNode(nodes[i]);
		}
		return items;
	}

	public static EnvVarEntry[] FromXmlNodes(EnvironmentVariableNode[] items)
	{
		if (items == null)
		{
			return new EnvVarEntry[0];
		}
		EnvVarEntry[] result = new EnvVarEntry[items.Length];
		Array.Copy(items, result, items.Length);
		return result;
	}

	public new bool LogAtLevelD(string folder)
	{
		try
		{
			Comment = PathTokens.ExpandTokens(base.ReadValue, folder);
			return true;
		}
		catch
		{
			return false;
		}
	}

	// the rights the variable needs: a user variable is the user's, every other the administrator's
	public new UserAccount ReadValue()
	{
		return EnvTarget == eEnvTarget.User ? UserAccount.CreateUser() : UserAccount.CreateAdmin();
	}

	// what the install has to do with the variable: None when it already holds the value, Remove when it has to go,
	// Primary when it has to be set
	public new ItemKind2 Node()
	{
		EnvironmentVariableTarget target = EnvTarget == eEnvTarget.User ? EnvironmentVariableTarget.User : EnvironmentVariableTarget.Machine;
		string current = Environment.GetEnvironmentVariable(ReadName, target);
		string expected = Comment ?? base.ReadValue;
		if (string.IsNullOrEmpty(expected))
		{
			return current == null ? ItemKind2.None : ItemKind2.Remove;
		}
		return current == expected ? ItemKind2.None : ItemKind2.Primary;
	}
}
