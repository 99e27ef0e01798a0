/*
 * Wraps one DataRow and exposes its columns as typed properties, each bound to a column name taken
 * from StringTable. Getters read through DataRowHelper and pass a matching AppSettings value as
 * the fallback. Setters first check the shared read-only flag and throw with a message naming the
 * column; otherwise they write through DataRowHelper. The constructor sets the flag, and
 * SetReadOnly can change it later, so the same wrapper can be opened for editing after creation.
 * Two properties skip columns the row lacks instead of touching them.
 */
using System;
using System.Data;

public class RowRecord
{
	private static readonly string messageSuffix;

	private static readonly string secondaryText;

	private static readonly string emptyText;

	private DataRow row;

	private bool readOnly;

	private static readonly string tertiaryText;

	[NonSerialized]
	internal string extraInfo;

	/// <summary>
	/// These strings are decoded once per type, before any instance exists; messageSuffix ends
	/// every read-only error message below.
	/// </summary>
	static RowRecord()
	{
		messageSuffix = Logger.Decode("", 3);
		secondaryText = Logger.Decode("", 3);
		emptyText = string.Empty;
		tertiaryText = Logger.Decode("", 3);
	}

	public DataRow Row
	{
		get
		{
			return row;
		}
		private set
		{
			row = value;
		}
	}

	public bool ReadOnly
	{
		get
		{
			return readOnly;
		}
		private set
		{
			readOnly = value;
		}
	}

	/// <summary>
	/// This is the only public way to change the flag, since the ReadOnly setter is private. It
	/// affects every later property set on this instance.
	/// </summary>
	public void SetReadOnly(bool value)
	{
		this.ReadOnly = value;
	}

	/// <summary>
	/// A null or empty name returns false without looking at the row; otherwise the answer comes
	/// from DataRowHelper.IsValueMissing.
	/// </summary>
	public bool HasColumn(string columnName)
	{
		if (!string.IsNullOrEmpty(columnName))
		{
			return DataRowHelper.IsValueMissing(Row, columnName);
		}
		return false;
	}

	/// <summary>
	/// A record built from a bare row starts read-only, so every setter that checks the flag throws
	/// until SetReadOnly(false) is called.
	/// </summary>
	public RowRecord(DataRow dataRow)
	{
		Row = dataRow;
		ReadOnly = true;
	}

	/// <summary>
	/// The second argument is stored directly as the read-only flag, so passing true gives a record
	/// whose setters throw.
	/// </summary>
	public RowRecord(DataRow AddonRow, bool TrySaveChanges)
	{
		Row = AddonRow;
		ReadOnly = TrySaveChanges;
	}

	public string Title
	{
		get
		{
			// DataRowHelper is also given AppSettings.OptionalHint as the fallback for this
			// column; each getter below follows this pattern with its own default.
			return DataRowHelper.GetStringValue(Row, StringTable.Text2, AppSettings.OptionalHint);
		}
		set
		{
			// The message puts the column name between two copies of the same decoded text and
			// appends messageSuffix, so the error tells which column was refused.
			if (ReadOnly)
			{
				throw new ReadOnlyException(Logger.Decode("고", 8) + StringTable.Text2 + Logger.Decode("고", 8) + messageSuffix);
			}
			DataRowHelper.SetStringValue(Row, StringTable.Text2, value);
		}
	}

	public string Summary
	{
		get
		{
			return DataRowHelper.GetStringValue(Row, StringTable.Text3, AppSettings.ExtraNote);
		}
		set
		{
			if (ReadOnly)
			{
				throw new ReadOnlyException(Logger.Decode("", 14) + StringTable.Text3 + Logger.Decode("", 14) + messageSuffix);
			}
			DataRowHelper.SetStringValue(Row, StringTable.Text3, value);
		}
	}

	public string Notes
	{
		// This property is write-only; the class offers no getter to read the value back.
		set
		{
			if (ReadOnly)
			{
				throw new ReadOnlyException(Logger.Decode("硦", 19) + StringTable.Text43 + Logger.Decode("硦", 19) + messageSuffix);
			}
			DataRowHelper.SetStringValue(Row, StringTable.Text43, value);
		}
	}

	public bool Visible
	{
		set
		{
			if (ReadOnly)
			{
				throw new ReadOnlyException(Logger.Decode("瀧", 18) + StringTable.Text44 + Logger.Decode("瀧", 18) + messageSuffix);
			}
			// Bool columns are written with SetBoolValue rather than SetStringValue.
			DataRowHelper.SetBoolValue(Row, StringTable.Text44, value);
		}
	}

	public string Owner
	{
		get
		{
			return DataRowHelper.GetStringValue(Row, StringTable.Text5, AppSettings.FallbackName);
		}
		set
		{
			if (ReadOnly)
			{
				throw new ReadOnlyException(Logger.Decode("珩", 14) + StringTable.Text5 + Logger.Decode("珩", 14) + messageSuffix);
			}
			DataRowHelper.SetStringValue(Row, StringTable.Text5, value);
		}
	}

	public string Category
	{
		get
		{
			return DataRowHelper.GetStringValue(Row, StringTable.Text6, AppSettings.SecondaryHint);
		}
		set
		{
			if (ReadOnly)
			{
				throw new ReadOnlyException(Logger.Decode("珮", 6) + StringTable.Text6 + Logger.Decode("珮", 6) + messageSuffix);
			}
			DataRowHelper.SetStringValue(Row, StringTable.Text6, value);
		}
	}

	public string Label
	{
		get
		{
			return DataRowHelper.GetStringValue(Row, StringTable.Text7, AppSettings.HeaderText);
		}
		set
		{
			if (ReadOnly)
			{
				throw new ReadOnlyException(Logger.Decode("珬", 10) + StringTable.Text7 + Logger.Decode("珬", 10) + messageSuffix);
			}
			DataRowHelper.SetStringValue(Row, StringTable.Text7, value);
		}
	}

	public string Alias
	{
		get
		{
			return DataRowHelper.GetStringValue(Row, StringTable.Text8, AppSettings.FooterText);
		}
		set
		{
			if (ReadOnly)
			{
				throw new ReadOnlyException(Logger.Decode("珸", 14) + StringTable.Text8 + Logger.Decode("珸", 14) + messageSuffix);
			}
			DataRowHelper.SetStringValue(Row, StringTable.Text8, value);
		}
	}

	public string Path
	{
		get
		{
			return DataRowHelper.GetStringValue(Row, StringTable.Text9, AppSettings.BlankOne);
		}
		set
		{
			if (ReadOnly)
			{
				throw new ReadOnlyException(Logger.Decode("珻", 7) + StringTable.Text9 + Logger.Decode("珻", 7) + messageSuffix);
			}
			DataRowHelper.SetStringValue(Row, StringTable.Text9, value);
		}
	}

	public string Author
	{
		get
		{
			return DataRowHelper.GetStringValue(Row, StringTable.Text10, AppSettings.BlankTwo);
		}
		set
		{
			if (ReadOnly)
			{
				throw new ReadOnlyException(Logger.Decode("珼", 2) + StringTable.Text10 + Logger.Decode("珼", 2) + messageSuffix);
			}
			DataRowHelper.SetStringValue(Row, StringTable.Text10, value);
		}
	}

	public string Keywords
	{
		get
		{
			// Unlike most properties here, this column is optional: when the row lacks it, the
			// getter returns AppSettings.ServerHost directly.
			if (DataRowHelper.ColumnExists(Row, StringTable.Text11))
			{
				return DataRowHelper.GetStringValue(Row, StringTable.Text11, AppSettings.ServerHost);
			}
			return AppSettings.ServerHost;
		}
		set
		{
			// A missing column makes the set a silent no-op. This check runs before the read-only
			// test, so a read-only record without the column does not throw.
			if (!DataRowHelper.ColumnExists(Row, StringTable.Text11))
			{
				return;
			}
			if (ReadOnly)
			{
				throw new ReadOnlyException(Logger.Decode("瑦", 6) + StringTable.Text11 + Logger.Decode("瑦", 6) + messageSuffix);
			}
			// The value passes through TextNormalizer before it is stored, so reading it back can
			// differ from what was assigned.
			value = TextNormalizer.NormalizeText(value);
			DataRowHelper.SetStringValue(Row, StringTable.Text11, value);
		}
	}

	public bool IsPublished
	{
		get
		{
			if (DataRowHelper.ColumnExists(Row, StringTable.Text12))
			{
				// This uses the same optional-column pattern as Keywords, but it reads with
				// ParseBoolValue and writes with SetBoolText. IsActive and IsHidden use the
				// GetBoolValue and SetBoolValue pair instead.
				return DataRowHelper.ParseBoolValue(Row, StringTable.Text12, AppSettings.UseSecureChannel);
			}
			return AppSettings.UseSecureChannel;
		}
		set
		{
			if (!DataRowHelper.ColumnExists(Row, StringTable.Text12))
			{
				return;
			}
			if (ReadOnly)
			{
				throw new ReadOnlyException(Logger.Decode("璒", 19) + StringTable.Text12 + Logger.Decode("璒", 19) + messageSuffix);
			}
			DataRowHelper.SetBoolText(Row, StringTable.Text12, value);
		}
	}

	public int Version
	{
		get
		{
			// GetIntValue receives both AppSettings.RetryLimit and a trailing 0, and the setter
			// writes back with SetIntValue.
			return DataRowHelper.GetIntValue(Row, StringTable.Text13, AppSettings.RetryLimit, 0);
		}
		set
		{
			if (ReadOnly)
			{
				throw new ReadOnlyException(Logger.Decode("璖", 6) + StringTable.Text13 + Logger.Decode("璖", 6) + messageSuffix);
			}
			DataRowHelper.SetIntValue(Row, StringTable.Text13, value);
		}
	}

	public string Location
	{
		get
		{
			return DataRowHelper.GetStringValue(Row, StringTable.Text14, AppSettings.DefaultLevelName);
		}
		set
		{
			if (ReadOnly)
			{
				throw new ReadOnlyException(Logger.Decode("瑨", 10) + StringTable.Text14 + Logger.Decode("瑨", 10) + messageSuffix);
			}
			DataRowHelper.SetStringValue(Row, StringTable.Text14, value);
		}
	}

	public bool IsActive
	{
		get
		{
			return DataRowHelper.GetBoolValue(Row, StringTable.Text17, AppSettings.ShowPrompt);
		}
		set
		{
			if (ReadOnly)
			{
				throw new ReadOnlyException(Logger.Decode("瑳", 2) + StringTable.Text17 + Logger.Decode("瑳", 2) + messageSuffix);
			}
			DataRowHelper.SetBoolValue(Row, StringTable.Text17, value);
		}
	}

	public int Priority
	{
		get
		{
			// This property reads with ConvertIntValue and writes with SetIntText, a different
			// helper pair from Version and Size.
			return DataRowHelper.ConvertIntValue(Row, StringTable.Text18, AppSettings.PoolSize, 0);
		}
		set
		{
			if (ReadOnly)
			{
				throw new ReadOnlyException(Logger.Decode("瑽", 2) + StringTable.Text18 + Logger.Decode("瑽", 2) + messageSuffix);
			}
			DataRowHelper.SetIntText(Row, StringTable.Text18, value);
		}
	}

	public string Comment
	{
		get
		{
			return DataRowHelper.GetStringValue(Row, StringTable.Text19, AppSettings.ModeName);
		}
		set
		{
			if (ReadOnly)
			{
				throw new ReadOnlyException(Logger.Decode("瑺", 10) + StringTable.Text19 + Logger.Decode("瑺", 10) + messageSuffix);
			}
			DataRowHelper.SetStringValue(Row, StringTable.Text19, value);
		}
	}

	public bool IsHidden
	{
		get
		{
			return DataRowHelper.GetBoolValue(Row, StringTable.Text20, AppSettings.EnableCache);
		}
		set
		{
			if (ReadOnly)
			{
				throw new ReadOnlyException(Logger.Decode("", 11) + StringTable.Text20 + Logger.Decode("", 11) + messageSuffix);
			}
			DataRowHelper.SetBoolValue(Row, StringTable.Text20, value);
		}
	}

	public string Hash
	{
		get
		{
			return DataRowHelper.GetStringValue(Row, StringTable.Text47, AppSettings.SourceTag);
		}
		set
		{
			if (ReadOnly)
			{
				// This setter and the one on Size throw a plain Exception, not ReadOnlyException,
				// so callers catching only ReadOnlyException will not catch these two.
				throw new Exception(Logger.Decode("瑳", 0) + StringTable.Text47 + Logger.Decode("瑳", 0) + messageSuffix);
			}
			DataRowHelper.SetStringValue(Row, StringTable.Text47, value);
		}
	}

	public int Size
	{
		get
		{
			// Size uses the same GetIntValue and SetIntValue pair as Version, with
			// AppSettings.StartIndex as the fallback and the same trailing 0.
			return DataRowHelper.GetIntValue(Row, StringTable.Text38, AppSettings.StartIndex, 0);
		}
		set
		{
			if (ReadOnly)
			{
				throw new Exception(Logger.Decode("璝", 4) + StringTable.Text38 + Logger.Decode("璝", 4) + messageSuffix);
			}
			DataRowHelper.SetIntValue(Row, StringTable.Text38, value);
		}
	}
}
