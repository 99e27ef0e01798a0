using System;

public partial class NodeTree
{
	public delegate void CacheOptions(object sender, EventArgs e);

	private static void PublishMessage(string text)
	{
		EventBus.a(new object[] { text });
	}

	private static void PublishWithFlag(string text, bool emphasize)
	{
		EventBus.a(new object[] { text, emphasize });
	}

	private static void PublishDefault()
	{
		EventBus.a();
	}

	public ItemHandler[] Handlers()
	{
		return handlers;
	}
}
