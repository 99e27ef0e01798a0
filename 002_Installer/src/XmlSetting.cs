// The nested enum of XmlSetting that EnumTextExtensions.DescribeViewMode takes. The class itself is
// bellero/.../installer_parent_custom/XmlSetting.cs (WP3): when it joins the build, it becomes partial and this file goes.
public partial class XmlSetting
{
	public enum ValueKind
	{
		Auto = 0,
		Text = 1,
		Integer = 2,
		Decimal = 3,
		Date = 4
	}
}
