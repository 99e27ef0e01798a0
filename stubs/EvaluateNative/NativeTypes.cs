// Stands in for the native classes of the C++/CLI assembly EvaluateWrapper (built by MSVC), in the sizes the
// managed half uses: an M* object keeps at offset 4 an MObject, an int that is a GCHandle of its managed object.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
public struct CObject
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct WEvaluate
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct MObject
{
    internal int handle;
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct MXmlDocument
{
}
