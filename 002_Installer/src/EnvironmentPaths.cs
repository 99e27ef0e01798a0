using System.Collections.Generic;

public static class EnvironmentPaths
{
	private static List<string> quinaryList = new List<string>();

	public static List<BuildInfo> senaryList = new List<BuildInfo>();

	public static List<string> get_quinaryList()
	{
		return quinaryList;
	}

	public static List<BuildInfo> get_senaryList()
	{
		return senaryList;
	}
}
