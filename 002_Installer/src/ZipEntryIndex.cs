/*
 * Opens the zip archive at the given path once, during construction, and keeps the lowercased
 * names of its file entries, skipping names that contain a decoded marker. The match checks then
 * scan that list for a decoded exact name or suffix. Errors while opening or reading are
 * swallowed, so a missing or unreadable archive leaves the list null or partly filled, and both
 * match checks return false.
 */
using System;
using System.IO;
using System.Collections;
using System.Runtime.InteropServices;

using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;

public class ZipEntryIndex
{
	private ArrayList entries;
	private string zipPath;

	[NonSerialized]
	internal string label;

	public bool MatchesSuffix()
	{
		if (this.entries != null && this.entries.Count > 0)
		{
			foreach (string name in this.entries)
			{
				// Stored names are lowercased, so this case-sensitive suffix test can match only a
				// lowercase suffix.
				if (name != null && name.EndsWith(Logger.Decode("", 6)))
				{
					return true;
				}
			}
		}

		return false;
	}

	public bool MatchesName()
	{
		if (this.entries != null && this.entries.Count > 0)
		{
			foreach (string name in this.entries)
			{
				// Case-insensitive whole-name comparison.
				if (string.Compare(name, Logger.Decode("", 16), true) == 0)
				{
					return true;
				}
			}
		}

		return false;
	}

	public bool IsNotListed()
	{
		return
			!this.MatchesName() &&
			!this.MatchesSuffix();
	}

	public bool IsListed()
	{
		// Both may be satisfied by different entries.
		return
			this.MatchesName() &&
			this.MatchesSuffix();
	}

	/// <summary>
	/// Sets The Zip File Location.
	/// </summary>
	public ZipEntryIndex(string value)
	{
		this.zipPath = value;
		this.entries = null;
		this.LoadEntries();
	}

	/// <summary>
	/// Validate The Zip File By Having No Exceptions And Confirming That It Is One.
	/// </summary>
	private void LoadEntries()
	{
		if (!File.Exists(this.zipPath))
		{
			return;
		}

		ZipFile _zf = null;

		try
		{
			_zf = new ZipFile(this.zipPath);
			this.ReadEntries(_zf);
		}
		catch { }
		finally
		{
			if (_zf != null)
			{
				_zf.Close();
			}
			_zf = null;
		}
	}

	/// <summary>
	/// Gets List Of All Files In Zip File.
	/// </summary>
	private void ReadEntries(ZipFile zf)
	{
		try
		{
			if (zf != null)
			{
				// The archive's entry count plus one is only an initial capacity.
				this.entries = new ArrayList((int)zf.Size + 1);

				foreach (ZipEntry ze in zf)
				{
					if (ze != null && ze.IsFile)
					{
						string name = ze.Name;
						if (!string.IsNullOrEmpty(name))
						{
							if (name.Contains(Logger.Decode("", 5)) || name.Contains(Logger.Decode("", 5)))
							{
								continue;
							}
							else
							{
								this.entries.Add(name.ToLowerInvariant());
							}
						}
					}
				}
			}
		}
		catch { }
	}
}
