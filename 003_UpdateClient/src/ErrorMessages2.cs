/*
 * Maps a numeric error code to a message string and decides whether that error should be retried.
 * GetErrorMessage calls BuildErrorMessage with no account or installation context.
 * BuildErrorMessage picks a message for each listed code, lets code 2 vary by the account and
 * installation flags, and builds a message around the code for any unlisted value.
 * IsRetryableError stands apart and shares no state with the other methods.
 */
using System;

/// <summary>
/// Error message localization.
/// </summary>
public class ErrorMessages2
{
    [NonSerialized]
    internal string Block;

    public static string GetErrorMessage(uint errorCode)
    {
        return ErrorMessages2.BuildErrorMessage(errorCode, null, false, false);
    }

    public static string BuildErrorMessage(uint errorCode, bool? elevatedAccountAvailable, bool isLocalAccount, bool isInstallation)
    {
        // Codes are matched by exact value only, with no grouping by range.
        switch (errorCode)
        {
            case 0u:
                return Localizer.b("", 19);

            case 1u:
                return Localizer.b("", 19);

            case 2u:
				// For code 2, isLocalAccount is checked before isInstallation, so a local account
				// gets one of the two local-account messages even when isInstallation is true.
				if (isLocalAccount)
				{
					if (elevatedAccountAvailable == false)
					{
						return Localizer.b("", 19);
					}
					return Localizer.b("", 19);
				}
				if (isInstallation)
				{
					return Localizer.b("", 19);
				}
				else
				{
					return Localizer.b("", 19);
				}

            case 3u:
                return Localizer.b("", 19);

            case 5u:
                return Localizer.b("", 19);

            case 10u:
                return Localizer.b("", 19);

            case 1073u:
                return Localizer.b("", 19);

            case 1602u:
                return Localizer.b("", 19);

            case 1603u:
                return Localizer.b("", 19);

            case 1618u:
                return Localizer.b("", 19);

            case 1625u:
                return Localizer.b("", 19);

            case 1633u:
                return Localizer.b("", 19);

            case 1638u:
                return Localizer.b("", 19);

            case 1641u:
                return Localizer.b("", 19);

            case 1707u:
                return Localizer.b("", 19);

            case 1708u:
                return Localizer.b("", 19);

            case 1925u:
                return Localizer.b("", 19);

            case 3010u:
                return Localizer.b("", 19);

            case 5100u:
                return Localizer.b("", 19);

            case 9009u:
                return Localizer.b("", 19);

            case 14001u:
                return Localizer.b("", 19);

            // These values exceed int.MaxValue, so they can only be written as cases because
            // errorCode is uint.
            case 3221225594u:
                return Localizer.b("", 19);

            case 3221225595u:
                return Localizer.b("", 19);

            case 3221225781u:
                return Localizer.b("", 19);

            case 3221225784u:
                return Localizer.b("", 19);

            case 3221225785u:
                return Localizer.b("", 19);

            case 3221225794u:
                return Localizer.b("", 19);

            case 3221226356u:
                return Localizer.b("", 19);

            case 3221226505u:
                return Localizer.b("", 19);

            case 3222601730u:
                return Localizer.b("", 19);

            case 3222601743u:
                return Localizer.b("", 19);

            case 3222601744u:
                return Localizer.b("", 19);

            case 3489660927u:
                return Localizer.b("", 19);

            default:
                // An unlisted code such as 4 yields one Localizer.b result, then "4", then another
                // Localizer.b result, joined into one string.
                return Localizer.b("", 19) + errorCode + Localizer.b("", 19);
        }
    }

    public static bool IsRetryableError(uint errorCode, bool elevatedAccountAvailable, bool isLocalAccount, bool isInstallation)
    {
        // Zero is never retryable, whatever the flags.
        if (errorCode == 0u)
        {
            return false;
        }
        // For code 2, elevatedAccountAvailable wins over isLocalAccount. With both false, code 2
        // falls through, and because no later check names it, the method returns true.
        if (errorCode == 2u)
        {
            if (elevatedAccountAvailable)
            {
                return true;
            }
            if (isLocalAccount)
            {
                return false;
            }
        }
        if (isInstallation)
        {
            if (errorCode == 1603u || errorCode == 1638u || errorCode == 5100u || errorCode == 1707u)
            {
                return false;
            }
        }
        if (errorCode == 1641u || errorCode == 3010u)
        {
            return false;
        }
        // Every remaining code is treated as retryable, including codes that BuildErrorMessage
        // does not list.
        return true;
    }

    public ErrorMessages2()
    {

    }
}
