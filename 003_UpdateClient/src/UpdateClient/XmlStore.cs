using System.Data;

// The update server lists: the XML data set the update service exported for a group, read from the group's
// address (a file or URL); ResourceCache picks the group's and name's rows.
public static class XmlStore
{
	public static DataSet ExportFilteredSchema(string group, string name)
	{
		DataSet set = new DataSet();
		set.ReadXml(group);
		return set;
	}
}
