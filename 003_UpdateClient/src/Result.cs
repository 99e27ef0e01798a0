// The result of a run: h succeeded; b canceled; c not allowed or not reachable; d failed;
// e stopped while applying; f stopped and rolled back; g applied with faults.
public enum Result
{
	a,
	b,
	c,
	d,
	e,
	f,
	g,
	h
}

// The result of ArchiveJob.Process (a removal run): f removed; g not installed; b canceled; d failed.
public enum ProcessResult
{
	a,
	b,
	c,
	d,
	e,
	f,
	g
}
