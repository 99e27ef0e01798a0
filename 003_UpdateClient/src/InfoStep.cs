public class InfoStep : TimedEntry
{
	public InfoStep()
	{
	}
}
