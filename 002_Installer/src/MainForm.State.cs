/*
 * Exposes the form's shared state as static properties over static fields, so all code in the
 * partial class reads one copy. Each setter is private, so only MainForm code changes them.
 * Confirmed and HasPath compute their results from other state instead of storing it.
 */
using System.Collections;
using System.Windows.Forms;

public partial class MainForm : Form
{
    private static void IsSaved(bool value)
    {
        isElevated = value;
    }

    public static bool Confirmed
    {
        // Only a null LoadedFlag depends on elevation. True and false return themselves either
        // way, while null yields false when IsElevated is true and true otherwise.
        get
        {
            if (IsElevated)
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

    /// <summary>
    /// The new modifier hides Form's instance Enabled with a static property, so code typed as Form
    /// or Control still reaches the base member, not this one.
    /// </summary>
    public static new bool Enabled
    {
        get { return isEnabled; }
        private set { isEnabled = value; }
    }

    /// <summary>
    /// Hides Form's Visible the same way as Enabled.
    /// </summary>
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
        // False for both a null and an empty path.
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
