using System;

/// <summary>
/// Filter made of search patterns that must all occur in a text
/// and exclude patterns of which none may occur.
/// </summary>
public class PatternFilter
{

    /// <summary>
    /// Root string of the filter.
    /// </summary>
    private string root;

    /// <summary>
    /// Search patterns that must all be contained in a matching text.
    /// </summary>
    private string[] patterns;

    /// <summary>
    /// Lower-case form of the search patterns.
    /// </summary>
    private string[] lowerPatterns;

    /// <summary>
    /// Exclude patterns of which none may be contained in a matching text.
    /// </summary>
    private string[] excludes;

    /// <summary>
    /// Lower-case form of the exclude patterns.
    /// </summary>
    private string[] lowerExcludes;

    /// <summary>
    /// Whether matching ignores case.
    /// </summary>
    private bool ignoreCase;
	
	/// <summary>
	/// Cached text, not serialized.
	/// </summary>
	[NonSerialized]
	internal string cache;

    /// <summary>
    /// Sets the root string.
    /// </summary>
    protected void SetRoot(string value)
    {
        root = value;
    }

    /// <summary>
    /// Returns the search patterns.
    /// </summary>
    /// <returns></returns>
    public string[] GetPatterns()
    {
        return patterns;
    }

    /// <summary>
    /// Sets the search patterns.
    /// </summary>
    private void SetPatterns(string[] value)
    {
        patterns = value;
    }

    /// <summary>
    /// Returns the lower-case search patterns.
    /// </summary>
    /// <returns></returns>
    public string[] GetLowerPatterns()
    {
        return lowerPatterns;
    }

    /// <summary>
    /// Sets the lower-case search patterns.
    /// </summary>
    private void SetLowerPatterns(string[] value)
    {
        lowerPatterns = value;
    }

    /// <summary>
    /// Returns the exclude patterns.
    /// </summary>
    /// <returns></returns>
    public string[] GetExcludes()
    {
        return excludes;
    }

    /// <summary>
    /// Sets the exclude patterns.
    /// </summary>
    private void SetExcludes(string[] value)
    {
        excludes = value;
    }

    /// <summary>
    /// Returns the lower-case exclude patterns.
    /// </summary>
    public string[] GetLowerExcludes()
    {
        return lowerExcludes;
    }

    /// <summary>
    /// Sets the lower-case exclude patterns.
    /// </summary>
    private void SetLowerExcludes(string[] value)
    {
        lowerExcludes = value;
    }

    /// <summary>
    /// Sets whether matching ignores case.
    /// </summary>
    /// <param name="value"></param>
    private void SetIgnoreCase(bool value)
    {
        this.ignoreCase = value;
    }

    /// <summary>
    /// Creates a filter with a single search pattern and no exclude pattern.
    /// </summary>
    public PatternFilter(string pattern)
    {
        SetRoot("");
        SetPatterns(ToArray(pattern));
        SetExcludes(ToArray(""));
        // The lower-case arrays are derived from the already stored patterns, so this must follow
        // SetPatterns and SetExcludes.
        SetLowerPatterns(ToLowerAll(GetPatterns()));
        SetLowerExcludes(ToLowerAll(GetExcludes()));
        SetIgnoreCase(true);
    }

    /// <summary>
    /// Creates a filter with a single search pattern and a single exclude pattern.
    /// </summary>
    /// <param name="pattern"></param>
    /// <param name="exclude"></param>
    public PatternFilter(string pattern, string exclude)
    {
        SetRoot("");
        SetPatterns(ToArray(pattern));
        SetExcludes(ToArray(exclude));
        SetLowerPatterns(ToLowerAll(GetPatterns()));
        SetLowerExcludes(ToLowerAll(GetExcludes()));
        SetIgnoreCase(true);
    }

    /// <summary>
    /// Wraps a string into an array; null or empty gives an empty array.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    private static string[] ToArray(string value)
    {
        // An empty string must not become a pattern: text.Contains("") is always true, so an empty
        // exclude would reject every text.
        if (!string.IsNullOrEmpty(value))
        {
            return new string[1]
            {
                value
            };
        }

        return new string[0];
    }

    /// <summary>
    /// Returns a lower-case copy of every string in the array.
    /// </summary>
    /// <param name="values"></param>
    private static string[] ToLowerAll(string[] values)
    {
        string[] result = new string[0];
        // On this path a zero-length array is returned rather than null, so callers can iterate
        // the result directly.
        if (StringArrays.IsEmpty(values))
        {
            return result;
        }

        result = new string[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            result[i] = ToLowerSafe(values[i]);
        }

        return result;
    }

    /// <summary>
    /// Returns the lower-case form of a string, or the string itself if that fails.
    /// </summary>
    /// <param name="value"></param>
    private static string ToLowerSafe(string value)
    {
        string text = value;
        // Null and empty values are returned unchanged.
        if (!string.IsNullOrEmpty(value))
        {
            try
            {
                text = value.ToLowerInvariant();
            }
            catch
            {
                // If the invariant conversion throws, the culture-sensitive one is tried, and if
                // that throws too, the value is kept as given.
                try
                {
                    text = value.ToLower();
                }
                catch
                {
                    text = value;
                }
            }
        }

        return text;
    }

    /// <summary>
    /// Counts the filters whose search patterns all occur in the text
    /// and whose exclude patterns do not occur in it.
    /// </summary>
    /// <param name="text"></param>
    /// <param name="filters"></param>
    public static int CountMatches(string text, PatternFilter[] filters)
    {
        int count = 0;
        // Null or empty text counts nothing, even for filters without search patterns.
        if (string.IsNullOrEmpty(text) || filters == null || filters.Length == 0)
        {
            return count;
        }

        // Text is lower-cased once so it can be compared with the lower-case pattern arrays. For
        // example, "Setup.EXE" becomes "setup.exe", which a filter ("setup", "log") counts.
        text = ToLowerSafe(text);
        if (string.IsNullOrEmpty(text))
        {
            return count;
        }

        // Every entry must be non-null; a null filter throws here.
        foreach (PatternFilter filter in filters)
        {
            bool allFound = true;
            bool noneExcluded = true;

            // A filter with no search patterns leaves allFound true, so it matches any non-empty
            // text that avoids its excludes.
            foreach (string pattern in filter.GetLowerPatterns())
            {
                if (!text.Contains(pattern))
                {
                    allFound = false;
                    break;
                }
            }

            // Exclude checks are skipped once a search pattern is missing.
            if (!allFound)
            {
                continue;
            }

            foreach (string exclude in filter.GetLowerExcludes())
            {
                if (text.Contains(exclude))
                {
                    noneExcluded = false;
                    break;
                }
            }

            if (allFound && noneExcluded)
            {
                count++;
            }
        }

        return count;
    }
}
