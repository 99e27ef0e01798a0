/*
 * Declares the 4-byte native struct ATL.p. Its Destruct method only passes the pointer on to
 * Module1.kp.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct p
    {
        [SpecialName]
        unsafe public static void Destruct(ATL.p* unnamed)
        {
            Module1.kp(unnamed);
        }
    }
}
