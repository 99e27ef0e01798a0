/*
 * Holds a package's name, author and version, fixed at construction; name and author have only
 * private setters, and the filename is only ever set to null. MachineInfo reads the machine name
 * from Environment on each call.
 */
using System;

public class PackageInfo
{
    private string _name;
    private string _author;
    private string _filename;
    /// <summary>
    /// Unlike name and author, the version is a public field that callers can reassign.
    /// </summary>
    public System.Version Version;
    [NonSerialized]
    internal string Note;

    public string GetName()
    {
        return _name;
    }

    private void SetName(string value)
    {
        _name = value;
    }

    public string GetAuthor()
    {
        return _author;
    }

    private void SetAuthor(string value)
    {
        _author = value;
    }

    private void SetFilename(string value)
    {
        _filename = value;
    }

    public PackageInfo(string name, string author, System.Version version)
    {
        SetName(name);
        SetAuthor(author);
        // The filename starts as null.
        SetFilename(null);
        Version = version;
    }
}

public static class MachineInfo
{
    [NonSerialized]
    internal static string HostName;

    public static string GetHostName()
    {
        return Environment.MachineName;
    }
}
