using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using vc.cppcli.modopts;

/// <summary>
/// Holds the native WEvaluate pointer; Dispose and the finalizer both release it through the same
/// path.
/// </summary>
unsafe public class UEvaluate : IDisposable
{
    private WEvaluate* pEv;

    ~UEvaluate()
    {
        this.Dispose(false);
    }

    private void DestructObject()
    {
        this.DestructInObjectReferences();
    }

    private void DestructInObjectReferences()
    {
        // Setting pEv to null afterwards makes any later call do nothing.
        WEvaluate* pOld = pEv;
        if (pOld != null)
        {
            Module1.la(pOld);
            Module1.delete((void*)pOld, 8u);
        }
        pEv = null;
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing == true)
        {
            //Null out the references, removing our reference to the cpp object
            this.DestructInObjectReferences();
        }
        else
        {
            this.DestructInObjectReferences();
        }
    }

    public void Dispose()
    {
        this.Dispose(true);
        System.GC.SuppressFinalize(this);
        // Keeps the object reachable until the release above has finished.
        System.GC.KeepAlive(this);
    }
}
