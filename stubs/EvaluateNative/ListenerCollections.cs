// Stands in for the native listener collections of the C++/CLI assembly EvaluateWrapper (built by MSVC): the
// listeners hear each change forwarded to them; here they note its name in a managed list (Heard).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct DataTableListenerCollection
{
    internal int hHeard;

    internal List<string> Heard
    {
        get { return (List<string>)GCHandle.FromIntPtr((IntPtr)hHeard).Target; }
    }

    internal void Fire(string change)
    {
        Heard.Add(change);
    }
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct NodeListenerCollection
{
    internal int hHeard;

    internal List<string> Heard
    {
        get { return (List<string>)GCHandle.FromIntPtr((IntPtr)hHeard).Target; }
    }

    internal void Fire(string change)
    {
        Heard.Add(change);
    }
}
