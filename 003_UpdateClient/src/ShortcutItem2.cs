/*
 * Resolves, checks, writes and deletes a Windows shortcut file described by an XML node.
 * LogAtLevelG must run first: it stores its argument as the hotkey value and fills the folder,
 * target, icon, working and shortcut path fields that every later call reads. Create(true) checks
 * those fields, Discard saves a shortcut from them through WSH, LogAtLevelD compares an existing
 * file against them, and IsEmpty deletes the file. Several members hide base members with the same
 * name, so this.X() and base.X() can return different things.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using IWshRuntimeLibrary;
using UtilityCommon.Shell;

public class ShortcutItem2 : ShortcutItem
{
  /// <summary>
  /// Stays null until LogAtLevelG stores its argument here; this.Hotkey() returns this value, while
  /// base.Hotkey() returns the base class's own value.
  /// </summary>
  private string hotkey = (string) null;
  private string folderPath;
  private string targetPath;
  private string workingPath;
  private string iconPath;
  private string shortcutPath;
  [NonSerialized]
  internal string cachedValue;

  public ShortcutItem2(XmlNode A_0)
    : base(A_0)
  {
    this.SetHotkey((string) null);
  }

  /// <summary>
  /// Hides base.Access(), which returns the access type; this version returns the same object typed
  /// as the base class.
  /// </summary>
  public new ShortcutItem Access()
  {
    return (ShortcutItem) this;
  }

  /// <summary>
  /// Returns an empty array for a null or empty list; otherwise returns one item per node, in list
  /// order.
  /// </summary>
  public static ShortcutItem2[] LoadAll(XmlNodeList A_0)
  {
    int index = 0;
    ShortcutItem2[] dyArray = new ShortcutItem2[0];
    if (A_0 != null && 0 < A_0.Count)
    {
      dyArray = new ShortcutItem2[A_0.Count];
      while (index < A_0.Count)
      {
        dyArray[index] = new ShortcutItem2(A_0[index]);
        ++index;
      }
    }
    return dyArray;
  }

  /// <summary>
  /// Returns an empty array for null or empty input; each element is passed through Access() with
  /// its position kept.
  /// </summary>
  public static ShortcutItem[] ToBaseArray(ShortcutItem2[] A_0)
  {
    int index = 0;
    ShortcutItem[] dlArray = new ShortcutItem[0];
    if (A_0 != null && 0 < A_0.Length)
    {
      dlArray = new ShortcutItem[A_0.Length];
      while (index < A_0.Length)
      {
        dlArray[index] = A_0[index].Access();
        ++index;
      }
    }
    return dlArray;
  }

  public new string Hotkey() => this.hotkey;

  private void SetHotkey(string A_0) => this.hotkey = A_0;

  /// <summary>
  /// Personal access takes the Roaming folder for non-StartMenu shortcuts, or a base.Hotkey()
  /// subfolder of the Music folder kind for StartMenu. Any other access, or an exception in that
  /// branch, falls through to the shared Desktop or Start Menu locations.
  /// </summary>
  private string GetFolderPath()
  {
    try
    {
      if (base.Access() == ShortcutItem.eAccessType.Personal)
      {
        if (this.Shortcut() != ShortcutItem.eShortcutType.StartMenu)
          return PathResolver.GetFolderByKind(PathResolver.FolderKind.Roaming);
        return System.IO.Path.Combine(PathResolver.GetFolderByKind(PathResolver.FolderKind.Music), base.Hotkey());
      }
    }
    catch
    {
    }
    if (this.Shortcut() != ShortcutItem.eShortcutType.StartMenu)
      return PathResolver.ResolveFolder(Environment.SpecialFolder.Desktop);
    return System.IO.Path.Combine(PathResolver.ResolveFolder(Environment.SpecialFolder.StartMenu), System.IO.Path.Combine("\u007F⁘‽‪Ệ⃲≽Ẩ‡ể", base.Hotkey()));
  }

  /// <summary>
  /// True only when all five resolved path fields are non-empty, so it is false before LogAtLevelG
  /// has succeeded.
  /// </summary>
  public new bool Tooltip()
  {
    if (string.IsNullOrEmpty(this.folderPath))
      return false;
    if (string.IsNullOrEmpty(this.targetPath))
      return false;
    if (string.IsNullOrEmpty(this.iconPath))
      return false;
    if (string.IsNullOrEmpty(this.workingPath))
      return false;
    if (string.IsNullOrEmpty(this.shortcutPath))
      return false;
    return true;
  }

  /// <summary>
  /// Returns false if any step throws. Fields assigned before the failure keep their new values,
  /// and the rest keep their old ones.
  /// </summary>
  public bool LogAtLevelG(string A_0)
  {
    bool flag = true;
    this.SetHotkey(A_0);
    try
    {
      this.folderPath = this.GetFolderPath();
      if (!base.IsEmpty() && PathResolver.ContainsMarker(this.folderPath))
        this.folderPath = PathResolver.ExpandVariables(this.folderPath);
      // targetPath is built from base.Icon() and iconPath from Path(), in that pairing. Token
      // expansion uses the hotkey value stored two lines above.
      this.targetPath = PathTokens.ExpandTokens(base.Icon(), this.Hotkey());
      this.iconPath = PathTokens.ExpandTokens(this.Path(), this.Hotkey());
      this.workingPath = PathTokens.ExpandTokens(base.WorkingDirectory(), this.Hotkey());
      // Built from folderPath after folderPath has been expanded, and then expanded again below if
      // it still contains a marker.
      this.shortcutPath = System.IO.Path.Combine(this.folderPath, this.Title());
      // Marker expansion of the four paths runs only when base.IsEmpty() is false, the same test
      // used for folderPath above.
      if (!base.IsEmpty())
      {
        if (PathResolver.ContainsMarker(this.targetPath))
          this.targetPath = PathResolver.ExpandVariables(this.targetPath);
        if (PathResolver.ContainsMarker(this.iconPath))
          this.iconPath = PathResolver.ExpandVariables(this.iconPath);
        if (PathResolver.ContainsMarker(this.workingPath))
          this.workingPath = PathResolver.ExpandVariables(this.workingPath);
        if (PathResolver.ContainsMarker(this.shortcutPath))
          this.shortcutPath = PathResolver.ExpandVariables(this.shortcutPath);
      }
    }
    catch
    {
      flag = false;
    }
    return flag;
  }

  /// <summary>
  /// base.TryAppend writes its failure text into the builder, and that text becomes the exception
  /// message. With false, only that base check runs.
  /// </summary>
  public void Create(bool A_0)
  {
    StringBuilder stringBuilder = new StringBuilder();
    if (!base.TryAppend(stringBuilder, (string) null))
      throw new Exception(stringBuilder.ToString());
    if (!A_0)
      return;
    // The hotkey and four paths are checked, but folderPath is not.
    if (string.IsNullOrEmpty(this.Hotkey()))
      throw new Exception("\u007F⁘‽‪Ệ⃲≽Ẩ‡ể" + this.Title() + "\u007F⁘‽‪Ệ⃲≽Ẩ‡ể");
    if (string.IsNullOrEmpty(this.shortcutPath))
      throw new Exception("\u007F⁘‽‪Ệ⃲≽Ẩ‡ể" + this.Title() + "\u007F⁘‽‪Ệ⃲≽Ẩ‡ể");
    if (string.IsNullOrEmpty(this.iconPath))
      throw new Exception("\u007F⁘‽‪Ệ⃲≽Ẩ‡ể" + this.Title() + "\u007F⁘‽‪Ệ⃲≽Ẩ‡ể");
    if (string.IsNullOrEmpty(this.targetPath))
      throw new Exception("\u007F⁘‽‪Ệ⃲≽Ẩ‡ể" + this.Title() + "\u007F⁘‽‪Ệ⃲≽Ẩ‡ể");
    if (string.IsNullOrEmpty(this.workingPath))
      throw new Exception("\u007F⁘‽‪Ệ⃲≽Ẩ‡ể" + this.Title() + "\u007F⁘‽‪Ệ⃲≽Ẩ‡ể");
  }

  /// <summary>
  /// Returns the user account only for a Personal Desktop shortcut; every other combination gets
  /// the admin account, which is created first in all cases.
  /// </summary>
  public new UserAccount WorkingDirectory()
  {
    UserAccount userAccount = UserAccount.CreateAdmin();
    if (base.Access() == ShortcutItem.eAccessType.Personal && this.Shortcut() == ShortcutItem.eShortcutType.Desktop)
      return UserAccount.CreateUser();
    return userAccount;
  }

  public new ItemKind2 Node()
  {
    return this.LogAtLevelD("");
  }

  /// <summary>
  /// A_0 is prepended to every log line. A missing file gives b. Any exception reaching the outer
  /// catch, including a failed Create(true) check, is logged and gives a.
  /// </summary>
  public ItemKind2 LogAtLevelD(string A_0)
  {
    WshShell wshShell;
    IWshShortcut iwshShortcut;
    bool flag1;
    bool flag2;
    bool flag3;
    bool flag4;
    if (A_0 == null)
      A_0 = "";
    wshShell = (WshShell) null;
    iwshShortcut = (IWshShortcut) null;
    try
    {
      if (!System.IO.File.Exists(this.shortcutPath))
        return ItemKind2.b;
      this.Create(true);
      flag1 = false;
      ShellLink shellLink = (ShellLink) null;
      try
      {
        try
        {
          shellLink = new ShellLink();
          shellLink.Load(this.shortcutPath);
          // flag1 is set when the file's RunAsUser bit equals base.IsReady(). A load failure is
          // logged and leaves flag1 false.
          bool runAsUser = (shellLink.Flags & ShellLinkFlags.RunAsUser) == ShellLinkFlags.RunAsUser;
          if (base.IsReady() == runAsUser)
            flag1 = true;
        }
        catch (Exception ex)
        {
          ConfigNode.LogAtLevelH(A_0 + ConfigNode.FirstKey + "\u007F⁘‽‪Ệ⃲≽Ẩ‡ể");
          ConfigNode.LogAtLevelH(A_0 + ConfigNode.FirstKey + ExceptionFormatter.Describe(ex, "\u007F⁘‽‪Ệ⃲≽Ẩ‡ể"));
        }
      }
      finally
      {
        if (shellLink != null)
          shellLink.Dispose();
      }
      // Waits 250 ms after the ShellLink is disposed, before the same file is opened through WSH.
      Thread.Sleep(250);
      wshShell = new WshShellClass();
      iwshShortcut = (IWshShortcut) wshShell.CreateShortcut(this.shortcutPath);
      if (iwshShortcut == null)
      {
        ConfigNode.LogAtLevelH(A_0 + ConfigNode.FirstKey + "\u007F⁘‽‪Ệ⃲≽Ẩ‡ể");
        return ItemKind2.a;
      }
      flag2 = true;
      flag3 = false;
      flag4 = false;
      // flag2 requires the arguments (null treated as empty), description, full name and window
      // style to match. These comparisons are case-sensitive.
      if (string.Compare(base.Tooltip() ?? "", iwshShortcut.Arguments) != 0
          || this.Description().CompareTo(iwshShortcut.Description) != 0
          || this.shortcutPath.CompareTo(iwshShortcut.FullName) != 0
          || (int) base.Node() != iwshShortcut.WindowStyle)
        flag2 = false;
      // Target paths are compared without regard to case. If they differ and either contains the
      // marker string, both are compared again in DirectoryInfo's normalized form, and any
      // exception leaves flag3 false.
      if (string.Compare(this.targetPath, iwshShortcut.TargetPath, true) == 0)
      {
        flag3 = true;
      }
      else
      {
        try
        {
          if (this.targetPath.Contains("\u007F⁘‽‪Ệ⃲≽Ẩ‡ể") || iwshShortcut.TargetPath.Contains("\u007F⁘‽‪Ệ⃲≽Ẩ‡ể"))
          {
            DirectoryInfo directoryInfo1 = new DirectoryInfo(this.targetPath);
            DirectoryInfo directoryInfo2 = new DirectoryInfo(iwshShortcut.TargetPath);
            if (string.Compare(directoryInfo1.FullName, directoryInfo2.FullName, true) == 0)
              flag3 = true;
          }
        }
        catch
        {
        }
      }
      // The working directory uses the same two-stage comparison as the target, with the result in
      // flag4.
      if (string.Compare(this.workingPath, iwshShortcut.WorkingDirectory, true) == 0)
      {
        flag4 = true;
      }
      else
      {
        try
        {
          if (this.workingPath.Contains("\u007F⁘‽‪Ệ⃲≽Ẩ‡ể") || iwshShortcut.WorkingDirectory.Contains("\u007F⁘‽‪Ệ⃲≽Ẩ‡ể"))
          {
            DirectoryInfo directoryInfo1 = new DirectoryInfo(this.workingPath);
            DirectoryInfo directoryInfo2 = new DirectoryInfo(iwshShortcut.WorkingDirectory);
            if (string.Compare(directoryInfo1.FullName, directoryInfo2.FullName, true) == 0)
              flag4 = true;
          }
        }
        catch
        {
        }
      }
      // All four checks passing gives d, at least one gives c, and none gives b. For example, a
      // matching RunAsUser bit and target with a changed description gives c.
      if (flag1 && flag2 && flag3 && flag4)
        return ItemKind2.d;
      if (flag1 || flag2 || flag3 || flag4)
        return ItemKind2.c;
      return ItemKind2.b;
    }
    catch (Exception ex)
    {
      ConfigNode.LogAtLevelH(A_0 + ConfigNode.FirstKey + "\u007F⁘‽‪Ệ⃲≽Ẩ‡ể");
      ConfigNode.LogAtLevelH(A_0 + ConfigNode.FirstKey + ExceptionFormatter.Describe(ex, "\u007F⁘‽‪Ệ⃲≽Ẩ‡ể"));
      return ItemKind2.a;
    }
    finally
    {
      iwshShortcut = (IWshShortcut) null;
      wshShell = (WshShell) null;
    }
  }

  public new bool IsReady()
  {
    return this.Discard("");
  }

  /// <summary>
  /// Returns true only if every step succeeds, including setting the RunAsUser bit when it is
  /// needed. Any failure is logged with the A_0 prefix and returns false.
  /// </summary>
  public bool Discard(string A_0)
  {
    if (A_0 == null)
      A_0 = "";
    bool flag = false;
    string str = "";
    try
    {
      string path = this.shortcutPath;
      // The existing file is deleted before Create(true) validates the fields, so a failed
      // validation leaves no shortcut on disk.
      if (System.IO.File.Exists(path))
      {
        System.IO.File.Delete(path);
        str = "\u007F⁘‽‪Ệ⃲≽Ẩ‡ể";
      }
      ConfigNode.LogAtLevelA(A_0 + ConfigNode.FirstKey + str + "\u007F⁘‽‪Ệ⃲≽Ẩ‡ể" + this.Description());
      ConfigNode.LogAtLevelA(A_0 + ConfigNode.SecondKey + "\u007F⁘‽‪Ệ⃲≽Ẩ‡ể" + this.shortcutPath);
      this.Create(true);
      // A failure to create the folder is rethrown with the folder path in the message.
      if (!Directory.Exists(this.folderPath))
      {
        try
        {
          Directory.CreateDirectory(this.folderPath);
        }
        catch
        {
          throw new Exception("\u007F⁘‽‪Ệ⃲≽Ẩ‡ể" + this.folderPath);
        }
      }
      WshShellClass wshShellClass = new WshShellClass();
      IWshShortcut shortcut = (IWshShortcut) wshShellClass.CreateShortcut(path);
      if (shortcut == null)
        throw new Exception("\u007F⁘‽‪Ệ⃲≽Ẩ‡ể");
      // A null base.Tooltip() value is written as empty arguments, matching how LogAtLevelD
      // compares them.
      shortcut.Arguments = base.Tooltip() == null ? "" : base.Tooltip();
      shortcut.Description = this.Description();
      shortcut.IconLocation = this.iconPath;
      shortcut.RelativePath = (string) null;
      shortcut.TargetPath = this.targetPath;
      shortcut.WindowStyle = (int) base.Node();
      shortcut.WorkingDirectory = this.workingPath;
      shortcut.Save();
      // WSH cannot set the RunAsUser bit, so after saving, the file is reloaded through ShellLink
      // after a 250 ms wait and saved again with the bit added.
      if (base.IsReady())
      {
        try
        {
          ConfigNode.LogAtLevelA(A_0 + ConfigNode.SecondKey + "\u007F⁘‽‪Ệ⃲≽Ẩ‡ể");
          Thread.Sleep(250);
          ShellLink shellLink = new ShellLink();
          shellLink.Load(path);
          shellLink.Flags |= ShellLinkFlags.RunAsUser;
          shellLink.Save(path);
        }
        catch (Exception ex)
        {
          throw new Exception("\u007F⁘‽‪Ệ⃲≽Ẩ‡ể" + ex.Message, ex);
        }
      }
      flag = true;
    }
    catch (Exception ex)
    {
      ConfigNode.LogAtLevelH(A_0 + ConfigNode.SecondKey + ex.Message);
      ConfigNode.LogAtLevelH(A_0 + ConfigNode.SecondKey + ExceptionFormatter.Describe(ex, "\u007F⁘‽‪Ệ⃲≽Ẩ‡ể"));
    }
    return flag;
  }

  /// <summary>
  /// Returns false without touching the disk if the paths were never resolved. A missing file still
  /// counts as success.
  /// </summary>
  public new bool IsEmpty()
  {
    try
    {
      if (string.IsNullOrEmpty(this.folderPath) || string.IsNullOrEmpty(this.shortcutPath))
        return false;
      string path = this.shortcutPath;
      if (System.IO.File.Exists(path))
        System.IO.File.Delete(path);
      try
      {
        // For Start Menu shortcuts, the folder is removed once it holds no entries, and errors
        // while doing so are ignored. A failed file delete is logged and returns false.
        if (this.Shortcut() == ShortcutItem.eShortcutType.StartMenu)
        {
          if (Directory.GetFileSystemEntries(this.folderPath).Length == 0)
            DirectoryHelper.DeleteDirectory(this.folderPath, false);
        }
      }
      catch
      {
      }
      return true;
    }
    catch (Exception ex)
    {
      ConfigNode.LogAtLevelH(ConfigNode.FirstKey + "\u007F⁘‽‪Ệ⃲≽Ẩ‡ể" + this.Title());
      ConfigNode.LogAtLevelH(ConfigNode.SecondKey + ex.Message);
    }
    return false;
  }
}
