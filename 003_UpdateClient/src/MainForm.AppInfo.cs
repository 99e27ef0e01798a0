/*
 * Writes diagnostic log lines about the running application: its startup and executable paths,
 * product version, assembly name and version, a set of Windows special folders and folders
 * resolved through FolderLocator, and, under a narrow environment check, the member names of many
 * enums. Each method opens its group with NotifyEmptyInfo and a header line from Localizer.b. It
 * then logs entries built as logPrefix plus a Localizer.b label plus the value. Each method passes
 * its own fixed integer key to every Localizer.b call it makes. The methods don't call one
 * another.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

public partial class MainForm : Form {
    /// <summary>
    /// Static, so logPrefix and the log helpers it uses are static as well. Each path read sits in
    /// its own try with an empty catch, so a failure skips only that entry and the later entries
    /// still run. The product version entry at the end has no guard, so an exception there leaves
    /// the method.
    /// </summary>
    private static void LogAppPaths()
{
int key = 17;
NotifyEmptyInfo();
LogInfo(Localizer.b("",key));
try {
LogInfo(logPrefix+Localizer.b("",key)+Application.StartupPath);
} catch
{
}
try {
LogInfo(logPrefix+Localizer.b("",key)+Application.ExecutablePath);
} catch
{
}
try {
// Registers a DirectoryLocation for the executable's folder with EntryRegistry and passes the
// returned value to LogWithSender as the message's sender. The folder is computed twice, once for
// the registration and once for the text. For example, an executable at C:\App\run.exe gives
// C:\App for both.
LogWithSender(EntryRegistry.Register(new DirectoryLocation(Path.GetDirectoryName(Application.ExecutablePath))),logPrefix+Localizer.b("",key)+Path.GetDirectoryName(Application.ExecutablePath));
} catch
{
}
LogInfo(logPrefix+Localizer.b("",key)+Application.ProductVersion);
}
/// <summary>
/// Instance method, unlike its neighbours. Returns before writing even the header when no executing
/// assembly is found, so the group is either complete or absent.
/// </summary>
private void LogAssemblyInfo()
{
int key = 14;
Assembly assembly = Assembly.GetExecutingAssembly();
if (assembly==null) {
return;
}
NotifyEmptyInfo();
LogInfo(Localizer.b("",key));
try {
LogInfo(logPrefix+Localizer.b("",key)+assembly.FullName);
// Fetches the executing assembly again rather than reusing the local. Version.ToString prints the
// set components, for example 1.2.0.0.
Version version = Assembly.GetExecutingAssembly().GetName().Version;
if (version!=null) {
LogInfo(logPrefix+Localizer.b("",key)+version.ToString());
}
} catch
{
}
}
/// <summary>
/// Only the Documents and Sources lookups are guarded. Their failures are logged as errors with the
/// exception message in place of the path. Any other lookup that throws ends the method, and the
/// entries after it are not written.
/// </summary>
private static void LogSpecialFolders()
{
int key = 15;
NotifyEmptyInfo();
LogInfo(Localizer.b("",key));
LogInfo(logPrefix+Localizer.b("",key)+Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
LogInfo(logPrefix+Localizer.b("",key)+Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles));
LogInfo(logPrefix+Localizer.b("",key)+Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
try {
LogInfo(logPrefix+Localizer.b("",key)+FolderLocator.ResolveFolderKind(FolderLocator.FolderKind.Documents));
} catch(Exception ex)
{
LogError(logPrefix+Localizer.b("",key)+ex.Message);
}
// Unguarded, so an exception from resolving Cache stops the rest of the list.
LogInfo(logPrefix+Localizer.b("",key)+FolderLocator.ResolveFolderKind(FolderLocator.FolderKind.Cache));
LogInfo(logPrefix+Localizer.b("",key)+FolderLocator.ResolveFolderKind(FolderLocator.FolderKind.Data));
try {
LogInfo(logPrefix+Localizer.b("",key)+FolderLocator.ResolveFolderKind(FolderLocator.FolderKind.Sources));
} catch(Exception ex)
{
LogError(logPrefix+Localizer.b("",key)+ex.Message);
}
LogInfo(logPrefix+Localizer.b("",key)+Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
LogInfo(logPrefix+Localizer.b("",key)+Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
LogInfo(logPrefix+Localizer.b("",key)+Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
LogInfo(logPrefix+Localizer.b("",key)+Environment.GetFolderPath(Environment.SpecialFolder.Personal));
LogInfo(logPrefix+Localizer.b("",key)+Environment.GetFolderPath(Environment.SpecialFolder.Personal));
LogInfo(logPrefix+Localizer.b("",key)+Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
LogInfo(logPrefix+Localizer.b("",key)+FolderLocator.ResolveFolderKind(FolderLocator.FolderKind.AppData));
LogInfo(logPrefix+Localizer.b("",key)+Environment.GetFolderPath(Environment.SpecialFolder.Programs));
LogInfo(logPrefix+Localizer.b("",key)+Environment.GetFolderPath(Environment.SpecialFolder.StartMenu));
}
/// <summary>
/// Writes verbose entries naming enum types and members, but only when three checks pass. The user
/// name, the domain name and the machine name must each equal, ignoring case, the string
/// Localizer.b returns for key 5. The current time must also be no later than the cutoff. Any
/// mismatch returns before anything is logged.
/// </summary>
private void LogEnumValues()
{
int key = 5;
// The cutoff is midnight at the start of the given day. So any moment after that midnight,
// including later the same day, already ends the method.
DateTime cutoff = new DateTime(2017, 6, 30);
if (string.Compare(Environment.UserName,Localizer.b("",key),true)!=0) {
return;
}
if (string.Compare(Environment.UserDomainName,Localizer.b("",key),true)!=0) {
return;
}
if (string.Compare(Environment.MachineName,Localizer.b("",key),true)!=0) {
return;
}
if (DateTime.Now.CompareTo(cutoff)>0) {
return;
}
// Holding each value as a boxed Enum lets one variable take values of many enum types. GetType
// then reports the actual enum type of whichever value was stored last.
Enum sample;
LogVerbose(Localizer.b("",key));
LogVerbose(Localizer.b("",key));
sample = UtilityCommon.eMethod.Install;
LogVerbose(Localizer.b("",key));
LogVerbose(Localizer.b("",key)+sample.GetType().Name);
LogVerbose(Localizer.b("",key)+UtilityCommon.eMethod.Copy.ToString());
LogVerbose(Localizer.b("",key)+UtilityCommon.eMethod.Install.ToString());
sample = ItemCategory.Ascending2;
LogVerbose(Localizer.b("",key));
LogVerbose(Localizer.b("",key)+sample.GetType().Name);
LogVerbose(Localizer.b("",key)+ItemCategory.Neutral.ToString());
LogVerbose(Localizer.b("",key)+ItemCategory.Descending.ToString());
LogVerbose(Localizer.b("",key)+ItemCategory.Default2.ToString());
LogVerbose(Localizer.b("",key)+ItemCategory.Ascending2.ToString());
LogVerbose(Localizer.b("",key)+ItemCategory.Unknown.ToString());
sample = DataKind.Unknown;
LogVerbose(Localizer.b("",key));
LogVerbose(Localizer.b("",key)+sample.GetType().Name);
LogVerbose(Localizer.b("",key)+DataKind.Binary.ToString());
LogVerbose(Localizer.b("",key)+DataKind.Number.ToString());
LogVerbose(Localizer.b("",key)+DataKind.Text.ToString());
LogVerbose(Localizer.b("",key)+DataKind.Unknown.ToString());
sample = RegistryHive2.Unknown;
LogVerbose(Localizer.b("",key));
LogVerbose(Localizer.b("",key)+sample.GetType().Name);
LogVerbose(Localizer.b("",key)+RegistryHive2.ClassesRoot.ToString());
LogVerbose(Localizer.b("",key)+RegistryHive2.CurrentConfig.ToString());
LogVerbose(Localizer.b("",key)+RegistryHive2.CurrentUser.ToString());
LogVerbose(Localizer.b("",key)+RegistryHive2.LocalMachine.ToString());
LogVerbose(Localizer.b("",key)+RegistryHive2.Unknown.ToString());
LogVerbose(Localizer.b("",key)+RegistryHive2.Users.ToString());
sample = RegistryItem.eFixed.Unknown;
LogVerbose(Localizer.b("",key));
LogVerbose(Localizer.b("",key)+sample.GetType().Name);
LogVerbose(Localizer.b("",key)+RegistryItem.eFixed.Unknown.ToString());
LogVerbose(Localizer.b("",key)+RegistryItem.eFixed.Fixed.ToString());
LogVerbose(Localizer.b("",key)+RegistryItem.eFixed.NonFixed.ToString());
sample = RegistryItem.eKind.String;
LogVerbose(Localizer.b("",key));
LogVerbose(Localizer.b("",key)+sample.GetType().Name);
LogVerbose(Localizer.b("",key)+RegistryItem.eKind.Unknown.ToString());
LogVerbose(Localizer.b("",key)+RegistryItem.eKind.String.ToString());
LogVerbose(Localizer.b("",key)+RegistryItem.eKind.ExpandString.ToString());
LogVerbose(Localizer.b("",key)+RegistryItem.eKind.DWord.ToString());
LogVerbose(Localizer.b("",key)+RegistryItem.eKind.QWord.ToString());
sample = ShortcutItem.eShortcutType.Unknown;
LogVerbose(Localizer.b("",key));
LogVerbose(Localizer.b("",key)+sample.GetType().Name);
LogVerbose(Localizer.b("",key)+ShortcutItem.eShortcutType.Desktop.ToString());
LogVerbose(Localizer.b("",key)+ShortcutItem.eShortcutType.StartMenu.ToString());
LogVerbose(Localizer.b("",key)+ShortcutItem.eShortcutType.Unknown.ToString());
sample = ShortcutItem.eAccessType.Common;
LogVerbose(Localizer.b("",key));
LogVerbose(Localizer.b("",key)+sample.GetType().Name);
LogVerbose(Localizer.b("",key)+ShortcutItem.eAccessType.Common.ToString());
LogVerbose(Localizer.b("",key)+ShortcutItem.eAccessType.Personal.ToString());
// Uses the zero value of eWindowStyle rather than a named member. GetType still reports
// eWindowStyle even if no member has the value zero.
sample = default(ShortcutItem.eWindowStyle);
LogVerbose(Localizer.b("",key));
LogVerbose(Localizer.b("",key)+sample.GetType().Name);
LogVerbose(Localizer.b("",key)+ShortcutItem.eWindowStyle.Maximized.ToString());
LogVerbose(Localizer.b("",key)+ShortcutItem.eWindowStyle.Minimized.ToString());
LogVerbose(Localizer.b("",key)+ShortcutItem.eWindowStyle.Normal.ToString());
sample = EnvVarEntry.eEnvTarget.Unknown;
LogVerbose(Localizer.b("",key));
LogVerbose(Localizer.b("",key)+sample.GetType().Name);
LogVerbose(Localizer.b("",key)+EnvVarEntry.eEnvTarget.System.ToString());
LogVerbose(Localizer.b("",key)+EnvVarEntry.eEnvTarget.Unknown.ToString());
LogVerbose(Localizer.b("",key)+EnvVarEntry.eEnvTarget.User.ToString());
sample = EnvVarEntry.eEnvType.Unknown;
LogVerbose(Localizer.b("",key));
LogVerbose(Localizer.b("",key)+sample.GetType().Name);
LogVerbose(Localizer.b("",key)+EnvVarEntry.eEnvType.Custom.ToString());
LogVerbose(Localizer.b("",key)+EnvVarEntry.eEnvType.Unknown.ToString());
LogVerbose(Localizer.b("",key)+EnvVarEntry.eEnvType.Windows.ToString());
sample = UtilityCommon.eLType.Beta;
LogVerbose(Localizer.b("",key));
LogVerbose(Localizer.b("",key)+sample.GetType().Name);
LogVerbose(Localizer.b("",key)+UtilityCommon.eLType.Beta.ToString());
LogVerbose(Localizer.b("",key)+UtilityCommon.eLType.Regular.ToString());
LogVerbose(Localizer.b("",key)+UtilityCommon.eLType.Unknown.ToString());
sample = Channel2.Unknown;
LogVerbose(Localizer.b("",key));
LogVerbose(Localizer.b("",key)+sample.GetType().Name);
// Type.ToString gives the full type name, including its namespace if it has one, whereas Name
// gives only the bare type name.
LogVerbose(Localizer.b("",key)+sample.GetType().ToString());
LogVerbose(Localizer.b("",key)+Channel2.Beta.ToString());
LogVerbose(Localizer.b("",key)+Channel2.Release.ToString());
LogVerbose(Localizer.b("",key)+Channel2.Unknown.ToString());
sample = MainForm.eSomeEnum.True;
LogVerbose(Localizer.b("",key));
LogVerbose(Localizer.b("",key)+sample.GetType().Name);
// For this nested enum the full name is written as MainForm+eSomeEnum, preceded by any namespace,
// while Name gives only eSomeEnum.
LogVerbose(Localizer.b("",key)+sample.GetType().ToString());
LogVerbose(Localizer.b("",key)+MainForm.eSomeEnum.True.ToString());
LogVerbose(Localizer.b("",key)+MainForm.eSomeEnum.False.ToString());
LogVerbose(Localizer.b("",key)+MainForm.eSomeEnum.Unknown.ToString());
}
}
