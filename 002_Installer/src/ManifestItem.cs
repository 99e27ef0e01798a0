/*
 * ManifestItem wraps one XML element and exposes its attributes and child elements as typed
 * values. Each reader catches its own errors and returns a fixed fallback, so a malformed manifest
 * yields defaults rather than exceptions. TryWriteItems checks the item and appends one message
 * per problem it finds. Compare sets the State of both items it compares, and Report and ReportAll
 * read that State to decide what to print, so their output depends on Compare having run first.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Xml;

public class ManifestItem : PatchNode
{
  /// <summary>
  /// These attribute names and the date pattern are computed once, when the type initializes, and
  /// every accessor reuses them.
  /// </summary>
  public static string DefaultValue = Logger.Decode("", 2);
  protected static readonly string DateFormat = Logger.Decode("", 2);
  private static readonly string TitleKey = Logger.Decode("", 2);
  private static readonly string DescriptionKey = Logger.Decode("", 2);
  private static readonly string AuthorKey = Logger.Decode("", 2);
  private static readonly string HiddenKey = Logger.Decode("", 2);
  private static readonly string PriorityKey = Logger.Decode("", 2);
  private static readonly string VisibilityKey = Logger.Decode("", 2);
  private static readonly string BuildKey = Logger.Decode("", 2);
  private static readonly string ActionKey = Logger.Decode("", 2);
  private static readonly string LockedKey = Logger.Decode("", 2);
  private static readonly string CategoryKey = Logger.Decode("", 2);
  private static readonly string OwnerKey = Logger.Decode("", 2);
  private static readonly string SizeKey = Logger.Decode("", 2);
  private static readonly string TimestampKey = Logger.Decode("", 2);
  private static readonly string Tag2Key = Logger.Decode("", 2);
  [NonSerialized]
  internal string CachedValue;

  public ManifestItem(XmlNode node)
  {
    // Only the node is stored. Every accessor reads it again on each call, so later edits to the
    // XML show up on the next read.
    this.SetNode(node);
  }

  public string Title() => XmlHelper.ReadAttributeOr(base.Node(), ManifestItem.TitleKey, null);

  public string Description() => XmlHelper.ReadAttributeOr(base.Node(), ManifestItem.DescriptionKey, null);

  public string Author() => XmlHelper.ReadAttributeOr(base.Node(), ManifestItem.AuthorKey, null);

  public bool IsHidden() => XmlHelper.ReadBool(base.Node(), ManifestItem.HiddenKey, false);

  /// <summary>
  /// If the attribute is missing or empty, or reading it throws, the result is Unknown. Parsing
  /// also falls back to Unknown.
  /// </summary>
  public DotNetVersion Priority()
  {
    try
    {
      string attribute = XmlHelper.ReadAttributeOr(base.Node(), ManifestItem.PriorityKey, null);
      if (!string.IsNullOrEmpty(attribute))
        return EnumTextExtensions.ParseFrameworkVersion(attribute, DotNetVersion.Unknown);
    }
    catch
    {
    }
    return DotNetVersion.Unknown;
  }

  public VcRedistVersion Visibility()
  {
    try
    {
      string attribute = XmlHelper.ReadAttributeOr(base.Node(), ManifestItem.VisibilityKey, null);
      if (!string.IsNullOrEmpty(attribute))
        return EnumTextExtensions.ParseVersion(attribute, VcRedistVersion.None);
    }
    catch
    {
    }
    return VcRedistVersion.None;
  }

  /// <summary>
  /// This returns null when the attribute is absent or not a valid version, unlike Release, which
  /// returns 0.0.0.0. For example, "1.2" gives 1.2 and "abc" gives null.
  /// </summary>
  public Version Build()
  {
    Version version = null;
    try
    {
      string str = XmlHelper.ReadAttributeOr(base.Node(), ManifestItem.BuildKey, null);
      if (!string.IsNullOrEmpty(str))
      {
        Version result;
        if (Version.TryParse(str, out result))
          version = result;
      }
    }
    catch
    {
    }
    return version;
  }

  public InstallAction Action()
  {
    try
    {
      string attribute = XmlHelper.ReadAttributeOr(base.Node(), ManifestItem.ActionKey, null);
      if (!string.IsNullOrEmpty(attribute))
        return EnumTextExtensions.ParseActionKind(attribute, InstallAction.Install);
    }
    catch
    {
    }
    return InstallAction.Install;
  }

  public bool IsLocked() => XmlHelper.ReadBool(base.Node(), ManifestItem.LockedKey, false);

  public string Category() => XmlHelper.ReadAttributeOr(base.Node(), ManifestItem.CategoryKey, null);

  public string Owner() => XmlHelper.ReadAttributeOr(base.Node(), ManifestItem.OwnerKey, null);

  public int Size() => XmlHelper.ReadInt(base.Node(), ManifestItem.SizeKey, 0);

  public string Timestamp() => XmlHelper.ReadAttributeOr(base.Node(), ManifestItem.TimestampKey, null);

  /// <summary>
  /// Unlike the other string attributes, this one falls back to an empty string instead of null.
  /// </summary>
  public string Tag2() => XmlHelper.ReadAttributeOr(base.Node(), ManifestItem.Tag2Key, "");

  /// <summary>
  /// The text of the CN child is trimmed. A missing child, or one holding only whitespace, gives an
  /// empty string.
  /// </summary>
  public string Note()
  {
    try
    {
      XmlNode xmlNode = base.Node().SelectSingleNode("CN");
      if (xmlNode != null)
      {
        string str = xmlNode.InnerText.Trim();
        if (!string.IsNullOrEmpty(str))
          return str;
      }
    }
    catch
    {
    }
    return "";
  }

  public Version Release()
  {
    Version version = new Version(0, 0, 0, 0);
    try
    {
      XmlNode node = base.Node().SelectSingleNode("V");
      if (node != null)
      {
        Version result;
        if (Version.TryParse(node.InnerText.Trim(), out result))
          version = result;
      }
    }
    catch
    {
    }
    return version;
  }

  /// <summary>
  /// A missing or blank ST child gives null here, not an empty string.
  /// </summary>
  public string Key()
  {
    try
    {
      XmlNode xmlNode = base.Node().SelectSingleNode("ST");
      if (xmlNode != null)
      {
        string str = xmlNode.InnerText.Trim();
        if (!string.IsNullOrEmpty(str))
          return str;
      }
    }
    catch
    {
    }
    return (string) null;
  }

  /// <summary>
  /// The default is Yes. Enum.TryParse is case-sensitive and also accepts numeric text, so "No" and
  /// "7" both parse, but "no" keeps Yes.
  /// </summary>
  public DialogResult Reply()
  {
    DialogResult dialogResult = DialogResult.Yes;
    try
    {
      XmlNode node = base.Node().SelectSingleNode("SD");
      if (node != null)
      {
        DialogResult result;
        if (Enum.TryParse<DialogResult>(node.InnerText.Trim(), out result))
          dialogResult = result;
      }
    }
    catch
    {
    }
    return dialogResult;
  }

  /// <summary>
  /// Path and Location pass allowEmpty as true. An empty child therefore gives "", while a missing
  /// child gives null. Folder and HasUpdate give null in both cases.
  /// </summary>
  public string Path() => ManifestItem.ReadChildText(base.Node(), "S", true);

  public string Location() => ManifestItem.ReadChildText(base.Node(), "A", true);

  /// <summary>
  /// int.Parse throws on text that is not a number. The throw is caught and result stays 0.
  /// Negative values are raised to 0, so "-3" gives 0 and "5" gives 5.
  /// </summary>
  public int Order()
  {
    int result = 0;
    try
    {
      XmlNode node = base.Node().SelectSingleNode("R");
      if (node != null)
      {
        result = int.Parse(node.InnerText.Trim());
        if (result < 0)
          result = 0;
      }
    }
    catch
    {
    }
    return result;
  }

  public string Folder() => ManifestItem.ReadChildText(base.Node(), "F", false);

  /// <summary>
  /// This hides the base Node. Inside this class, base.Node() is the XML element, while this method
  /// parses the Folder text into an id list. When that list is empty, the four default ids are used
  /// instead.
  /// </summary>
  public new ArrayList Node()
  {
    ArrayList arrayList = PatchNode.ParseIdList(this.Folder());
    if (arrayList.Count == 0)
    {
      arrayList.Add(0);
      arrayList.Add(1603);
      arrayList.Add(1638);
      arrayList.Add(5100);
    }
    return arrayList;
  }

  public new string HasUpdate()
  {
    return ManifestItem.ReadChildText(base.Node(), "D", false);
  }

  /// <summary>
  /// This hides the base member and returns the D child's id list, or two default ids when the list
  /// is empty. The checks in TryWriteItems, Compare and ReportAll call the base member through base
  /// or a PatchNode cast, not this method.
  /// </summary>
  public new ArrayList IsNodeMissing()
  {
    ArrayList arrayList = PatchNode.ParseIdList(this.HasUpdate());
    if (arrayList.Count == 0)
    {
      arrayList.Add(1641);
      arrayList.Add(3010);
    }
    return arrayList;
  }

  public override bool TryWrite(StringBuilder output, string prefix)
  {
    // Passing null as the title list turns off the duplicate-title check.
    return this.TryWriteItems(output, prefix, (ArrayList) null);
  }

  /// <summary>
  /// Each failed check appends a line, adds one to errors and moves on, so one pass reports every
  /// problem. The method returns true only when errors is still zero. If output is null, a local
  /// builder is used and the caller never sees the messages.
  /// </summary>
  public override bool TryWriteItems(StringBuilder output, string prefix, ArrayList seenTitles)
  {
    int errors = 0;
    if (output == null)
      output = new StringBuilder();
    if (prefix == null)
      prefix = "";
    try
    {
      // This message starts with PatchNode.InfoPrefix, not with the caller's prefix.
      if (base.IsNodeMissing())
      {
        output.AppendLine(PatchNode.InfoPrefix + Logger.Decode("", 6));
        ++errors;
      }
      if (string.IsNullOrEmpty(this.Title()))
      {
        output.AppendLine(prefix + Logger.Decode("", 6));
        ++errors;
      }
      if (string.IsNullOrEmpty(this.Description()))
      {
        output.AppendLine(prefix + Logger.Decode("", 6) + this.Title() + Logger.Decode("", 6));
        ++errors;
      }
      if (string.IsNullOrEmpty(this.Author()))
      {
        output.AppendLine(prefix + Logger.Decode("", 6) + this.Title() + Logger.Decode("", 6));
        ++errors;
      }
      if (string.IsNullOrEmpty(this.Category()))
      {
        output.AppendLine(prefix + Logger.Decode("", 6) + this.Title() + Logger.Decode("", 6));
        ++errors;
      }
      // A timestamp is checked only when present. It must match DateFormat exactly under the
      // invariant culture, and the parser's exception message is added to the line.
      if (!string.IsNullOrEmpty(this.Timestamp()))
      {
        try
        {
          DateTime.ParseExact(this.Timestamp(), ManifestItem.DateFormat, (IFormatProvider) DateTimeFormatInfo.InvariantInfo);
        }
        catch (Exception ex)
        {
          output.AppendLine(prefix + Logger.Decode("", 6) + this.Title() + Logger.Decode("", 6) + ex.Message);
          ++errors;
        }
      }
      if (this.Size() < 0)
      {
        output.AppendLine(prefix + Logger.Decode("", 6) + this.Title() + Logger.Decode("", 6));
        ++errors;
      }
      // ArrayList.Contains uses Equals, so titles are matched exactly, case included. The first
      // item with a title is recorded, and each later item with the same title is flagged.
      if (seenTitles != null)
      {
        string str = this.Title();
        if (seenTitles.Contains(str))
        {
          output.AppendLine(prefix + Logger.Decode("", 6) + this.Title() + Logger.Decode("", 6));
          ++errors;
        }
        else
          seenTitles.Add(str);
      }
    }
    catch (Exception ex)
    {
      // An exception here skips the remaining checks and is counted as a single error.
      output.AppendLine(prefix + Logger.Decode("", 6) + ex.Message);
      ++errors;
    }
    return errors == 0;
  }

  /// <summary>
  /// This is a linear search returning the first item whose title equals the target's under a
  /// case-sensitive, culture-aware compare. Two null titles also count as equal. An item that
  /// throws, including a null array entry, is skipped.
  /// </summary>
  public static ManifestItem FindMatch(ManifestItem[] items, ManifestItem target)
  {
    if (items == null || target == null)
      return (ManifestItem) null;
    for (int index = 0; index < items.Length; ++index)
    {
      ManifestItem item = items[index];
      try
      {
        if (string.Compare(item.Title(), target.Title(), false) == 0)
          return item;
      }
      catch
      {
      }
    }
    return (ManifestItem) null;
  }

  public UpdateStatus Compare(ManifestItem other)
  {
    // State starts as Added. When there is nothing valid to compare against, it stays Added and
    // other is left unchanged.
    this.State = UpdateStatus.Added;
    if (other == null || ((PatchNode) other).IsNodeMissing())
      return this.State;
    // Evaluation stops at the first difference. Description, Author, Category, Folder and
    // HasUpdate ignore case, so "Bob" and "bob" match. Title is not among the fields compared.
    bool changed = string.Compare(this.Description(), other.Description(), true) != 0
      || string.Compare(this.Author(), other.Author(), true) != 0
      || this.IsHidden() != other.IsHidden()
      || this.Priority() != other.Priority()
      || this.Visibility() != other.Visibility()
      || this.Action() != other.Action()
      || this.IsLocked() != other.IsLocked()
      || string.Compare(this.Category(), other.Category(), true) != 0
      || string.Compare(this.Timestamp(), other.Timestamp()) != 0
      || this.Size() != other.Size()
      || string.Compare(this.Tag2(), other.Tag2(), false) != 0
      || string.Compare(this.Note(), other.Note(), false) != 0
      || this.Release() != other.Release()
      || string.Compare(this.Key(), other.Key(), false) != 0
      || this.Reply() != other.Reply()
      || string.Compare(this.Path(), other.Path()) != 0
      || string.Compare(this.Location(), other.Location(), false) != 0
      || this.Order() != other.Order()
      || string.Compare(this.Folder(), other.Folder(), true) != 0
      || string.Compare(this.HasUpdate(), other.HasUpdate(), true) != 0;
    // If every field matches, both items become Same. Otherwise this item becomes Newer and other
    // becomes Outdated.
    if (!changed)
    {
      this.State = UpdateStatus.Same;
      other.State = UpdateStatus.Same;
    }
    else
    {
      this.State = UpdateStatus.Newer;
      other.State = UpdateStatus.Outdated;
    }
    return this.State;
  }

  /// <summary>
  /// Each element is cast to ManifestItem by the foreach, so an element of another type throws
  /// InvalidCastException. Items whose base node is missing are skipped.
  /// </summary>
  public static void ReportAll(ArrayList items, bool verbose)
  {
    foreach (ManifestItem item in items)
    {
      if (!((PatchNode) item).IsNodeMissing())
        ManifestItem.Report(item, verbose);
    }
  }

  /// <summary>
  /// In verbose mode, Added, Newer, Patch and Same go to ReportFailure, and every other state goes
  /// to ReportInfo with its description. Otherwise, only Added, Newer, Patch and Deleted are
  /// printed, and other states produce nothing.
  /// </summary>
  public static void Report(ManifestItem item, bool verbose)
  {
    UpdateStatus state = item.State;
    if (verbose)
    {
      switch (state)
      {
        case UpdateStatus.Added:
        case UpdateStatus.Newer:
        case UpdateStatus.Patch:
        case UpdateStatus.Same:
          PatchNode.ReportFailure(PatchNode.InfoPrefix + Logger.Decode("", 13) + item.Title() + Logger.Decode("", 13));
          return;
      }
      PatchNode.ReportInfo(PatchNode.InfoPrefix + Logger.Decode("", 13) + item.Title() + Logger.Decode("", 13) + EnumTextExtensions.DescribeChangeState(item.State));
      return;
    }
    switch (state)
    {
      case UpdateStatus.Added:
      case UpdateStatus.Newer:
      case UpdateStatus.Patch:
      case UpdateStatus.Deleted:
        PatchNode.ReportFailure(PatchNode.InfoPrefix + Logger.Decode("", 13) + item.Title() + Logger.Decode("", 13));
        break;
    }
  }

  /// <summary>
  /// This returns null for a null parent, an empty name, a missing child or an exception. The
  /// child's trimmed text is returned, except that blank text becomes null unless allowEmpty is
  /// true.
  /// </summary>
  private static string ReadChildText(XmlNode parent, string name, bool allowEmpty)
  {
    try
    {
      if (parent == null || string.IsNullOrEmpty(name))
        return (string) null;
      XmlNode node = parent.SelectSingleNode(name);
      if (node == null)
        return (string) null;
      string str = node.InnerText.Trim();
      if (allowEmpty || !string.IsNullOrEmpty(str))
        return str;
    }
    catch
    {
    }
    return (string) null;
  }
}
