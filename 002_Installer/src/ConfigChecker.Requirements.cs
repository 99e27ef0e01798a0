public partial class ConfigChecker : BaseConfigNode
{
	/// <summary>
	/// Counts registry settings whose HasUpdate reports true, skipping null entries; a null
	/// RegistrySettings result gives 0.
	/// </summary>
	public int GetRegistryUpdateCount()
	{
		int count = 0;
		if (this.RegistrySettings() == null)
		{
			return count;
		}
		RegistrySetting[] settings = this.RegistrySettings();
		foreach (RegistrySetting setting in settings)
		{
			if (setting != null && ((PatchNode)setting).HasUpdate())
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Counts shortcuts the same way as GetRegistryUpdateCount: null entries are skipped, and a
	/// null array gives 0.
	/// </summary>
	public int GetShortcutUpdateCount()
	{
		int count = 0;
		if (this.Shortcuts() == null)
		{
			return count;
		}
		ShortcutItem[] shortcuts = this.Shortcuts();
		foreach (ShortcutItem shortcut in shortcuts)
		{
			if (shortcut != null && ((PatchNode)shortcut).HasUpdate())
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Starts from DotNetRequirement and raises it to any higher item Priority using enum ordering.
	/// Any exception returns the highest value reached so far, which is Unknown if
	/// DotNetRequirement itself threw.
	/// </summary>
	public DotNetVersion GetRequiredDotNetVersion()
	{
		DotNetVersion highest = DotNetVersion.Unknown;
		try
		{
			highest = this.DotNetRequirement();
			if (this.ItemsNode() != null)
			{
				foreach (System.Xml.XmlNode node in base.ItemNodes())
				{
					ManifestItem item = new ManifestItem(node);
					DotNetVersion priority = item.Priority();
					if (priority > highest)
					{
						highest = priority;
					}
				}
			}
		}
		catch
		{
		}
		return highest;
	}

	/// <summary>
	/// Collects VcRedistRequirement, then each item's Visibility, skipping default values and
	/// duplicates so the list keeps first-seen order. An exception returns the values gathered up
	/// to that point.
	/// </summary>
	public System.Collections.ArrayList GetRequiredVcRedists()
	{
		System.Collections.ArrayList redists = new System.Collections.ArrayList(30);
		try
		{
			VcRedistVersion redist = this.VcRedistRequirement();
			if (redist != default(VcRedistVersion))
			{
				redists.Add(redist);
			}
			if (this.ItemsNode() != null)
			{
				foreach (System.Xml.XmlNode node in base.ItemNodes())
				{
					ManifestItem item = new ManifestItem(node);
					redist = item.Visibility();
					if (!(redist == default(VcRedistVersion) || redists.Contains(redist)))
					{
						redists.Add(redist);
					}
				}
			}
		}
		catch
		{
		}
		return redists;
	}

	/// <summary>
	/// Gives null instead of throwing when ReadVersion fails.
	/// </summary>
	public System.Version TryGetVersion()
	{
		System.Version version = null;
		try
		{
			version = this.ReadVersion();
		}
		catch
		{
		}
		return version;
	}

	/// <summary>
	/// Folds MinimumBuild with each item's Build through MaxVersion. If MinimumBuild returns null
	/// and no item has a build, the result is null rather than 0.0.0.0.
	/// </summary>
	public System.Version GetHighestBuild()
	{
		System.Version highest = new System.Version(0, 0, 0, 0);
		try
		{
			highest = this.MinimumBuild();
			if (this.ItemsNode() != null)
			{
				foreach (System.Xml.XmlNode node in base.ItemNodes())
				{
					ManifestItem item = new ManifestItem(node);
					System.Version build = item.Build();
					highest = ConfigChecker.MaxVersion(highest, build);
				}
			}
		}
		catch
		{
		}
		return highest;
	}

	/// <summary>
	/// A null argument counts as absent, so the other one is returned, and ties return first. For
	/// example, 1.2 against 1.10 gives 1.10, because Version compares components numerically.
	/// </summary>
	private static System.Version MaxVersion(System.Version first, System.Version second)
	{
		if (first == null)
		{
			return second;
		}
		if (second == null)
		{
			return first;
		}
		if (first.CompareTo(second) < 0)
		{
			return second;
		}
		return first;
	}

	/// <summary>
	/// A null Entries collection is treated the same as an empty one.
	/// </summary>
	public bool HasNoEntries()
	{
		if (base.Entries() == null)
		{
			return true;
		}
		return base.Entries().Count == 0;
	}

	public bool IsComplete()
	{
		if (string.IsNullOrEmpty(this.SourceText()))
		{
			return false;
		}
		if (string.IsNullOrEmpty(this.DisplayName()))
		{
			return false;
		}
		return !string.IsNullOrEmpty(base.Identifier());
	}

	/// <summary>
	/// Returns true at the first non-null component whose non-empty IsNodeMissing text contains the
	/// Logger.Decode result. It returns false when ItemCount is zero or an exception occurs.
	/// </summary>
	public bool HasMatchingComponent()
	{
		try
		{
			if (base.ItemCount() > 0)
			{
				PatchComponent[] components = this.Components();
				foreach (PatchComponent component in components)
				{
					if (component == null)
					{
						continue;
					}
					if (string.IsNullOrEmpty(((SyncItem)component).IsNodeMissing()))
					{
						continue;
					}
					if (((SyncItem)component).IsNodeMissing().Contains(Logger.Decode("", 15)))
					{
						return true;
					}
				}
			}
		}
		catch
		{
		}
		return false;
	}

	public ConfigChecker(System.Xml.XmlDocument A_0, System.Xml.XmlNode A_1) : base(A_0, A_1)
	{
		// The kind is set before BindChildren runs, and the reference is cleared afterwards.
		base.SetKind(EntityKey.Config);
		this.BindChildren();
		this.SetReference(null);
	}

	public static ConfigChecker Load(string A_0)
	{
		return ConfigChecker.FromXml(BaseConfigNode.ReadText(A_0));
	}
}
