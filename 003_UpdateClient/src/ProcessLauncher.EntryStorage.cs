// ProcessLauncher starts a product's program; it reads the package (TryOpen) and installs nothing itself.
public partial class ProcessLauncher
{
	public override ContentChecker LoadEntry(string path)
	{
		return TryOpen(path);
	}

	protected override bool CanSave(ContentChecker item)
	{
		return true;
	}

	public override void Save(ContentChecker item)
	{
	}

	private void DiscardMessage(string text)
	{
		LogDebug(text);
	}
}
