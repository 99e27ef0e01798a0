/*
 * Builds a DataSet from an XML node and falls back to a default when that fails. The constructor
 * reads through XmlValueReader and keeps the result only if the node has an element and the read
 * returns non-null. Any exception is swallowed, and a still-null Data triggers
 * CreateDefaultDataSet, which adds three empty tables named by the static name fields and Label.
 */
using System.Data;
using System.Xml;

public class XmlDataSetLoader : DataSetBase {
    private static readonly string DataTableName;

    private static readonly string HeaderTableName;

    public override string Label {
        get {
            return Logger.Decode("", 8);
        }
    }

    public static XmlDataSetLoader Create(XmlNode node, bool isLoaded) {
        return new XmlDataSetLoader(node, isLoaded);
    }

    private XmlDataSetLoader(XmlNode node, bool isLoaded) {
        this.IsLoaded = isLoaded;
        // Clearing Data first lets the later null check catch every skipped, empty or failed read.
        this.Data = null;
        try {
            if (node != null) {
                XmlValueReader xmlDataSetNode = new XmlValueReader(node);
                if (xmlDataSetNode.HasElement()) {
                    DataSet ds = xmlDataSetNode.ReadDataSet();
                    if (ds != null) {
                        this.Data = ds;
                    }
                }
            }
        } catch {
        }

        if (this.Data == null) {
            this.Data = this.CreateDefaultDataSet();
        }
    }

    private DataSet CreateDefaultDataSet() {
        DataSet dataSet = new DataSet();
        try {
            DataTable dsDataTable = new DataTable(DataTableName);
            DataTable dshDataTable = new DataTable(HeaderTableName);
            DataTable dssDataTable = new DataTable(this.Label);
            dataSet.Tables.Add(dsDataTable);
            dataSet.Tables.Add(dshDataTable);
            dataSet.Tables.Add(dssDataTable);
        } catch {
            return dataSet;
        }
        return dataSet;
    }

    /// <summary>
    /// Runs before any instance is built, so both table names are set before CreateDefaultDataSet
    /// reads them.
    /// </summary>
    static XmlDataSetLoader() {
        DataTableName = Logger.Decode("", 12);
        HeaderTableName = Logger.Decode("", 12);
    }
}
