// What CopyTree did: nothing, copied the files, moved the folder, or copied the files and removed the source.
public enum CopyResult
{
	None,
	Files,
	Folders,
	Both,
}
