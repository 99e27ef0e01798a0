using System;

public partial class NodeTree
{
	public delegate void CacheOptions(object sender, EventArgs e);

	private static void PublishMessage(string text)
	{
		EventBus.WriteMessage(new object[] { text });
	}

	private static void PublishWithFlag(string text, bool emphasize)
	{
		EventBus.WriteMessage(new object[] { text, emphasize });
	}

	private static void PublishDefault()
	{
		EventBus.WriteBlankLine();
	}

	public ItemHandler[] Handlers()
	{
		return handlers;
	}
}
