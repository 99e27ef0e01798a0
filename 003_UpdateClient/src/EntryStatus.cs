// The step a CopyOperation has reached (the steps of Installer's ExecutionState). The rollback in IsEmpty undoes
// them from the highest reached down (12, 10, 8, 6, 4, 2, 0); Done marks a module the page loader left alone.
public enum EntryStatus
{
	a = 0,          // nothing to undo
	c = 1,          // working folder removed
	Pending = 2,    // paths being worked out (RunOperation)
	DelayLoad = 3,  // paths worked out
	d = DelayLoad,  // prepared folders undone
	Preparing = 4,  // folders being prepared (ExpectedCount)
	e = Preparing,  // archive removed
	Prepared = 5,   // folders prepared, old files backed up
	g = 6,          // archive in the cache
	i = 8,          // copy undone
	Unpacked = 9,   // archive extracted (SourceUrl)
	j = Unpacked,   // ready to copy
	Ready = 10,     // files in place: the module's program may run
	k = Ready,
	l = 11,         // files copied into the destination (Node)
	m = 12,         // cleanup started (LogAtLevelD)
	n = 13,         // cleanup done
	Done = n,
}
