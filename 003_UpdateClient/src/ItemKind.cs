// what comparing a node with the other configuration found: Archive unchanged, Folder only here (added),
// File2 changed (this side), Document2 changed (the other side), Image only in the other (removed), Link moved
public enum ItemKind
{
	Archive,
	Folder,
	File2,
	Document2,
	Image,
	Link
}
