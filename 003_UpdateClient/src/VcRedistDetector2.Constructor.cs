using System.Collections;

public partial class VcRedistDetector2 : CacheBase
{
	public VcRedistDetector2()
	{
		this.entries = new NodeTree().Handlers();
		entryIndex = new SortedList(20);
		SetInstance(this);
	}

	private void a(string text)
	{
		ComponentBase.c(new object[] { text });
	}

	private void a(string text, bool emphasize)
	{
		ComponentBase.c(new object[] { text, emphasize });
	}

	private void b()
	{
		ComponentBase.b();
	}
}
