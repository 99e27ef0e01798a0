// Started and Changed are the names ProgressTracker reads for the modes LimitChangedArgs sets (Count, Size)
public enum LimitMode
{
	None,
	Count,
	Size,
	Started = Count,
	Changed = Size
}
