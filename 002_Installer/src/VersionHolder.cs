/*
 * Wraps a System.Version parsed from text, returning null rather than throwing on bad input, and
 * checks the version exceeds 0.0.0.
 */
using System;

public class VersionHolder
{
    public Version Version { get; private set; }

    public bool IsVersionValid()
    {
        // A null version or 0.0.0 is invalid; "1.2" compares greater and passes.
        return this.Version != null && this.Version.CompareTo(new Version(0, 0, 0)) > 0;
    }

    public VersionHolder(Version version)
    {
        this.Version = version;
    }

    public static VersionHolder Parse(string value)
    {
        Version version = null;
        try
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            // Trimming lets " 1.2 " parse, while whitespace-only text fails the second empty check
            // and yields null.
            value = value.Trim();
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            if (!Version.TryParse(value, out version))
            {
                return null;
            }
            return new VersionHolder(version);
        }
        catch
        {
        }
        return null;
    }

    [NonSerialized]
    internal string Description;
}
