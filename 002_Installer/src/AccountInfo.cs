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

	public static AccountInfo c()
	{
		return ForCurrentUser();
	}

	public static AccountInfo d()
	{
		return ForMachine();
	}

	public static AccountInfo a()
	{
		return new AccountInfo(AccessLevel.Unknown, false);
	}

	public static AccountInfo b()
	{
		return new AccountInfo(AccessLevel.Guest, true);
	}

	public AccessLevel e()
	{
		return level;
	}

	public bool f()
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
