/*
 * Static helpers for string arrays that treat a null array and a zero-length one alike as empty.
 * Filtering methods scan twice, first counting the entries that survive and then copying them in
 * order into an array of exactly that size. Merging and membership tests go through Contains2,
 * which compares whole strings with string.Compare, while IndexOf2 and Find match substrings.
 * Except writes into the caller's array before compacting it.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Security.Permissions;

public static class StringArrayOps
{
	public static bool IsEmptyArray(string[] items)
	{
		return items == null || items.Length == 0;
	}

	public static int CountItems(string[] items)
	{
		if (items == null)
		{
			return 0;
		}
		return items.Length;
	}

	public static string JoinNonEmpty(string separator, string[] items)
	{
		if (items == null || items.Length == 0)
		{
			return "";
		}
		// Null and "" entries are dropped so no separator is doubled: {"a","","b"} joined with ","
		// gives "a,b". Whitespace-only entries are kept.
		items = RemoveEmpty(items);
		return string.Join(separator, items);
	}

	public static string[] Concat(string[] first, string[] second)
	{
		string[] result;
		try
		{
			int total = 0;
			// A null or empty input adds nothing, so two empty inputs yield a zero-length array.
			if (first != null && first.Length != 0)
			{
				total += first.Length;
			}
			if (second != null && second.Length != 0)
			{
				total += second.Length;
			}

			string[] merged = new string[total];
			int pos = 0;
			if (first != null && first.Length != 0)
			{
				for (int i = 0; i < first.Length; i++)
				{
					merged[pos++] = first[i];
				}
			}
			if (second != null && second.Length != 0)
			{
				for (int i = 0; i < second.Length; i++)
				{
					merged[pos++] = second[i];
				}
			}
			result = merged;
		}
		catch
		{
			// Any exception yields an empty array instead of propagating.
			result = new string[0];
		}
		return result;
	}

	public static string[] MergeDistinct(string[] first, string[] second, bool ignoreCase)
	{
		try
		{
			int firstCount = CountItems(first);
			int secondCount = CountItems(second);
			// Sized for the case where nothing is skipped; pos counts the filled slots and Take
			// trims the rest.
			string[] merged = new string[firstCount + secondCount];
			int pos = 0;

			// Entries of first are copied unfiltered, even nulls and repeats; only second is
			// deduplicated.
			if (firstCount > 0)
			{
				for (int i = 0; i < firstCount; i++)
				{
					merged[pos++] = first[i];
				}
			}

			if (secondCount > 0)
			{
				for (int i = 0; i < secondCount; i++)
				{
					if (string.IsNullOrEmpty(second[i]))
					{
						continue;
					}
					// The search covers the unfilled null tail too, which cannot match a non-empty
					// value. Added items are checked as well, so first {"a"} and second
					// {"A","b","b"} with ignoreCase give {"a","b"}.
					if (Contains2(merged, second[i], ignoreCase))
					{
						continue;
					}
					merged[pos++] = second[i];
				}
			}

			return Take(merged, pos);
		}
		catch
		{
		}
		return new string[0];
	}

	public static string[] Take(string[] items, int count)
	{
		if (IsEmptyArray(items))
		{
			// Null or empty input is returned as the same reference, not a copy.
			return items;
		}

		// A count past the end is clamped, so Take({"a","b"}, 5) returns both.
		count = System.Math.Min(count, items.Length);
		string[] result = new string[count];
		for (int i = 0; i < count; i++)
		{
			result[i] = items[i];
		}
		return result;
	}

	public static string[] RemoveNulls(string[] items)
	{
		if (items == null || items.Length == 0)
		{
			return items;
		}

		// The first pass sizes the result exactly; the second keeps the original order.
		int count = 0;
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i] != null)
			{
				count++;
			}
		}

		string[] result = new string[count];
		int pos = 0;
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i] != null)
			{
				result[pos++] = items[i];
			}
		}
		return result;
	}

	public static string[] RemoveEmpty(string[] items)
	{
		if (items == null || items.Length == 0)
		{
			return items;
		}

		int count = 0;
		for (int i = 0; i < items.Length; i++)
		{
			if (!string.IsNullOrEmpty(items[i]))
			{
				count++;
			}
		}

		string[] result = new string[count];
		int pos = 0;
		for (int i = 0; i < items.Length; i++)
		{
			if (!string.IsNullOrEmpty(items[i]))
			{
				result[pos++] = items[i];
			}
		}
		return result;
	}

	public static string[] Except(string[] items, string[] excluded, bool ignoreCase)
	{
		if (IsEmptyArray(items))
		{
			return items;
		}
		if (IsEmptyArray(excluded))
		{
			return items;
		}

		string[] toRemove = excluded;
		for (int j = 0; j < toRemove.Length; j++)
		{
			string value = toRemove[j];
			if (string.IsNullOrEmpty(value))
			{
				continue;
			}
			for (int i = 0; i < items.Length; i++)
			{
				if (string.Compare(items[i], value, ignoreCase) == 0)
				{
					// Matches are nulled in the caller's array itself, and RemoveEmpty then drops
					// them together with any empty strings already present.
					items[i] = null;
				}
			}
		}

		items = RemoveEmpty(items);
		return items;
	}

	public static string[] RemoveWhiteSpace(string[] items)
	{
		if (items == null || items.Length == 0)
		{
			return items;
		}

		int count = 0;
		for (int i = 0; i < items.Length; i++)
		{
			if (!string.IsNullOrWhiteSpace(items[i]))
			{
				count++;
			}
		}

		string[] result = new string[count];
		int pos = 0;
		for (int i = 0; i < items.Length; i++)
		{
			if (!string.IsNullOrWhiteSpace(items[i]))
			{
				result[pos++] = items[i];
			}
		}
		return result;
	}

	public static string[] SplitLines(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return new string[0];
		}

		string[] lines = null;
		try
		{
			// Splitting on both characters with RemoveEmptyEntries treats "\r\n" as one break and
			// drops blank lines. Lines holding only spaces stay.
			lines = text.Split(new char[]
			{
				'\r',
				'\n'
			}, System.StringSplitOptions.RemoveEmptyEntries);
		}
		catch
		{
			lines = null;
		}

		if (lines == null || lines.Length == 0)
		{
			lines = new string[0];
		}
		return lines;
	}

	public static int IndexOf3(string[] items, string value)
	{
		return IndexOf2(items, value, false);
	}

	/// <summary>
	/// Returns the index of the first item that contains value as a substring, so {"abc","x"} with
	/// "b" gives 0. The case-sensitive branch uses String.Contains, which compares ordinally.
	/// </summary>
	public static int IndexOf2(string[] items, string value, bool ignoreCase)
	{
		if (IsEmptyArray(items))
		{
			return -1;
		}
		if (string.IsNullOrEmpty(value))
		{
			return -1;
		}

		int count = items.Length;
		for (int i = 0; i < count; i++)
		{
			if (items[i] == null)
			{
				continue;
			}
			if (ignoreCase)
			{
				if (items[i].IndexOf(value, System.StringComparison.InvariantCultureIgnoreCase) >= 0)
				{
					return i;
				}
			}
			else if (items[i].Contains(value))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Uses the same case-sensitive substring search as IndexOf3 but returns the matching item
	/// itself.
	/// </summary>
	public static string Find(string[] items, string value)
	{
		if (IsEmptyArray(items))
		{
			return null;
		}
		if (string.IsNullOrEmpty(value))
		{
			return null;
		}

		int count = items.Length;
		for (int i = 0; i < count; i++)
		{
			if (items[i] == null)
			{
				continue;
			}
			if (items[i].Contains(value))
			{
				return items[i];
			}
		}
		return null;
	}

	public static bool SequenceEqual(string[] first, string[] second, bool ignoreCase)
	{
		// Null and empty count as equal, and two null elements compare equal.
		if (IsEmptyArray(first))
		{
			return IsEmptyArray(second);
		}
		if (IsEmptyArray(second))
		{
			return false;
		}
		if (first.Length != second.Length)
		{
			return false;
		}

		for (int i = 0; i < first.Length; i++)
		{
			if (string.Compare(first[i], second[i], ignoreCase) != 0)
			{
				return false;
			}
		}
		return true;
	}

	public static bool IsSubsetOf(string[] items, string[] required, bool ignoreCase)
	{
		// An empty items array gives false even when required is also empty. Empty entries in
		// required pass, because Contains2 treats them as present.
		if (IsEmptyArray(items))
		{
			return false;
		}
		if (IsEmptyArray(required))
		{
			return true;
		}

		for (int i = 0; i < required.Length; i++)
		{
			if (!Contains2(items, required[i], ignoreCase))
			{
				return false;
			}
		}
		return true;
	}

	public static bool Contains2(string[] items, string value, bool ignoreCase)
	{
		if (IsEmptyArray(items))
		{
			return false;
		}
		// An empty or null value counts as found whenever items is not empty.
		if (string.IsNullOrEmpty(value))
		{
			return true;
		}

		for (int i = 0; i < items.Length; i++)
		{
			if (string.Compare(items[i], value, ignoreCase) == 0)
			{
				return true;
			}
		}
		return false;
	}
}
