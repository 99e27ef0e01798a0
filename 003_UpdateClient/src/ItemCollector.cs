using System.Collections;

// what ConfigItem.Diff found between two configurations: Level orders them (the text compare of their commands,
// 1 with no earlier one), Notify marks a change, the lists hold the changed nodes of each kind
public class ItemCollector
{
	public int Level;

	public bool HasPending;

	private bool changed;

	private readonly ArrayList textItems = new ArrayList();
	private readonly ArrayList headingItems = new ArrayList();
	private readonly ArrayList linkItems = new ArrayList();
	private readonly ArrayList imageItems = new ArrayList();
	private readonly ArrayList tableItems = new ArrayList();
	private readonly ArrayList listItems = new ArrayList();
	private readonly ArrayList formItems = new ArrayList();

	public void Notify(bool value)
	{
		changed |= value;
	}

	public bool HasUpdates()
	{
		return changed || textItems.Count + headingItems.Count + linkItems.Count + imageItems.Count + tableItems.Count + listItems.Count + formItems.Count > 0;
	}

	public void ResetLists()
	{
		textItems.Clear();
		headingItems.Clear();
		linkItems.Clear();
		imageItems.Clear();
		tableItems.Clear();
		listItems.Clear();
		formItems.Clear();
	}

	public void AddTextItem(ConfigNode item)
	{
		textItems.Add(item);
	}

	public void AddHeadingItem(ConfigNode item)
	{
		headingItems.Add(item);
	}

	public void AddLinkItem(ConfigNode item)
	{
		linkItems.Add(item);
	}

	public void AddImageItem(ConfigNode item)
	{
		imageItems.Add(item);
	}

	public void AddTableItem(ConfigNode item)
	{
		tableItems.Add(item);
	}

	public void AddListItem(ConfigNode item)
	{
		listItems.Add(item);
	}

	public void AddFormItem(ConfigNode item)
	{
		formItems.Add(item);
	}
}
