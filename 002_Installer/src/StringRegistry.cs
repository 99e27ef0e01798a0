/*
 * A process-wide registry keeps a set of non-empty strings that callers query and change by
 * wrapping a string and an action code in a PageEntry and passing it to Dispatch. Second adds the
 * text if absent, Third removes it, and Fourth writes whether it is present into the entry's
 * Enabled flag. Other codes and null entries do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PageEntry
{
	private string _text = "";
	private Priority _state;
	private bool _enabled = false;
	public string Text
	{
		get
		{
			return _text;
		}
		private set
		{
			_text = value;
		}
	}

	public Priority State
	{
		get
		{
			return _state;
		}
		private set
		{
			_state = value;
		}
	}

	public bool Enabled
	{
		get
		{
			return _enabled;
		}
		internal set
		{
			_enabled = value;
		}
	}

	public PageEntry(string text, Priority state)
	{
		Text = text;
		State = state;

		// Within this code, only Dispatch's Fourth case changes Enabled.
		Enabled = false;
	}
}

public static class StringRegistry
{
	/// <summary>
	/// Holds each text at most once; 50 is only the starting capacity.
	/// </summary>
	private static ArrayList _cachedSettings = new ArrayList(50);

	public static void Dispatch(object Sender, PageEntry eventInfo)
	{
		if (eventInfo == null)
		{
			return;
		}

		switch (eventInfo.State)
		{
			case Priority.Second:
				{
					CacheSetting(eventInfo.Text);
					break;
				}
			case Priority.Third:
				{
					RemoveSetting(eventInfo.Text);
					break;
				}
			case Priority.Fourth:
				{
					// Dispatch returns nothing, so the lookup result goes back through the entry
					// itself.
					eventInfo.Enabled = _contains(eventInfo.Text);
					break;
				}
		}
	}

	private static void CacheSetting(string sName)
	{
		if (string.IsNullOrEmpty(sName) || _cachedSettings == null)
		{
			return;
		}

		// Contains compares by string equality, so adding the same text twice leaves a single
		// copy.
		if (!_cachedSettings.Contains(sName))
		{
			_cachedSettings.Add(sName);
		}
	}

	private static void RemoveSetting(string sName)
	{
		if (string.IsNullOrEmpty(sName) || _cachedSettings == null)
		{
			return;
		}

		if (_cachedSettings.Contains(sName))
		{
			_cachedSettings.Remove(sName);
		}
	}

	private static bool _contains(string sName)
	{
		if (string.IsNullOrEmpty(sName))
		{
			return false;
		}

		if (_cachedSettings != null)
		{
			return _cachedSettings.Contains(sName);
		}

		return false;
	}
}
