/*
 * Holds one item's title, description, offset, key, revision and result code. The constructor and
 * Reset both blank the fields and set Revision to -1. Reset takes the result code from its caller
 * and draws Key from a different Localizer entry.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.Data;

public class ItemRecord
{
    public string Title;
    public string Description;
    public Int64 Offset;
    public string Key;
    public Int64 Revision;
    public ErrorCode2 Result;

    [NonSerialized]
    internal String Tag;

    public ItemRecord()
    {
        Title = "";
        Description = "";
        Offset = 0;
        Key = Localizer.GetString("", 19);
        Revision = -1;
        Result = ErrorCode2.Unknown;
    }

    public void Reset(ErrorCode2 type)
    {
        Title = "";
        Description = "";
        Offset = 0;
        Key = Localizer.GetString("", 0);
        Revision = -1;
        Result = type;
    }
}
