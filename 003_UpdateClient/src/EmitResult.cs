public enum EmitResult
{
	None,
	Succeeded,
	Failed,
	Deferred,
	Changed,
	NoChanges
}
