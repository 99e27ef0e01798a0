/// <summary>
/// Callback signatures for page, status and page-entry events, plus a predicate over an XML node
/// and a name.
/// </summary>
public delegate void NameHolder(object sender, PageEventArgs e);

public delegate void NoteHolder(object sender, StatusEventArgs e);

public delegate bool ValueHolder(System.Xml.XmlNode root, string name);

public delegate void TextHolder(object sender, PageEntry entry);

internal sealed class LabelHolder
{
}
