/*
 * Holds one DataRow that derived classes set through SetRow and any caller reads through GetRow,
 * and adds static helpers that map input strings to strings fetched from Localizer. LookupName and
 * ResolveValue compare their input, ignoring case, against Localizer strings in a fixed order and
 * return the result of the first branch that matches. ClampToFloor enforces a lower bound of 21 on
 * an integer.
 */
using System;
using System.Data;

public abstract class RowHolder
{
	public sealed class Token
	{
		[NonSerialized]
		internal string label;
	}

	/// <summary>
	/// Written only by SetRow, so derived classes decide which row is held; GetRow returns the last
	/// value set, or null if SetRow was never called.
	/// </summary>
	private DataRow row;

	[NonSerialized]
	internal string caption;

	public DataRow GetRow()
	{
		return row;
	}

	protected void SetRow(DataRow value)
	{
		row = value;
	}

	/// <summary>
	/// A null or empty name and a name that matches no branch both return the value fetched at the
	/// start.
	/// </summary>
	public static string LookupName(string name)
	{
		string result = Localizer.b("", 14);
		if (string.IsNullOrEmpty(name))
		{
			return result;
		}
		if (string.Compare(name, Localizer.b("", 14), true) == 0)
		{
			return Localizer.b("", 14);
		}
		if (string.Compare(name, Localizer.b("", 14), true) == 0)
		{
			return Localizer.b("", 14);
		}
		if (string.Compare(name, Localizer.b("", 14), true) == 0)
		{
			return Localizer.b("", 14);
		}
		if (string.Compare(name, Localizer.b("", 14), true) == 0)
		{
			return Localizer.b("", 14);
		}
		return result;
	}

	public static string ResolveValue(string value)
	{
		return ResolveValue(value, null);
	}

	/// <summary>
	/// Kind is checked only when value matches no branch; a null or empty kind then yields null,
	/// and any other unmatched kind throws with kind inside the message.
	/// </summary>
	public static string ResolveValue(string value, string kind)
	{
		if (string.IsNullOrEmpty(value))
		{
			return null;
		}
		if (string.Compare(value, Localizer.b("", 18), true) == 0)
		{
			return Localizer.b("", 18);
		}
		if (string.Compare(value, Localizer.b("", 18), true) == 0)
		{
			return Localizer.b("", 18);
		}
		if (string.Compare(value, Localizer.b("", 18), true) == 0 || string.Compare(value, Localizer.b("", 18), true) == 0)
		{
			return Localizer.b("", 18);
		}
		if (string.Compare(value, Localizer.b("", 18), true) == 0 || string.Compare(value, Localizer.b("", 18), true) == 0 || string.Compare(value, Localizer.b("", 18), true) == 0)
		{
			return Localizer.b("", 18);
		}
		if (string.IsNullOrEmpty(kind))
		{
			return null;
		}
		if (string.Compare(kind, Localizer.b("", 18), true) == 0 || string.Compare(kind, Localizer.b("", 18), true) == 0)
		{
			return Localizer.b("", 18);
		}
		if (string.Compare(kind, Localizer.b("", 18), true) == 0)
		{
			return Localizer.b("", 18);
		}
		if (string.Compare(kind, Localizer.b("", 18), true) == 0)
		{
			return Localizer.b("", 18);
		}
		throw new Exception(Localizer.b("", 18) + kind + Localizer.b("", 18));
	}

	/// <summary>
	/// With 30 the value is returned unchanged; with 5 the result is 21 when clamp is true, and an
	/// exception is thrown when it is false.
	/// </summary>
	public static int ClampToFloor(int value, bool clamp)
	{
		if (value >= 21)
		{
			return value;
		}
		if (!clamp)
		{
			throw new Exception(Localizer.b("", 15));
		}
		return 21;
	}
}
