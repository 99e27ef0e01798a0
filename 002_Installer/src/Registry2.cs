using System.Collections;

public static class Registry2
{
	private static ArrayList items;

	static Registry2()
	{
		items = new ArrayList(50);
	}

	public static void Clear()
	{
		if (items != null)
		{
			items.Clear();
		}
	}

	public static RegistryItem2 FindByName(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		foreach (RegistryItem2 item in items)
		{
			if (string.Compare(name, item.Label, ignoreCase: true) == 0)
			{
				return item;
			}
		}
		return null;
	}

	public static bool Add(RegistryItem2 item)
	{
		try
		{
			if (items == null)
			{
				items = new ArrayList();
			}
			if (FindByName(item.Label) != null)
			{
				return false;
			}
			if (items.Add(item) < 0)
			{
				return false;
			}
			return true;
		}
		catch
		{
		}
		return false;
	}

	public static ArrayList GetAll()
	{
		ArrayList arrayList = new ArrayList();
		if (items == null)
		{
			return arrayList;
		}
		foreach (RegistryItem2 item in items)
		{
			arrayList.Add(item.Label);
		}
		return arrayList;
	}
}
