public static partial class ConfigValueMapper
{
	// the name of the package's attribute that holds the rights for this kind of run
	public static string GetLevelLabel(this AccessMode mode)
	{
		return mode.ToString();
	}
}
