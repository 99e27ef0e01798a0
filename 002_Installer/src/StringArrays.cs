/*
 * Null-tolerant helpers that treat string arrays as simple lists: counting, joining,
 * concatenating, merging without duplicates, filtering out null, empty or whitespace entries,
 * removing matches, splitting text into lines and searching. A null array can be passed wherever
 * an array is expected. Some filtering methods hand back the same null or empty array they were
 * given instead of a new one. Union builds on ContainsValue and Take, and JoinWith and
 * RemoveMatching finish through RemoveEmpty. The class keeps no state of its own.
 */
using System;
using System.Windows.Forms;

public static class StringArrays
{
	public static bool IsEmpty( string[] items )
	{	
		if( items == null )
		{
			return true;
		}
		else
		{
			if( items.Length == 0 )
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
	
	public static int Count( string[] items )
	{
		if( items != null )
		{
			return items.Length;
		}
		else
		{
			return 0;
		}
	}
	
	/// <summary>
	/// Null and empty entries are dropped before joining, so ["a", "", null, "b"] joined with ","
	/// gives "a,b" rather than "a,,,b".
	/// </summary>
	public static string JoinWith( string separator, string[] items )
	{	
		if( items == null )
		{
			return "";
		}
		else
		{
			if( items.Length == 0 )
			{
				return "";
			}
		}
		items = RemoveEmpty( items );
		return string.Join( separator, items );
	}
	
	/// <summary>
	/// Null entries inside either array are copied through unchanged, while a null array adds
	/// nothing, so ["a"] and null give ["a"].
	/// </summary>
	public static string[] Concat( string[] first, string[] second )
	{
		try
		{
			int result_count = 0;
			// The total length is computed first so that the result is allocated once at its exact
			// size.
			if( first != null && first.Length != 0 )
			{
				result_count = result_count + first.Length;
			}
			if( second != null && second.Length != 0 )
			{
				result_count = result_count + second.Length;
			}
			string[] result = new string[ result_count ];
			int result_i = 0;
			if( first != null )
			{
				for( int i = 0; i < first.Length; i++ )
				{
					result[result_i++] = first[i];
				}
			}
			if( second != null )
			{
				for( int i = 0; i < second.Length; i++ )
				{
					result[result_i++] = second[i];
				}
			}
			return result;
		}
		catch
		{
			return new string[0];
		}
	}
	
	/// <summary>
	/// Every entry of first is copied as it is, duplicates and nulls included. An entry of second
	/// is added only if it is non-empty and not already in the growing result, so duplicates within
	/// second also collapse. For example, ["a","b"] and ["B","c","c"] with ignoreCase give
	/// ["a","b","c"].
	/// </summary>
	public static string[] Union( string[] first, string[] second, bool ignoreCase )
	{
		try
		{
			int first_count = Count( first );
			int second_count = Count( second );
			// The array is sized for the case where nothing is skipped, and Take then trims it to
			// the result_i slots actually filled.
			string[] result = new string[ first_count + second_count ];
			int result_i = 0;
			for( int i = 0; i < first_count; i++ )
			{
				result[result_i++] = first[i];
			}
			for( int i = 0; i < second_count; i++ )
			{
				if( string.IsNullOrEmpty( second[i] ) )
				{
					continue;
				}
				if( ContainsValue( result, second[i], ignoreCase ) )
				{
					continue;
				}
				result[result_i++] = second[i];
			}
			return Take( result, result_i );
		}
		catch
		{
		}
		return new string[0];
	}
	
	/// <summary>
	/// A null or empty input is returned as the same reference, and a count larger than the array
	/// is clamped, so Take(["a"], 5) gives ["a"].
	/// </summary>
	public static string[] Take( string[] items, int count )
	{
		if( IsEmpty( items ) )
		{
			return items;
		}
		count = Math.Min( count, items.Length );
		string[] result = new string[ count ];
		for( int i = 0; i < count; i++ )
		{
			result[i] = items[i];
		}
		return result;
	}
	
	public static string[] RemoveNulls( string[] items )
	{
		if( items == null )
		{
			return items;
		}
		if( items.Length == 0 )
		{
			return items;
		}
		// The first pass counts the survivors so the result has an exact size, and the second pass
		// copies them in order. Empty strings are kept here, unlike in RemoveEmpty.
		int max = 0;
		for( int j = 0; j < items.Length; j++ )
		{
			if( items[j] == null )
			{
				continue;
			}
			max = max + 1;
		}
		string[] result = new string[ max ];
		int item_i = 0;
		for( int i = 0; i < items.Length; i++ )
		{
			if( items[i] == null )
			{
				continue;
			}
			result[item_i++] = items[i];
		}
		return result;
	}
	
	public static string[] RemoveEmpty( string[] items )
	{
		if( items == null )
		{
			return items;
		}
		if( items.Length == 0 )
		{
			return items;
		}
		int max = 0;
		for( int j = 0; j < items.Length; j++ )
		{
			if( string.IsNullOrEmpty( items[j] ) )
			{
				continue;
			}
			max = max + 1;
		}
		string[] result = new string[ max ];
		int item_i = 0;
		for( int i = 0; i < items.Length; i++ )
		{
			if( string.IsNullOrEmpty( items[i] ) )
			{
				continue;
			}
			result[item_i++] = items[i];
		}
		return result;
	}
	
	/// <summary>
	/// Unlike RemoveEmpty, this also drops whitespace-only entries such as "  ".
	/// </summary>
	public static string[] RemoveBlank( string[] items )
	{
		if( items == null )
		{
			return items;
		}
		if( items.Length == 0 )
		{
			return items;
		}
		int max = 0;
		for( int j = 0; j < items.Length; j++ )
		{
			if( string.IsNullOrWhiteSpace( items[j] ) )
			{
				continue;
			}
			max = max + 1;
		}
		string[] result = new string[ max ];
		int item_i = 0;
		for( int i = 0; i < items.Length; i++ )
		{
			if( string.IsNullOrWhiteSpace( items[i] ) )
			{
				continue;
			}
			result[item_i++] = items[i];
		}
		return result;
	}
	
	/// <summary>
	/// Matches are set to null in the passed array itself, so the caller's array is changed before
	/// RemoveEmpty compacts it into a new one. Empty entries that were already present are dropped
	/// as well. For example, ["a","","B"] minus ["b"] with ignoreCase gives ["a"].
	/// </summary>
	public static string[] RemoveMatching( string[] items, string[] remove, bool ignoreCase )
	{
		if( IsEmpty( items ) )
		{
			return items;
		}
		if( IsEmpty( remove ) )
		{
			return items;
		}
		for( int j = 0; j < remove.Length; j++ )
		{
			string value = remove[j];
			if( string.IsNullOrEmpty( value ) )
			{
				continue;
			}
			for( int i = 0; i < items.Length; i++ )
			{
				if( string.Compare( items[i], value, ignoreCase ) == 0 )
				{
					items[i] = null;
				}
			}
		}
		items = RemoveEmpty( items );
		return items;
	}
	
	/// <summary>
	/// Splitting on both '\r' and '\n' and discarding empty pieces means that "\r\n" pairs and
	/// blank lines produce no entries: "a\r\n\r\nb" gives ["a","b"]. Whitespace-only lines are
	/// kept.
	/// </summary>
	public static string[] SplitLines( string text )
	{
		if( string.IsNullOrEmpty( text ) )
		{
			return new string[0];
		}
		string[] lines = null;
		try
		{
			lines = text.Split( new char[]{ '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries );
		}
		catch
		{
			lines = null;
		}
		if( lines == null )
		{
			lines = new string[0];
		}
		else if( lines.Length == 0 )
		{
			lines = new string[0];
		}
		return lines;
	}
	
	public static int IndexOfContaining( string[] items, string value )
	{
		return IndexOfContaining( items, value, false );
	}
	
	public static int IndexOfContaining( string[] items, string value, bool ignoreCase )
	{
		if( IsEmpty( items ) )
		{
			return -1;
		}
		if( string.IsNullOrEmpty( value ) )
		{
			return -1;
		}
		for( int i = 0; i < items.Length; i++ )
		{
			if( items[i] == null )
			{
				continue;
			}
			// The case-insensitive test uses the invariant culture, while the case-sensitive test
			// uses Contains. Either way the first index whose item holds value as a substring
			// wins.
			if( ignoreCase )
			{
				if( items[i].IndexOf( value, StringComparison.InvariantCultureIgnoreCase ) >= 0 )
				{
					return i;
				}
			}
			else
			{
				if( items[i].Contains( value ) )
				{
					return i;
				}
			}
		}
		return -1;
	}
	
	/// <summary>
	/// This search is always case-sensitive and returns the matching item itself rather than its
	/// index.
	/// </summary>
	public static string FindContaining( string[] items, string value )
	{
		if( IsEmpty( items ) )
		{
			return null;
		}
		if( string.IsNullOrEmpty( value ) )
		{
			return null;
		}
		for( int i = 0; i < items.Length; i++ )
		{
			if( items[i] == null )
			{
				continue;
			}
			if( items[i].Contains( value ) )
			{
				return items[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// A null array and an empty array count as equal to each other, and null entries at the same
	/// position compare as equal.
	/// </summary>
	public static bool SequenceEquals( string[] first, string[] second, bool ignoreCase )
	{	
		if( IsEmpty( first ) )
		{
			return IsEmpty( second );
		}
		if( IsEmpty( second ) )
		{
			return false;
		}
		if( first.Length != second.Length )
		{
			return false;
		}
		for( int i = 0; i < first.Length; i++ )
		{
			if( string.Compare( first[i], second[i], ignoreCase ) != 0 )
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Empty items gives false even when values is also empty. Null or empty entries in values
	/// count as found, because ContainsValue treats them that way.
	/// </summary>
	public static bool ContainsAll( string[] items, string[] values, bool ignoreCase )
	{
		if( IsEmpty( items ) )
		{
			return false;
		}
		if( IsEmpty( values ) )
		{
			return true;
		}
		for( int i = 0; i < values.Length; i++ )
		{
			if( !ContainsValue( items, values[i], ignoreCase ) )
			{
				return false;
			}
		}
		return true;
	}
	
	public static bool ContainsValue( string[] items, string value, bool ignoreCase )
	{	
		if( IsEmpty( items ) )
		{
			return false;
		}
		// A null or empty value is reported as present in any non-empty array.
		if( string.IsNullOrEmpty( value ) )
		{
			return true;
		}
		for( int i = 0; i < items.Length; i++ )
		{
			if( string.Compare( items[i], value, ignoreCase ) == 0 )
			{
				return true;
			}
		}
		return false;
	}
}
