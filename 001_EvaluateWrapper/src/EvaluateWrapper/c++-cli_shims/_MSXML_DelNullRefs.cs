/*
 * Declares five native structs whose Destruct methods release them. The four 4-byte types cast
 * their pointer to MObject* and pass it to Module1.gg. The 12-byte MDataTable instead passes its
 * pointer to Module1.fp.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
unsafe internal struct MXmlNode
{
    [SpecialName]
    unsafe public static void Destruct(MXmlNode* unnamed)
    {
        Module1.gg((MObject*)unnamed);
    }
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
unsafe internal struct MXmlAttribute
{
    [SpecialName]
    unsafe public static void Destruct(MXmlAttribute* unnamed)
    {
        Module1.gg((MObject*)unnamed);
    }
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
unsafe internal struct MXmlElement
{
    [SpecialName]
    unsafe public static void Destruct(MXmlElement* unnamed)
    {
        Module1.gg((MObject*)unnamed);
    }
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
unsafe internal struct MDataRow
{
    [SpecialName]
    unsafe public static void Destruct(MDataRow* unnamed)
    {
        Module1.gg((MObject*)unnamed);
    }
}

/// <summary>
/// Twelve bytes in size. DataTableEventHandler reads a handle value at byte offset 4 of this
/// struct.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
unsafe internal struct MDataTable
{
    [SpecialName]
    unsafe public static void Destruct(MDataTable* unnamed)
    {
        Module1.fp(unnamed);
    }
}
