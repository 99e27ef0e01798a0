/*
 * Listens to the events of a DataTable that a native MDataTable block points to, and lets callers
 * mute and restore that listening. The constructor binds nine delegates, builds a listener
 * collection and registers itself in a static map keyed by the table, where getHandler looks it
 * up. Nothing is attached until Start. After that, PushQuiet and PopQuiet nest, and Enable is the
 * one place that adds or removes all nine delegates.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using vc.cppcli.modopts;
using System.Data;

unsafe internal partial class DataTableEventHandler
{
    /// <summary>
    /// Shared by every instance; it holds at most one handler per table, namely the first one
    /// constructed for it.
    /// </summary>
    private static Dictionary<DataTable, DataTableEventHandler> oDictionary = 
                        new Dictionary<DataTable, DataTableEventHandler>();
    private MDataTable* mDataTable;

    bool bIsListening;
    int iQuietCount;
    /// <summary>
    /// Set only by Start; until then Enable does nothing, so no event is attached before Start.
    /// </summary>
    bool bStarted;

    DataColumnChangeEventHandler hColumnChanged;
    DataColumnChangeEventHandler hColumnChanging;

    DataRowChangeEventHandler hRowChanged;
    DataRowChangeEventHandler hRowChanging;

    DataRowChangeEventHandler hRowDeleted;
    DataRowChangeEventHandler hRowDeleting;

    DataTableClearEventHandler hTableCleared;
    DataTableClearEventHandler hTableClearing;

    DataTableNewRowEventHandler hTableNewRow;

    public DataTableListenerCollection* pListeners;

    /// <summary>
    /// Returns null when no handler was registered for this table.
    /// </summary>
    public static DataTableEventHandler getHandler(DataTable doc)
    {
        if (oDictionary.ContainsKey(doc))
        {
            return oDictionary[doc];
        }
        return null;
    }

    /// <summary>
    /// Address 4 bytes past the start of the MDataTable block, where the table's handle value is
    /// stored.
    /// </summary>
    private MObject* pManagedObject
    {
        get { return (MObject*)((byte*)mDataTable + 4); }
    }

    /// <summary>
    /// Reads the 32-bit value at pManagedObject, turns it into a GCHandle and returns its target,
    /// reading it again on every use.
    /// </summary>
    private DataTable TopManaged
    {
        get { return (DataTable)GCHandle.FromIntPtr((IntPtr)(*(int*)pManagedObject)).Target; }
    }


    public DataTableEventHandler(MDataTable* dom)
    {
        mDataTable = dom;
        bIsListening = false;

        hColumnChanged = new DataColumnChangeEventHandler(ColumnChanged);
        hColumnChanging = new DataColumnChangeEventHandler(ColumnChanging);
        hRowChanged = new DataRowChangeEventHandler(RowChanged);
        hRowChanging = new DataRowChangeEventHandler(RowChanging);
        hRowDeleted = new DataRowChangeEventHandler(RowDeleted);
        hRowDeleting = new DataRowChangeEventHandler(RowDeleting);
        hTableCleared = new DataTableClearEventHandler(TableCleared);
        hTableClearing = new DataTableClearEventHandler(TableClearing);
        hTableNewRow = new DataTableNewRowEventHandler(TableNewRow);

        pListeners = null;
        // If Module1.fq throws, bConstructed stays false, so the finally block frees the 28-byte
        // block before the exception propagates. A null block leaves pListeners null.
        DataTableListenerCollection* pNew = (DataTableListenerCollection*)Module1.@new(28u);
        bool bConstructed = false;
        try
        {
            if (pNew != null)
            {
                pListeners = Module1.fq(pNew);
            }
            bConstructed = true;
        }
        finally
        {
            if (!bConstructed)
            {
                Module1.delete((void*)pNew, 28u);
            }
        }

        // Registers only when the pointer is non-null and Module1.gh returns false. A table that
        // already has a handler keeps that handler.
        if (mDataTable != null && !Module1.gh(pManagedObject))
        {
            DataTable n = TopManaged;
            if (!oDictionary.ContainsKey(n))
            {
                oDictionary[n] = this;
            }
        }
    }

    /// <summary>
    /// Only the outermost call detaches. For example, Push, Push, Pop leaves the count at 1 with
    /// events still off.
    /// </summary>
    public void PushQuiet()
    {
        if (iQuietCount == 0)
        {
            Enable(false);
        }
        iQuietCount++;
    }

    /// <summary>
    /// Must pair with PushQuiet, because only the step back to zero reattaches. An unmatched call
    /// takes the count to -1, and the next PushQuiet then does not detach.
    /// </summary>
    public void PopQuiet()
    {
        iQuietCount--;

        if (iQuietCount == 0)
        {
            Enable(true);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsEnabled()
    {
        return bIsListening;
    }

    /// <summary>
    /// If PushQuiet ran first, attaching waits for the matching PopQuiet.
    /// </summary>
    public void Start()
    {
        bStarted = true;
        if (iQuietCount == 0)
        {
            Enable(true);
        }
    }

    private void Enable([MarshalAs(UnmanagedType.U1)] bool b)
    {
        bool bEventHandlerStarted = true;

        if (mDataTable != null && !Module1.gh(pManagedObject) &&
            bStarted == bEventHandlerStarted)
        {
            if (b == false)
            { // disable events
                // Removing only while attached, and adding only while detached, keeps exactly one
                // subscription per event however often Enable is called.
                if (bIsListening == true)
                {
                    TopManaged.ColumnChanged -= hColumnChanged;
                    TopManaged.ColumnChanging -= hColumnChanging;
                    TopManaged.RowChanged -= hRowChanged;
                    TopManaged.RowChanging -= hRowChanging;
                    TopManaged.RowDeleted -= hRowDeleted;
                    TopManaged.RowDeleting -= hRowDeleting;
                    TopManaged.TableCleared -= hTableCleared;
                    TopManaged.TableClearing -= hTableClearing;
                    TopManaged.TableNewRow -= hTableNewRow;
                }
            }
            else if (b == true)
            { // enable events
                if (!bIsListening)
                {
                    TopManaged.ColumnChanged += hColumnChanged;
                    TopManaged.ColumnChanging += hColumnChanging;
                    TopManaged.RowChanged += hRowChanged;
                    TopManaged.RowChanging += hRowChanging;
                    TopManaged.RowDeleted += hRowDeleted;
                    TopManaged.RowDeleting += hRowDeleting;
                    TopManaged.TableCleared += hTableCleared;
                    TopManaged.TableClearing += hTableClearing;
                    TopManaged.TableNewRow += hTableNewRow;
                }
            }
            // Reached only when the guard above passed; otherwise bIsListening keeps its old
            // value.
            bIsListening = b;
        }
    }
}
