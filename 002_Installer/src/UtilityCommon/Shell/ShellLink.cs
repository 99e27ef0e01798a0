using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace UtilityCommon.Shell
{
  // A shell link (.lnk) through the shell's ShellLink COM object (Windows only): loaded, its flags read or
  // changed, saved.
  public class ShellLink : IDisposable
  {
    [ComImport]
    [Guid("00021401-0000-0000-C000-000000000046")]
    private class ShellLinkObject
    {
    }

    private object link = new ShellLinkObject();

    public ShellLinkFlags Flags
    {
      get
      {
        uint flags;
        ((IShellLinkDataList)link).GetFlags(out flags);
        return (ShellLinkFlags)flags;
      }
      set
      {
        ((IShellLinkDataList)link).SetFlags((uint)value);
      }
    }

    public void Load(string path)
    {
      ((IPersistFile)link).Load(path, 0);
    }

    public void Save(string path)
    {
      ((IPersistFile)link).Save(path, true);
    }

    public void Dispose()
    {
      if (link != null)
      {
        Marshal.ReleaseComObject(link);
        link = null;
      }
    }
  }
}
