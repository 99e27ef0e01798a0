// Progress of a CacheManager item through its steps; the rollback in IsNodeMissing undoes the steps from the
// highest reached down, in pairs of values (12, 10, 8, 6, 4, 2, 0).
public enum ExecutionState
{
	a = 0,          // nothing to undo
	c = 1,          // working folder removed
	Pending = 2,    // paths being resolved (TryCopy)
	Resolved = 3,   // paths resolved
	d = Resolved,   // prepared folders undone
	Idle = 4,       // folders being prepared (Order)
	Failed = 5,     // folders prepared
	g = 6,          // archive in the cache
	i = 8,          // copy undone
	Loaded = 9,     // archive extracted (Folder)
	Ready = 10,     // files in place: the item's program may run
	Copied = 11,    // files copied into the target (Node)
	m = 12,         // cleanup started (ReportDebug)
	n = 13,         // cleanup done
}
