// The nested enums of ShortcutEntry that EnumTextExtensions.ToName takes. The class itself is
// Installer/internal/core/Components/FileSystem/Shortcut.cs (WP4): when it joins the build, it becomes partial and this file goes.
public partial class ShortcutEntry
{
	public enum ShortcutScope
	{
		Common,
		Personal
	}

	public enum ShortcutLocation
	{
		Unknown,
		Desktop,
		StartMenu
	}

	public enum WindowState2
	{
		Normal = 1,
		Maximized = 3,
		Minimized = 7
	}
}
