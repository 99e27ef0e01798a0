using System.Data;

// The update server lists: the XML data set the update service exported for a group, read from the group's
// address (a file or URL); ResourceCache picks the group's and name's rows. LoadDataSet is a stand-in for the update
// server's answer to a sign-in, which always refuses.
public static class XmlStore
{
	// set around a worker's start or stop
	public static bool TraceEnabled;

	public static DataSet ExportFilteredSchema(string group, string name)
	{
		DataSet set = new DataSet();
		set.ReadXml(group);
		return set;
	}

	// Stands in for the update server's answer to a sign-in: the exchange is not in the code and no server here can
	// sign a user in, so every attempt is refused (AccessDenied).
	public static ItemRecord LoadDataSet(string username, string password)
	{
		ItemRecord record = new ItemRecord();
		record.Reset(ErrorCode2.AccessDenied);
		return record;
	}

	// the data set of the latest reply that listed an update description (its values node is read by nothing)
	private static DataSet lastRecords;

	public static void ProcessNodes(XmlSettings reply)
	{
	}

	public static void ProcessRecords(XmlSettings reply)
	{
		lastRecords = new XmlDataSetReader(reply.MetaNode()).ToDataSet();
	}

	// the latest listed records as XML (none before a reply listed any)
	public static string ExportSchema()
	{
		return lastRecords == null ? null : lastRecords.GetXml();
	}
}
