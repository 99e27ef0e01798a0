// Stands in for Module1, the native half of the C++/CLI assembly EvaluateWrapper (its global functions,
// built by MSVC): the native heap, and the constructors and destructors of the native types it calls.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

unsafe internal static class Module1
{
    // blocks of the native heap in use
    internal static int Blocks;

    // operator new
    internal static void* @new(uint size)
    {
        Interlocked.Increment(ref Blocks);
        return (void*)Marshal.AllocHGlobal((int)size);
    }

    // operator delete
    internal static void delete(void* p, uint size)
    {
        if (p != null)
        {
            Interlocked.Decrement(ref Blocks);
            Marshal.FreeHGlobal((IntPtr)p);
        }
    }

    // WEvaluate::~WEvaluate
    internal static void la(WEvaluate* p)
    {
        *p = default(WEvaluate);
    }

    // DataTableListenerCollection::DataTableListenerCollection
    internal static DataTableListenerCollection* fq(DataTableListenerCollection* p)
    {
        *p = default(DataTableListenerCollection);
        p->hHeard = (int)GCHandle.ToIntPtr(GCHandle.Alloc(new List<string>()));
        return p;
    }

    // NodeListenerCollection::NodeListenerCollection
    internal static NodeListenerCollection* gw(NodeListenerCollection* p)
    {
        *p = default(NodeListenerCollection);
        p->hHeard = (int)GCHandle.ToIntPtr(GCHandle.Alloc(new List<string>()));
        return p;
    }

    // MObject::isNull: the slot holds no live handle
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool gh(MObject* p)
    {
        return p->handle == 0 || GCHandle.FromIntPtr((IntPtr)p->handle).Target == null;
    }

    // MObject::~MObject: frees the handle of the managed object
    internal static void gg(MObject* p)
    {
        if (p->handle != 0)
        {
            GCHandle.FromIntPtr((IntPtr)p->handle).Free();
        }
        p->handle = 0;
    }

    // MDataTable::~MDataTable
    internal static void fp(MDataTable* p)
    {
        gg((MObject*)((byte*)p + 4));
    }

    // ATL::CComPtr::~CComPtr: no COM object to release here
    internal static void kp(ATL.p* p)
    {
        *(int*)p = 0;
    }
}
