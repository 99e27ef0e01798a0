using System.Runtime.InteropServices;
using vc.cppcli.modopts;

/// <summary>
/// Nothing in this class frees the pointer. isNull is true after the parameterless constructor.
/// </summary>
unsafe public class UObject
{
    private CObject* obj;

    public UObject(CObject* obj)
    {
        this.obj = obj;
    }

    public UObject()
    {
        this.obj = null;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public bool isNull()
    {
        return this.obj == null;
    }

    public CObject* getCppObject()
    {
        return obj;
    }
}
