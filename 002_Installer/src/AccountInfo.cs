using System;

// The rights a change needs: the access level and whether the run may go on without them.
public class AccountInfo
{
	private AccessLevel level;

	private bool complete;

	public AccountInfo(AccessLevel level, bool complete)
	{
		this.level = level;
		this.complete = complete;
	}

	public static AccountInfo ForMachine()
	{
		return new AccountInfo(AccessLevel.Admin, true);
	}

	public static AccountInfo ForCurrentUser()
	{
		return new AccountInfo(AccessLevel.User, true);
	}

	public static AccountInfo ForUser()
	{
		return ForCurrentUser();
	}

	public static AccountInfo ForAdmin()
	{
		return ForMachine();
	}

	public static AccountInfo ForUnknown()
	{
		return new AccountInfo(AccessLevel.Unknown, false);
	}

	public static AccountInfo ForGuest()
	{
		return new AccountInfo(AccessLevel.Guest, true);
	}

	public AccessLevel GetAccessLevel()
	{
		return level;
	}

	public bool MayProceed()
	{
		return complete;
	}

	// Two changes together need the higher level; the run goes on only when both may.
	public void Merge(AccountInfo other)
	{
		if (other == null)
		{
			return;
		}
		if (other.level > level)
		{
			level = other.level;
		}
		complete = complete && other.complete;
	}
}
