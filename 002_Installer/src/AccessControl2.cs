/*
 * Works out the current Windows user's built-in role membership once and caches it in static
 * state. Initialize queries the principal and records the highest matched role as the access
 * level. It then decides elevation from that role and the OS version, and fills three display
 * texts. The public getters and HasAccess read only this cached state, so they report Unknown and
 * false until Initialize or LoadUserRoles has run.
 */
using System;
using System.Security.Principal;

public static partial class AccessControl2
{
	private static AccessLevel currentLevel;

	private static bool isAdmin;

	private static bool isPowerUser;

	private static bool isUser;

	private static bool isGuest;

	private static bool failed;

	private static string errorMessage;

	private static bool legacyOs;

	private static bool isElevated;

	private static string primaryText;

	private static string secondaryText;

	private static string tertiaryText;

	/// <summary>
	/// Guards Initialize so that, after a completed run, later calls return without querying the
	/// roles again.
	/// </summary>
	private static bool initialized;

	[NonSerialized]
	internal static string cacheName;

	// 003's names: a() reads the roles again, h() tells whether the user is an administrator
	public static void LoadUserRoles()
	{
		Initialize();
	}

	public static bool IsInAdminRole()
	{
		return GetIsAdmin();
	}

	public static AccessLevel GetCurrentLevel()
	{
		return currentLevel;
	}

	private static void SetCurrentLevel(AccessLevel value)
	{
		currentLevel = value;
	}

	public static bool GetIsAdmin()
	{
		return isAdmin;
	}

	private static void SetIsAdmin(bool value)
	{
		isAdmin = value;
	}

	public static bool GetIsPowerUser()
	{
		return isPowerUser;
	}

	private static void SetIsPowerUser(bool value)
	{
		isPowerUser = value;
	}

	private static void SetIsUser(bool value)
	{
		isUser = value;
	}

	private static void SetIsGuest(bool value)
	{
		isGuest = value;
	}

	public static string GetRoleName()
	{
		return AccessText.GetAccessLevelName(GetCurrentLevel());
	}

	public static bool HasAccess(AccessLevel level)
	{
		// Admin passes a request for Unknown through this explicit case. Every other case relies
		// on the numeric order of AccessLevel's members; for example, PowerUser passes a User
		// check only if PowerUser is declared with a higher value.
		if (GetCurrentLevel() == AccessLevel.Admin && level == AccessLevel.Unknown)
		{
			return true;
		}
		return GetCurrentLevel() >= level;
	}

	private static void SetFailed(bool value)
	{
		failed = value;
	}

	private static void SetErrorMessage(string value)
	{
		errorMessage = value;
	}

	private static void SetIsElevated(bool value)
	{
		isElevated = value;
	}

	private static void SetPrimaryText(string value)
	{
		primaryText = value;
	}

	private static void SetSecondaryText(string value)
	{
		secondaryText = value;
	}

	private static void SetTertiaryText(string value)
	{
		tertiaryText = value;
	}

	/// <summary>
	/// Sets every field to its empty or Unknown default, so getters called before Initialize return
	/// defined values.
	/// </summary>
	static AccessControl2()
	{
		SetErrorMessage("");
		SetCurrentLevel(AccessLevel.Unknown);
		SetIsAdmin(value: false);
		SetIsPowerUser(value: false);
		SetIsUser(value: false);
		SetIsGuest(value: false);
		SetFailed(value: false);
		legacyOs = false;
		SetIsElevated(value: false);
		SetPrimaryText("");
		SetSecondaryText("");
		SetTertiaryText("");
	}

	public static void Initialize()
	{
		if (initialized)
		{
			return;
		}
		try
		{
			WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
			if (principal == null)
			{
				SetFailed(value: true);
				SetCurrentLevel(AccessLevel.Unknown);
			}
			else
			{
				// Roles are tested from lowest to highest and each match overwrites the level, so
				// the last match wins. A user in both User and Administrator ends at Admin, while
				// both individual flags stay true.
				if (principal.IsInRole(WindowsBuiltInRole.Guest))
				{
					SetIsGuest(value: true);
					SetCurrentLevel(AccessLevel.Guest);
				}
				if (principal.IsInRole(WindowsBuiltInRole.User))
				{
					SetIsUser(value: true);
					SetCurrentLevel(AccessLevel.User);
				}
				if (principal.IsInRole(WindowsBuiltInRole.PowerUser))
				{
					SetIsPowerUser(value: true);
					SetCurrentLevel(AccessLevel.PowerUser);
				}
				if (principal.IsInRole(WindowsBuiltInRole.Administrator))
				{
					SetIsAdmin(value: true);
					SetCurrentLevel(AccessLevel.Admin);
				}
			}
		}
		catch (Exception exception)
		{
			// On an exception the level goes back to Unknown, but any role flags set before the
			// exception stay as they are.
			SetErrorMessage(exception.Message);
			SetFailed(value: true);
			SetCurrentLevel(AccessLevel.Unknown);
		}
		OperatingSystem os = Environment.OSVersion;
		Version vista = new Version(6, 0, 0, 0);
		if (os.Version != null && os.Version.CompareTo(vista) < 0)
		{
			legacyOs = true;
		}
		else
		{
			legacyOs = false;
		}
		// Power users count as elevated only on Windows versions below 6.0; on newer versions only
		// administrators do.
		if (GetIsAdmin())
		{
			SetIsElevated(value: true);
		}
		else if (legacyOs && GetIsPowerUser())
		{
			SetIsElevated(value: true);
		}
		else
		{
			SetIsElevated(value: false);
		}
		initialized = true;
		if (legacyOs)
		{
			SetPrimaryText(Logger.Decode("", 5));
			SetSecondaryText(Logger.Decode("", 5));
			SetTertiaryText(Logger.Decode("", 5));
		}
		else
		{
			SetPrimaryText(Logger.Decode("", 5));
			SetSecondaryText(Logger.Decode("", 5));
			SetTertiaryText(Logger.Decode("", 5));
		}
	}
}
