using System;

public class TimedEntry
{
	private static readonly DateTime minDate = new DateTime(2000, 1, 1);

	private static readonly DateTime maxDate = new DateTime(2100, 1, 1);

	private bool active;

	private DateTime created = minDate;

	private DateTime expires = maxDate;

	[NonSerialized]
	internal string Tag;

	protected void SetActive(bool value)
	{
		this.active = value;
	}

	public DateTime GetCreated()
	{
		return this.created;
	}

	public DateTime GetExpires()
	{
		return this.expires;
	}

	public virtual bool IsExpired()
	{
		return false;
	}
}
