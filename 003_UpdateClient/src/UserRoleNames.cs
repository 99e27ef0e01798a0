/*
 * Converts between eUserType values and localized role names in both directions. The static
 * constructor loads all five names through Localizer.b once, before any member runs. GetRoleName
 * maps a type to its name, and ParseRole maps a name back to a type, ignoring case.
 */
using UtilityCommon;

public static class UserRoleNames
{
	private static readonly string adminName;

	private static readonly string powerUserName;

	private static readonly string userName;

	private static readonly string guestName;

	private static readonly string unknownName;

	public static string GetRoleName(UtilityCommon.eUserType userType)
	{
		switch (userType)
		{
		case UtilityCommon.eUserType.Guest:
			return guestName;
		case UtilityCommon.eUserType.User:
			return userName;
		case UtilityCommon.eUserType.PowerUser:
			return powerUserName;
		case UtilityCommon.eUserType.Admin:
			return adminName;
		// Any value without its own case, including an integer cast to eUserType, gets
		// unknownName.
		default:
			return unknownName;
		}
	}

	public static UtilityCommon.eUserType ParseRole(string roleName, UtilityCommon.eUserType defaultType)
	{
		if (string.IsNullOrEmpty(roleName))
		{
			return defaultType;
		}
		if (string.Compare(roleName, adminName, ignoreCase: true) == 0)
		{
			return UtilityCommon.eUserType.Admin;
		}
		if (string.Compare(roleName, powerUserName, ignoreCase: true) == 0)
		{
			return UtilityCommon.eUserType.PowerUser;
		}
		if (string.Compare(roleName, userName, ignoreCase: true) == 0)
		{
			return UtilityCommon.eUserType.User;
		}
		if (string.Compare(roleName, guestName, ignoreCase: true) == 0)
		{
			return UtilityCommon.eUserType.Guest;
		}
		return defaultType;
	}

	static UserRoleNames()
	{
		int stringId = 15;
		adminName = Localizer.b(string.Empty, stringId);
		powerUserName = Localizer.b(string.Empty, stringId);
		userName = Localizer.b(string.Empty, stringId);
		guestName = Localizer.b(string.Empty, stringId);
		unknownName = Localizer.b(string.Empty, stringId);
	}
}
