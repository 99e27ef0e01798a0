/*
 * COM interop declarations for reading, adding and removing a shell link's extra data blocks and
 * for getting and setting its flags, together with bit values used when resolving links. The
 * interface derives from IUnknown with the given IID, so its methods map to vtable slots in
 * declaration order, and reordering or inserting methods would make calls land on the wrong slot.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System;
using IWshRuntimeLibrary;

namespace UtilityCommon.Shell
{
  public enum ResolveFlags
  {
    None = 0,
    NoUi = 0x1,
    AnyMatch = 0x2,
    Update = 0x4,
    NoUpdate = 0x8,
    NoSearch = 0x10,
    NoTrack = 0x20,
    NoLinkInfo = 0x40,
    InvokeMSI = 0x80,
    /// <summary>
    /// This value includes the NoUi bit, so it equals 0x101, and testing (flags &amp; NoUi) is true
    /// whenever it is set. OfferDeleteWithoutFile likewise equals 0x201.
    /// </summary>
    NoUIWithMessagePump = NoUi | 0x100,
    OfferDeleteWithoutFile = NoUi | 0x200,
    KnownFolder = 0x400,
    MachineInLocaltarget = 0x800,
    UpdateMachineAndSid = 0x1000,
  }

  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [Guid("45e2b4ae-b1c3-11d0-b92f-00a0c90312e1")]
  interface IShellLinkDataList 
  {
    /// <summary>
    /// With PreserveSig, the raw HRESULT comes back as the int result instead of being thrown, so
    /// callers of the three data-block methods must check it themselves.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig)]
    int AddDataBlock(IntPtr pDataBlock);
    [MethodImpl(MethodImplOptions.PreserveSig)]
    int CopyDataBlock(uint dwSig, out IntPtr ppDataBlock);
    [MethodImpl(MethodImplOptions.PreserveSig)]
    int RemoveDataBlock(uint dwSig);
    /// <summary>
    /// GetFlags and SetFlags lack PreserveSig, so a failing HRESULT from either surfaces as a
    /// COMException rather than a return code.
    /// </summary>
    void GetFlags(out uint pdwFlags);
    void SetFlags(uint dwFlags);
  }
}
