/*
 * Turns a certificate verification status into a message string. The status is compared as a
 * 64-bit value against a fixed set of single values, and each match returns the result of its own
 * call to Localizer.b. Any other value, such as zero or several values combined, takes a fallback
 * path that formats the numeric code into a string.
 */
using ComponentPro.Security.Certificates;

public partial class CertificateReportHandler
{
    /// <summary>
    /// Protected and static, so derived handlers can call it without an instance. The code
    /// parameter is read only by the fallback branch.
    /// </summary>
    protected static string FormatStatusMessage(CertificateVerificationStatus status, int code)
    {
        // The same key, 11, is passed with every lookup in this method.
        int key = 11;
        // The cast to long lets the labels reach values above the 32-bit range, such as
        // 4294967296. A match needs the exact value, so a status of 3 matches neither 1 nor 2.
        switch ((long)status)
        {
            case 1L:
                return Localizer.b("", key);
            case 2L:
                return Localizer.b("", key);
            case 4L:
                return Localizer.b("", key);
            case 8L:
                return Localizer.b("", key);
            case 16L:
                return Localizer.b("", key);
            case 32L:
                return Localizer.b("", key);
            case 64L:
                return Localizer.b("", key);
            case 128L:
                return Localizer.b("", key);
            case 256L:
                return Localizer.b("", key);
            case 512L:
                return Localizer.b("", key);
            case 1024L:
                return Localizer.b("", key);
            case 2048L:
                return Localizer.b("", key);
            case 4096L:
                return Localizer.b("", key);
            case 8192L:
                return Localizer.b("", key);
            case 16384L:
                return Localizer.b("", key);
            case 32768L:
                return Localizer.b("", key);
            case 65536L:
                return Localizer.b("", key);
            case 131072L:
                return Localizer.b("", key);
            case 262144L:
                return Localizer.b("", key);
            case 524288L:
                return Localizer.b("", key);
            case 16777216L:
                return Localizer.b("", key);
            case 33554432L:
                return Localizer.b("", key);
            case 2147483648L:
                return Localizer.b("", key);
            case 4294967296L:
                return Localizer.b("", key);
            case 8589934592L:
                return Localizer.b("", key);
            case 17179869184L:
                return Localizer.b("", key);
            case 34359738368L:
                return Localizer.b("", key);
            case 68719476736L:
                return Localizer.b("", key);
            case 137438953472L:
                return Localizer.b("", key);
            case 274877906944L:
                return Localizer.b("", key);
            case 549755813888L:
                return Localizer.b("", key);
            case 1099511627776L:
                return Localizer.b("", key);
            case 2199023255552L:
                return Localizer.b("", key);
            case 4398046511104L:
                return Localizer.b("", key);
            case 8796093022208L:
                return Localizer.b("", key);
            // Reached for 0, for combined values like 3, and for values without a case, such as
            // 1048576 or 67108864. The code is the single argument passed to string.Format here.
            default:
                return string.Format(Localizer.b("", key), code);
        }
    }
}
