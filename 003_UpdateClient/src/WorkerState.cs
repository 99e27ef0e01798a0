public enum WorkerState
{
	a,
	b,
	c
}
