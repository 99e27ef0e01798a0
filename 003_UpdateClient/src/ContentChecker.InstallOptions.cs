using System.IO;

// What the install job (ArchiveJob) reads of a package beyond the P3 pieces: the count of its files to copy, its
// prerequisites, the program it starts, its run arguments and two switches.
public partial class ContentChecker : ConfigItem
{
	private string runArguments;

	// the files to copy that are ready
	public new int SelectItems()
	{
		int count = 0;
		foreach (CopyOperation operation in Filter())
		{
			if (operation != null && ((ConfigNode)operation).IsReady())
			{
				count++;
			}
		}
		return count;
	}

	public FileNode[] Files()
	{
		return prerequisites;
	}

	// the package's program in its install folder
	public string GetExecutablePath()
	{
		return Path.Combine(InstallFolder(), base.Suffix() ?? "", base.Separator() ?? "");
	}

	public void SetArguments(string arguments)
	{
		runArguments = arguments;
	}

	// the job looks for windows and programs that use the package's folders
	public bool d()
	{
		return ReadAttribute(Node(), "FolderCheck", false);
	}

	// the package stands alone: its folders are not checked for use after the install
	public bool IsStandalone()
	{
		return ReadAttribute(Node(), "Standalone", false);
	}

	// marks the package as installed in its own document
	public void MarkInstalled(bool installed)
	{
		((System.Xml.XmlElement)Node()).SetAttribute("Installed", installed ? "true" : "false");
	}

	// the package's install folder is removed when its files are taken away
	public bool RemovesFolder()
	{
		return ReadAttribute(Node(), "RemoveFolder", false);
	}
}
