/*
 * Reads and writes named columns of a DataRow, turning cell contents into string, bool, int or
 * long values and back. Each getter takes the same path: it checks the row and column name,
 * fetches the cell through the row indexer, and treats null or DBNull (and empty text, for the
 * bool and number getters) as missing, returning the caller's default. It then parses the text. A
 * missing value with no default, a failed parse or a value below the minimum raises an Exception
 * whose message is built from Logger.Decode pieces around the column name. Every setter goes
 * through SetStringValue, so bools and ints are stored as their ToString text.
 */
using System;
using System.Data;

public static class DataRowHelper
{
	/// <summary>
	/// Cached Type handles set once by the static constructor; DbNullType is what the getters
	/// compare each fetched cell's runtime type against to detect a database null.
	/// </summary>
	private static Type DbNullType;
	private static Type DateTimeType;
	private static Type StringType;

	static DataRowHelper()
	{
		DbNullType = typeof(DBNull);
		DateTimeType = typeof(DateTime);
		StringType = typeof(string);
	}

	/// <summary>
	/// Returns false instead of throwing for a null row or an empty name, so callers can probe
	/// optional columns before using the getters, which throw when the column is absent.
	/// </summary>
	public static bool ColumnExists(DataRow row, string columnName)
	{
		if (row == null)
		{
			return false;
		}
		if (string.IsNullOrEmpty(columnName))
		{
			return false;
		}
		if (row.Table.Columns == null)
		{
			return false;
		}
		return row.Table.Columns.Contains(columnName);
	}

	/// <summary>
	/// Returns true only when the column exists and holds a real value. It returns false for a null
	/// row, an empty name, an unknown column, or a null or DBNull cell; a cell holding 0, for
	/// example, yields true.
	/// </summary>
	public static bool IsValueMissing(DataRow row, string columnName)
	{
		if (row == null)
		{
			return false;
		}
		if (string.IsNullOrEmpty(columnName))
		{
			return false;
		}
		// The collection's name lookup returns null for an unknown column, where the row indexer
		// below would throw.
		if (row.Table.Columns[columnName] == null)
		{
			return false;
		}
		object value;
		try
		{
			value = row[columnName];
		}
		catch (ArgumentException)
		{
			return false;
		}
		if (value == null)
		{
			return false;
		}
		return value.GetType() != DbNullType;
	}

	/// <summary>
	/// With a default, null and DBNull cells return it; with a null default they throw. Non-empty
	/// text is returned as is, and empty text returns the default, or the empty string itself when
	/// no default is given.
	/// </summary>
	public static string GetStringValue(DataRow row, string columnName, string defaultValue)
	{
		int key = 15;
		if (row == null)
		{
			throw new ArgumentNullException(Logger.Decode("", key));
		}
		if (string.IsNullOrEmpty(columnName))
		{
			throw new ArgumentNullException(Logger.Decode("", key));
		}
		object value;
		try
		{
			value = row[columnName];
		}
		catch (ArgumentException ex)
		{
			// The row indexer throws ArgumentException for a column the table lacks; it is
			// rewrapped with the column name in the message and kept as the inner exception.
			throw new Exception(Logger.Decode("", key) + columnName + Logger.Decode("", key), ex);
		}
		if (value == null)
		{
			if (defaultValue == null)
			{
				throw new Exception(Logger.Decode("", key) + columnName + Logger.Decode("", key));
			}
			return defaultValue;
		}
		if (value.GetType() == DbNullType)
		{
			if (defaultValue == null)
			{
				throw new Exception(Logger.Decode("", key) + columnName + Logger.Decode("", key));
			}
			return defaultValue;
		}
		string text = value.ToString();
		if (!string.IsNullOrEmpty(text))
		{
			return text;
		}
		if (defaultValue == null)
		{
			return text;
		}
		return defaultValue;
	}

	/// <summary>
	/// Uses bool.Parse, which accepts True or False in any letter case. A cell holding true returns
	/// true, while 1 or yes throws with the parse error as the inner exception.
	/// </summary>
	public static bool GetBoolValue(DataRow row, string columnName, bool? defaultValue)
	{
		int key = 14;
		if (row == null)
		{
			throw new ArgumentNullException(Logger.Decode("", key));
		}
		if (string.IsNullOrEmpty(columnName))
		{
			throw new ArgumentNullException(Logger.Decode("", key));
		}
		object value;
		try
		{
			value = row[columnName];
		}
		catch (ArgumentException ex)
		{
			throw new Exception(Logger.Decode("", key) + columnName + Logger.Decode("", key), ex);
		}
		if (value == null || value.GetType() == DbNullType)
		{
			if (!defaultValue.HasValue)
			{
				throw new Exception(Logger.Decode("", key) + columnName + Logger.Decode("", key));
			}
			return defaultValue.Value;
		}
		string text = value.ToString();
		if (string.IsNullOrEmpty(text))
		{
			if (!defaultValue.HasValue)
			{
				throw new Exception(Logger.Decode("", key) + columnName + Logger.Decode("", key));
			}
			return defaultValue.Value;
		}
		try
		{
			return bool.Parse(text);
		}
		catch (Exception ex)
		{
			throw new Exception(Logger.Decode("", key) + columnName + Logger.Decode("", key), ex);
		}
	}

	/// <summary>
	/// Follows the same path as GetBoolValue, except the text is trimmed first, so blank text takes
	/// the default. Two extra tokens from Logger.Decode are matched and mapped to true and false
	/// before it falls back to bool.Parse.
	/// </summary>
	public static bool ParseBoolValue(DataRow row, string columnName, bool? defaultValue)
	{
		int key = 13;
		if (row == null)
		{
			throw new ArgumentNullException(Logger.Decode("", key));
		}
		if (string.IsNullOrEmpty(columnName))
		{
			throw new ArgumentNullException(Logger.Decode("", key));
		}
		object value;
		try
		{
			value = row[columnName];
		}
		catch (ArgumentException ex)
		{
			throw new Exception(Logger.Decode("", key) + columnName + Logger.Decode("", key), ex);
		}
		if (value == null || value.GetType() == DbNullType)
		{
			if (!defaultValue.HasValue)
			{
				throw new Exception(Logger.Decode("", key) + columnName + Logger.Decode("", key));
			}
			return defaultValue.Value;
		}
		string text = value.ToString();
		if (text != null)
		{
			text = text.Trim();
		}
		if (string.IsNullOrEmpty(text))
		{
			if (!defaultValue.HasValue)
			{
				throw new Exception(Logger.Decode("", key) + columnName + Logger.Decode("", key));
			}
			return defaultValue.Value;
		}
		try
		{
			if (text == Logger.Decode("", key))
			{
				return true;
			}
			if (text == Logger.Decode("", key))
			{
				return false;
			}
			return bool.Parse(text);
		}
		catch (Exception ex)
		{
			throw new Exception(Logger.Decode("", key) + columnName + Logger.Decode("", key), ex);
		}
	}

	/// <summary>
	/// Widens the nullable int arguments to long so the long overload does the parsing and minimum
	/// check, then casts its result back to int.
	/// </summary>
	public static int GetIntValue(DataRow row, string columnName, int? defaultValue, int? minValue)
	{
		long? minimum = minValue.HasValue ? new long?(minValue.GetValueOrDefault()) : null;
		long? fallback = defaultValue.HasValue ? new long?(defaultValue.GetValueOrDefault()) : null;
		return (int)ConvertIntValue(row, columnName, fallback, minimum);
	}

	/// <summary>
	/// Same conversion as GetIntValue.
	/// </summary>
	public static int ConvertIntValue(DataRow row, string columnName, int? defaultValue, int? minValue)
	{
		long? minimum = minValue.HasValue ? new long?(minValue.GetValueOrDefault()) : null;
		long? fallback = defaultValue.HasValue ? new long?(defaultValue.GetValueOrDefault()) : null;
		return (int)ConvertIntValue(row, columnName, fallback, minimum);
	}

	/// <summary>
	/// Parses with long.Parse after the null, DBNull and empty checks, then applies the optional
	/// lower bound. With minValue 10, a cell holding 12 returns 12, 5 throws with 10 in the
	/// message, and 3.5 fails parsing. A returned defaultValue skips the minimum check.
	/// </summary>
	public static long ConvertIntValue(DataRow row, string columnName, long? defaultValue, long? minValue)
	{
		int key = 15;
		if (row == null)
		{
			throw new ArgumentNullException(Logger.Decode("", key));
		}
		if (string.IsNullOrEmpty(columnName))
		{
			throw new ArgumentNullException(Logger.Decode("", key));
		}
		object value;
		try
		{
			value = row[columnName];
		}
		catch (ArgumentException ex)
		{
			throw new Exception(Logger.Decode("", key) + columnName + Logger.Decode("", key), ex);
		}
		if (value == null || value.GetType() == DbNullType)
		{
			if (!defaultValue.HasValue)
			{
				throw new Exception(Logger.Decode("", key) + columnName + Logger.Decode("", key));
			}
			return defaultValue.Value;
		}
		string text = value.ToString();
		if (string.IsNullOrEmpty(text))
		{
			if (!defaultValue.HasValue)
			{
				throw new Exception(Logger.Decode("", key) + columnName + Logger.Decode("", key));
			}
			return defaultValue.Value;
		}
		long result;
		try
		{
			result = long.Parse(text);
		}
		catch (Exception ex)
		{
			throw new Exception(Logger.Decode("", key) + columnName + Logger.Decode("", key), ex);
		}
		if (minValue.HasValue && result < minValue.Value)
		{
			throw new Exception(string.Concat(new string[]
			{
				Logger.Decode("", key),
				columnName,
				Logger.Decode("", key),
				minValue.Value.ToString(),
				Logger.Decode("", key)
			}));
		}
		return result;
	}

	/// <summary>
	/// Assigns through the row indexer, which converts value to the column's type. Any failure,
	/// including the argument checks inside the try, is rethrown as a plain Exception carrying the
	/// column name, the value and the original message, without the original as inner exception.
	/// </summary>
	public static void SetStringValue(DataRow row, string columnName, string value)
	{
		int key = 12;
		try
		{
			if (row == null)
			{
				throw new ArgumentNullException(Logger.Decode("", key));
			}
			if (string.IsNullOrEmpty(columnName))
			{
				throw new ArgumentNullException(Logger.Decode("", key));
			}
			row[columnName] = value;
		}
		catch (Exception ex)
		{
			throw new Exception(Logger.Decode("", key) + columnName + Logger.Decode("", key) + value + Logger.Decode("", key) + ex.Message);
		}
	}

	/// <summary>
	/// Stores True or False text, which bool.Parse in the getters reads back.
	/// </summary>
	public static void SetBoolValue(DataRow row, string columnName, bool value)
	{
		SetStringValue(row, columnName, value.ToString());
	}

	/// <summary>
	/// Same as SetBoolValue.
	/// </summary>
	public static void SetBoolText(DataRow row, string columnName, bool value)
	{
		SetStringValue(row, columnName, value.ToString());
	}

	/// <summary>
	/// Stores the decimal text of value, which ConvertIntValue reads back with long.Parse.
	/// </summary>
	public static void SetIntValue(DataRow row, string columnName, int value)
	{
		SetStringValue(row, columnName, value.ToString());
	}

	/// <summary>
	/// Same as SetIntValue.
	/// </summary>
	public static void SetIntText(DataRow row, string columnName, int value)
	{
		SetStringValue(row, columnName, value.ToString());
	}
}
