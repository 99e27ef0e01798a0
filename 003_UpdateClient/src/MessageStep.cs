public class MessageStep : TimedEntry
{
	public MessageStep()
	{
	}
}
