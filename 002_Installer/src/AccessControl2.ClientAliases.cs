public static partial class AccessControl2
{
	// the update client names the levels by its user types (same order as AccessLevel)
	public static bool HasAccess(UtilityCommon.eUserType type)
	{
		return HasAccess((AccessLevel)type);
	}

	// 003's names for its PC report: b() the error of the role check, c() whether the process runs elevated, d() the
	// role's name, e(), f(), g() whether the user is a guest, a user, a power user
	public static string RoleCheckError()
	{
		return errorMessage;
	}

	public static bool IsProcessElevated()
	{
		return isElevated;
	}

	public static string CurrentRoleName()
	{
		return GetRoleName();
	}

	public static bool IsInGuestRole()
	{
		return isGuest;
	}

	public static bool IsInUserRole()
	{
		return isUser;
	}

	public static bool IsInPowerUserRole()
	{
		return GetIsPowerUser();
	}
}
