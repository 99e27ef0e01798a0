using System;
using System.Reflection;
using System.Runtime.Versioning;
public static class AssemblyInfo
{
	private static string frameworkName;

	private static string entryTitle;

	private static string callingTitle;

	[NonSerialized]
	internal static string transientNote;

	public static string GetFrameworkDisplayName()
	{
		return ReadEntryFrameworkName();
	}

	public static string ReadEntryFrameworkName()
	{
		if (!string.IsNullOrEmpty(frameworkName))
		{
			return frameworkName;
		}
		try
		{
			Assembly entryAssembly = Assembly.GetEntryAssembly();
			object[] array = entryAssembly.GetCustomAttributes(inherit: true);
			for (int index = 0; index < array.Length; index++)
			{
				object attribute = array[index];
				if (attribute != null && attribute.GetType() == typeof(TargetFrameworkAttribute))
				{
					frameworkName = ((TargetFrameworkAttribute)attribute).FrameworkDisplayName;
				}
			}
		}
		catch
		{
		}
		if (string.IsNullOrEmpty(frameworkName))
		{
			frameworkName = Logger.Decode("", 2);
		}
		return frameworkName;
	}

	public static string GetExecutingAssemblyName()
	{
		string text = Logger.Decode("", 6);
		try
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			text = executingAssembly.FullName;
		}
		catch
		{
		}
		return text;
	}

	public static string GetEntryTitle()
	{
		if (!string.IsNullOrEmpty(entryTitle))
		{
			return entryTitle;
		}
		try
		{
			Assembly entryAssembly = Assembly.GetEntryAssembly();
			object[] array = entryAssembly.GetCustomAttributes(inherit: true);
			for (int index = 0; index < array.Length; index++)
			{
				object attribute = array[index];
				if (attribute != null && attribute.GetType() == typeof(AssemblyTitleAttribute))
				{
					entryTitle = ((AssemblyTitleAttribute)attribute).Title;
				}
			}
		}
		catch
		{
		}
		if (string.IsNullOrEmpty(entryTitle))
		{
			entryTitle = Logger.Decode("", 10);
		}
		return entryTitle;
	}

	public static string GetEntryAssemblyName()
	{
		string text = Logger.Decode("", 16);
		try
		{
			Assembly entryAssembly = Assembly.GetEntryAssembly();
			text = entryAssembly.FullName;
		}
		catch
		{
		}
		return text;
	}

	public static string GetCallingTitle()
	{
		if (!string.IsNullOrEmpty(callingTitle))
		{
			return callingTitle;
		}
		try
		{
			Assembly callingAssembly = Assembly.GetCallingAssembly();
			object[] array = callingAssembly.GetCustomAttributes(inherit: true);
			for (int index = 0; index < array.Length; index++)
			{
				object attribute = array[index];
				if (attribute != null && attribute.GetType() == typeof(AssemblyTitleAttribute))
				{
					callingTitle = ((AssemblyTitleAttribute)attribute).Title;
				}
			}
		}
		catch
		{
		}
		if (string.IsNullOrEmpty(callingTitle))
		{
			callingTitle = Logger.Decode("", 4);
		}
		return callingTitle;
	}

	public static string GetCallingAssemblyName()
	{
		string text = Logger.Decode("", 7);
		try
		{
			Assembly callingAssembly = Assembly.GetCallingAssembly();
			text = callingAssembly.FullName;
		}
		catch
		{
		}
		return text;
	}
}
