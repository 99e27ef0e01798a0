/*
 * Holds a named configuration item with a priority; both values are fixed by the constructor, and
 * the comment field is excluded from serialization.
 */
using System;

public class ConfigEntry
{
	#region Variables

	private string _name;
	private int _priority;
	[NonSerialized]
	internal string comment;

	#endregion

	#region Properties

	public string Name { get { return _name; } private set { _name = value; } }
	public int Priority { get { return _priority; } private set { _priority = value; } }

	#endregion

	#region Constructors

	public ConfigEntry(string name, int priority)
	{
		Name = name;
		Priority = priority;
	}

	#endregion
} //ConfigEntry
