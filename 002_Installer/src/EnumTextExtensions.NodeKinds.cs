using System;

public static partial class EnumTextExtensions
{
	public static string ToScopeName(this XmlSettingNode.OwnerKind kind)
	{
		return kind.ToString();
	}

	public static string ToSourceKindName(this XmlSettingNode.ModuleKind kind)
	{
		return kind.ToString();
	}

	public static InstallAction ParseActionKind(string text, InstallAction defaultValue)
	{
		InstallAction action;
		if (Enum.TryParse(text, true, out action) && Enum.IsDefined(typeof(InstallAction), action))
		{
			return action;
		}
		return defaultValue;
	}
}
