using System;
using System.Collections;
using System.Security.Cryptography;

/// <summary>
/// Conversions between object arrays and array lists.
/// </summary>
public static class ArrayListUtil
{
	// Convert an object array to a dynamically-sized collection
	public static ArrayList CreateList(params object[] p_arr)
	{
		// A bare null argument arrives as a null array, which gives an empty list instead of an
		// exception.
		if (p_arr != null) { return new ArrayList(p_arr); }
		return new ArrayList(0);
	}
	
	// Convert a dynamically-sized collection to an object array
	public static object[] ToObjectArray(ArrayList p_arr)
	{
		int i; object[] arrRet;
		if (p_arr != null)
		{
			arrRet = new object[p_arr.Count];
			for (i = 0; i < p_arr.Count; i++) { arrRet[i] = p_arr[i]; }
			return arrRet;
		}
		return new object[0];
	}
}

/// <summary>
/// Helpers for lists of entries separated by ';'.
/// </summary>
public class EntryList
{
	public enum ParseMode
	{
		Primary,
		Secondary
	}
	
	// Character used when splitting a list from a
	//     multi-delimited string variable
	private static char[] Separator = new char[] {';'};
	
	// This method determines whether the specified collection
	//     of strings is empty. It also returns true if the
	//     input collection is undefined
	public static bool IsEmptyArray(string[] p_arr)
	{
		if (p_arr != null)
		{
			if (p_arr.Length != 0) { return false; }
		}
		return true;
	}

	// Break a multi-delimited string down into a collection
	//     of strings, based on every ';' encountered. If
	//     the input string is undefined or has no content,
	//     an empty array will be returned
	public static string[] SplitEntries(string p_val)
	{
		string[] arrRet = null;
		if (!string.IsNullOrEmpty(p_val))
		{
			// Empty pieces are dropped, so "a;;b;" gives two entries, "a" and "b", and ";;" gives
			// an empty array.
			arrRet = p_val.Split(Separator,
				StringSplitOptions.RemoveEmptyEntries);
			return arrRet;
		}
		return new string[0];
	}

	// This method determines whether the given string appears,
	//     ignoring case, within any non-empty entry of the
	//     specified array of strings
	public static bool ContainsValue(string[] p_arr, string p_val)
	{
		int iIdx = 0;
		string strVal2;
		if (p_arr == null || p_arr.Length == 0) { return false; }
		if (string.IsNullOrEmpty(p_val)) { return false; }
		p_val = p_val.ToLower();
		for (iIdx = 0; iIdx < p_arr.Length; iIdx++)
		{
			strVal2 = p_arr[iIdx];
			if (string.IsNullOrEmpty(strVal2))
			{
				continue;
			}
			strVal2 = strVal2.ToLower();
			// This is a substring test, not equality, so "ab" matches the entry "xabc".
			if (strVal2.Contains(p_val))
			{
				return true;
			}
		}
		return false;
	}

	// Return a copy of the specified string array without
	//     its undefined or empty entries
	public static string[] WithoutEmptyEntries(string[] p_arr)
	{
		int iIdx, iPos = 0, iLen = 0;
		string[] arrRet = null;
		// A null or empty input is handed back unchanged, so a null in gives null out, not a new
		// empty array.
		if (p_arr == null || p_arr.Length == 0) { return p_arr; }
		for (iIdx = 0; iIdx < p_arr.Length; iIdx++)
		{
			if (!string.IsNullOrEmpty(p_arr[iIdx]))
			{
				iLen++;
			}
		}
		arrRet = new string[iLen];
		iPos = 0;
		for (iIdx = 0; iIdx < p_arr.Length; iIdx++)
		{
			if (string.IsNullOrEmpty(p_arr[iIdx]))
			{
				continue;
			}
			arrRet[iPos++] = p_arr[iIdx];
		}
		return arrRet;
	}

	// Return the non-empty entries of the specified array,
	//     leaving out its last entry
	public static string[] RemoveLastEntry(string[] p_arr)
	{
		if (p_arr == null) { return new string[0]; }
		if (p_arr.Length == 0) { return p_arr; }
		// This writes null into the caller's array, so the caller's last entry is lost too; a null
		// array gives a new empty array, but an empty one is returned as is.
		p_arr[p_arr.Length - 1] = null;
		return EntryList.WithoutEmptyEntries(p_arr);
	}
}

/// <summary>
/// Helpers for paths separated by '\'.
/// </summary>
public class PathParser
{
	// Character used when splitting a path into its segments
	private static char[] Separator = new char[] {'\\'};
	
	// Join the non-empty segments of the specified array
	//     into a single path, separated by '\'
	public static string JoinSegments(string[] p_arr) {
		if (p_arr == null) { return ""; }
		if (p_arr.Length == 0) { return ""; }
		// Empty or null segments are skipped, so {"a", "", "b"} joins to "a\b" with no doubled
		// separator.
		return string.Join(Separator[0].ToString(), RemoveEmptySegments(p_arr));
	}
	
	// Break a multi-delimited string down into a collection
	//     of strings, based on every '\' encountered. If
	//     the input string is undefined or has no content,
	//     an empty array will be returned
	public static string[] SplitPath(string p_val)
	{
		string[] arrRet = null;
		if (!string.IsNullOrEmpty(p_val))
		{
			arrRet = p_val.Split(Separator,
				StringSplitOptions.RemoveEmptyEntries);
			return arrRet;
		}
		return new string[0];
	}
	
	// This method returns the end of the specified string,
	//     essentially the portion of it after the last '\'
	public static string GetLastSegment(string p_str)
	{
		string[] arrP; int iIdx;
		if (p_str == null) { return null; }
		// Empty segments are removed before the last one is taken, so "a\b\" yields "b", and "\\"
		// yields null.
		arrP = SplitPath(p_str);
		if (EntryList.IsEmptyArray(arrP))
		{
			return null;
		}
		iIdx = arrP.Length - 1;
		return (arrP[iIdx]);
	}
	
	// Return the non-empty segments of the specified array,
	//     leaving out its last segment
	public static string[] DropLastSegment(string[] p_arr)
	{
		if (p_arr == null) { return new string[0]; }
		if (p_arr.Length == 0) { return p_arr; }
		// The caller's own array is changed here as well: its last slot becomes null before the
		// remaining non-empty segments are copied out.
		p_arr[p_arr.Length - 1] = null;
		return RemoveEmptySegments(p_arr);
	}
	
	// Return a copy of the specified string array without
	//     its undefined or empty segments
	public static string[] RemoveEmptySegments(string[] p_arr)
	{
		int iIdx, iPos = 0, iLen = 0;
		string[] arrRet = null;
		if (p_arr == null || p_arr.Length == 0) { return p_arr; }
		for (iIdx = 0; iIdx < p_arr.Length; iIdx++)
		{
			if (!string.IsNullOrEmpty(p_arr[iIdx]))
			{
				iLen++;
			}
		}
		arrRet = new string[iLen];
		iPos = 0;
		for (iIdx = 0; iIdx < p_arr.Length; iIdx++)
		{
			if (string.IsNullOrEmpty(p_arr[iIdx]))
			{
				continue;
			}
			arrRet[iPos++] = p_arr[iIdx];
		}
		return arrRet;
	}
}
