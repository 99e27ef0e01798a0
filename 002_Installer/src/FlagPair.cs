/// <summary>
/// Holds two booleans, both false by default, that callers can read but can set only through the
/// constructor or EnableSecondary, which turns the second one on.
/// </summary>
public class FlagPair
{
	private bool primary;

	private bool secondary;

	public bool GetPrimary()
	{
		return primary;
	}

	private void SetPrimary(bool value)
	{
		primary = value;
	}

	public bool GetSecondary()
	{
		return secondary;
	}

	private void SetSecondary(bool value)
	{
		secondary = value;
	}

	public FlagPair(bool primaryValue, bool secondaryValue)
	{
		SetPrimary(primaryValue);
		SetSecondary(secondaryValue);
	}

	public FlagPair()
	{
		SetPrimary(false);
		SetSecondary(false);
	}

	public void EnableSecondary()
	{
		SetSecondary(true);
	}
}
