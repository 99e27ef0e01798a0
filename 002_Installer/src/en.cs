// the English texts of the prerequisite checks (the Tools menu)
public static class en
{
    public static readonly string CancelMsgBoxDetails = " is installed.";
    public static readonly string CancelMsgBoxText = "Error";
    public static readonly string CheckForUpdates1 = "Then look for its updates with Windows Update.";
    public static readonly string ExceptionPrompt = " Error: ";
    public static readonly string InstallMsgBoxCheckHelp = "Install it, then check again from the Tools menu.";
    public static readonly string InstallMsgBoxText = "A required component is not installed. Open its download page? ";
    public static readonly string InstallMsgBoxWindowTitleNDP = "Prerequisite check";
    public static readonly string LogTextDownload = "Download page: ";
}
