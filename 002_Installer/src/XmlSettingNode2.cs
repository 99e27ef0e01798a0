using System;
using System.Diagnostics;
using System.IO;
using System.Xml;

// A requirement as the deployment checks and installs it: a VC++ runtime (Redist) or a named program whose
// Check file shows it is there; Command installs it.
public class XmlSettingNode2 : UpdateItem
{
	public XmlSettingNode2(XmlNode node)
		: base(node)
	{
	}

	public static XmlSettingNode2[] ParseAll(XmlNodeList nodes)
	{
		XmlSettingNode2[] items = new XmlSettingNode2[nodes == null ? 0 : nodes.Count];
		for (int index = 0; index < items.Length; index++)
		{
			items[index] = new XmlSettingNode2(nodes[index]);
		}
		return items;
	}

	public static UpdateItem[] ToBaseArray(XmlSettingNode2[] items)
	{
		return items;
	}

	public VcRedistVersion Flags()
	{
		VcRedistVersion version;
		return Enum.TryParse(Read("Redist"), true, out version) ? version : default(VcRedistVersion);
	}

	public string MinVersion()
	{
		return Read("MinVersion");
	}

	public bool IsNameDefault()
	{
		return Flags() != default(VcRedistVersion);
	}

	public bool MatchesName()
	{
		return !string.IsNullOrEmpty(Read("Name"));
	}

	public bool IsRequired()
	{
		bool required;
		return !bool.TryParse(Read("Required"), out required) || required;
	}

	// The requirement is not met yet.
	public new bool HasUpdate()
	{
		if (IsNameDefault())
		{
			return !NodeTree.IsInstalled(Flags());
		}
		string check = Read("Check");
		return !string.IsNullOrEmpty(check) && !File.Exists(Environment.ExpandEnvironmentVariables(check));
	}

	// The package can install it itself.
	public new bool IsNodeMissing()
	{
		return !string.IsNullOrEmpty(Read("Command"));
	}

	public new AccountInfo Node()
	{
		return AccountInfo.ForMachine();
	}

	// Installs a missing requirement; exit code 3010 asks for a restart.
	public bool TryCheck(ref bool restart)
	{
		if (!HasUpdate())
		{
			return true;
		}
		if (!IsNodeMissing())
		{
			return false;
		}
		string command = Environment.ExpandEnvironmentVariables(Read("Command"));
		string arguments = Read("Arguments") ?? "";
		try
		{
			using (Process process = Process.Start(new ProcessStartInfo(command, arguments) { UseShellExecute = false }))
			{
				process.WaitForExit();
				if (process.ExitCode == 3010)
				{
					restart = true;
					return true;
				}
				return process.ExitCode == 0;
			}
		}
		catch (Exception ex)
		{
			ReportWarning(ErrorPrefix + ex.Message);
			return false;
		}
	}
}
