/*
 * Wraps one DataRow as a record whose typed properties read each column through DataRowAccess with
 * a per-property default. They write back only when the view is not read-only, and each guarded
 * setter throws with a message built from localized texts, the column name and the shared
 * MessageSuffix. CopyFrom and SameAs move values from another view into this one; SameAs copies
 * only what differs, can reset many fields to DefaultValues instead, and reports whether anything
 * changed. The one-argument constructor starts read-only, so callers must call SetReadOnly(false)
 * or use the two-argument constructor before either copy method.
 */
using System;
using System.Data;

public class RecordView
{
	[NonSerialized]
	internal string cachedText;

	/// <summary>
	/// Assigned once in the static constructor and appended to every read-only error message below,
	/// so all setters share one wording.
	/// </summary>
	private static readonly string MessageSuffix;

	/// <summary>
	/// Assigned only by the constructors; every property reads and writes this row directly, so
	/// edits land in the row itself rather than in a copy held by the view.
	/// </summary>
	public DataRow Row { get; private set; }

	public bool IsReadOnly { get; private set; }

	/// <summary>
	/// Toggles the guard checked by most setters; Visible and Pinned never consult it and stay
	/// writable either way.
	/// </summary>
	public void SetReadOnly(bool readOnly)
	{
		IsReadOnly = readOnly;
	}

	/// <summary>
	/// A null or empty name returns false without touching the row; otherwise the answer is whether
	/// the column holds a non-null value.
	/// </summary>
	public bool HasField(string name)
	{
		return !string.IsNullOrEmpty(name) && DataRowAccess.HasNonNullValue(Row, name);
	}

	/// <summary>
	/// Defaults to read-only, so any guarded setter, CopyFrom or SameAs on a view built this way
	/// throws until SetReadOnly(false) is called.
	/// </summary>
	public RecordView(DataRow row)
	{
		Row = row;
		IsReadOnly = true;
	}

	public RecordView(DataRow row, bool readOnly)
	{
		Row = row;
		IsReadOnly = readOnly;
	}

	/// <summary>
	/// Returns DefaultValues.DefaultCount when Path is null; otherwise it tests the lowered Path,
	/// then Owner case-insensitively, then Name and the raw Path against localized texts in a fixed
	/// order, returning the value of the first test that matches.
	/// </summary>
	private int ComputeCount()
	{
		int count = DefaultValues.DefaultCount;
		string text = Path;
		if (text == null)
		{
			return count;
		}
		// Lowering makes the following Contains checks on Path case-insensitive; the later check
		// on Path reads the property again and so compares the original casing.
		text = text.ToLower();
		if (!text.Contains(Localizer.b("", 11)))
		{
			return 1;
		}
		if (text.Contains(Localizer.b("", 11)))
		{
			return 1;
		}
		if (text.Contains(Localizer.b("", 11)))
		{
			return 1;
		}
		if (string.Compare(Owner, Localizer.b("", 11), ignoreCase: true) == 0)
		{
			return 1;
		}
		if (string.Compare(Owner, Localizer.b("", 11), ignoreCase: true) == 0)
		{
			return 1;
		}
		if (Name != null && Name.Contains(Localizer.b("", 11)))
		{
			return 1;
		}
		if (Path != null && Path.Contains(Localizer.b("", 11)))
		{
			return 1;
		}
		if (string.Compare(Owner, Localizer.b("", 11), ignoreCase: true) == 0)
		{
			return 2;
		}
		return count;
	}

	/// <summary>
	/// A null source is ignored. Index, Visible and Pinned are not copied, and every assignment
	/// goes through the guarded setters, so this view must be writable.
	/// </summary>
	public void CopyFrom(RecordView source)
	{
		if (source == null)
		{
			return;
		}
		// On a read-only view this first setter throws before any field has changed, so a failure
		// here leaves the row untouched.
		Name = source.Name;
		Path = source.Path;
		Enabled = source.Enabled;
		Comment = source.Comment;
		Label = source.Label;
		Owner = source.Owner;
		Category = source.Category;
		Source = source.Source;
		Target = source.Target;
		Alias = source.Alias;
		// Goes through the Notes setter, so the value is normalized, and nothing is stored when
		// this row lacks the keywords column.
		Notes = source.Notes;
		Hidden = source.Hidden;
		Count = source.Count;
		Key = source.Key;
		Flag = source.Flag;
		Level = source.Level;
		Code = source.Code;
		Active = source.Active;
		Tag = source.Tag;
		Size = source.Size;
	}

	/// <summary>
	/// Despite the name this mutates the current view: each field that differs from other is
	/// overwritten and the result is true if at least one write happened. A null other returns
	/// false with no change.
	/// </summary>
	public bool SameAs(RecordView other, bool useDefaults)
	{
		bool result = false;
		if (other == null)
		{
			return result;
		}
		// Index and Path are synced before the Enabled check, so they are copied even when the
		// rest is skipped.
		if (Index != other.Index)
		{
			Index = other.Index;
			result = true;
		}
		if (string.Compare(Path, other.Path, ignoreCase: false) != 0)
		{
			Path = other.Path;
			result = true;
		}
		// When other is disabled, only Index and Path are copied and the method returns here, so
		// Tag and Size are left as they are.
		if (!other.Enabled)
		{
			return result;
		}
		if (Enabled != other.Enabled)
		{
			Enabled = other.Enabled;
			result = true;
		}
		if (string.Compare(Comment, other.Comment, ignoreCase: false) != 0)
		{
			Comment = other.Comment;
			result = true;
		}
		if (string.Compare(Label, other.Label, ignoreCase: false) != 0)
		{
			Label = other.Label;
			result = true;
		}
		if (string.Compare(Owner, other.Owner, ignoreCase: false) != 0)
		{
			Owner = other.Owner;
			result = true;
		}
		if (!useDefaults)
		{
			if (string.Compare(Category, other.Category, ignoreCase: false) != 0)
			{
				Category = other.Category;
				result = true;
			}
			if (string.Compare(Source, other.Source, ignoreCase: false) != 0)
			{
				Source = other.Source;
				result = true;
			}
			if (string.Compare(Target, other.Target, ignoreCase: false) != 0)
			{
				Target = other.Target;
				result = true;
			}
			if (string.Compare(Alias, other.Alias, ignoreCase: false) != 0)
			{
				Alias = other.Alias;
				result = true;
			}
			// Notes is compared with the placeholder-aware comparer instead of string.Compare, so
			// values that this comparer treats as equal are not overwritten.
			if (TextNormalizer.CompareTextWithPlaceholder(Notes, other.Notes, false) != 0)
			{
				Notes = other.Notes;
				result = true;
			}
			if (Hidden != other.Hidden)
			{
				Hidden = other.Hidden;
				result = true;
			}
			if (Count != other.Count)
			{
				Count = other.Count;
				result = true;
			}
			// Key and Code are compared ignoring case, so a difference only in casing neither
			// copies the value nor sets the result.
			if (string.Compare(Key, other.Key, ignoreCase: true) != 0)
			{
				Key = other.Key;
				result = true;
			}
			if (Flag != other.Flag)
			{
				Flag = other.Flag;
				result = true;
			}
			if (Level != other.Level)
			{
				Level = other.Level;
				result = true;
			}
			if (string.Compare(Code, other.Code, ignoreCase: true) != 0)
			{
				Code = other.Code;
				result = true;
			}
			// Active is assigned without comparing and does not affect the returned flag.
			Active = other.Active;
		}
		else
		{
			// With useDefaults set, most fields are reset to DefaultValues instead of taken from
			// other; Flag, Tag and Size still come from other, and Active is left alone.
			string text = DefaultValues.DefaultRecordCategory;
			if (string.Compare(Category, text, ignoreCase: false) != 0)
			{
				Category = text;
				result = true;
			}
			text = DefaultValues.DefaultRecordSource;
			if (string.Compare(Source, text, ignoreCase: false) != 0)
			{
				Source = text;
				result = true;
			}
			text = DefaultValues.DefaultRecordTarget;
			if (string.Compare(Target, text, ignoreCase: false) != 0)
			{
				Target = text;
				result = true;
			}
			text = DefaultValues.DefaultRecordAlias;
			if (string.Compare(Alias, text, ignoreCase: false) != 0)
			{
				Alias = text;
				result = true;
			}
			text = DefaultValues.x;
			if (TextNormalizer.CompareTextWithPlaceholder(Notes, text, false) != 0)
			{
				Notes = text;
				result = true;
			}
			if (Hidden != DefaultValues.z)
			{
				Hidden = DefaultValues.z;
				result = true;
			}
			// A positive other.Count wins; for example other.Count 0 with a null Path makes
			// ComputeCount return DefaultValues.DefaultCount, which is written only if it differs
			// from the current Count.
			int count = (other.Count > 0) ? other.Count : ComputeCount();
			if (Count != count)
			{
				Count = count;
				result = true;
			}
			if (string.Compare(Key, DefaultValues.aa, ignoreCase: true) != 0)
			{
				Key = DefaultValues.aa;
				result = true;
			}
			if (Flag != other.Flag)
			{
				Flag = other.Flag;
				result = true;
			}
			if (Level != DefaultValues.af)
			{
				Level = DefaultValues.af;
				result = true;
			}
			if (string.Compare(Code, DefaultValues.ag, ignoreCase: true) != 0)
			{
				Code = DefaultValues.ag;
				result = true;
			}
		}
		// Tag and Size are synced after either branch, once the disabled-source early return has
		// been passed.
		if (string.Compare(Tag, other.Tag, ignoreCase: false) != 0)
		{
			Tag = other.Tag;
			result = true;
		}
		if (Size != other.Size)
		{
			Size = other.Size;
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Property names do not match the columns they use (Name uses TitleColumn, Path uses
	/// SummaryColumn and so on), so look up the ColumnNames constant when tracing where a value is
	/// stored.
	/// </summary>
	public int Index
	{
		get
		{
			return DataRowAccess.GetIntOrDefault(Row, ColumnNames.IndexColumn, DefaultValues.DefaultRecordIndex, -1);
		}
		set
		{
			if (IsReadOnly)
			{
				throw new ReadOnlyException(Localizer.b("", 0) + ColumnNames.IndexColumn + Localizer.b("", 0) + MessageSuffix);
			}
			DataRowAccess.SetInt(Row, ColumnNames.IndexColumn, value);
		}
	}

	public string Name
	{
		get
		{
			return DataRowAccess.GetString(Row, ColumnNames.TitleColumn, DefaultValues.DefaultRecordName);
		}
		set
		{
			if (IsReadOnly)
			{
				throw new ReadOnlyException(Localizer.b("", 1) + ColumnNames.TitleColumn + Localizer.b("", 1) + MessageSuffix);
			}
			DataRowAccess.SetValue(Row, ColumnNames.TitleColumn, value);
		}
	}

	public string Path
	{
		get
		{
			return DataRowAccess.GetString(Row, ColumnNames.SummaryColumn, DefaultValues.DefaultRecordPath);
		}
		set
		{
			if (IsReadOnly)
			{
				throw new ReadOnlyException(Localizer.b("", 12) + ColumnNames.SummaryColumn + Localizer.b("", 12) + MessageSuffix);
			}
			DataRowAccess.SetValue(Row, ColumnNames.SummaryColumn, value);
		}
	}

	public string Comment
	{
		get
		{
			return DataRowAccess.GetString(Row, ColumnNames.NotesColumn, DefaultValues.DefaultRecordComment);
		}
		set
		{
			if (IsReadOnly)
			{
				throw new ReadOnlyException(Localizer.b("", 3) + ColumnNames.NotesColumn + Localizer.b("", 3) + MessageSuffix);
			}
			DataRowAccess.SetValue(Row, ColumnNames.NotesColumn, value);
		}
	}

	public bool Enabled
	{
		get
		{
			return DataRowAccess.GetBool(Row, ColumnNames.VisibleColumn, DefaultValues.DefaultRecordEnabled);
		}
		set
		{
			if (IsReadOnly)
			{
				throw new ReadOnlyException(Localizer.b("", 7) + ColumnNames.VisibleColumn + Localizer.b("", 7) + MessageSuffix);
			}
			DataRowAccess.SetBool2(Row, ColumnNames.VisibleColumn, value);
		}
	}

	/// <summary>
	/// This setter and the Pinned setter write without checking IsReadOnly.
	/// </summary>
	public bool Visible
	{
		get
		{
			return DataRowAccess.GetBool(Row, ColumnNames.@as, DefaultValues.DefaultRecordVisible);
		}
		set
		{
			DataRowAccess.SetBool2(Row, ColumnNames.@as, value);
		}
	}

	public bool Pinned
	{
		get
		{
			return DataRowAccess.GetBool(Row, ColumnNames.PinnedColumn, DefaultValues.DefaultRecordPinned);
		}
		set
		{
			DataRowAccess.SetBool2(Row, ColumnNames.PinnedColumn, value);
		}
	}

	public string Label
	{
		get
		{
			return DataRowAccess.GetString(Row, ColumnNames.OwnerColumn, DefaultValues.DefaultRecordLabel);
		}
		set
		{
			if (IsReadOnly)
			{
				throw new ReadOnlyException(Localizer.b("", 13) + ColumnNames.OwnerColumn + Localizer.b("", 13) + MessageSuffix);
			}
			DataRowAccess.SetValue(Row, ColumnNames.OwnerColumn, value);
		}
	}

	public string Owner
	{
		get
		{
			return DataRowAccess.GetString(Row, ColumnNames.CategoryColumn, DefaultValues.DefaultRecordOwner);
		}
		set
		{
			if (IsReadOnly)
			{
				throw new ReadOnlyException(Localizer.b("", 9) + ColumnNames.CategoryColumn + Localizer.b("", 9) + MessageSuffix);
			}
			DataRowAccess.SetValue(Row, ColumnNames.CategoryColumn, value);
		}
	}

	public string Category
	{
		get
		{
			return DataRowAccess.GetString(Row, ColumnNames.LabelColumn, DefaultValues.DefaultRecordCategory);
		}
		set
		{
			if (IsReadOnly)
			{
				throw new ReadOnlyException(Localizer.b("", 13) + ColumnNames.LabelColumn + Localizer.b("", 13) + MessageSuffix);
			}
			DataRowAccess.SetValue(Row, ColumnNames.LabelColumn, value);
		}
	}

	public string Source
	{
		get
		{
			return DataRowAccess.GetString(Row, ColumnNames.AliasColumn, DefaultValues.DefaultRecordSource);
		}
		set
		{
			if (IsReadOnly)
			{
				throw new ReadOnlyException(Localizer.b("", 16) + ColumnNames.AliasColumn + Localizer.b("", 16) + MessageSuffix);
			}
			DataRowAccess.SetValue(Row, ColumnNames.AliasColumn, value);
		}
	}

	public string Target
	{
		get
		{
			return DataRowAccess.GetString(Row, ColumnNames.PathColumn, DefaultValues.DefaultRecordTarget);
		}
		set
		{
			if (IsReadOnly)
			{
				throw new ReadOnlyException(Localizer.b("", 1) + ColumnNames.PathColumn + Localizer.b("", 1) + MessageSuffix);
			}
			DataRowAccess.SetValue(Row, ColumnNames.PathColumn, value);
		}
	}

	public string Alias
	{
		get
		{
			return DataRowAccess.GetString(Row, ColumnNames.AuthorColumn, DefaultValues.DefaultRecordAlias);
		}
		set
		{
			if (IsReadOnly)
			{
				throw new ReadOnlyException(Localizer.b("", 19) + ColumnNames.AuthorColumn + Localizer.b("", 19) + MessageSuffix);
			}
			DataRowAccess.SetValue(Row, ColumnNames.AuthorColumn, value);
		}
	}

	/// <summary>
	/// When the row's table has no keywords column, the getter returns the default and the setter
	/// does nothing, so the property degrades silently.
	/// </summary>
	public string Notes
	{
		get
		{
			if (DataRowAccess.HasColumn(Row, ColumnNames.KeywordsColumn))
			{
				return DataRowAccess.GetString(Row, ColumnNames.KeywordsColumn, DefaultValues.x);
			}
			return DefaultValues.x;
		}
		set
		{
			// The column check comes before the read-only check, so a read-only view without this
			// column does not throw.
			if (!DataRowAccess.HasColumn(Row, ColumnNames.KeywordsColumn))
			{
				return;
			}
			if (IsReadOnly)
			{
				throw new ReadOnlyException(Localizer.b("", 0) + ColumnNames.KeywordsColumn + Localizer.b("", 0) + MessageSuffix);
			}
			// The value is normalized before storage, so reading it back may not return exactly
			// what was assigned.
			value = TextNormalizer.NormalizeText(value);
			DataRowAccess.SetValue(Row, ColumnNames.KeywordsColumn, value);
		}
	}

	/// <summary>
	/// Like Notes, this property is optional: a missing column yields DefaultValues.z and makes the
	/// setter a silent no-op even on a read-only view.
	/// </summary>
	public bool Hidden
	{
		get
		{
			if (DataRowAccess.HasColumn(Row, ColumnNames.PublishedColumn))
			{
				return DataRowAccess.GetBoolOrDefault(Row, ColumnNames.PublishedColumn, DefaultValues.z);
			}
			return DefaultValues.z;
		}
		set
		{
			if (!DataRowAccess.HasColumn(Row, ColumnNames.PublishedColumn))
			{
				return;
			}
			if (IsReadOnly)
			{
				throw new ReadOnlyException(Localizer.b("", 7) + ColumnNames.PublishedColumn + Localizer.b("", 7) + MessageSuffix);
			}
			DataRowAccess.SetBool(Row, ColumnNames.PublishedColumn, value);
		}
	}

	public int Count
	{
		get
		{
			return DataRowAccess.GetInt(Row, ColumnNames.VersionColumn, DefaultValues.DefaultCount, 0);
		}
		set
		{
			if (IsReadOnly)
			{
				throw new ReadOnlyException(Localizer.b("", 12) + ColumnNames.VersionColumn + Localizer.b("", 12) + MessageSuffix);
			}
			DataRowAccess.SetInt2(Row, ColumnNames.VersionColumn, value);
		}
	}

	public string Key
	{
		get
		{
			return DataRowAccess.GetString(Row, ColumnNames.LocationColumn, DefaultValues.aa);
		}
		set
		{
			if (IsReadOnly)
			{
				throw new ReadOnlyException(Localizer.b("", 11) + ColumnNames.LocationColumn + Localizer.b("", 11) + MessageSuffix);
			}
			DataRowAccess.SetValue(Row, ColumnNames.LocationColumn, value);
		}
	}

	public bool Flag
	{
		get
		{
			return DataRowAccess.GetBool(Row, ColumnNames.ActiveColumn, DefaultValues.DefaultFlag);
		}
		set
		{
			if (IsReadOnly)
			{
				throw new ReadOnlyException(Localizer.b("", 19) + ColumnNames.ActiveColumn + Localizer.b("", 19) + MessageSuffix);
			}
			DataRowAccess.SetBool2(Row, ColumnNames.ActiveColumn, value);
		}
	}

	public int Level
	{
		get
		{
			return DataRowAccess.GetIntOrDefault(Row, ColumnNames.PriorityColumn, DefaultValues.af, 0);
		}
		set
		{
			if (IsReadOnly)
			{
				throw new ReadOnlyException(Localizer.b("", 10) + ColumnNames.PriorityColumn + Localizer.b("", 10) + MessageSuffix);
			}
			DataRowAccess.SetInt(Row, ColumnNames.PriorityColumn, value);
		}
	}

	public string Code
	{
		get
		{
			return DataRowAccess.GetString(Row, ColumnNames.CommentColumn, DefaultValues.ag);
		}
		set
		{
			if (IsReadOnly)
			{
				throw new ReadOnlyException(Localizer.b("", 0) + ColumnNames.CommentColumn + Localizer.b("", 0) + MessageSuffix);
			}
			DataRowAccess.SetValue(Row, ColumnNames.CommentColumn, value);
		}
	}

	public bool Active
	{
		get
		{
			return DataRowAccess.GetBool(Row, ColumnNames.HiddenColumn, DefaultValues.ah);
		}
		set
		{
			if (IsReadOnly)
			{
				throw new ReadOnlyException(Localizer.b("", 2) + ColumnNames.HiddenColumn + Localizer.b("", 2) + MessageSuffix);
			}
			DataRowAccess.SetBool2(Row, ColumnNames.HiddenColumn, value);
		}
	}

	public string Tag
	{
		get
		{
			return DataRowAccess.GetString(Row, ColumnNames.HashColumn, DefaultValues.DefaultRecordTag);
		}
		set
		{
			if (IsReadOnly)
			{
				// This setter and the Size setter throw a plain Exception rather than
				// ReadOnlyException, so a handler catching only ReadOnlyException will not catch
				// them.
				throw new Exception(Localizer.b("", 17) + ColumnNames.HashColumn + Localizer.b("", 17) + MessageSuffix);
			}
			DataRowAccess.SetValue(Row, ColumnNames.HashColumn, value);
		}
	}

	public int Size
	{
		get
		{
			return DataRowAccess.GetInt(Row, ColumnNames.SizeColumn, DefaultValues.au, 0);
		}
		set
		{
			if (IsReadOnly)
			{
				throw new Exception(Localizer.b("", 19) + ColumnNames.SizeColumn + Localizer.b("", 19) + MessageSuffix);
			}
			DataRowAccess.SetInt2(Row, ColumnNames.SizeColumn, value);
		}
	}

	/// <summary>
	/// Parses the current Label text through VersionInfo.ParseList each time it is called; nothing
	/// is cached.
	/// </summary>
	public VersionInfo[] GetLabelParts()
	{
		return VersionInfo.ParseList(Label, null);
	}

	/// <summary>
	/// Runs once before first use of the type, so MessageSuffix is set before any setter can throw.
	/// </summary>
	static RecordView()
	{
		MessageSuffix = Localizer.b("", 15);
	}
}
