using System;
using System.Data;

public static class DataRowAccess {
	private static Type dbNullType = typeof(DBNull);
	private static Type stringType = typeof(string);
	private static Type dateTimeType = typeof(DateTime);

	#region Get Row Values
	/// <summary>
	/// Determines whether or not a DataTable contains an optional column.
	/// </summary>
	/// <param name="row">DataRow to check</param>
	/// <param name="column">Column to check for</param>
	public static bool HasColumn(DataRow row, string column) {
		// ReSharper disable once ConditionIsAlwaysTrueOrFalse
		if (row != null && row.Table.Columns != null && !string.IsNullOrEmpty(column))
			return row.Table.Columns.Contains(column);
		return false;
	}

	/// <summary>
	/// Determines whether or not a column has a value.
	/// </summary>
	/// <param name="row">DataRow to check</param>
	/// <param name="column">Column to check for</param>
	public static bool HasNonNullValue(DataRow row, string column) {
		// ReSharper disable once ConditionIsAlwaysTrueOrFalse
		if (row != null && !string.IsNullOrEmpty(column)) {
			if (row.Table.Columns[column] == null) return false;

			// ReSharper disable once RedundantAssignment
			object value = null;
			try {
				value = row[column];
			}
			catch (ArgumentException) {
				return false;
			}

			if (value == null) return false;
			if (value.GetType() == dbNullType) return false;

			return true;
		}

		return false;
	}

	public static string GetString(DataRow row, string column, string alternate) {
		object value;

		if (row == null)
			throw new ArgumentNullException("\0\0\0");
		if (!string.IsNullOrEmpty(column)) {
			try {
				value = row[column];
			}
			catch (ArgumentException ex) {
				throw new Exception($@"Column not found: {column}", ex);
			}

			if (value == null) {
				if (alternate == null)
					throw new Exception($@"Column not found: {column}");
				return alternate;
			}

			if (value.GetType() == dbNullType) {
				if (alternate == null)
					throw new Exception($@"Column not found: {column}");
				return alternate;
			}

			string text = value.ToString();
			if (string.IsNullOrEmpty(text) && alternate != null)
				return alternate;

			return text;
		}

		throw new ArgumentNullException("\0\0\0");
	}

	/// <summary>
	/// Gets the content of a column as a bool, recognising the special true and false markers
	/// </summary>
	/// <param name="row">Data Row to query</param>
	/// <param name="column">Column to retreive the value from</param>
	/// <param name="defaultValue">Value to return when the column is empty</param>
	public static bool GetBoolOrDefault(DataRow row, string column, bool? defaultValue) {
		if (row == null)
			throw new ArgumentNullException("\0\0\0");
		if (string.IsNullOrEmpty(column))
			throw new ArgumentNullException("\0\0\0");
		{
			object value = null;
			try {
				value = row[column];
			}
			catch (ArgumentException ex) {
				throw new Exception($@"Column not found: {column}", ex);
			}

			if (value == null) {
				if (!defaultValue.HasValue)
					throw new Exception($@"Column not found: {column}");
				return defaultValue.Value;
			}

			if (value.GetType() == dbNullType) {
				if (!defaultValue.HasValue)
					throw new Exception($@"Column not found: {column}");
				return defaultValue.Value;
			}

			string text = value.ToString();
			if (text != null)
				text = text.Trim();
			if (string.IsNullOrEmpty(text)) {
				if (!defaultValue.HasValue)
					throw new Exception($@"Column not found: {column}");
				return defaultValue.Value;
			}

			try {
				if (text == "\0\0\0")
					return true;
				if (text == "\0\0\0\0")
					return false;
				return bool.Parse(text);
			}
			catch (Exception ex) {
				throw new Exception($@"Column not found: {column}", ex);
			}
		}
	}

	/// <summary>
	/// Gets the content of a column as a bool
	/// </summary>
	/// <param name="row">Data Row to query</param>
	/// <param name="column">Column to retreive the value from</param>
	/// <param name="defaultValue">Value to return when the column is empty</param>
	public static bool GetBool(DataRow row, string column, bool? defaultValue) {
		if (row == null)
			throw new ArgumentNullException("\0\0\0");
		if (string.IsNullOrEmpty(column))
			throw new ArgumentNullException("\0\0\0");
		{
			object value = null;
			try {
				value = row[column];
			}
			catch (ArgumentException ex) {
				throw new Exception($@"Column not found: {column}", ex);
			}

			if (value == null) {
				if (!defaultValue.HasValue)
					throw new Exception($@"Column not found: {column}");
				return defaultValue.Value;
			}

			if (value.GetType() == dbNullType) {
				if (!defaultValue.HasValue)
					throw new Exception($@"Column not found: {column}");
				return defaultValue.Value;
			}

			string text = value.ToString();
			if (string.IsNullOrEmpty(text)) {
				if (!defaultValue.HasValue)
					throw new Exception($@"Column not found: {column}");
				return defaultValue.Value;
			}

			try {
				return bool.Parse(text);
			}
			catch (Exception ex) {
				throw new Exception($@"Column not found: {column}", ex);
			}
		}
	}

	/// <summary>
	/// Gets the content of a column as an int
	/// </summary>
	/// <param name="row">Data Row to query</param>
	/// <param name="column">Column to retreive the value from</param>
	/// <param name="defaultValue">Value to return when the column is empty</param>
	/// <param name="minValue">Minimum value to return</param>
	public static int GetInt(DataRow row, string column, int? defaultValue, int? minValue) {
		long? defaultVal = defaultValue == null ? null : new long?(defaultValue.Value);
		long? lowVal = minValue == null ? null : new long?(minValue.Value);
		return (int)GetLong(row, column, defaultVal, lowVal);
	}

	/// <summary>
	/// Gets the content of a column as an int
	/// </summary>
	/// <param name="row">Data Row to query</param>
	/// <param name="column">Column to retreive the value from</param>
	/// <param name="defaultValue">Value to return when the column is empty</param>
	/// <param name="minValue">Minimum value to return</param>
	public static int GetIntOrDefault(DataRow row, string column, int? defaultValue, int? minValue) {
		long? defaultVal = defaultValue == null ? null : new long?(defaultValue.Value);
		long? lowVal = minValue == null ? null : new long?(minValue.Value);
		return (int)GetLong(row, column, defaultVal, lowVal);
	}

	/// <summary>
	/// Gets the content of a column as a long
	/// </summary>
	/// <param name="row">Data Row to query</param>
	/// <param name="column">Column to retreive the value from</param>
	/// <param name="defaultValue">Value to return when the column is empty</param>
	/// <param name="minValue">Minimum value to return</param>
	public static long GetLong(DataRow row, string column, long? defaultValue, long? minValue) {
		if (row == null)
			throw new ArgumentNullException("\0\0\0");
		if (string.IsNullOrEmpty(column))
			throw new ArgumentNullException("\0\0\0");

		long num;
		{
			object value = null;
			try {
				value = row[column];
			}
			catch (ArgumentException ex) {
				throw new Exception($@"Column not found: {column}", ex);
			}

			if (value == null) {
				if (!defaultValue.HasValue)
					throw new Exception($@"Column not found: {column}");
				return defaultValue.Value;
			}

			if (value.GetType() == dbNullType) {
				if (!defaultValue.HasValue)
					throw new Exception($@"Column not found: {column}");
				return defaultValue.Value;
			}

			string text = value.ToString();
			if (string.IsNullOrEmpty(text)) {
				if (!defaultValue.HasValue)
					throw new Exception($@"Column not found: {column}");
				return defaultValue.Value;
			}

			try {
				num = long.Parse(text);
			}
			catch (Exception ex) {
				throw new Exception($@"Column not found: {column}", ex);
			}
		}

		if (minValue.HasValue && num < minValue.Value)
			throw new Exception($@"Column value is less than the minimum: {column}: {minValue.Value}");

		return num;
	}
	#endregion

	#region Set Row Values

	public static void SetValue(DataRow row, string column, string value) {
		try {
			if (row == null)
				throw new ArgumentNullException("\0\0\0");
			if (string.IsNullOrEmpty(column))
				throw new ArgumentNullException("\0\0\0");

			row[column] = value;
		}
		catch (Exception ex) {
			throw new Exception(
				$@"Utilities.Db.FailedToSetString({column}, {value}): {ex.Message}");
		}
	}

	public static void SetBool2(DataRow row, string column, bool value) {
		SetValue(row, column, value.ToString());
	}

	public static void SetBool(DataRow row, string column, bool value) {
		SetValue(row, column, value.ToString());
	}

	public static void SetInt2(DataRow row, string column, int value) {
		SetValue(row, column, value.ToString());
	}

	public static void SetInt(DataRow row, string column, int value) {
		SetValue(row, column, value.ToString());
	}

	#endregion
}
