using System.Collections;
using System.Windows.Forms;

public partial class MainForm : Form
{
    private static bool isElevated;

    private static bool? LoadedFlag;

    private static ArrayList pageList;

    private static bool isEnabled;

    private static bool isVisible;

    private static bool isLocked;

    private static bool IsInitialized;

    private static bool isBusy;

    private static bool isLoaded;

    private static bool isOpen;

    private static bool isActive;

    private static ArrayList cacheList;

    private static string filePath;

    private static string userName;

    private static string displayLabel;

    private static void IsSaved(bool value)
    {
        isElevated = value;
    }

    public static bool Confirmed
    {
        get
        {
            if (get_IsElevated())
            {
                return LoadedFlag.HasValue;
            }
            return LoadedFlag != false;
        }
    }

    public static ArrayList Pages
    {
        get { return pageList; }
        private set { pageList = value; }
    }

    public static new bool Enabled
    {
        get { return isEnabled; }
        private set { isEnabled = value; }
    }

    public static new bool Visible
    {
        get { return isVisible; }
        private set { isVisible = value; }
    }

    public static bool Locked
    {
        get { return isLocked; }
        private set { isLocked = value; }
    }

    public static bool Ready
    {
        get { return IsInitialized; }
        private set { IsInitialized = value; }
    }

    public static bool Busy
    {
        get { return isBusy; }
        private set { isBusy = value; }
    }

    public static bool Loaded
    {
        get { return isLoaded; }
        private set { isLoaded = value; }
    }

    public static bool Open
    {
        get { return isOpen; }
        private set { isOpen = value; }
    }

    public static bool Active
    {
        get { return isActive; }
        private set { isActive = value; }
    }

    public static ArrayList Cache
    {
        get { return cacheList; }
        private set { cacheList = value; }
    }

    public static bool HasPath
    {
        get { return !string.IsNullOrEmpty(FilePath); }
    }

    public static string FilePath
    {
        get { return filePath; }
        private set { filePath = value; }
    }

    public static string UserName
    {
        get { return userName; }
        private set { userName = value; }
    }

    public static string DisplayLabel
    {
        get { return displayLabel; }
        private set { displayLabel = value; }
    }
}
