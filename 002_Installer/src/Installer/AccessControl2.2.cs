public static partial class AccessControl2
{
	// the update client names the levels by its user types (same order as AccessLevel)
	public static bool HasAccess(UtilityCommon.eUserType type)
	{
		return HasAccess((AccessLevel)type);
	}
}
