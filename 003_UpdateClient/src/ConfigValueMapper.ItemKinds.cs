// the compare states of the configuration nodes (ItemKind) as text; the kind of a setting (ItemCategory); the value mode of XmlValueReader; the tier and platform switch of a configuration (ConfigItem)
public static partial class ConfigValueMapper
{
	public static string GetKindName(ItemKind kind)
	{
		switch (kind)
		{
			case ItemKind.Archive:
				return "unchanged";
			case ItemKind.Folder:
				return "added";
			case ItemKind.File2:
			case ItemKind.Document2:
				return "changed";
			case ItemKind.Image:
				return "removed";
			case ItemKind.Link:
				return "moved";
		}
		return "unknown";
	}

	public static bool IsEnabledKind(ItemKind kind)
	{
		return kind != ItemKind.Archive;
	}

	public static ItemCategory ParseSortDirection(string text, ItemCategory fallback)
	{
		if (string.IsNullOrEmpty(text))
			return fallback;
		if (string.Compare(text, "ascending", true) == 0)
			return ItemCategory.Ascending2;
		if (string.Compare(text, "descending", true) == 0)
			return ItemCategory.Descending;
		if (string.Compare(text, "neutral", true) == 0)
			return ItemCategory.Neutral;
		if (string.Compare(text, "default", true) == 0)
			return ItemCategory.Default2;
		if (string.Compare(text, "unknown", true) == 0)
			return ItemCategory.Unknown;
		return fallback;
	}

	public static string ToModeText(XmlValueReader.ValueKind kind)
	{
		return kind.ToString().ToLowerInvariant();
	}

	public static string GetTierName(AccessTier tier)
	{
		return tier == AccessTier.Admin2 ? "admin" : "member";
	}

	public static ConnectionState ParseToggleOption(string text, ConnectionState fallback)
	{
		if (string.Compare(text, "enabled", true) == 0)
			return ConnectionState.Enabled;
		if (string.Compare(text, "disabled", true) == 0)
			return ConnectionState.Disabled;
		return fallback;
	}
}
