using System;

namespace UtilityCommon.Shell
{
  // The data-list flags of a shell link (SHELL_LINK_DATA_FLAGS).
  [Flags]
  public enum ShellLinkFlags : uint
  {
    RunAsUser = 0x2000,
  }
}
