/*
 * Parses text lines into a case-insensitive key/value table and writes that table back out as
 * formatted lines. The constructor calls ParseLines, which fills the sorted table, so HasKey,
 * GetValue, ToLines and MergeLines always see a non-null table. Keys are stored lowercased, so
 * lookups lowercase their argument and strip leading slashes before searching. MergeLines emits
 * only the entries whose keys do not already appear in a given set of lines.
 */
using System;
using System.Collections;
public class ConfigFile
{
    /// <summary>
    /// Maps lowercased keys to cleaned values, ordered by key; ParseLines replaces it with a new
    /// list on every call.
    /// </summary>
    private SortedList entries;
    [NonSerialized]
    internal string sourcePath;

    public ConfigFile(string[] lines)
    {
        ParseLines(lines);
    }

    /// <summary>
    /// Discards any earlier entries first, so a null or empty array leaves an empty table rather
    /// than the old contents.
    /// </summary>
    public void ParseLines(string[] lines)
    {
        entries = new SortedList();

        if (lines == null)
        {
            return;
        }

        if (lines.Length == 0)
        {
            return;
        }

        string[] source = lines;

        for (int index = 0; index < source.Length; index++)
        {
            string line = source[index];

            if (string.IsNullOrEmpty(line))
            {
                continue;
            }

            // Lines that lack the decoded prefix after trimming are ignored entirely.
            line = line.Trim();
            if (!line.StartsWith(Logger.Decode("", 0)))
            {
                continue;
            }

            // An '=' takes priority over ':', so "a:b=c" splits at '=' and gives the key "a:b" and
            // the value "c".
            int separator = line.IndexOf('=');

            if (separator < 0)
            {
                separator = line.IndexOf(':');
            }

            if (separator < 0)
            {
                continue;
            }

            // Skips the first character of the trimmed line; if the separator is at index 5, the
            // key is characters 1 to 4, and a separator at index 1 gives an empty key, which is
            // skipped.
            string key = line.Substring(1, separator - 1);

            if (string.IsNullOrEmpty(key))
            {
                continue;
            }

            key = key.ToLower();
            // A separator as the last character gives an empty value, and that line is dropped.
            string value = line.Substring(separator + 1);

            if (string.IsNullOrEmpty(value))
            {
                continue;
            }

            value = CleanValue(value);
            // When a key repeats, the first occurrence wins and later ones are ignored.
            if (entries.ContainsKey(key))
            {
                continue;
            }
            entries.Add(key, value);
        }
    }

    public bool HasKey(string key)
    {
        try
        {
            if (string.IsNullOrEmpty(key))
            {
                return false;
            }

            // Stored keys never begin with a slash, so "/Name" and "name" find the same entry.
            key = key.TrimStart(new char[] {
            '/'
        });
            key = key.ToLower();

            if (!entries.ContainsKey(key))
            {
                return false;
            }

            return true;
        }
        catch
        {
        }

        return false;
    }

    /// <summary>
    /// Returns null for a missing key, a null or empty key, or any exception raised during the
    /// lookup.
    /// </summary>
    public string GetValue(string key)
    {
        try
        {
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }

            key = key.TrimStart(new char[] {
            '/'
        });
            key = key.ToLower();
            int index = entries.IndexOfKey(key);

            if (index < 0)
            {
                return null;
            }

            // The value can be empty here if CleanValue removed all of its text.
            return (string)entries.GetByIndex(index);
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Removes every occurrence of the decoded marker string and leaves all other characters
    /// unchanged.
    /// </summary>
    private static string CleanValue(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }

        if (value.Contains(Logger.Decode("", 18)))
        {
            value = value.Replace(Logger.Decode("", 18), "");
        }

        return value;
    }

    /// <summary>
    /// Formats each entry with the decoded format string, passing the key and the value as its
    /// arguments. An entry that throws while formatting is left out instead of ending the loop.
    /// </summary>
    public ArrayList ToLines()
    {
        ArrayList result = new ArrayList();
        try
        {
            if (entries != null && entries.Count > 0)
            {
                IDictionaryEnumerator enumerator = entries.GetEnumerator();

                try
                {
                    while (enumerator.MoveNext())
                    {
                        DictionaryEntry entry = (DictionaryEntry)enumerator.Current;

                        try
                        {
                            string key = (string)entry.Key;
                            string value = (string)entry.Value;

                            if (string.IsNullOrEmpty(key))
                            {
                                continue;
                            }

                            string line = string.Format(Logger.Decode("", 12), key, value);
                            result.Add(line);
                        }
                        catch
                        {
                        }
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;

                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }
        catch
        {
        }

        // The formatted strings are sorted again as whole strings, so their order can differ from
        // the key order of the table.
        if (result.Count > 1)
        {
            result.Sort();
        }

        return result;
    }

    /// <summary>
    /// Returns formatted lines only for entries whose key is not found among the keys extracted
    /// from the given lines; a null argument means every entry is written.
    /// </summary>
    public ArrayList MergeLines(ArrayList lines)
    {
        ArrayList existingKeys = ExtractKeys(lines);
        ArrayList result = new ArrayList();
        try
        {
            if (entries != null && entries.Count > 0)
            {
                IDictionaryEnumerator enumerator = entries.GetEnumerator();

                try
                {
                    while (enumerator.MoveNext())
                    {
                        DictionaryEntry entry = (DictionaryEntry)enumerator.Current;

                        try
                        {
                            string key = (string)entry.Key;
                            string value = (string)entry.Value;

                            if (string.IsNullOrEmpty(key))
                            {
                                continue;
                            }

                            // The key must equal a whole extracted line, because ExtractKeys keeps
                            // each line entire apart from its first character.
                            if (existingKeys.Contains(key))
                            {
                                continue;
                            }

                            string line = string.Format(Logger.Decode("", 19), key, value);
                            // Skips a formatted line that is already present, so the output holds
                            // no duplicates.
                            if (result.Contains(line))
                            {
                                continue;
                            }

                            result.Add(line);
                        }
                        catch
                        {
                        }
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;

                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }
        catch
        {
        }

        if (result.Count > 1)
        {
            result.Sort();
        }

        return result;
    }

    /// <summary>
    /// Lowercases each whole line, drops its first character if it begins with the decoded prefix,
    /// and keeps one copy of each result; null or empty lines are skipped.
    /// </summary>
    private static ArrayList ExtractKeys(ArrayList lines)
    {
        if (lines == null)
        {
            return new ArrayList();
        }

        ArrayList keys = new ArrayList(lines.Count);
        IEnumerator enumerator = lines.GetEnumerator();

        try
        {
            while (enumerator.MoveNext())
            {
                string line = (string)enumerator.Current;

                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }

                string key = line.ToLower();
                if (key.StartsWith(Logger.Decode("", 10)))
                {
                    key = key.Substring(1);
                }

                if (keys.Contains(key))
                {
                    continue;
                }

                keys.Add(key);
            }
        }
        finally
        {
            IDisposable disposable = enumerator as IDisposable;

            if (disposable != null)
            {
                disposable.Dispose();
            }
        }

        return keys;
    }
}
