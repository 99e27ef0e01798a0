using System;
using System.Xml;

public class XmlNodeWrapper : ConfigEntry
{
    [NonSerialized]
    internal string RuntimeCache;

    public XmlNodeWrapper(XmlNode A_0) : base(A_0)
    {
    }

    /// <summary>
    /// Returns this same instance typed as ConfigEntry; no copy is made.
    /// </summary>
    public ConfigEntry IsNodeMissing()
    {
        return this;
    }

    public static XmlNodeWrapper[] WrapNodes(XmlNodeList A_0)
    {
        XmlNodeWrapper[] @do = new XmlNodeWrapper[0];
        // A null or empty list yields a zero-length array, so callers never receive null.
        if (A_0 == null || A_0.Count <= 0)
        {
            return @do;
        }
        @do = new XmlNodeWrapper[A_0.Count];
        for (int num2 = 0; num2 < A_0.Count; num2++)
        {
            // Each XmlNode becomes its own wrapper in the same order, so indexes match the list.
            @do[num2] = new XmlNodeWrapper(A_0[num2]);
        }
        return @do;
    }

    public static ConfigEntry[] ToBaseArray(XmlNodeWrapper[] A_0)
    {
        int @do = (A_0 != null) ? A_0.Length : 0;
        ConfigEntry[] gq = new ConfigEntry[0];
        if (A_0 == null || @do <= 0)
        {
            return gq;
        }
        gq = new ConfigEntry[@do];
        for (int gr = 0; gr < @do; gr++)
        {
            // Stores the same wrapper objects typed as the base class; a null element throws
            // NullReferenceException here.
            gq[gr] = A_0[gr].IsNodeMissing();
        }
        return gq;
    }
}
