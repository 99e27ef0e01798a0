// What a shortcut's check finds (ShortcutItem2.LogAtLevelD): a failed, b missing, c differs, d matches;
// None, Primary and Remove are the steps the jobs take on it.
public enum ItemKind2
{
	None,
	Primary,
	Remove,
	a,
	b,
	c,
	d
}
