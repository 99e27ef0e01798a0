using System.Collections;

public partial class VcRedistDetector2 : CacheBase
{
	public VcRedistDetector2()
	{
		this.entries = new NodeTree().Handlers();
		entryIndex = new SortedList(20);
		SetInstance(this);
	}

	private void LogLine(string text)
	{
		ComponentBase.WriteInfoLine(new object[] { text });
	}

	private void LogLineEmphasized(string text, bool emphasize)
	{
		ComponentBase.WriteInfoLine(new object[] { text, emphasize });
	}

	private void LogBlankLine()
	{
		ComponentBase.WriteBlankLine();
	}
}
