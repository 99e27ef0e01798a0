using System.Collections;

// What differs between a package and the version installed before it.
public class ChangeSet
{
	private readonly ArrayList items = new ArrayList();

	private bool pending;

	public int Revision { get; set; }

	public bool IsLocked { get; set; }

	public void MarkPending(bool value)
	{
		pending = pending || value;
	}

	public bool HasPending()
	{
		return pending;
	}

	public void AddFolderChange(PatchNode item) { items.Add(item); }

	public void AddMethodChange(PatchNode item) { items.Add(item); }

	public void AddFileChange(PatchNode item) { items.Add(item); }

	public void AddModuleChange(PatchNode item) { items.Add(item); }

	public void AddResourceChange(PatchNode item) { items.Add(item); }

	public void AddAssemblyChange(PatchNode item) { items.Add(item); }

	public void AddTypeChange(PatchNode item) { items.Add(item); }

	// The changes are taken: nothing is pending any more.
	public void CommitAll()
	{
		items.Clear();
		pending = false;
	}
}
